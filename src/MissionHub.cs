/*
 * Drives the hub screen where the player opens the data terminal, the current story, the current
 * mission, the simulator or a PSA story. Start scales the layout to the screen aspect and routes
 * every button and arrow to OnButton. It loads the current mission's skybox and tip, and unlocks
 * the simulator from mission index 2 and the PSA button from index 9. OnButton picks a scene load,
 * an alert or the terminal panel by the clicked object's name. When a panel or alert closes,
 * OnPanelCloses gives focus back to lastSelectedObject, which Update keeps set to the tracked hub
 * option most recently selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PS.Utils;

public class MissionHub : MonoBehaviour {
	private const bool DEBUG_DISABLE_SIMULATOR = true;



	public GameObject bnData;
	public GameObject bnStory;
	public GameObject bnMission;
	public GameObject bnPSA;
	public GameObject bnSimulator;
	public GameObject connectingOverlay;
	public MissionHubArrow arrowData;
	public MissionHubArrow arrowStory;
	public MissionHubArrow arrowMission;
	public MissionHubArrow arrowSimulator;
	public GameObject tintedOverlay;
	public Camera skyboxCam;
	public UILabel tipText;
	public UITexture tipImage;
	public GameObject tipBackground;
	public GameObject tip;
	public GameObject hub;
	
	/// <summary>
	/// Restored as UICamera selection whenever an alert or panel closes. Only Update writes it, so
	/// it stays null until one of the four tracked options has been selected.
	/// </summary>
	private GameObject lastSelectedObject;

	
	public void ClearTip(){
		SetTip(null,null);
	}
	public void SetTip( string text ){
		
		SetTip(text, null);
	}
	/// <summary>
	/// Lays the tip out in one of three modes. Text only is centred, with the background 20 wider
	/// on each side than the printed text. Image only is centred at its pixel size, with the
	/// background 20 larger in each axis. Text plus image sits on a fixed 700-wide background, with
	/// the image at the left and left-pivoted text 20 units to its right. Two nulls hide
	/// everything.
	/// </summary>
	public void SetTip( string text, Texture2D image ){
		
		if( text == null && image == null ){

			tipText.gameObject.SetActive(false);
			tipImage.gameObject.SetActive(false);
			tipBackground.gameObject.SetActive(false);
			
			return;
		} else {
			// The recursive activation also turns children back on. Each single-content branch
			// below then switches off the part it does not use.
			tipText.gameObject.SetActiveRecursively(true);
			tipImage.gameObject.SetActiveRecursively(true);
			tipBackground.gameObject.SetActiveRecursively(true);
		}
		
		float backgroundPadding = 20f;
		
		if( text != null && image == null ){
			tipText.text = text;
			tipText.pivot = UIWidget.Pivot.Center;
			tipText.transform.localPosition = new Vector3(0,0,0);
			// Printed size is in font units and is scaled by the label's x scale. For example,
			// 300×40 printed at scale 1 gives a 340×80 background.
			Vector2 textSize = tipText.font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.None) * tipText.transform.localScale.x;
			
			tipImage.gameObject.SetActive(false);
			Logger.Log("Size: " + textSize);
			
			tipBackground.transform.localScale = new Vector3( textSize.x + backgroundPadding * 2, textSize.y + backgroundPadding *2 ,1);
			
		}
		
		if( text == null && image != null ){
			
			tipImage.mainTexture = image;
			tipImage.transform.localScale = new Vector3( image.width, image.height, 1 );
			tipImage.transform.localPosition = Vector3.zero;
			tipText.gameObject.SetActive(false);
			tipBackground.transform.localScale = tipImage.transform.localScale + new Vector3(backgroundPadding,backgroundPadding,0f);
		}
		
		if( text != null && image != null ){
			
			float totalWidth = 700;
			
			tipImage.mainTexture = image;
			tipImage.transform.localScale = new Vector3( image.width, image.height, 1 );
			// A 200-wide image gives x = -350 + 100 + 20 = -230, so its left edge sits 20 inside
			// the background's left edge at -350.
			tipImage.transform.localPosition = new Vector3( -totalWidth / 2  + image.width/2 + backgroundPadding, 0,0);
			
			float maxHeight = image.height;
			
			tipText.text = text;
			
			tipText.pivot = UIWidget.Pivot.Left;
			
			tipText.transform.localPosition = new Vector3( tipImage.transform.localPosition.x + image.width/2 + 20, 0, 0 );
			
			// The background takes the taller of the image and the text, plus 20 above and below.
			Vector2 textSize = tipText.font.CalculatePrintedSize(text, false, UIFont.SymbolStyle.None) * tipText.transform.localScale.x;
			if( textSize.y > maxHeight ){
				maxHeight = textSize.y;
			}
			
			tipBackground.transform.localScale = new Vector3(totalWidth, maxHeight + backgroundPadding * 2, 1);
			
			
			
		}
	}
	
	public void SetTip( Texture2D image ){
		
		SetTip(null, image);
	}
	
	void Awake(){
		connectingOverlay.SetActive(false);
		// On large high-density screens the hub backdrop material and the simulator texture are
		// swapped for their HD variants.
		if(DeviceSpecific.HasLargeRetinaScreen){
			// load RETINA textures
			GameObject getBitMap =  hub.transform.Find("Texture").gameObject;
			getBitMap.GetComponent<UITexture>().material = Resources.Load(Constants.PREFAB_ENVIRONMENT_HUB_MATERIAL+"HD") as Material;
			
			GameObject activateBitMap = hub.transform.Find("Simulator").gameObject;
			activateBitMap.GetComponent<UITexture>().mainTexture = Resources.Load("Story/EnvironmentAssets/MissionHub/MissionHubSim-hd") as Texture2D;
		}
		
		
		// The volume tween on the music object is removed before the volume is set to 1, so the
		// tween can no longer change the level afterwards.
		var tween = MusicManager.Instance.gameObject.GetComponent<TweenVolume>();
		GameObject.Destroy( tween );
		
		MusicManager.Instance.gameObject.GetComponent<AudioSource>().volume = 1;
	}
	
	void Start () {
		float uiScale = DeviceSpecific.MainUIScale;
		
		// The scale is 0.8333 at 4:3 and grows with the aspect ratio, clamped to [0.8333, 1]. At
		// 16:9 it is 0.8333 × 1.7778 / 1.3333 ≈ 1.11, which clamps to 1.
		float checkScale = 0.8333333f;
		checkScale *= (float)Screen.width / (float)Screen.height / 1.3333334f; //Fix Ratio around 1.333334
		checkScale = Mathf.Min(checkScale, 1f);
		checkScale = Mathf.Max(checkScale, 0.8333333f);
		
		hub.transform.localScale = MathUtils.ScaleVector3(checkScale);
		
		
		// Places the PSA button at the bottom-right of a view 320 units tall from the centre. At
		// 4:3 with scale 0.8333, x ≈ 512 − 68 − 16.7 ≈ 427 and y ≈ −384 + 71 + 16.7 ≈ −296.
		bnPSA.transform.localPosition = new Vector3( Screen.width / checkScale * 320f / Screen.height - 68 - 20 * checkScale, - (320f / checkScale) + 71 + 20 * checkScale, 0);
		
		
		tip.transform.localScale = MathUtils.ScaleVector3(uiScale);
		

		// The overlay starts black and tweens to white over 0.5 s after a 0.1 s delay.
		tintedOverlay.renderer.material.color = Color.black;
		iTween.ColorTo(tintedOverlay, iTween.Hash("color", new Color(1,1,1,1), "time" ,0.5f, "delay", 0.1f ));

		// Buttons and arrows share one handler, which tells them apart by GameObject name.
		UIEventListener.Get(bnData).onClick += OnButton;
		UIEventListener.Get(bnStory).onClick += OnButton;
		UIEventListener.Get(bnMission).onClick += OnButton;
		UIEventListener.Get(bnPSA).onClick += OnButton;
		UIEventListener.Get(bnSimulator).onClick += OnButton;
		UIEventListener.Get(arrowMission.gameObject).onClick += this.OnButton;
		UIEventListener.Get(arrowData.gameObject).onClick += this.OnButton;
		UIEventListener.Get(arrowStory.gameObject).onClick += this.OnButton;
		UIEventListener.Get(arrowSimulator.gameObject).onClick += this.OnButton;
		
		// The simulator and PSA controls start hidden. The mission-number checks below turn them
		// back on.
		bnPSA.SetActive(false);
		bnSimulator.SetActive( false );
		arrowSimulator.gameObject.SetActive(false);
		hub.transform.Find("Simulator").gameObject.SetActive(false);
		
		arrowData.texturePath = "Story/EnvironmentAssets/MissionHub/MissionHubArrowData";
		arrowMission.texturePath = "Story/EnvironmentAssets/MissionHub/MissionHubArrowMission";
		arrowStory.texturePath = "Story/EnvironmentAssets/MissionHub/MissionHubArrowStory";
		// The simulator arrow reuses the data arrow's textures.
		arrowSimulator.texturePath = "Story/EnvironmentAssets/MissionHub/MissionHubArrowData";
		
		// Initial focus goes to the mission arrow once the story has been viewed, and otherwise to
		// the story arrow.
		if( GameStateManager.Instance.CurrentState.storyViewed ){
			UICamera.selectedObject = arrowMission.gameObject;
		} else {
			UICamera.selectedObject = arrowStory.gameObject;
		}
		
		// missionNumber is zero-based, so index 0 is shown as "Fly Mission 1".
		arrowMission.SetText("Fly Mission " + (GameStateManager.Instance.CurrentState.missionNumber+1) );
		
		MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats );
		
		
		
		skyboxCam.GetComponent<Skybox>().material = Resources.Load( GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).storySkyboxMaterialPath ) as Material;
		
		
		SetTip( 
			GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).tipText,
			GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber ).tipImage
		);
		
		// The reminder check is deferred by 0.05 s instead of running inside Start.
		Invoke("CheckToShowControlsReminder", 0.05f );
		
		if( GameStateManager.Instance.CurrentState.missionNumber >= 2 ){
			EnableSimulator();
		}
		if( GameStateManager.Instance.CurrentState.missionNumber >= 9 ){
			EnablePSA();
		}
		
		// Progress is reported every time the hub starts at mission index 4.
		if( GameStateManager.Instance.CurrentState.missionNumber == 4 ){
			AchievementsWrapper.ReportProgress( "ACHIEVEMENT_ID_PLACEHOLDER", 100 );
		}
		
		
	}
	
	private void EnableSimulator(){
		bnSimulator.SetActive(true);
		arrowSimulator.gameObject.SetActive(true);
		hub.transform.Find("Simulator").gameObject.SetActive(true);
	}
	
	
	private void EnablePSA(){
		
		bnPSA.gameObject.SetActive(true);
		
		// Rewires key navigation so that moving right or down from the mission arrow, and left or
		// up from the data arrow, lands on the PSA button.
		arrowMission.GetComponent<UIButtonKeys>().selectOnRight = bnPSA.GetComponent<UIButtonKeys>();
		arrowMission.GetComponent<UIButtonKeys>().selectOnDown = bnPSA.GetComponent<UIButtonKeys>();
		
		arrowData.GetComponent<UIButtonKeys>().selectOnLeft = bnPSA.GetComponent<UIButtonKeys>();
		arrowData.GetComponent<UIButtonKeys>().selectOnUp = bnPSA.GetComponent<UIButtonKeys>();

		
	}
	
	/// <summary>
	/// Keeps the last play time as a tick string in PlayerPrefs and refreshes it on every call. A
	/// gap of more than 10 days brings up a welcome-back alert that offers the controls. Otherwise
	/// the reminder appears if the current input method has not been taught yet: joypad when a
	/// joystick is connected, touch when none is.
	/// </summary>
	private void CheckToShowControlsReminder(){
		
		// A tick is 100 ns, so one second is 10,000,000 ticks. The 10-day threshold is 86400 ×
		// 10^7 × 10 = 8.64 × 10^12 ticks.
		long second = 10000000;
		long day = 86400;
		
		// On the first run the current time is stored, so the gap is near zero and the
		// welcome-back alert is skipped.
		if( !PlayerPrefs.HasKey("LastPlayed") ){
			PlayerPrefs.SetString( "LastPlayed", DateTime.Now.Ticks.ToString() );
		}
		
		string lastPlayed = PlayerPrefs.GetString( "LastPlayed", string.Empty );
		
		if( lastPlayed != string.Empty ){
			
			long timeNow = DateTime.Now.Ticks;
			
			long lastPlayedTime = long.Parse( lastPlayed );
			
			long timePassed = timeNow - lastPlayedTime;
			
			bool hasntPlayedInAWhile = false;
			
			//10 days
			if( timePassed > (long)day * (long)second * 10 ){
				hasntPlayedInAWhile = true;
			}
			
			PlayerPrefs.SetString( "LastPlayed", DateTime.Now.Ticks.ToString() );
			if( hasntPlayedInAWhile ){
				
				Logger.Log("Player hasn't played in a while. Showing message:");
				
				Alert.ShowAlert("Welcome back!", "Looks like you haven't played in a \nwhile! Do you want to review the \ngame's controls?", true, OnRepeatControlsAlertCloses);
				
				// Returning here means the untaught-controls check is skipped. The reminder then
				// appears only if the player accepts the alert.
				return;
				
			}
			
		}
		
		if(!InputManager.Instance.PlayerHasBeenTaughtJoypadControls && InputManager.Instance.JoystickConnected ){
			
			ShowControlsReminder();
			
		}else if( !InputManager.Instance.PlayerHasBeenTaughtTouchControls && !InputManager.Instance.JoystickConnected ){
			
			ShowControlsReminder();
		}
		
		
	}
	
	void OnRepeatControlsAlertCloses( bool cancelled ){
		if( !cancelled ){
			ShowControlsReminder();
		} else {
			
			UICamera.selectedObject = lastSelectedObject;
		}
	}
	
	
	private void ShowControlsReminder(){
		// The panel is parented under the UI camera's anchor, reset to identity and then scaled to
		// the UI scale. Parenting comes first so the reset values are relative to the anchor.
		// Closing the panel restores focus through OnControlsPanelCloses.
		GameObject reminder = Instantiate( Resources.Load("MainGUI/ShowControls/ShowControlsPanel") ) as GameObject;
		reminder.GetComponent<ShowControlsPanel>().onWindowCloses += OnControlsPanelCloses;
		
		if(InputManager.Instance.JoystickConnected){
			
			reminder.GetComponent<ShowControlsPanel>().SetDisplay( ShowControlsPanel.DisplayControls.Joypad );
			
		}else{
			
			reminder.GetComponent<ShowControlsPanel>().SetDisplay( ShowControlsPanel.DisplayControls.Touch);
		}
		
		
		reminder.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
		
		Utils.SetTransformToIdentity( reminder );
		
		reminder.transform.localScale = MathUtils.ScaleVector3( DeviceSpecific.MainUIScale );
		
		
		// hide alternative input method buttons
		
		
		reminder.GetComponent<ShowControlsPanel>().HideAlternativeInputMethodButton();
		
	}
	
	
	
	/// <summary>
	/// Each button and its matching arrow share a case, and unknown names do nothing. Mission data
	/// for the current mission is fetched once and captured by the confirmation lambda.
	/// </summary>
	private void OnButton( GameObject go ){
		Logger.Log("Clicked: " + go.name);
		
		// based on clicked object
		GameStateManager.MissionData mission = GameStateManager.Instance.GetMissionData( GameStateManager.Instance.CurrentState.missionNumber );
		
		switch (go.name) {
		case "BnData":
		case "ArrowData":
		
		GameObject terminal = GameObject.Instantiate( Resources.Load("MainGUI/TerminalMainMenuPanel") ) as GameObject;
		terminal.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
		
		Utils.SetTransformToIdentity( terminal );
		
		terminal.transform.localScale = MathUtils.ScaleVector3( DeviceSpecific.MainUIScale );
		
		// Pending Appear calls are cancelled and the arrows hidden while the terminal is open. On
		// close, the arrows' Start re-runs their entry animation and focus is restored.
		arrowMission.CancelInvoke();
		arrowStory.CancelInvoke();
		arrowData.CancelInvoke();
		
		arrowMission.gameObject.SetActive(false);
		arrowStory.gameObject.SetActive(false);
		arrowData.gameObject.SetActive(false);
		
		terminal.GetComponent<TerminalMainMenu>().onWindowCloses += ( GameObject go2) => {
			
			arrowMission.Start();
			arrowStory.Start();
			arrowData.Start();
			OnPanelCloses( false );
		};
		
		// The terminal is given the hub's connecting overlay.
		terminal.GetComponent<TerminalMainMenu>().connectingOverlay = connectingOverlay;

			break;
			
		case "BnSimulator":
			case "ArrowSimulator":
			
			LoadingScreen.LoadLevel("SimulatorMission");
			
			break;
			
		case "BnPSA":
			
			LoadingScreen.LoadStory(typeof(StoryPSA), "MissionHub");
			
			break;
		case "BnStory":
			case "ArrowStory":
			
			// The state is read, changed and assigned back, then saved before the story loads. As
			// a result, later hub visits focus the mission arrow and skip the unviewed-story
			// confirmation.
			GameState currentState = GameStateManager.Instance.CurrentState;
			currentState.storyViewed = true;
			GameStateManager.Instance.CurrentState = currentState;
			GameStateManager.Instance.AutoSave();
			
			if( mission.story != null ){
				
				LoadingScreen.LoadStory( mission.story, "MissionHub" );
				
			}else{
				Alert.ShowAlert( "Sorry", "Robin hasn't written this story yet!", false, OnPanelCloses );
			}
			break;
		case "BnMission":
			case "ArrowMission":
			
			
			// For an unviewed story, a warning sound and a confirmation appear. Confirming logs a
			// skip event with the 1-based mission number and loads the briefing, or the mission
			// scene if there is none. Cancelling restores focus.
			if( !GameStateManager.Instance.CurrentState.storyViewed ){
				
				SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_GUI_Danger, false );
				
				
				Alert.ShowAlert( "Please Confirm", "You haven't yet viewed the current\nstory. Do you want to fly the\nmission without viewing the story?", true, (bool cancelled)=>{
					
					if(!cancelled){
						
						FlurryAgent.Instance.logEvent("Story-Skipped-Entirely", "Story", ""+(GameStateManager.Instance.CurrentState.missionNumber+1) );
						
						if( mission.briefing != null ){
					
							LoadingScreen.LoadStory( mission.briefing, mission.missionSceneID );
					
						}else{
						
							LoadingScreen.LoadLevel( mission.missionSceneID );
						}
						
						
					}else{
						
						OnPanelCloses(true);
					}
					
				});
				
				return;
				
			}
			
			// When a briefing exists it plays first and then leads into the mission scene.
			// Otherwise the mission scene loads directly.
			if( mission.briefing != null ){
				
				LoadingScreen.LoadStory( mission.briefing, mission.missionSceneID );
				
			}else{
				
				LoadingScreen.LoadLevel( mission.missionSceneID );
			}
			
			break;
		default:
			break;
		}
		
	}
	
	void OnControlsPanelCloses( GameObject go ){
		
		OnPanelCloses(false);
	}
	
	void OnPanelCloses( bool cancelled ){
	
		UICamera.selectedObject = lastSelectedObject;
	}
	
	/// <summary>
	/// Only the data, story and mission arrows and the PSA button are tracked. A selected simulator
	/// control is not recorded, so focus returns to the last tracked option.
	/// </summary>
	private void Update(){
		
		if( UICamera.selectedObject != null ){
			
			List<GameObject> options = new List<GameObject>();
			
			options.Add( arrowData.gameObject );
			options.Add( arrowStory.gameObject );
			options.Add( arrowMission.gameObject );
			options.Add( bnPSA );
			
			if( options.Contains(UICamera.selectedObject) ){
				lastSelectedObject = UICamera.selectedObject;
			}
			
		}
		
	}
	
}
