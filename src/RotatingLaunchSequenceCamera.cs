/*
 * Spins the object in local space at fixed degrees per second.
 */
using UnityEngine;

public class RotatingLaunchSequenceCamera : MonoBehaviour
{
	public Vector3 anglesPerSecond;
	
	void Update()
	{
		transform.localEulerAngles += anglesPerSecond * Time.smoothDeltaTime;
	}
}
