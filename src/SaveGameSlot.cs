using UnityEngine;
using PS.Utils;

public class SaveGameSlot : MonoBehaviour {
	
	public enum SlotType
	{
		Default,
		AutoSave,
		iCloud
	}

	public Alert.AlertClosesDelegate onAlertCloseCallback;

	// Set these through the inspector
	public UILabel lblSlot;
	public UILabel lblMission;
	public UILabel lblDifficulty;
	public UILabel lblSaved;
	public UIImageButton bnAction;

	// Gets set automatically by the awake method
	private UILabel lblAction;

	private bool actionIsLoad;
	private bool isEmpty;
	public LoadAndSavePanel parentPanel;
	
	private SlotType type = SlotType.Default;
	public SlotType Type
	{
		get { return type; }
		set 
		{
			type = value;
			UpdateSlotNumber_();
			UpdateActionButton_();
		}
	}
	
	public void Initialize(int missionNumber, GameDifficulty difficulty, string saveDate)
	{
		lblMission.text = "Mission:\n" + (missionNumber + 1);
		
		switch(difficulty)
		{
			case GameDifficulty.Normal:
				lblDifficulty.text = "Difficulty:\nNormal";
				break;
			case GameDifficulty.Hard:
				lblDifficulty.text = "Difficulty:\nHard";
				break;
			case GameDifficulty.Extreme:
				lblDifficulty.text = "Difficulty:\nMax";
				break;
		}
		
		lblSaved.text = "Saved:\n" + saveDate;
	}

	public void InitializeWithICloudUnavailable()
	{
		lblDifficulty.text = "(currently not connected)";
		lblSaved.text = string.Empty;
		lblMission.text = string.Empty;
	}
	
	private int slotNumber;
	public int SlotNumber
	{
		get { return slotNumber; }
		set
		{
			slotNumber = value;
			UpdateSlotNumber_();
		}
	}
	
	private void UpdateSlotNumber_()
	{
		switch(type)
		{
			case SlotType.AutoSave:
				lblSlot.text = "Auto\nSave";
				break;
			case SlotType.Default:
				lblSlot.text = "Slot " + slotNumber;
				break;
			case SlotType.iCloud:
				lblSlot.text = "Cloud";
				break;
		}
	}
	
	public bool ActionIsLoad
	{
		get { return actionIsLoad; }
		set
		{
			actionIsLoad = value;
			UpdateActionButton_();
		}
	}
	
	public bool IsEmpty
	{
		get { return isEmpty; }
		set
		{
			isEmpty = value;
			
			lblMission.gameObject.SetActiveRecursively(!isEmpty);
			lblSaved.gameObject.SetActiveRecursively(!isEmpty);
			
			UpdateDifficultyLabel_();
			UpdateActionButton_();
		}
	}
	
	private void UpdateDifficultyLabel_()
	{
		if(isEmpty)
		{
			lblDifficulty.text = "Empty";
		}
		else
		{
		}
	}
	
	private void UpdateActionButton_()
	{	
		if (actionIsLoad) {
			bnAction.gameObject.SetActive(!isEmpty);
		} else {
			bnAction.gameObject.SetActive(type != SlotType.AutoSave);
		}
		
		if (actionIsLoad)
		{
			lblAction.text = "Load";
		}
		else
		{
			lblAction.text = "Save";
		}
		
		if(type == SlotType.iCloud && !GameStateManager.Instance.IsCloudAvailable())
		{
			bnAction.gameObject.SetActive(true);
			lblAction.text = "Sign in";
		}
	}
	
	void Awake () {
		UIEventListener.Get(bnAction.gameObject).onClick += OnAction;
		
		lblAction = bnAction.GetComponentInChildren<UILabel>();
		
		IsEmpty = false;
		ActionIsLoad = false;
	}
	
	void UpdateCloudButtonAfterLogin() {
		
		Debug.Log("Slot AUTHENTICATED!!");
		
	}
	
	void OnAction (GameObject go)
	{
		#if UNITY_ANDROID
		if(type == SlotType.iCloud && !GameStateManager.Instance.IsCloudAvailable())
		{
			parentPanel.connectingOverlay.SetActive(true);

				if (Social.localUser.authenticated) {
					AchievementsWrapper.authenticated = true;
					parentPanel.AndroidAuthComplete(true);
					UpdateCloudButtonAfterLogin();
		
					parentPanel.connectingOverlay.SetActive(false);
				} else {
					AchievementsWrapper.onAuthenticationComplete += parentPanel.AndroidAuthComplete;
					Social.localUser.Authenticate ((bool success) => {
						if (success) {
							AchievementsWrapper.authenticated = true;
							UpdateCloudButtonAfterLogin();
							parentPanel.AndroidAuthComplete(true);
						} else {
							parentPanel.AndroidAuthComplete(false);
						}
					});
		
				}
			return;
		}

		#else
		if(type == SlotType.iCloud && !GameStateManager.Instance.IsCloudAvailable())
		{
			return;
		}
		#endif
		
		if(actionIsLoad)
		{
			Logger.Log("LOADING");
			GameStateManager.Instance.LoadState(GameStateManager.Instance.GetState(SlotNumber).Value);
			
			LoadingScreen.LoadLevel("MissionHub");
		}
		else
		{
			if(!isEmpty)
			{
				if(type == SlotType.iCloud)
				{
					Alert.ShowAlert("Please Confirm", "This will overwrite your\ncloud savegame!", true, OnOverwriteAlertCloses);
				}
				else
				{
					Alert.ShowAlert("Please Confirm", "This will overwrite the saved\ngame in slot " + slotNumber + "!",
					                 true, OnOverwriteAlertCloses);
				}
			}
			else
			{
				DoSave();	
			}
		}
	}
	
	private void DoSave()
	{
		Logger.Log("SAVING");
		GameStateManager.Instance.SaveCurrentState(SlotNumber);

		GameState? mayBeAState = GameStateManager.Instance.GetState(SlotNumber);
		if(mayBeAState.HasValue == false)
		{
			// Something didn't work
			IsEmpty = true;
			return;
		}
		
		IsEmpty = false;
		GameState aState = mayBeAState.Value;
		Initialize(aState.missionNumber, aState.difficulty, aState.lastSavedDate);
		
		Alert.ShowAlert("Success!", "The game has been saved!", false, OnSuccessAlertCloses);
	}
	
	private void OnSuccessAlertCloses(bool cancelled)
	{
		if(onAlertCloseCallback != null)
		{
			onAlertCloseCallback(cancelled);
		}
	}
	
	private void OnOverwriteAlertCloses(bool cancelled)
	{
		if(!cancelled)
		{
			DoSave();
		}
		else
		{
			if(onAlertCloseCallback != null)
			{
				onAlertCloseCallback(cancelled);
			}
		}
	}
}
