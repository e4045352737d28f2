/*
 * Resizes the overlay every frame. It either uses a fixed 2000 square or the screen size plus 6
 * pixels, divided by the parent's scale and multiplied by the camera's scale, so it covers the
 * view whatever scaling sits above it.
 */
using UnityEngine;

public class ModalOverlay : MonoBehaviour {
	
	public bool fixedSize = false;
	
	void Update() {
		if ( fixedSize ){
			transform.localScale = new Vector3(2000,2000,1);	
		} else {
			Vector3 parentScale = transform.parent.lossyScale;
			Vector3 cameraScale = UICamera.mainCamera.transform.lossyScale;
	
			transform.localScale = new Vector3(
				(Screen.width+6) / parentScale.x * cameraScale.x, 
				(Screen.height+6) / parentScale.y * cameraScale.y, 1);
		}
		
	}
	
}
