/*
 * Activates all child particle systems, including inactive ones, then tumbles the object every
 * frame. The x angle stays fixed, the y angle follows the BaseShip's RotationY plus 3 degrees per
 * time unit, and the z angle rolls at -13 degrees per time unit.
 */
using UnityEngine;

public class TumblingCarrier : MonoBehaviour {
	
	float counter;
	
	float freqZ = -13.0f;
	float freqY = 3.0f;
	
	float phaseX = 20.0f;
	float phaseY = 20.0f;
	float phaseZ = -330.0f;
	
	// Use this for initialization
	void Start () {
		ParticleSystem[] sys = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem s in sys) {
			s.gameObject.active = true;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		counter += GlobalTime.smoothDeltaTime;
		// The angle is rebuilt from counter every frame, so the rotation does not accumulate
		// error.
		transform.localEulerAngles = new Vector3(
			phaseX, phaseY + GetComponent<BaseShip>().RotationY + counter * freqY, phaseZ + counter * freqZ);
	}
}
