/*
 * Rescales this object every frame from its distance to the game's main camera. The camera is
 * cached in Start, so MainGame.Instance must exist by then. The limits are private fields and
 * cannot be set from outside, and a distance of 275 falls halfway between the two scales at 1.5.
 */
using UnityEngine;

/// <summary>
/// Scales the object by camera distance, 1 at 50 units and 2 at 500, clamped.
/// </summary>
public class EnlargeAtDistance : MonoBehaviour
{
	private void Start()
	{
		this.cachedTransform = base.transform;
		this.cachedCameraTransform = MainGame.Instance.MainCamera.transform;
	}

	private void Update()
	{
		float distance = Vector3.Distance(this.cachedTransform.position, this.cachedCameraTransform.position);
		float scale = MathUtils.RangeToRange(distance, this.minDist, this.maxDist, this.minDistScale, this.maxDistScale, true);
		this.cachedTransform.localScale = Vector3.one * scale;
	}

	private Transform cachedTransform;

	private Transform cachedCameraTransform;

	private float minDist = 50f;

	private float maxDist = 500f;

	private float minDistScale = 1f;

	private float maxDistScale = 2f;
}
