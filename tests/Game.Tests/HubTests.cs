using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4, 10 and 11: the mission hub, its terminal, the settings and the controls, from a saved game.</summary>
public class HubTests
{
	/// <summary>A game saved in slot 0, then the program's start, Resume on the title screen, and the hub.</summary>
	internal static void ResumeToHub(int missionNumber, bool storyViewed)
	{
		// No manager from an earlier run may write its slots back.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GameStateManager.Instance.LoadState(new GameState {
			missionNumber = missionNumber, storyViewed = storyViewed, flags = new List<string>() });
		GameStateManager.Instance.SaveCurrentState(0);
		Play.StartProgram();
		Play.Touch("BnResume");
		Host.Run(1f, Play.Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
		// A first visit reminds the player of the touch controls; the player closes the reminder.
		Assert.NotNull(Object.FindObjectOfType(typeof(ShowControlsPanel)));
		Play.Touch("BnClose");
	}

	[Fact]
	public void TheHubShowsTheMissionAndTipDataOpensTheTerminalAndMissionLeadsToTheBriefing()
	{
		ResumeToHub(8, true);
		MissionHub hub = Play.Find<MissionHub>();
		Assert.Equal("Fly Mission 9", hub.arrowMission.GetComponentInChildren<UILabel>().text);
		Assert.Equal(GameStateManager.Instance.GetMissionData(8).tipText, hub.tipText.text);
		Assert.True(hub.tipText.gameObject.activeSelf);
		Assert.False(hub.bnPSA.activeSelf);

		Play.Touch("BnData");
		Assert.NotNull(Play.Find<TerminalMainMenu>());
		Assert.False(hub.arrowMission.gameObject.activeSelf);
		Play.Touch("BnContinue");
		Host.Run(1f, Play.Frame);
		Assert.Null(Play.Find<TerminalMainMenu>());
		Assert.True(hub.arrowMission.gameObject.activeSelf);

		Play.Touch("BnMission");
		Host.Run(0.5f, Play.Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Mission31Briefing briefing = Play.Find<Mission31Briefing>();
		Assert.NotNull(briefing);
		Assert.Equal("Mission31", briefing.nextScene);
	}

	[Fact]
	public void SettingsChangeAndAreKeptAfterARestart()
	{
		ResumeToHub(2, false);
		Play.Touch("BnData");
		Play.Touch("BnOptions");
		Host.Run(0.5f, Play.Frame);
		// The panel (three quarters size) is centred on the 1024x768 screen; its sliders run from
		// x 455.75 to 808.25: graphics at y 272, sensitivity at 511.5, difficulty at 421.5.
		Slide(new Vector2(460f, 272f), new Vector2(460f, 272f));
		Slide(new Vector2(500f, 511.5f), new Vector2(737.75f, 511.5f));
		Slide(new Vector2(800f, 421.5f), new Vector2(800f, 421.5f));
		Play.Touch("BnBack");
		Assert.Null(Play.Find<SettingsScreen>());
		Assert.Equal(FXLevel.Low, GraphicsSettings.CurrentFXLevel);
		Assert.Equal(0.8f, GameStateManager.Instance.JoypadSensitivity, 3);
		Assert.Equal(GameDifficulty.Extreme, GameStateManager.Instance.CurrentState.difficulty);

		// The difficulty belongs to the campaign, kept with it when the game saves: here the
		// autosave when the player goes on to the story.
		Play.Touch("BnContinue");
		Host.Run(1f, Play.Frame);
		Play.Touch("BnStory");

		Play.StartProgram();
		Play.Touch("BnResume");
		Host.Run(1f, Play.Frame);
		Play.Touch("BnData");
		Play.Touch("BnOptions");
		SettingsScreen settings = Play.Find<SettingsScreen>();
		Assert.Equal(0f, settings.gfxQuality.sliderValue);
		Assert.Equal(0.8f, settings.joypadSensitivity.sliderValue, 3);
		Assert.Equal(1f, settings.difficultySlider.sliderValue);
	}

	/// <summary>A finger down on the screen, moved to a second point on the next frame, then lifted.</summary>
	static void Slide(Vector2 from, Vector2 to)
	{
		Host.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Host.Step(Play.Frame);
		Host.SetTouches(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
		Host.Step(Play.Frame);
		Host.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Host.Step(Play.Frame);
		Host.SetTouches();
	}

	[Fact]
	public void ControlsSwitchBetweenTheTouchAndGamepadDiagrams()
	{
		ResumeToHub(2, true);
		Play.Touch("BnData");
		Play.Touch("BnControls");
		ShowControlsPanel panel = Play.Find<ShowControlsPanel>();
		Assert.Equal("ControlsTouch", panel.imgTexture.mainTexture.name);
		Assert.Equal("Show Gamepad Controls", GameObject.Find("BnSwitch").GetComponentInChildren<UILabel>().text);

		Play.Touch("BnSwitch");
		Assert.Equal("ControlsGamepad", panel.imgTexture.mainTexture.name);
		Assert.Equal("Show Touch Controls", GameObject.Find("BnSwitch").GetComponentInChildren<UILabel>().text);
		Play.Touch("BnSwitch");
		Assert.Equal("ControlsTouch", panel.imgTexture.mainTexture.name);

		Play.Touch("BnClose");
		Host.Run(0.1f, Play.Frame);
		Assert.Null(Play.Find<ShowControlsPanel>());
		Assert.NotNull(GameObject.Find("BnSave"));
	}
}
