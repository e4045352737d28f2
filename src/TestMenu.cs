/*
 * Debug menu that lists every story scene and mission as pages of buttons and loads whichever one
 * is clicked. Start fills a fixed table, loads a button prefab and builds the first page.
 * UpdatePage rebuilds up to six entry buttons plus a Next button under buttonParent. Each entry
 * button's name carries its index into the table, which OnClick reads back to prepare the game
 * state and choose how to load the entry. OnGUI adds an achievement-reset button and a device
 * debug label.
 */
using UnityEngine;

public class TestMenu : MonoBehaviour {
    private ButtonTarget[] levels;
	/// <summary>
	/// Index of the first entry on the current page; it always steps by 6.
	/// </summary>
	private int lvlIndex;
	private GameObject bnPrefab;
	public Transform buttonParent;
	
	/// <summary>
	/// One menu entry: its label, an optional story type, an optional level name and the mission
	/// number passed to DebugSetupState.
	/// </summary>
	private class ButtonTarget {
		public string label;
		public string level;
		public System.Type story;
		public int missionNumber;

		/// <summary>
		/// The story type comes before the level name here, which is not the order of the fields.
		/// </summary>
		public ButtonTarget(string lbl, System.Type str, string lvl, int missionNr) {
			label = lbl;
			level = lvl;
			story = str;
			missionNumber = missionNr;
		}
	}
	
	void Start() {
		// -1 is SleepTimeout.NeverSleep, which keeps the device screen on while the menu is open.
		Screen.sleepTimeout = -1;
		
		// Each entry with no story loads its level directly. An entry with no level plays its
		// story and then goes to MissionHub. An entry with both plays its story and then loads the
		// level. The 57 entries give ten pages, and the last page starts at index 54 with three
		// buttons.
		levels = new ButtonTarget[]{
			new ButtonTarget("Story 1-0 / Prologue", typeof(StoryIntro), "Mission10", 0),
			new ButtonTarget("Mission 1-0 / Tutorial", null, "Mission10", 0),
			
			new ButtonTarget("Story 1-1: Intro", typeof(StoryMission11), null, 0),
			new ButtonTarget("Mission 1-1", typeof(Mission11Briefing), "Mission11Tutorial", 0),
			
			new ButtonTarget("Story 1-2 (Genghis)", typeof(StoryMission12), null, 1),
			new ButtonTarget("Mission 1-2", typeof(Mission12Briefing), "Mission12", 1),
				
			new ButtonTarget("Story 1-3 (Jacques)", typeof(StoryMission13), null, 2),
			new ButtonTarget("Mission 1-3 (Shuttle)", typeof(Mission13Briefing), "Mission13Shuttle", 2),
			
			new ButtonTarget("Story 1-4 (Specter)", typeof(StoryMission14), null, 3),
			new ButtonTarget("Mission 1-4", typeof(Mission14Briefing), "Mission14", 3),
			
			new ButtonTarget("Promotion after M4", typeof(StoryMission14Promotion), null, 4),
			
			new ButtonTarget("Story 2-1 (Genghis)", typeof(StoryMission21), null, 4),
			new ButtonTarget("Mission 2-1", typeof(Mission21Briefing), "Mission21", 4),
			
			new ButtonTarget("Story 2-2 (Jacques)", typeof(StoryMission22), null, 5),
			new ButtonTarget("Mission 2-2", typeof(Mission22Briefing), "Mission22Satellite", 5),
			                 
			new ButtonTarget("Story 2-3 (Specter)", typeof(StoryMission23), null, 6),
			new ButtonTarget("Mission 2-3", typeof(Mission23Briefing), "Mission23Freighters", 6),
			
			new ButtonTarget("Story 2-4 (Lady Felice)", typeof(StoryMission24), null, 7),
			new ButtonTarget("Mission 2-4", typeof(Mission24Briefing), "Mission24CapShip", 7),
			
			new ButtonTarget("DrDr Proton after 2-4", typeof(StoryMission24DrDr), null, 8),
			
			new ButtonTarget("Story 3-1 (Neena+Specter)", typeof(StoryMission31), null, 8),
			new ButtonTarget("Mission 3-1", typeof(Mission31Briefing), "Mission31", 8),
			
			new ButtonTarget("Story 3-2 (Peter)", typeof(StoryMission32), null, 9),
			new ButtonTarget("Mission 3-2", typeof(Mission32Briefing), "Mission32LP", 9),
			
			new ButtonTarget("Story 3-3 (Neena)", typeof(StoryMission33), null, 10),
			new ButtonTarget("Mission 3-3", typeof(Mission33Briefing), "Mission33", 10),
			
			new ButtonTarget("Story 3-4 (J+S)", typeof(StoryMission34), null, 11),
			new ButtonTarget("Mission 3-4", typeof(Mission34Briefing), "Mission34", 11),
			
			new ButtonTarget("Story After 3-4 (Dinos)", typeof(StoryMission34Dinos), null, 12),
			
			new ButtonTarget("Story 4-1 (H+L)", typeof(StoryMission41), null, 12),
			new ButtonTarget("Mission 4-1", typeof(Mission41Briefing), "Mission41", 12),
			
			new ButtonTarget("Story 4-2 (Party)", typeof(StoryMission42), null, 13),
			new ButtonTarget("Mission 4-2", typeof(Mission42Briefing), "Mission42", 13),
			
			new ButtonTarget("Story 4-3 (Specter+G)", typeof(StoryMission43), null, 14),
			new ButtonTarget("Mission 4-3", typeof(Mission43Briefing), "Mission43", 14),
						
			new ButtonTarget("Story 4-4 (Dinos)", typeof(StoryMission44), null, 15),
			new ButtonTarget("Mission 4-4", typeof(Mission44Briefing), "Mission44", 15),
			
			new ButtonTarget("Story After 4-4 (Ruth)", typeof(StoryMission44AfterMission), null, 16),
			
			new ButtonTarget("Story 5-1 (Herbert)", typeof(StoryMission51), null, 16),
			new ButtonTarget("Mission 5-1", typeof(Mission51Briefing), "Mission51", 16),
			
			new ButtonTarget("Story 5-2 (Jacques)", typeof(StoryMission52), null, 17),
			new ButtonTarget("Mission 5-2", typeof(Mission52Briefing), "Mission52", 17),
			
			new ButtonTarget("Story 5-3 (DrDr)", typeof(StoryMission53), null, 18),
			new ButtonTarget("Mission 5-3", typeof(Mission53Briefing), "Mission53", 18),
			
			new ButtonTarget("Story 5-4 (Desastor)", typeof(PS.Dialogue.StoryMission54), null, 19),
			new ButtonTarget("Mission 5-4", typeof(Mission54Briefing), "Mission54", 19),
			
			new ButtonTarget("Story After 5-4 (Genghis)", typeof(PS.Dialogue.StoryMission54Genghis), null, 20),
			
			new ButtonTarget("Story 6-1 (Felice)", typeof(PS.Dialogue.StoryMission61), null, 20),
			new ButtonTarget("Mission 6-1", typeof(Mission61Briefing), "Mission61", 20),
			
			new ButtonTarget("Story 6-2 (Jacques)", typeof(StoryMission62), null, 21),
			new ButtonTarget("Mission 6-2", typeof(Mission62Briefing), "Mission62", 21),

			new ButtonTarget("Story 6-3 (Dinos)", typeof(StoryMission63), null, 22),
			new ButtonTarget("Mission 6-3", typeof(Mission63Briefing), "Mission63", 22),
			
			new ButtonTarget("Test PSA", typeof(StoryPSA), null, 1),
			new ButtonTarget("Test Ending 1", typeof(StoryMission63Ending), null, 1),
			new ButtonTarget("Test Credits", typeof(StoryCredits), null, 1),
			
			new ButtonTarget("Simulator", null, "SimulatorMission", 1)
		};
		
		bnPrefab = Resources.Load("MainGUI/Base/LabelButton") as GameObject;
        
        UpdatePage();
        
        // soundtrack test
        MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
	}
	
	void OnGUI() 
	{
		// Only the size of this button scales with DeviceSpecific.InGameUIScale; its position and
		// the label below are fixed.
		if(GUI.Button(new Rect(10, 10, 100* DeviceSpecific.InGameUIScale, 30* DeviceSpecific.InGameUIScale), "Reset Achievements"))
			AchievementsWrapper.ResetAchievements();
	
		GUI.Label(new Rect(10, 100, 200, 300), DeviceSpecific.GetDebugInfo());
	}

	void Update () {
	
	}	
	
	void UpdatePage() {
		// Clears the previous page before building the new one.
		foreach(Transform t in buttonParent) {
			Destroy(t.gameObject);
		}	
	
		// Buttons run down the left column from y 250 in steps of 90, so a full page sits at 250,
		// 160, 70, -20, -110 and -200.
		float spacing = -90;
		float x = -200;
		float y = 250;
		float ypos = y;

		for(int i = lvlIndex; i < levels.Length && i < lvlIndex + 6; i++) {
			GameObject bnObj = Instantiate(bnPrefab) as GameObject;
			bnObj.transform.parent = buttonParent;
			Utils.SetTransformToIdentity(bnObj);
			bnObj.transform.localPosition = new Vector3(x, ypos, 0);
			ypos += spacing;
			bnObj.GetComponentInChildren<UILabel>().text = levels[i].label;
				   
			UIEventListener.Get(bnObj).onClick += OnClick;
			// OnClick parses the number after the underscore, so the name must stay in the form
			// "_" followed by the index.
			bnObj.name = "_" + i;
		}
		
		GameObject lastButton = Instantiate(bnPrefab) as GameObject;
		lastButton.transform.parent = buttonParent;
		Utils.SetTransformToIdentity(lastButton);
		// The Next button is added on every page, including the last, where it wraps back to the
		// first page.
		lastButton.transform.localPosition = new Vector3(200, -250, 0);
		lastButton.GetComponentInChildren<UILabel>().text = "Next";

		lastButton.name = "bnNext";
		UIEventListener.Get(lastButton).onClick += OnClick;
	}
	
	void OnClick(GameObject bn) {
		PS.Utils.Logger.Log("Clicked: " + bn.name);
		
		if(bn.name == "bnNext") {
			lvlIndex += 6;
			
			// Going past the end wraps to the first page. For example, from index 54, adding 6
			// gives 60, which is at least 57, so the index becomes 0.
			if(lvlIndex >= levels.Length) {
				lvlIndex = 0;
			}
			
			UpdatePage();
			return;
		}
		
		int i = int.Parse(bn.name.Substring(1));
		PS.Utils.Logger.Log("Button: " + i);
		
		ButtonTarget target = levels[i];
		// Sets up the game state for the entry's mission before anything is loaded.
		GameStateManager.Instance.DebugSetupState(target.missionNumber);
		
		// The branch order decides the load path: a missing story wins over a missing level.
		if (target.story == null) {
        	LoadingScreen.LoadLevel(target.level);
		} else if (target.level == null) {
			LoadingScreen.LoadStory(target.story, "MissionHub");
		} else {
			LoadingScreen.LoadStory(target.story, target.level);
		}
	}
}
