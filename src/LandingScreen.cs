/*
 * Runs the post-mission landing scene. It fades in from black, logs an analytics event for the
 * restart count, adds this mission's kills to the saved total and shows a report card built from
 * the current mission report. When the card closes, the game state moves on to the next mission
 * and LoadingScreen loads either a story scene or the mission hub. Timing is chained through
 * Invoke: FadeIn runs 0.5 s after Start, and the card appears 1.8 s after FadeIn.
 */
using UnityEngine;

public class LandingScreen : MonoBehaviour 
{
	public GameObject tintedOverlay;	
	public Transform uiRoot;
	public GameObject background;
		
	private MissionEndSummary missionEndSummary;
	
	
	void Awake()
	{
		AssetCache.Instance.LoadAsset("MainGUI/ReportCard/MissionEndSummary");
		if (DeviceSpecific.HasLargeRetinaScreen)
		{
			background.transform.Find("Texture").GetComponent<UITexture>().mainTexture = Resources.Load(Constants.PREFAB_ENVIRONMENT_HANGAR_TEX + "-hd") as Texture2D;
		}
	}

	void Start()
	{
		// Scale starts at 1000/1200 and grows with the aspect ratio relative to 1600:1200, clamped
		// to [1000/1200, 1]. For example, 1920x1080 gives 0.833 * (1.778 / 1.333) = 1.111, clamped
		// to 1, while a 4:3 screen gives 0.833 * 1 = 0.833, the lower bound.
		float scale = 1000.0f / 1200.0f;
		scale *= (float)Screen.width / (float)Screen.height / (1600.0f / 1200.0f);
		scale = Mathf.Min(scale, 1.0f);
		scale = Mathf.Max(scale, 1000.0f / 1200.0f);
		background.transform.localScale = MathUtils.ScaleVector3(scale);

		// The overlay starts black, and FadeIn's tween to white then lifts the tint.
		tintedOverlay.renderer.material.color = Color.black;	
		
		MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
		this.Invoke("FadeIn", 0.5f);	
	}	
	
	private void FadeIn()
	{
		iTween.ColorTo(tintedOverlay, iTween.Hash("color", new Color(1.0f, 1.0f, 1.0f, 1.0f), "time", 0.5f, "delay", 0.3f));
		
		// The default branch also catches a restart count of 0, along with 4 and above; the
		// mission parameter is sent one-based.
		switch (GameStateManager.Instance.CurrentState.numRestartsInCurrentMission)
		{
			case 1:
				FlurryAgent.Instance.logEvent("Mission-End-First", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
				break;
			case 2:
				FlurryAgent.Instance.logEvent("Mission-End-Second", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
				break;
			case 3:
				FlurryAgent.Instance.logEvent("Mission-End-Third", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
				break;
			default:
				FlurryAgent.Instance.logEvent("Mission-End-Four-Or-More", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
				break;
		}

		GameObject MissionEndSummaryGO = Instantiate(Resources.Load("MainGUI/ReportCard/MissionEndSummary")) as GameObject; 
		MissionEndSummaryGO.transform.parent = uiRoot;
		Utils.SetTransformToIdentity(MissionEndSummaryGO);		
		missionEndSummary = MissionEndSummaryGO.GetComponent<MissionEndSummary>();

		// Zero-based missions 0 to 3 get the intern background and layout on the card.
		bool intern = (GameStateManager.Instance.CurrentState.missionNumber < 4);
		MissionReport report = GameStateManager.Instance.currentMissionReport;

		if (report.kills == "0") {
			AchievementsWrapper.ReportProgress (Constants.ACHIEVEMENT_ID_NO_KILLS, 100);
		}

		// we are keeping track of kills
		GameState st = GameStateManager.Instance.CurrentState;
		// The kill count is stored as a string and must parse as an integer here. GameState is a
		// struct, so the copy is changed and then assigned back.
		st.playerKills += int.Parse(report.kills);	
		GameStateManager.Instance.CurrentState = st;
		int missionNumber = st.missionNumber + 1;
		PS.Utils.Logger.Log ("Mission number: " + missionNumber);

		// Thresholds are only reported before the 22nd mission, and each threshold the running
		// total has reached is reported again at every later mission end.
		if (missionNumber < 22) {
			if (GameStateManager.Instance.CurrentState.playerKills >= 50) {
				AchievementsWrapper.ReportProgress ("ACHIEVEMENT_ID_KILLS_50", 100);
			}
			if (GameStateManager.Instance.CurrentState.playerKills >= 75) {
				AchievementsWrapper.ReportProgress ("ACHIEVEMENT_ID_KILLS_75", 100);
			}
			if (GameStateManager.Instance.CurrentState.playerKills >= 100) {
				AchievementsWrapper.ReportProgress ("ACHIEVEMENT_ID_KILLS_100", 100);
			}
		}


		
		missionEndSummary.SetContent(intern, report.name, report.mission, report.kills, report.report, report.lesson, report.stars, report.signature);
		missionEndSummary.onWindowCloses += OnSummaryCloses;
		// The card stays inactive until ShowReport, so its Start and move-in tween run only when
		// it is shown.
		missionEndSummary.gameObject.SetActive(false);
		Invoke("ShowReport", 1.8f);
	}
	

	private void ShowReport()
	{
		missionEndSummary.gameObject.SetActive(true);
	}
	
	private void OnSummaryCloses(GameObject go)
	{
		// SetupStateForNextMission runs first, so the missionNumber values tested below belong to
		// the next mission. Those values pick a story scene that continues to MissionHub
		// afterwards.
		GameStateManager.Instance.SetupStateForNextMission();

		if (GameStateManager.Instance.CurrentState.missionNumber == 4) {
			LoadingScreen.LoadStory (typeof(StoryMission14Promotion), "MissionHub");
		} else if (GameStateManager.Instance.CurrentState.missionNumber == 8) {
			LoadingScreen.LoadStory (typeof(StoryMission24DrDr), "MissionHub");
		} else if (GameStateManager.Instance.CurrentState.missionNumber == 12) {
			LoadingScreen.LoadStory (typeof(StoryMission34Dinos), "MissionHub");
		} else if (GameStateManager.Instance.CurrentState.missionNumber == 16) {
			LoadingScreen.LoadStory (typeof(StoryMission44AfterMission), "MissionHub");
		} else if (GameStateManager.Instance.CurrentState.missionNumber == 20) {
			LoadingScreen.LoadStory (typeof(PS.Dialogue.StoryMission54Genghis), "MissionHub");
		} else if (GameStateManager.Instance.CurrentState.missionNumber == 23) {
			LoadingScreen.LoadStory (typeof(StoryMission63Ending), "MissionHub");
		} else {
			LoadingScreen.LoadLevel("MissionHub");
		}
	}
}
