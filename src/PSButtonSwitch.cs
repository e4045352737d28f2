/*
 * A two-position switch. Releasing a press flips it, moves the knob to x -25 or 25 and raises
 * onSwitchStateChanges.
 */
using UnityEngine;

public class PSButtonSwitch : MonoBehaviour {
	public delegate void SwitchStateChangedDelegate(bool newStateIsLeft);
	public event SwitchStateChangedDelegate onSwitchStateChanges;
	
	public GameObject buttonGO;
	public bool PositionIsLeft {
		get {
			return positionIsLeft;
		}
		set {
			// The setter always raises the event, even when the new value matches the old one.
			SetPosition(value);
			if (onSwitchStateChanges != null)
				onSwitchStateChanges(positionIsLeft);
		}
	}
	
	bool positionIsLeft = false;
	
	void SetPosition(bool left) {
		buttonGO.transform.localPosition = new Vector3(left ? leftPosition : rightPosition, 0, 0);
		positionIsLeft = left;
	}
	
	private float leftPosition = -25;
	private float rightPosition = 25;
	
	void OnPress(bool state) {
		// The switch acts on release (state false), not on the initial press.
		if (!state) {
			PositionIsLeft =! PositionIsLeft;
			PS.Utils.Logger.Log("switch state change: " + PositionIsLeft);
		}	
	}
}
