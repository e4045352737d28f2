using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8 and 19: a mission won lands, the landing screen shows its report card, and the campaign moves on.</summary>
public class LandingTests
{
	const float Frame = Play.Frame;

	/// <summary>The program started afresh with no saved game, signed in to Google Play on the title screen.</summary>
	static void StartSignedIn()
	{
		// No manager from an earlier run may write its slots back.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Play.StartProgram();
		Play.Touch("BnGameCenter");
		Assert.True(AchievementsWrapper.authenticated);
	}

	/// <summary>
	/// Flies the mission by held keys as a player would: to the shown waypoint, at the nearest enemy
	/// with the guns firing when it is ahead, and home to the landing point once the mission is
	/// complete; fast-forward on the long legs. Stops when the landing screen loads.
	/// </summary>
	static void FlyToLanding(string scene, float seconds)
	{
		for (int frame = 0; frame < seconds * 60 && Application.loadedLevelName == scene; frame++)
		{
			BaseFighter player = MainGame.Instance.Player;
			BaseMission mission = MainGame.Instance.Mission;
			BaseShip enemy = MainGame.Instance.HostileShips
				.Where(s => s != null && s.gameObject.activeInHierarchy && !s.ActiveObj.markedForDeletion)
				.OrderBy(s => Vector3.Distance(s.transform.position, player.transform.position)).FirstOrDefault();
			Vector3? goal = null;
			if (enemy != null)
				goal = enemy.transform.position;
			else if (mission.CurrentWaypoint != null && mission.CurrentWaypoint.gameObject.activeInHierarchy)
				goal = mission.CurrentWaypoint.transform.position;
			else if (mission.MissionComplete)
				goal = MainGame.Instance.Carrier.landingPoint.transform.position;
			if (goal != null)
				Play.SteerToward(goal.Value);
			Host.SetKey(KeyCode.UpArrow, true);
			Vector3 local = goal == null ? Vector3.zero : player.transform.InverseTransformPoint(goal.Value);
			Host.SetKey(InputManager.JOYSTICK_FFWD, enemy == null && (goal == null || local.magnitude > 200f));
			Host.SetKey(KeyCode.Space, enemy != null && local.magnitude < 600f && Mathf.Abs(Mathf.Atan2(local.x, local.z)) < 0.5f);
			Host.Step(Frame);
		}
		foreach (KeyCode key in new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.Space, InputManager.JOYSTICK_FFWD })
			Host.SetKey(key, false);
	}

	/// <summary>Waits on the landing screen for the report card to come in, and answers it.</summary>
	static MissionEndSummary ReportCard()
	{
		for (int i = 0; i < 300 && GameObject.Find("BnContinue") == null; i++)
			Host.Step(Frame);
		Host.Run(0.5f, Frame);
		MissionEndSummary card = Play.Find<MissionEndSummary>();
		Assert.NotNull(card);
		Assert.Equal(Vector3.zero, card.transform.localPosition);
		return card;
	}

	[Fact]
	public void AWonMissionLandsShowsItsReportCardReportsTheAchievementsAndMovesToTheNextMissionSaved()
	{
		StartSignedIn();
		// Mission 1 with 49 kills so far, started as its briefing's card starts it.
		GameStateManager.Instance.LoadState(new GameState { missionNumber = 0, playerKills = 49, storyViewed = true, flags = new List<string>() });
		LoadingScreen.LoadLevel("Mission11Tutorial");
		// Launched, with the HUD up (it takes no keys before).
		Host.Run(8f, Frame);
		FlyToLanding("Mission11Tutorial", 300f);
		Assert.Contains("Group destroyed: Enemies", Host.Log);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Host.Run(0.5f, Frame);
		Assert.Equal("LandingScreen", Application.loadedLevelName);

		MissionReport report = GameStateManager.Instance.currentMissionReport;
		int kills = int.Parse(report.kills);
		Assert.True(kills > 0);
		MissionEndSummary card = ReportCard();
		Assert.Equal("1, Sparrow", card.lblMission.text);
		Assert.Equal(report.kills, card.lblKills.text);
		Assert.Equal(report.lesson, card.lblLesson.text);
		Assert.Equal(new[] { "ReportCardStarOn", "ReportCardStarOn", "ReportCardStarOn" },
			new[] { "Star1", "Star2", "Star3" }.Select(s => card.stars.transform.Find(s).GetComponent<UISprite>().spriteName));
		Assert.Equal("SignatureRuth", card.signatureTex.mainTexture.name);
		// The kills count toward the campaign's, which passes fifty.
		Assert.Equal(49 + kills, GameStateManager.Instance.CurrentState.playerKills);
		Assert.Contains("PlayGamesPlatform: ReportProgress ACHIEVEMENT_ID_KILLS_50 100", Host.Log);

		Play.Touch(card.bnContinue);
		Host.Run(1f, Frame);
		Assert.True(card == null);
		Assert.Equal("MissionHub", Application.loadedLevelName);
		Assert.Equal(1, GameStateManager.Instance.CurrentState.missionNumber);
		Assert.Equal(1, PlayerPrefs.GetInt("slot0MissionNumber", -1));
		Assert.Equal(49 + kills, PlayerPrefs.GetInt("slot0PlayerKills", -1));
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
	}

	[Fact]
	public void AfterMission4TheLandingScreenMovesOnToThePromotionStoryThenTheHub()
	{
		StartSignedIn();
		// Mission 4 from the debug menu, launched; its landing is cleared and commences.
		GameStateManager.Instance.DebugSetupState(3);
		LoadingScreen.LoadLevel("Mission14");
		Host.Run(8f, Frame);
		Assert.True(MainGame.Instance.Launched);
		MainGame.Instance.Mission.CommenceLanding();
		Host.Run(0.5f, Frame);
		Assert.Equal("LandingScreen", Application.loadedLevelName);

		MissionEndSummary card = ReportCard();
		Assert.Equal("4, Sparrow", card.lblMission.text);
		Assert.Contains("PlayGamesPlatform: ReportProgress " + Constants.ACHIEVEMENT_ID_NO_KILLS + " 100", Host.Log);
		Play.Touch(card.bnContinue);
		Host.Run(1f, Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		StoryMission14Promotion story = Play.Find<StoryMission14Promotion>();
		Assert.NotNull(story);
		Assert.Equal("MissionHub", story.nextScene);
		Assert.Equal(4, PlayerPrefs.GetInt("slot0MissionNumber", -1));

		Play.Touch("BnSkip");
		Host.Run(1f, Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
	}

	[Fact]
	public void AShipLostAfterTheLandingClearanceShowsTheFailureScreenAndNoLanding()
	{
		Play.StartAt("Mission14");
		GameStateManager.Instance.DebugSetupState(3);
		Host.Run(8f, Frame);
		// The mission's last line opens the landing point; the player enters it and is cleared.
		BaseMission mission = MainGame.Instance.Mission;
		mission.SendMessage("EnableLandingPoint");
		mission.OnPlayerEntersLandingPoint();
		Assert.True(mission.WaitingForLanding);
		Host.Run(3.5f, Frame);
		// Lost before the landing timer fires; the failure screen is due after it.
		MainGame.Instance.Player.AddDamage(1000f, Vector3.forward);
		Host.Run(1.4f, Frame);
		Assert.True(mission.GameOver);
		Host.Run(3f, Frame);
		Assert.Contains("Can't land, because player has failed.", Host.Log);
		Assert.NotNull(GameObject.Find("GameOverPanel(Clone)"));
		Assert.Equal("Mission14", Application.loadedLevelName);
	}
}
