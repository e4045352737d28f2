/*
 * Runs the game-over panel. Awake shows a random message and hooks Retry and Menu to one click
 * handler. SetText places both buttons below the text and stretches the background by the printed
 * text height.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverScreen : MonoBehaviour {

	public UIImageButton bnRetry;
	public UIImageButton bnMenu;
	
	public UILabel lblText;
	
	List<string> defaultReasons = new List<string> {
		            
		"When in doubt, do a barrel roll!",
		
		"\"We did it, you guys!\"\n- Carl, the velociraptor",
		
		"\"Ba-ha-ha, we totally got that guy!\"\n- Carl, the velociraptor",
		
		"Dinosaurs rule, Proton Riders drool.",
		
		"\"Hey, did you hear what happened \nto What's-His-Face?\"\n- Genghis",
		
		"Try again!"
		
	};
	
	
	public Transform background;
	// Use this for initialization
	void Awake () {
		
		UIEventListener.Get(bnRetry.gameObject).onClick += OnClick;
		UIEventListener.Get(bnMenu.gameObject).onClick += OnClick;
		
		// The integer Random.Range excludes its upper bound, so any of the six messages can be
		// picked.
		SetText(defaultReasons[UnityEngine.Random.Range(0, defaultReasons.Count)]);
		
	}
	
	void Start () {
		// Screens with a large retina display get double scale on top of the UI and DPI factors.
		transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale * (DeviceSpecific.HasLargeRetinaScreen? 2 : 1) * DeviceSpecific.ScaleFactorForDPI);
		UICamera.selectedObject = bnRetry.gameObject;
	}
	
	void OnClick (GameObject bn) {
		if (bn == bnRetry.gameObject) {
			// retry mission
			PS.Utils.Logger.Log("retry mission");
			
			MainGame.Instance.RestartMission();
		} else if ( bn == bnMenu.gameObject ) {
			// go to menu
			PS.Utils.Logger.Log("go to menu");
			
			// edge case for normal play
			if (GameStateManager.Instance.CurrentState.missionNumber == -1) {
				// A mission number of -1 loads the start screen directly instead of going through
				// MainGame's menu path.
				LoadingScreen.LoadLevel("StartScreen");	
			} else {
				MainGame.Instance.GoToMainMenu();
			}
		}
	}
	
	public void SetText (string txt) {
		lblText.text = txt;
		UpdateLayout();
	}
	
	private void UpdateLayout () {
		// Printed height is converted to local units by multiplying by the label's y scale.
		float height = lblText.font.CalculatePrintedSize(lblText.text, false, UIFont.SymbolStyle.None).y * lblText.transform.localScale.y;
		
		Vector3 buttonPos = lblText.transform.localPosition;
		
		// Retry sits 50.5 units below the bottom of the text, and Menu sits another 90.5 below
		// Retry.
		buttonPos.y -= height;
		
		buttonPos.y -= 50.5f;
		
		bnRetry.transform.localPosition = buttonPos;
		
		buttonPos.y -= 90.5f;
		
		bnMenu.transform.localPosition = buttonPos;
		
		Vector3 bgScale = background.transform.localScale;
		// The background grows with the text. For example, 100 units of text give a y scale of
		// 386.
		bgScale.y = 286 + height;
		background.transform.localScale = bgScale;
	}
}
