/*
 * Wobbles a ship's model each frame by overwriting its local yaw, roll and sideways offset with
 * sine and cosine curves of accumulated time. An influence weight from 1 down to 0 blends these
 * curves with the model's current values. Once FadeOut is called, that weight falls and the
 * component removes itself.
 */
using UnityEngine;

public class DrunkenAceController : MonoBehaviour {
	private BaseShip	ship;
	
	private float	 	counter;
	
	private bool		fading 		= false;
	private float		influence 	= 1.0f;
	
	// Called by Unity Engine
	void Start() {
		ship		= GetComponent<BaseShip>();
	}
	
	void LateUpdate () {
		
		float x = 2.3f;
		
		counter +=  GlobalTime.smoothDeltaTime;
		
		float roll			= Mathf.Cos(counter * 8.0f) + Mathf.Sin((counter + 2)*3) * 0.2f;
		Vector3 	eulers	= ship.shipModel.transform.localEulerAngles;
					// The signed 0.75 power keeps the sign of roll but flattens its size. Since
					// |roll| is at most 1.2, yaw reaches about 23 degrees. With influence 1 the
					// old angle is replaced outright, and with 0 it is kept.
					eulers.y= eulers.y * (1.0f - influence) + influence * (Mathf.Pow(Mathf.Abs(roll), 0.75f) * Mathf.Sign(roll)) * 20.0f;
					eulers.z= eulers.z * (1.0f - influence) + influence * (Mathf.Cos((counter + 5)*x) * 45.0f);
		ship.shipModel.transform.localEulerAngles = eulers;
		
		ship.shipModel.transform.localPosition = new Vector3(influence * Mathf.Pow(Mathf.Cos((counter + 5)*x), 1.0f) * 4.0f, 0.0f, 0.0f);
		
		if(fading) {
			// The weight falls by 0.3 per second, so fading from 1 takes about 3.3 seconds before
			// Destroy removes only this component.
			influence -= GlobalTime.smoothDeltaTime * 0.3f;
			if(influence < 0)
				Destroy(this);
		}
	}
	
	public void FadeOut() {
		fading = true;
	}
}
