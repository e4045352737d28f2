/*
 * An on/off toggle. Each press flips IsOn and swaps every sprite of the image button, plus the
 * displayed sprite, to the on or off image. No change event is raised.
 */
using UnityEngine;

public class PSButtonToggle : MonoBehaviour {
	
	public UIImageButton button;
	public UISprite buttonSprite;
	
	public bool IsOn {
		get {
			return isOn;
		}
		set {
			// Assigning IsOn always repaints the sprites, even if the value does not change.
			SetState(value);
		}
	}
	
	/// <summary>
	/// The sprites are not set to match this initial value until SetState first runs.
	/// </summary>
	bool isOn = false;
	
	void SetState(bool state) {
		isOn = state;
		
		if (isOn) {
			button.normalSprite = "Toggle_on";
			button.hoverSprite = "Toggle_on";
			button.pressedSprite = "Toggle_on";
			
			buttonSprite.spriteName = "Toggle_on";
			
		} else {
			button.normalSprite = "Toggle_off";
			button.hoverSprite = "Toggle_off";
			button.pressedSprite = "Toggle_off";	
			
			buttonSprite.spriteName = "Toggle_off";
		}
		
	}
	
	void OnPress(bool state) {
		// The toggle flips on press down, whereas PSButtonSwitch flips on release.
		if (state) {
			IsOn =! IsOn;
			PS.Utils.Logger.Log("toggle state change: " + IsOn, "default");
		}	
	}
}
