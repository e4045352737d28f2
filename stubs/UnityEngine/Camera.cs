// Part of the stand-in for Unity's engine (not Unity's code): a camera renders nothing, but its
// projections between world, viewport and screen space are computed for real from its transform,
// field of view or orthographic size, near plane, viewport rect and the screen (or target
// texture) size. Camera space: the camera looks along its transform's forward (+Z), Y up.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        /// <summary>Normalized viewport rect on the screen.</summary>
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float m_Aspect;
        bool aspectSet;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public float fov
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        /// <summary>Width over height of the viewport, unless a script set it.</summary>
        public float aspect
        {
            get
            {
                if (aspectSet)
                    return m_Aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; aspectSet = true; }
        }

        /// <summary>The viewport in pixels of the screen, or of the target texture.</summary>
        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth(), h = TargetHeight();
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = TargetWidth(), h = TargetHeight();
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        float TargetWidth()
        {
            return targetTexture != null ? targetTexture.width : Screen.width;
        }

        float TargetHeight()
        {
            return targetTexture != null ? targetTexture.height : Screen.height;
        }

        /// <summary>Half the viewport's width and height at distance 1 (perspective) or in all (orthographic).</summary>
        Vector2 HalfExtents()
        {
            float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        /// <summary>x, y: 0..1 across the viewport; z: distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents();
            float scale = orthographic ? 1f : local.z;
            return new Vector3((local.x / (half.x * scale) + 1f) * 0.5f,
                               (local.y / (half.y * scale) + 1f) * 0.5f,
                               local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents();
            float scale = orthographic ? 1f : position.z;
            Vector3 local = new Vector3((position.x * 2f - 1f) * half.x * scale,
                                        (position.y * 2f - 1f) * half.y * scale,
                                        position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
