// Part of the stand-in for Unity's engine (not Unity's code): colliders are spheres and boxes in
// world space (from their transform, scale included). Each fixed step of the host, every
// overlapping pair in which one collider is a trigger gets OnTriggerEnter, OnTriggerStay and, once
// they part, OnTriggerExit, sent to both objects. Raycasts test the same shapes; a ray that starts
// inside a shape does not hit it. There are no rigid bodies and no collision response.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
    }

    public abstract class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;

        protected Collider() { }

        // Sent by the lifecycle when the object comes alive in the scene or goes inactive/destroyed.
        void OnEnable()
        {
            Physics.Register(this);
        }

        void OnDisable()
        {
            Physics.Unregister(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Alive, enabled, on an active object in the scene.</summary>
        internal bool Live
        {
            get { return this != null && m_Enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>Casts the ray against this collider only.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            Vector3 direction = ray.direction.normalized;
            float t;
            Vector3 normal;
            if (!Intersect(ray.origin, direction, out t, out normal) || t > distance)
                return false;
            hitInfo.m_Collider = this;
            hitInfo.m_Distance = t;
            hitInfo.m_Point = ray.origin + direction * t;
            hitInfo.m_Normal = normal;
            return true;
        }

        /// <summary>Where a ray from outside enters the shape (direction normalized).</summary>
        internal abstract bool Intersect(Vector3 origin, Vector3 direction, out float t, out Vector3 normal);

        internal abstract bool Overlaps(Collider other);

        /// <summary>A local vector in world space, with the transform's scale but not its position.</summary>
        internal Vector3 WorldVector(Vector3 localCenter, Vector3 local)
        {
            return transform.TransformPoint(localCenter + local) - transform.TransformPoint(localCenter);
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        /// <summary>The radius scaled by the transform's largest scale.</summary>
        internal float WorldRadius
        {
            get
            {
                float scale = Mathf.Max(WorldVector(center, Vector3.right).magnitude,
                    Mathf.Max(WorldVector(center, Vector3.up).magnitude, WorldVector(center, Vector3.forward).magnitude));
                return radius * scale;
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, direction);
            float k = Vector3.Dot(m, m) - r * r;
            t = 0f;
            normal = Vector3.zero;
            if (k <= 0f || b > 0f)
                return false;
            float discriminant = b * b - k;
            if (discriminant < 0f)
                return false;
            t = -b - Mathf.Sqrt(discriminant);
            normal = (origin + direction * t - c).normalized;
            return true;
        }

        internal override bool Overlaps(Collider other)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius;
            SphereCollider sphere = other as SphereCollider;
            if (sphere != null)
            {
                float sum = r + sphere.WorldRadius;
                return (sphere.WorldCenter - c).sqrMagnitude <= sum * sum;
            }
            BoxCollider box = (BoxCollider)other;
            return (box.ClosestPoint(c) - c).sqrMagnitude <= r * r;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        static readonly Vector3[] localAxes = { Vector3.right, Vector3.up, Vector3.forward };

        /// <summary>World centre, unit axes and half extents along them.</summary>
        internal void WorldBox(out Vector3 c, Vector3[] axes, float[] extents)
        {
            c = transform.TransformPoint(center);
            float[] sizes = { size.x, size.y, size.z };
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = WorldVector(center, localAxes[i]);
                float scale = axis.magnitude;
                axes[i] = scale > 0f ? axis / scale : transform.rotation * localAxes[i];
                extents[i] = Mathf.Abs(sizes[i]) * 0.5f * scale;
            }
        }

        internal Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c;
            Vector3[] u = new Vector3[3];
            float[] e = new float[3];
            WorldBox(out c, u, e);
            Vector3 d = point - c;
            Vector3 q = c;
            for (int i = 0; i < 3; i++)
                q += u[i] * Mathf.Clamp(Vector3.Dot(d, u[i]), -e[i], e[i]);
            return q;
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float t, out Vector3 normal)
        {
            Vector3 c;
            Vector3[] u = new Vector3[3];
            float[] e = new float[3];
            WorldBox(out c, u, e);
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            normal = Vector3.zero;
            t = 0f;
            Vector3 d = origin - c;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, u[i]);
                float v = Vector3.Dot(direction, u[i]);
                if (Mathf.Abs(v) < 1e-8f)
                {
                    if (o < -e[i] || o > e[i])
                        return false;
                    continue;
                }
                float t1 = (-e[i] - o) / v, t2 = (e[i] - o) / v;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tNear) { tNear = t1; normal = v > 0f ? -u[i] : u[i]; }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar)
                    return false;
            }
            if (tNear < 0f)
                return false;
            t = tNear;
            return true;
        }

        internal override bool Overlaps(Collider other)
        {
            SphereCollider sphere = other as SphereCollider;
            if (sphere != null)
                return sphere.Overlaps(this);
            // Separating axes: the three faces of each box and the nine edge crossings.
            Vector3 ca, cb;
            Vector3[] ua = new Vector3[3], ub = new Vector3[3];
            float[] ea = new float[3], eb = new float[3];
            WorldBox(out ca, ua, ea);
            ((BoxCollider)other).WorldBox(out cb, ub, eb);
            Vector3 d = cb - ca;
            List<Vector3> axes = new List<Vector3>(ua);
            axes.AddRange(ub);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    axes.Add(Vector3.Cross(ua[i], ub[j]));
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-10f)
                    continue;
                Vector3 l = axis.normalized;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += ea[i] * Mathf.Abs(Vector3.Dot(ua[i], l));
                    rb += eb[i] * Mathf.Abs(Vector3.Dot(ub[i], l));
                }
                if (Mathf.Abs(Vector3.Dot(d, l)) > ra + rb)
                    return false;
            }
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>Every layer but 2 (Ignore Raycast).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<Pair> touching = new HashSet<Pair>();

        static Physics()
        {
            Host.FixedStep += Step;
        }

        internal static void Register(Collider collider)
        {
            if (colliders.FindIndex(c => ReferenceEquals(c, collider)) < 0)
                colliders.Add(collider);
        }

        internal static void Unregister(Collider collider)
        {
            colliders.RemoveAll(c => ReferenceEquals(c, collider));
        }

        /// <summary>The nearest hit among the live colliders on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            colliders.RemoveAll(c => c == null);
            foreach (Collider c in colliders.ToArray())
            {
                RaycastHit hit;
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>One fixed step: trigger messages for the pairs that touch now or touched before.</summary>
        static void Step()
        {
            colliders.RemoveAll(c => c == null);
            List<Collider> live = colliders.FindAll(c => c.Live);
            HashSet<Pair> now = new HashSet<Pair>();
            List<Pair> entered = new List<Pair>(), stayed = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b))
                        continue;
                    Pair pair = new Pair(a, b);
                    now.Add(pair);
                    (touching.Contains(pair) ? stayed : entered).Add(pair);
                }
            }
            List<Pair> exited = new List<Pair>();
            foreach (Pair pair in touching)
            {
                // As in Unity, a collider that was destroyed or switched off sends no exit.
                if (!now.Contains(pair) && pair.a.Live && pair.b.Live)
                    exited.Add(pair);
            }
            touching = now;
            Send(entered, "OnTriggerEnter");
            Send(stayed, "OnTriggerStay");
            Send(exited, "OnTriggerExit");
        }

        static void Send(List<Pair> pairs, string message)
        {
            foreach (Pair pair in pairs)
            {
                if (pair.a != null && pair.b != null)
                {
                    pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
                    pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider a, b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            // Either order names the same pair.
            public bool Equals(Pair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
                    || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
