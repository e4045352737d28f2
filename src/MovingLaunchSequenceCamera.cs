/*
 * Slides the object in local space at a fixed per-second velocity.
 */
using UnityEngine;

public class MovingLaunchSequenceCamera : MonoBehaviour
{
	public Vector3 unitsPerSecond;
	
	void Update()
	{
		transform.localPosition += unitsPerSecond * Time.smoothDeltaTime;
	}
}
