/*
 * Runs a settings window that loads the current graphics level, difficulty and joypad sensitivity
 * into sliders when it starts, and shows a marker for the device's recommended graphics level.
 * Leaving through the back button or a cancel key calls ApplySettings. That writes the graphics
 * level and sensitivity straight away. It also sets a changed difficulty directly, or, while a
 * mission is running, only after the player confirms an alert, and then the mission restarts.
 * After applying, the window destroys itself and raises onWindowCloses.
 */
using UnityEngine;
using System;
using PS.Utils;
using UObject = UnityEngine.Object;



/// <summary>
/// In charge of:
/// * Graphics quality selection
/// * Game Sensitivity selection
/// * Difficulty selection
/// </summary>
public class SettingsScreen : MonoBehaviour {

	public UISlider gfxQuality;
	
	public delegate void WindowClosesDelegate(GameObject go);
	public event WindowClosesDelegate onWindowCloses;
	
	public Transform recommendedParent;
	public Transform recommendedArrow;
	public UILabel recommendedText;
	
	/// <summary>
	/// Graphics levels run from 1 to 3 and map onto slider values as (level - 1) / 2, so level 2
	/// sits at 0.5.
	/// </summary>
	const int minGFXLevel = 1;
	const int maxGFXLevel = 3;
	
	public UIImageButton bnBack;
	public UISlider joypadSensitivity;
	public UISlider difficultySlider;
	public GameObject elementsParent;
	
	void Start()
	{
		
		UIEventListener.Get(bnBack.gameObject).onClick += OnButton;
		
		// Starts the elements 50 units lower and tweens them up to the local origin over 0.3
		// seconds with overshooting easing.
		elementsParent.transform.localPosition = new Vector3(0f, -50f, 0f);
		iTween.MoveTo(elementsParent, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		
		FXLevel recommended = DeviceSpecific.GetDefaultFXLevel();
		
		// Normalizes the recommended level to 0..1: level 1 gives 0 and level 3 gives (3 - 1) / 2
		// = 1.
		float rp = ((int)recommended - 1) / ((float)(maxGFXLevel - 1));

		Logger.Log("pos: " + rp, Logger.MSG_TYPE_DEFAULT);
		// RangeToRange is given rp in 0..1 and the target range -75..395 for the marker's x.
		recommendedParent.localPosition = new Vector3(
			MathUtils.RangeToRange(rp, 0f, 1f, -75f, 75f + 320f), 
			-196f, 
			-132f);
		
		// At the lowest level the arrow keeps positive x scale and the text pivots left. At higher
		// levels the arrow is mirrored and the text pivots right.
		if((int)recommended <= minGFXLevel)
		{
			recommendedArrow.localScale = new Vector3(0.6f, 0.6f, 1f);
			recommendedText.pivot = UIWidget.Pivot.Left;
		}
		else
		{
			recommendedArrow.localScale = new Vector3(-0.6f, 0.6f, 1f);
			recommendedText.pivot = UIWidget.Pivot.Right;
		}
		
		// The marker has already been positioned. Only its arrow and text are hidden when there is
		// no recommendation.
		if(DeviceSpecific.HasFXLevelRecommendation() == false)
		{
			recommendedArrow.gameObject.SetActive(false);
			recommendedText.gameObject.SetActive(false);
		}
		
		// Uses the same mapping as the recommended marker, applied to the active level.
		gfxQuality.sliderValue = ((int)GraphicsSettings.CurrentFXLevel - 1) / (float)(maxGFXLevel - 1);
		
		// Any difficulty other than Normal or Hard, Extreme included, puts the slider at 1.
		switch(GameStateManager.Instance.CurrentState.difficulty)
		{
			case GameDifficulty.Normal:
				difficultySlider.sliderValue = 0f;
				break;
			case GameDifficulty.Hard:
				difficultySlider.sliderValue = 0.5f;
				break;
			default:
				difficultySlider.sliderValue = 1f;
				break;
		}
		
		difficultySlider.onValueChange += OnDifficultyChanged;

		float jSensitivity = GameStateManager.Instance.JoypadSensitivity;
		joypadSensitivity.sliderValue = jSensitivity;
		// Gives navigation focus to the back button, so Update's cancel-key check finds a selected
		// child of this window.
		UICamera.selectedObject = bnBack.gameObject;

		// When the graphics level is fixed for the device, the graphics controls are hidden and
		// the background and back button are reshaped. Up/down key navigation is also relinked so
		// it goes directly between the difficulty slider and the back button.
		if(DeviceSpecific.DontLetUserSetGFXLevel)
		{
			elementsParent.transform.FindChild("LblGFX").gameObject.SetActive(false);
			elementsParent.transform.FindChild("LblGFXDesc").gameObject.SetActive(false);
			
			elementsParent.transform.FindChild("SliderGFX").gameObject.SetActive(false);
			elementsParent.transform.FindChild("LblGFXLow").gameObject.SetActive(false);
			elementsParent.transform.FindChild("LblGFXHigh").gameObject.SetActive(false);
			
			elementsParent.transform.FindChild("Recommended").gameObject.SetActive(false);
			
			bnBack.transform.localPosition = new Vector3(0f, -121f, -56f);
			
			elementsParent.transform.FindChild("PanelBackground").localPosition = new Vector3(0f, 72f, -56f);
			elementsParent.transform.FindChild("PanelBackground").localScale = new Vector3(913f, 378f, 1f);

			bnBack.GetComponent<UIButtonKeys>().selectOnUp = difficultySlider.GetComponent<UIButtonKeys>();
			difficultySlider.GetComponent<UIButtonKeys>().selectOnDown = bnBack.GetComponent<UIButtonKeys>();
		}
	}
	
	void OnDifficultyChanged(float newValue)
	{
		GameDifficulty dif;
		
		if(newValue == 0f)
		{
			dif = GameDifficulty.Normal;
		}
		else if(newValue == 0.5f)
		{
			dif = GameDifficulty.Hard;
		}
		else
		{
			dif = GameDifficulty.Extreme;
		}
	}

	GameObject	lastSelectedObject;

	/// <summary>
	/// Runs when the restart warning closes. Graphics and sensitivity were already applied before
	/// the alert. On cancel the difficulty is left unchanged and the window stays open.
	/// </summary>
	void OnDifficultyAlertCloses(bool cancelled)
	{
		// lastSelectedObject is only refreshed by Update while a child of this window holds focus.
		UICamera.selectedObject = lastSelectedObject;
		
		if(!cancelled)
		{
			ApplyDifficulty();
			
			UObject.Destroy(gameObject);

			if(onWindowCloses != null)
			{
				onWindowCloses(gameObject);
			}
		}
	}

	void OnButton(GameObject go)
	{
		switch(go.name)
		{
			case "BnBack":
				ApplySettings();
				break;
		}
	}
	
	void ApplySettings()
	{
		// Reverses the slider mapping, for example 0.5 * 2 + 1 = 2. RoundToInt snaps positions
		// between steps to the nearest level.
		int newQuality = Mathf.RoundToInt(gfxQuality.sliderValue * ((float)(maxGFXLevel - 1)) + minGFXLevel);
		Logger.Log("Setting gfx to: " + newQuality);

		GraphicsSettings.CurrentFXLevel = (FXLevel)newQuality;
		
		GameDifficulty newDiff;
		
		// These are exact float comparisons: only exactly 0 and 0.5 give Normal and Hard, and
		// every other value gives Extreme. ApplyDifficulty uses the same rule.
		if(difficultySlider.sliderValue == 0f)
		{
			newDiff = GameDifficulty.Normal;
		}
		else if(difficultySlider.sliderValue == 0.5f)
		{
			newDiff = GameDifficulty.Hard;
		}
		else
		{
			newDiff = GameDifficulty.Extreme;
		}

		bool skip = false;
		
		// With a MainGame instance present the change waits for the alert, and skip keeps the
		// window open. Otherwise the difficulty is applied immediately.
		if(newDiff != GameStateManager.Instance.CurrentState.difficulty)
		{
			if(MainGame.Instance!=null)
			{
				string crashText = string.Empty;
				crashText = "Changing the difficulty level \nwill restart the mission!";
				GameObject alertObj = Alert.ShowAlert("Please note:", crashText, true, 
			                                      OnDifficultyAlertCloses);
				if(DeviceSpecific.HasLargeRetinaScreen)
				{
					alertObj.transform.localScale *= 2f;
				}
				skip = true;	
			}
			else
			{
				ApplyDifficulty();
			}
		}
		
		// Sensitivity is saved whatever the alert's outcome.
		GameStateManager.Instance.JoypadSensitivity = joypadSensitivity.sliderValue;
		
		if(!skip)
		{
			UObject.Destroy(gameObject);
			
			if(onWindowCloses != null)
			{
				onWindowCloses(gameObject);
			}
		}
	}
	
	void ApplyDifficulty()
	{
		GameDifficulty newDiff;
		if(difficultySlider.sliderValue == 0f)
				newDiff = GameDifficulty.Normal;
		else if(difficultySlider.sliderValue == 0.5f)
				newDiff = GameDifficulty.Hard;
		else
				newDiff = GameDifficulty.Extreme;
		
		// GameState is a value type, since SaveGameSlot uses it as GameState?. The copy is
		// therefore edited and then assigned back, because an edit alone would not reach the
		// manager.
		GameState currState = GameStateManager.Instance.CurrentState;
		currState.difficulty = newDiff;
		
		GameStateManager.Instance.CurrentState = currState;
		
		// A mission is restarted only when one is running.
		if(MainGame.Instance != null)
		{
			MainGame.Instance.RestartMission();	
		}
	}
	
	void Update()
	{
		// Cancel keys are only honoured while focus is inside this window. The same check records
		// the selection that the alert callback restores.
		if(UICamera.selectedObject != null && UICamera.selectedObject.transform.IsChildOf(transform))
		{
			lastSelectedObject = UICamera.selectedObject;
			
			if(Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0) || 
				Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1))
			{
				ApplySettings();
			}
		}
	}
}
