using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 9: a campaign state saved to a slot comes back from PlayerPrefs after a restart.</summary>
public class SaveGameTests
{
	[Fact]
	public void ASavedSlotLoadsBackAfterARestart()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GameStateManager.Instance.LoadState(new GameState {
			missionNumber = 7, difficulty = GameDifficulty.Extreme, playerKills = 31, storyViewed = true,
			flags = new List<string> { "normalDifficultyUsed", "m31Neena" } });
		GameStateManager.Instance.SaveCurrentState(2);

		// Everything in the scene goes, the manager too: the next one reads the slots from PlayerPrefs.
		Host.Reset();
		Assert.Null(GameStateManager.Instance.GetState(1));
		GameState? slot = GameStateManager.Instance.GetState(2);
		Assert.True(slot.HasValue);
		GameStateManager.Instance.LoadState(slot.Value);

		GameState state = GameStateManager.Instance.CurrentState;
		Assert.Equal(7, state.missionNumber);
		Assert.Equal(GameDifficulty.Extreme, state.difficulty);
		Assert.Equal(31, state.playerKills);
		Assert.True(state.storyViewed);
		Assert.Equal(new[] { "normalDifficultyUsed", "m31Neena" }, state.flags);
		Assert.True(GameStateManager.Instance.CurrentStateHasFlag("m31Neena"));
		Assert.False(string.IsNullOrEmpty(state.lastSavedDate));
	}
}
