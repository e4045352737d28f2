/*
 * Two debug routes are checked. On the title screen, a fixed run of corner taps reveals BnDebug,
 * which loads DebugMenu, whose paged entries open stories. In a mission, the keys 1, L and 4 give
 * invincibility, lock the target and destroy it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 16: the debug menu behind the title screen's corner taps, and the cheat keys in a mission.</summary>
public class DebugTests
{
	const float Frame = Play.Frame;

	/// <summary>The corners top-left, top-right, top-right, top-left, top-right, top-right, top-right, top-left, each tapped once.</summary>
	static void TapTheCornerSequence()
	{
		// Both corners sit 10 pixels in from the top edge, since screen y grows upward from the
		// bottom.
		Vector2 left = new Vector2(10f, Screen.height - 10f), right = new Vector2(Screen.width - 10f, Screen.height - 10f);
		foreach (Vector2 corner in new[] { left, right, right, left, right, right, right, left })
		{
			// Each tap takes two frames, a Began touch and then no touches, so the eight taps are
			// seen as separate presses.
			Host.SetTouches(new Touch { position = corner, phase = TouchPhase.Began });
			Host.Step(Frame);
			Host.SetTouches();
			Host.Step(Frame);
		}
	}

	/// <summary>From the title screen, the corner taps and BnDebug open the debug menu.</summary>
	static void OpenTheDebugMenu()
	{
		// With DEBUG_ON cleared, BnDebug must be absent before the taps, so its later presence
		// comes from the corner sequence.
		Constants.DEBUG_ON = false;
		Play.StartProgram();
		Assert.Null(GameObject.Find("BnDebug"));
		TapTheCornerSequence();
		Play.Touch("BnDebug");
		Host.Run(0.5f, Frame);
		Assert.Equal("DebugMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCornerTapsOpenTheDebugMenuWhoseEntriesPageAndLandInTheirStoryAtTheirMission()
	{
		OpenTheDebugMenu();
		Assert.Equal("Story 1-0 / Prologue", GameObject.Find("_0").GetComponentInChildren<UILabel>().text);
		Play.Touch("bnNext");
		Assert.Null(GameObject.Find("_0"));
		Assert.Equal("Story 1-3 (Jacques)", GameObject.Find("_6").GetComponentInChildren<UILabel>().text);

		Play.Touch("_6");
		Host.Run(0.5f, Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType(typeof(StoryMission13)));
		// Opening the entry labelled Story 1-3 also sets the campaign's missionNumber to 2.
		Assert.Equal(2, GameStateManager.Instance.CurrentState.missionNumber);
	}

	[Fact]
	public void InAMissionKey1MakesThePlayerInvincibleAndKey4DestroysTheLockedTarget()
	{
		Play.StartAt("Mission53");
		GameStateManager.Instance.LoadState(new GameState { flags = new List<string>() });
		GameStateManager.Instance.DebugSetupState(18);
		Host.Run(10f, Frame);
		Assert.True(MainGame.Instance.Launched);

		// Invincible is cleared first so that pressing 1 is expected to log ON. It is cleared
		// again after the check so the static setting does not carry into other tests.
		DebugUtils.Invincible = false;
		Play.Key(KeyCode.Alpha1);
		Assert.Contains("DEBUG: Debug: Invincible ON", Host.Log);
		BaseFighter player = MainGame.Instance.Player;
		float armor = player.Armor;
		player.AddDamage(1000f, Vector3.forward);
		Assert.Equal(armor, player.Armor);
		DebugUtils.Invincible = false;

		TargetingScreen targeting = MainGame.Instance.InGameGUI.targetingScreen;
		Combatant target = targeting.Target;
		Assert.NotNull(target);
		Play.Key(KeyCode.L);
		Assert.True(targeting.TargetLocked);
		Play.Key(KeyCode.Alpha4);
		Host.Run(0.5f, Frame);
		Assert.True(target == null);
	}
}
