/*
 * Spins the horizon around its local y axis by 10 degrees per second of smoothed game time.
 */
using UnityEngine;

public class RotatingHorizon : MonoBehaviour
{
	private void Start()
	{
		this.cachedTransform = base.transform;
	}

	private void Update()
	{
		Vector3 vector = this.cachedTransform.localEulerAngles;
		vector.y += GlobalTime.smoothDeltaTime * 10f;
		this.cachedTransform.localEulerAngles = vector;
	}

	private Transform cachedTransform;
}
