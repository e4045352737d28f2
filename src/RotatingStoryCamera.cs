using UnityEngine;

public class RotatingStoryCamera : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
	Vector3 ang = transform.localEulerAngles;
	// Turns the camera 3 degrees per second around y.
	ang.y += Time.smoothDeltaTime * 3;
	transform.localEulerAngles = ang;
		
	}
}
