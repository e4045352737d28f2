/*
 * Scales and places a marker mesh by its distance from the main camera. Nearer than
 * fadeOutBelowDistance, the renderer is hidden. Up to thickestAtDistance, the x and z scale grows
 * from nearly 0 to 1. Up to horizonDistance, it grows on to 2. Beyond the horizon, the mesh child
 * is pulled in to horizonDistance along the same direction from the camera. SetColor tints the
 * mesh's material.
 */
using UnityEngine;

public class NavSpike : MonoBehaviour
{
    public GameObject meshObject;

    private Transform meshTransform;
    private Transform myCachedTransform;
    private Transform camCachedTransform;
	private MeshRenderer meshRenderer;

    public float fadeOutBelowDistance = 90;
    public float thickestAtDistance = 120;
    public float horizonDistance = 190;

    void Awake()
    {
        myCachedTransform = transform;
        camCachedTransform = MainGame.Instance.MainCamera.transform;
        meshTransform = meshObject.transform;
		meshRenderer = meshObject.GetComponent<MeshRenderer>();

		meshRenderer.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The position is taken in camera space, so distance is measured from the camera, and the
        // direction is reused for the horizon placement.
        Vector3 relPos = camCachedTransform.InverseTransformPoint(myCachedTransform.position);

        float fadeOutBelowDistance = this.fadeOutBelowDistance;
        float distance = relPos.magnitude;
        float thickestAtDistance = this.thickestAtDistance;
        float horizonDistance = this.horizonDistance;
		
        // Returns early when hidden, so scale and mesh position stay as they were until the marker
        // is far enough again.
        if (distance < fadeOutBelowDistance)
        {
			meshRenderer.enabled = false;
			return;
        }
        else
        {
			meshRenderer.enabled = true;
        }

        // Below thickestAtDistance the range is mapped onto 0.00001 to 1. Beyond horizonDistance
        // no branch runs, so the scale stays at the last value set.
        if (distance <= thickestAtDistance)
        {
            float scaleValue = MathUtils.RangeToRange(distance, fadeOutBelowDistance,
                                                      thickestAtDistance, 0.00001f, 1.0f);
            myCachedTransform.localScale = new Vector3(scaleValue, 1, scaleValue);
        }
        else if (distance <= horizonDistance)
        {
            float scaleValue = MathUtils.RangeToRange(distance, thickestAtDistance,
                                                      horizonDistance, 1.0f, 2.0f);
            myCachedTransform.localScale = new Vector3(scaleValue, 1, scaleValue);
        }

        // Beyond the horizon, the mesh is moved to exactly horizonDistance from the camera in the
        // marker's direction. Otherwise it sits back at the marker's origin.
        if (distance > horizonDistance)
        {
            relPos.Normalize();
            relPos *= horizonDistance;
            meshTransform.position = camCachedTransform.TransformPoint(relPos);
        }
        else
        {
            meshTransform.localPosition = Vector3.zero;
        }
    }

    public void SetColor(Color color)
    {
        meshRenderer.material.color = color;
    }
}
