using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6, 7 and 8's failure: Mission10 flown, paused and lost, in the example's mission scene.</summary>
public class MissionTests
{
	const float Frame = Play.Frame;

	/// <summary>A fresh Normal campaign at Mission10, run past the launch.</summary>
	static Mission10 StartMission10()
	{
		GameStateManager.Instance.LoadState(new GameState { missionNumber = -1, flags = new List<string>() });
		Play.StartAt("Mission10");
		Host.Run(8f, Frame);
		Assert.True(MainGame.Instance.Launched);
		return (Mission10)MainGame.Instance.Mission;
	}

	/// <summary>A key pressed for one frame.</summary>
	static void Key(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Step(Frame);
		Host.SetKey(key, false);
		Host.Step(Frame);
	}

	[Fact]
	public void PauseStopsTheGameAndContinueResumesIt()
	{
		StartMission10();
		Transform player = MainGame.Instance.Player.transform;
		Play.Touch("BnPause");
		Vector3 at = player.position;
		Assert.True(MainGame.Instance.Paused);
		Assert.NotNull(GameObject.Find("PauseScreen(Clone)/BnContinue"));
		Host.Run(1f, Frame);
		Assert.Equal(at, player.position);

		Play.Touch("BnContinue");
		Assert.False(MainGame.Instance.Paused);
		Assert.Null(GameObject.Find("PauseScreen(Clone)"));
		Host.Run(0.5f, Frame);
		Assert.NotEqual(at, player.position);
	}

	[Fact]
	public void LosingTheShipShowsGameOverAndRetryReloadsTheMission()
	{
		StartMission10();
		MainGame.Instance.Player.AddDamage(1000f, Vector3.forward);
		Host.Run(1.5f, Frame);
		Assert.True(MainGame.Instance.Mission.GameOver);
		Assert.Null(GameObject.Find("GameOverPanel(Clone)"));
		Host.Run(1f, Frame);
		Assert.NotNull(GameObject.Find("GameOverPanel(Clone)"));

		MainGame before = MainGame.Instance;
		Play.Touch("BnRetry");
		Host.Run(0.5f, Frame);
		Assert.Equal("Mission10", Application.loadedLevelName);
		Assert.NotSame(before, MainGame.Instance);
		Assert.False(MainGame.Instance.Mission.GameOver);
	}
}
