/*
 * Keeps the UI selection on an object that has UIButtonKeys. It copies the joystick submit and
 * cancel keys into the child UICamera and registers itself as NGUI's generic event handler. When
 * the selection becomes null, the root itself or an object without UIButtonKeys, LateUpdate and
 * OnSelect put back the last valid selection.
 */
using UnityEngine;

public class PSUIRoot : MonoBehaviour {
	void Awake() {
	}
	
	GameObject previousSelection;
	
	void Start() {
		
		if (gameObject.GetComponentInChildren<UICamera>() != null) {
			// adjust to input mode
			gameObject.GetComponentInChildren<UICamera>().submitKey1 = InputManager.JoystickSubmitKeyCode;
			gameObject.GetComponentInChildren<UICamera>().cancelKey1 = InputManager.JoystickCancelKeyCode;
		}
		
		// As the generic event handler, this object receives copies of NGUI events, including
		// OnSelect.
		UICamera.genericEventHandler = gameObject;
		
		previousSelection = UICamera.selectedObject;	
	}
	
	void LateUpdate () {
		if ( gameObject == null)
			return;
		
		// Invalid selections are reverted, so previousSelection only ever records an accepted
		// object.
		if ( UICamera.selectedObject == null || UICamera.selectedObject == gameObject || UICamera.selectedObject.GetComponent<UIButtonKeys>() == null) {
			UICamera.selectedObject = previousSelection;
		}
		
		previousSelection = UICamera.selectedObject;
		
	}
	
	void OnSelect (bool selected) {
		if ( UICamera.selectedObject == gameObject || UICamera.selectedObject == null || UICamera.selectedObject.GetComponent<UIButtonKeys>() == null) {
			if (previousSelection != null && previousSelection != gameObject && previousSelection.activeSelf) {
				
				// The restore is deferred by a short Invoke so that it happens after the current
				// selection change has finished. It only runs if the previous object is active and
				// is not the root.
				Invoke("SetPrevious", 0.001f);
			} 
		}
	}
	
	void SetPrevious () {
		PS.Utils.Logger.Log("Setting prev");
		UICamera.selectedObject = previousSelection;
	}
}
