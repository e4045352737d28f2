using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1, 2 and 14: the program's start, a new campaign and sign-in, through the example's scenes.</summary>
public class StartTests
{
	const float Frame = Play.Frame;

	[Fact]
	public void StartShowsTheTitleScreenWithResumeAndLoadOnlyForASave()
	{
		// No manager from an earlier run may write its slots back.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Play.StartProgram();
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("BnStart"));
		Assert.NotNull(GameObject.Find("BnCredits"));
		Assert.Null(GameObject.Find("BnResume"));
		Assert.Null(GameObject.Find("BnLoad"));
		Assert.Equal("Music_Title", MusicManager.Instance.GetComponent<AudioSource>().clip.name);

		GameStateManager.Instance.LoadState(new GameState { missionNumber = 2, flags = new List<string>() });
		GameStateManager.Instance.SaveCurrentState(0);
		Play.StartProgram();
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("BnResume"));
		Assert.NotNull(GameObject.Find("BnLoad"));

		// Outside debug mode (which the debug tests turn on), C deletes no save, and the in-flight
		// keys B and L do nothing here.
		Constants.DEBUG_ON = false;
		Play.Key(KeyCode.C);
		Play.Key(KeyCode.B);
		Play.Key(KeyCode.L);
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
		Play.StartProgram();
		Assert.NotNull(GameObject.Find("BnResume"));
	}

	[Fact]
	public void NormalStartsAFreshCampaignThatPlaysTheIntroStoryThenLoadsMission10()
	{
		Play.StartProgram();
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Play.Touch("BnStart");
		Host.Run(1f, Frame);
		Play.Touch("BnNormal");
		GameState state = GameStateManager.Instance.CurrentState;
		Assert.Equal(GameDifficulty.Normal, state.difficulty);
		Assert.Equal(-1, state.missionNumber);
		Assert.Empty(state.flags);

		Host.Run(0.5f, Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType(typeof(StoryIntro)));
		// Each line waits for a tap; the story ends on its own after the last one.
		for (int i = 0; i < 200 && GameObject.Find("ClickHandler") != null; i++)
		{
			Play.Touch("ClickHandler");
			Host.Run(0.5f, Frame);
		}
		Host.Run(0.5f, Frame);
		Assert.Equal(10, Host.Log.FindAll(line => line.Contains(" Says: ")).Count);
		Assert.Equal("Mission10", Application.loadedLevelName);
	}

	[Fact]
	public void TheGooglePlayButtonSignsInShowsTheAchievementsAndLetsProgressThrough()
	{
		Play.StartProgram();
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Play.Touch("BnGameCenter");
		Assert.True(AchievementsWrapper.authenticated);
		Assert.False(((StartScreen)Object.FindObjectOfType(typeof(StartScreen))).connectingOverlay.activeSelf);
		Assert.Contains("PlayGamesPlatform: ShowAchievementsUI", Host.Log);

		AchievementsWrapper.ReportProgress(Constants.ACHIEVEMENT_ID_NO_KILLS);
		Assert.Contains("PlayGamesPlatform: ReportProgress " + Constants.ACHIEVEMENT_ID_NO_KILLS + " 100", Host.Log);
	}
}
