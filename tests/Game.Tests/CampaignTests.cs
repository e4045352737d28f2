using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 6 for the whole campaign: every mission scene in the table loads, launches and runs its opening.</summary>
public class CampaignTests
{
	[Fact]
	public void EveryMissionSceneLoadsLaunchesAndRunsItsFirstSecondsWithoutAnException()
	{
		List<string> failures = new List<string>();
		for (int number = 0; GameStateManager.Instance.GetMissionData(number) != null; number++)
		{
			string scene = GameStateManager.Instance.GetMissionData(number).missionSceneID;
			Play.StartAt(scene);
			// As the debug menu starts a mission: the campaign at its number.
			GameStateManager.Instance.LoadState(new GameState { flags = new List<string>() });
			GameStateManager.Instance.DebugSetupState(number);
			Host.Run(15f, Play.Frame);
			if (Application.loadedLevelName != scene || MainGame.Instance == null || !MainGame.Instance.Launched)
				failures.Add(scene + ": not launched");
			string thrown = Host.Log.Find(line => line.Contains("Exception"));
			if (thrown != null)
				failures.Add(scene + ": " + thrown);
		}
		Assert.True(failures.Count == 0, string.Join("\n", failures));
	}
}
