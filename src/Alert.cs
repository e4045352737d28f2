/*
 * Shows a modal OK/Cancel dialog built from a prefab. ShowAlert creates it under the UI camera,
 * fills in both labels, hides Cancel when the dialog is not cancellable, links the buttons for key
 * navigation and stores the close callback. Start then hooks up the click handlers, slides the
 * panel in and picks the first selection. Okay, Cancel and the cancel keys read in Update each
 * call the callback (false for Okay, true otherwise) and then destroy the dialog.
 */
using UnityEngine;

public class Alert : MonoBehaviour {
	
	public UIImageButton bnOkay;
	public UIImageButton bnCancel;
	public UILabel lblHeadline;
	public UILabel lblText;
	
	public GameObject panelParent;
	
	public delegate void AlertClosesDelegate(bool cancelled);
	
	/// <summary>
	/// Set by ShowAlert and may be null, so every call site checks it first.
	/// </summary>
	private AlertClosesDelegate onCloseCallback;
	
	void Start() {
		UIEventListener.Get(bnOkay.gameObject).onClick += OnOkay;
		UIEventListener.Get(bnCancel.gameObject).onClick += OnCancel;
		
		// The panel starts 50 units below its resting spot, and the tween carries it back to zero
		// in 0.3 s with an overshooting ease.
		panelParent.transform.localPosition = new Vector3(0, -50, 0);
		iTween.MoveTo(panelParent, iTween.Hash(
			"position", Vector3.zero,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutBack
		));
		
		// Start runs after ShowAlert has returned, so this selection replaces the one ShowAlert
		// made. The active flag reflects SetActive(cancellable), which makes Cancel the default
		// choice whenever it is shown.
		if (bnCancel.gameObject.active == true) {
			UICamera.selectedObject = bnCancel.gameObject;	
		}
		else {
			UICamera.selectedObject = bnOkay.gameObject;	
		}
		
		
	}
	
	void OnOkay (GameObject go) {
		if (onCloseCallback != null) {
			onCloseCallback(false);
		}
		// Destroying the root object removes the whole dialog, panel included.
		Destroy(gameObject);
	}
	
	void OnCancel (GameObject go) {
		if (onCloseCallback != null) {
			onCloseCallback(true);
		}
		Destroy(gameObject);
	}
	
	public static GameObject ShowAlert(string headline, string text, bool cancellable, AlertClosesDelegate onClose = null) {
		
		Transform parent = UICamera.mainCamera.transform;
		
		// The 'as' cast yields null if the loaded resource is not a GameObject.
		GameObject alertGO = Object.Instantiate( Resources.Load("MainGUI/Base/AlertPanel")) as GameObject;
		
		alertGO.transform.parent = parent;
		Utils.SetTransformToIdentity(alertGO);	
		alertGO.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
		// The dialog gets a fixed depth of -400 on the camera's local z axis.
		alertGO.transform.localPosition = new Vector3(0, 0, -400);
		
		Alert alert = alertGO.GetComponent<Alert>();
		alert.lblHeadline.text = headline;
		alert.lblText.text = text;
		
		// Hiding Cancel here also decides the selection made in Start.
		alert.bnCancel.gameObject.SetActive(cancellable);
		
		alert.onCloseCallback = onClose;
		
		// Okay always gets highlighting and key navigation, while Cancel gets them only when it is
		// shown.
		alert.bnOkay.gameObject.AddComponent<PSButtonHighlight>();
		alert.bnOkay.gameObject.AddComponent<UIButtonKeys>();
		
		
		if (cancellable) {
			alert.bnCancel.gameObject.AddComponent<PSButtonHighlight>();
			alert.bnCancel.gameObject.AddComponent<UIButtonKeys>();

			UICamera.selectedObject = alert.bnCancel.gameObject;	
			
			// All four directions point at the other button, so any arrow press flips between the
			// two.
			alert.bnOkay.GetComponent<UIButtonKeys>().selectOnUp = alert.bnCancel.GetComponent<UIButtonKeys>();
			alert.bnOkay.GetComponent<UIButtonKeys>().selectOnDown = alert.bnCancel.GetComponent<UIButtonKeys>();
			alert.bnOkay.GetComponent<UIButtonKeys>().selectOnLeft = alert.bnCancel.GetComponent<UIButtonKeys>();
			alert.bnOkay.GetComponent<UIButtonKeys>().selectOnRight = alert.bnCancel.GetComponent<UIButtonKeys>();
			
			alert.bnCancel.GetComponent<UIButtonKeys>().selectOnUp = alert.bnOkay.GetComponent<UIButtonKeys>();
			alert.bnCancel.GetComponent<UIButtonKeys>().selectOnDown = alert.bnOkay.GetComponent<UIButtonKeys>();
			alert.bnCancel.GetComponent<UIButtonKeys>().selectOnLeft = alert.bnOkay.GetComponent<UIButtonKeys>();
			alert.bnCancel.GetComponent<UIButtonKeys>().selectOnRight = alert.bnOkay.GetComponent<UIButtonKeys>();
		}
		
		
		return alertGO;
	}
	
	void Update() {
	
		// The dialog reacts only while the selected object is inside it, so cancel keys used on
		// other UI do not close it.
		if ( UICamera.selectedObject != null && UICamera.selectedObject.transform.IsChildOf(transform) ) {

			
			// A cancel key acts like the Cancel button and reports true, even when the Cancel
			// button is hidden.
			if (Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0) ||
				Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1)) {
				
				if (onCloseCallback != null) {
					onCloseCallback(true);
				}
				
				Destroy(gameObject);
			}
		
		}
	
	}
	
}
