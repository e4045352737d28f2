using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 and 17: the training simulator reached from the hub, and the AI arena opened on its own.</summary>
public class SimulatorTests
{
	const float Frame = Play.Frame;

	[Fact]
	public void TheHubsSimulatorLetsThePlayerDestroyASimulatorShipAndMenuLeavesIt()
	{
		// Mission 3 (number 2) shows the hub's Simulator.
		HubTests.ResumeToHub(2, true);
		Play.Touch("BnSimulator");
		Host.Run(1f, Frame);
		Assert.Equal("SimulatorMission", Application.loadedLevelName);
		Assert.IsType<MainGameSimulator>(MainGame.Instance);
		Assert.True(MainGame.Instance.Launched);
		Assert.Equal(SoundManager.SFXSet.Simulator, SoundManager.Instance.CurrentSet);
		Assert.Same(Resources.Load("Environments/Skyboxes/Simulator/SimulatorSkybox"), MainGame.Instance.MainCamera.GetComponent<Skybox>().material);

		// The player steers at the first enemy by the arrow keys, fires the guns when it is
		// ahead, and a rocket whenever the lock is full.
		SimulatorMission mission = (SimulatorMission)MainGame.Instance.Mission;
		BaseFighter player = MainGame.Instance.Player;
		BaseFighter enemy = mission.enemyShips[0];
		GameObject bnRocket = GameObject.Find("BnRocket");
		for (int frame = 0; frame < 60 * 30 && enemy != null; frame++)
		{
			Vector3 local = player.transform.InverseTransformPoint(enemy.transform.position);
			float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
			Host.SetKey(KeyCode.RightArrow, angle > 3f);
			Host.SetKey(KeyCode.LeftArrow, angle < -3f);
			Host.SetKey(KeyCode.Space, Mathf.Abs(angle) < 10f);
			if (player.RocketTargetCounter == 1 && frame % 30 == 0)
				UICamera.Notify(bnRocket, "OnPress", true);
			Host.Step(Frame);
		}
		// The player's shot destroyed it (not the duck's): the game counts the player's kill, then
		// the ship is gone in a simulator explosion.
		Assert.True(enemy == null);
		Assert.Equal("Combatant destroyed: EnemyShip0", Host.Log[Host.Log.IndexOf("Player shot one down!") + 1]);
		Assert.NotNull(GameObject.Find("ExplosionMediumSim(Clone)"));
		Assert.Equal(2, MainGame.Instance.HostileShips.Count);
		Host.SetKey(KeyCode.Space, false);

		Play.Touch("BnPause");
		Play.Touch("BnMenu");
		Host.Run(0.5f, Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
	}

	[Fact]
	public void TheArenasSquadronsFightAndBothRespawnWhenOneIsDestroyed()
	{
		Play.StartAt("AIArena");
		for (int i = 0; i < 60 * 10 && Fighters().Count < 4; i++)
			Host.Step(Frame);
		// Each spawned fighter flies under a FighterController; the player's ship is cleared away.
		List<BaseFighter> first = Fighters();
		Assert.Equal(4, first.Count);
		Assert.All(first, f => Assert.NotNull(f.GetComponent<FighterController>()));
		Assert.Null(MainGame.Instance.Player);

		// Under a minute of fighting destroys one squadron; the arena logs the survivors' health.
		for (int frame = 0; frame < 60 * 180 && !Host.Log.Exists(l => l.StartsWith("Arena: Group destroyed: ")); frame++)
			Host.Step(Frame);
		Assert.Contains(Host.Log, l => l.StartsWith("Arena: Group destroyed: "));
		string survivors = Host.Log.Find(l => l.StartsWith("############### remaining group: "));
		Assert.NotNull(survivors);
		Assert.Contains(" -- fitness: ", survivors);
		Assert.Contains(Host.Log, l => l.StartsWith("calculating Fighter"));

		// Both squadrons are there again, two each, all new.
		Host.Step(Frame);
		List<BaseFighter> second = Fighters();
		Assert.Equal(2, second.FindAll(f => f.GetComponent<WingGroupMember>().groupID == "A").Count);
		Assert.Equal(2, second.FindAll(f => f.GetComponent<WingGroupMember>().groupID == "B").Count);
		Assert.DoesNotContain(second, f => first.Contains(f));
	}

	/// <summary>The fighters in play: active and not cleared away.</summary>
	static List<BaseFighter> Fighters()
	{
		return new List<BaseFighter>(Object.FindObjectsOfType<BaseFighter>()).FindAll(
			f => f.gameObject.activeInHierarchy && !f.ActiveObj.markedForDeletion);
	}
}
