using UnityEngine;
using Xunit;

/// <summary>Job 9: save into a slot from the hub terminal, then load it from the title screen after a restart, through the panels' buttons.</summary>
public class SaveGameTests
{
	[Fact]
	public void ASlotSavedFromTheHubTerminalLoadsFromTheTitleScreenAfterARestart()
	{
		HubTests.ResumeToHub(6, true);
		Play.Touch("BnData");
		Play.Touch("BnSave");
		LoadAndSavePanel panel = Play.Find<LoadAndSavePanel>();
		Assert.Equal("Save Game", panel.lblHeadline.text);
		Assert.Equal("Empty", panel.slots[1].lblDifficulty.text);
		Play.Touch("BnSlot1");
		Assert.Equal("Success!", Play.Find<Alert>().lblHeadline.text);
		Play.Touch("BnOkay");
		Assert.Equal("Mission:\n7", panel.slots[1].lblMission.text);
		// A flag set while playing stays out of the saved slot.
		GameStateManager.Instance.CurrentStateSetFlag("afterSave");
		Assert.DoesNotContain("afterSave", GameStateManager.Instance.GetState(1).Value.flags);

		// Overwriting asks first.
		Play.Touch("BnSlot1");
		Assert.Equal("Please Confirm", Play.Find<Alert>().lblHeadline.text);
		Play.Touch("BnOkay");
		Assert.Equal("Success!", Play.Find<Alert>().lblHeadline.text);
		Play.Touch("BnOkay");
		Play.Touch("BnCancel");

		Play.StartProgram();
		Play.Touch("BnLoad");
		panel = Play.Find<LoadAndSavePanel>();
		Assert.Equal("Load Game", panel.lblHeadline.text);
		Assert.Equal("Slot 1", panel.slots[1].lblSlot.text);
		Assert.Equal("Mission:\n7", panel.slots[1].lblMission.text);
		Assert.Null(GameObject.Find("BnSlot2"));
		Play.Touch("BnSlot1");
		Host.Run(1f, Play.Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
		Assert.Equal(6, GameStateManager.Instance.CurrentState.missionNumber);
		Assert.True(GameStateManager.Instance.CurrentState.storyViewed);
		// Nor does it reach the slot that was loaded.
		GameStateManager.Instance.CurrentStateSetFlag("afterLoad");
		Assert.DoesNotContain("afterLoad", GameStateManager.Instance.GetState(1).Value.flags);
	}

	[Fact]
	public void ASignedInPlayerSavesToTheEmptyCloudSlotAndLoadsItBack()
	{
		// No manager from an earlier run may write its slots back.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GameStateManager.Instance.LoadState(new GameState { missionNumber = 4, flags = new System.Collections.Generic.List<string>() });
		GameStateManager.Instance.SaveCurrentState(0);
		Play.StartProgram();
		Play.Touch("BnGameCenter");
		Play.Touch("BnResume");
		Host.Run(1f, Play.Frame);
		Play.Touch("BnClose");
		Play.Touch("BnData");
		Play.Touch("BnSave");
		// The empty cloud answers, and the connecting overlay goes.
		Assert.False(Play.Find<MissionHub>().connectingOverlay.activeSelf);
		LoadAndSavePanel panel = Play.Find<LoadAndSavePanel>();
		Assert.Equal("Cloud", panel.slots[4].lblSlot.text);
		Assert.Equal("Empty", panel.slots[4].lblDifficulty.text);
		Play.Touch("BnSlot4");
		Assert.Equal("Success!", Play.Find<Alert>().lblHeadline.text);
		Assert.Contains("PlayGamesPlatform: UpdateState slot 0", Host.Log);
		Play.Touch("BnOkay");

		Play.StartProgram();
		Play.Touch("BnLoad");
		Assert.Equal("Mission:\n5", Play.Find<LoadAndSavePanel>().slots[4].lblMission.text);
		Play.Touch("BnSlot4");
		Host.Run(1f, Play.Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
		Assert.Equal(4, GameStateManager.Instance.CurrentState.missionNumber);
	}
}
