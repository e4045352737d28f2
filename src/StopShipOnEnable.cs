/*
 * Sets the ship's speed target to zero at start and each time the component is enabled.
 */
using UnityEngine;

public class StopShipOnEnable : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<BaseShip>().SpeedTarget = 0;
	}
	
	private void OnEnable() {
		GetComponent<BaseShip>().SpeedTarget = 0;
	}
}
