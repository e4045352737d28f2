using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6, 7, 8's failure and 10: Mission10 flown, its environment, its shield screen hit, paused and lost, in the example's mission scene; a wingman's comm orders.</summary>
public class MissionTests
{
	const float Frame = Play.Frame;

	/// <summary>A fresh Normal campaign at Mission10, run past the launch.</summary>
	static Mission10 StartMission10()
	{
		Play.StartAt("Mission10");
		// The scene is built at the end of that frame; the mission reads the state as it starts.
		GameStateManager.Instance.LoadState(new GameState { missionNumber = -1, flags = new List<string>() });
		Host.Run(8f, Frame);
		Assert.True(MainGame.Instance.Launched);
		return (Mission10)MainGame.Instance.Mission;
	}

	[Fact]
	public void Mission10FlownByKeysAndATouchLandsAndLoadsTheHub()
	{
		Mission10 mission = StartMission10();
		InGameGUI hud = MainGame.Instance.InGameGUI;
		bool skip = false;
		for (int frame = 0; frame < 60 * 400 && Application.loadedLevelName == "Mission10"; frame++)
		{
			BaseFighter player = MainGame.Instance.Player;
			// B moves the instructor's lines on, every other frame.
			skip = !skip && hud.CurrentMessageBubble != null;
			Host.SetKey(KeyCode.B, skip);
			Buoy buoy = mission.buoys.Find(b => b != null && b.gameObject.activeInHierarchy);
			Vector3? goal = null;
			if (mission.waypointBuoy.gameObject.activeInHierarchy && mission.waypointBuoy.enabled)
				goal = mission.waypointBuoy.transform.position;
			else if (buoy != null)
				goal = buoy.transform.position;
			else if (mission.MissionComplete)
				goal = MainGame.Instance.Carrier.landingPoint.transform.position;
			else if (mission.herbert.affinity == Affinity.HOSTILE)
				goal = mission.herbert.transform.position;
			if (goal != null && hud.shipControlsEnabled)
				Play.SteerToward(goal.Value);
			// Full speed once the speed lesson allows it; fast-forward on the long legs.
			Host.SetKey(KeyCode.UpArrow, hud.ChangeSpeedEnabled);
			bool far = goal != null && Vector3.Distance(goal.Value, player.transform.position) > 150f && buoy == null;
			Host.SetKey(InputManager.JOYSTICK_FFWD, far && hud.TurboEnabled);
			// L locks the buoy on the targeting screen; Space fires at the buoys; for Chen a finger
			// on the gun button (at its place on the screen) turns auto-fire on.
			Host.SetKey(KeyCode.L, frame % 2 == 0 && hud.targetingScreen.Target is Buoy && !hud.targetingScreen.TargetLocked);
			Host.SetKey(KeyCode.Space, hud.GunsEnabled && buoy != null);
			Vector2 gun = UICamera.mainCamera.WorldToScreenPoint(hud.bnFire.transform.position);
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
				Host.SetTouches(new Touch { position = gun, tapCount = 1, phase = TouchPhase.Ended });
			else if (Input.touchCount == 0 && mission.herbert.affinity == Affinity.HOSTILE && !hud.Firing)
				Host.SetTouches(new Touch { position = gun, tapCount = 1, phase = TouchPhase.Began });
			else
				Host.SetTouches();
			Host.Step(Frame);
		}
		Assert.All(mission.buoys, b => Assert.True(b == null));
		Assert.Contains("Flurry: logEvent Tutorial-8-Herbert-Shot", Host.Log);
		Assert.Contains("Flurry: logEvent Tutorial-9-Landing", Host.Log);
		Host.Run(0.5f, Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
	}

	/// <summary>Sets the pause menu's graphics slider (0 is Low, 1 is High) and applies it with Back.</summary>
	static void SetGraphicsLevel(float slider)
	{
		Play.Touch("BnPause");
		Play.Touch("BnSettings");
		Play.Find<SettingsScreen>().gfxQuality.sliderValue = slider;
		Play.Touch("BnBack");
		Play.Touch("BnContinue");
	}

	[Fact]
	public void TheEnvironmentIsAppliedAndTheHighGraphicsLevelSwitchesToTheHQSkybox()
	{
		FXLevel before = GraphicsSettings.CurrentFXLevel;
		StartMission10();
		// A ship in the scene holds its material, as the ship prefabs do.
		Material metal = (Material)Resources.Load("Ships/FriendlyFighterLight/FriendlyFighterLightMaterial");
		new GameObject("Ship").AddComponent<MeshRenderer>().sharedMaterial = metal;
		Skybox sky = MainGame.Instance.MainCamera.GetComponent<Skybox>();
		SetGraphicsLevel(1f);
		Assert.Equal("Skybox1HQ", sky.material.name);
		Assert.Equal("MetalRamp", metal.GetTexture("_Ramp").name);
		Assert.Equal("SpaceDebrisRegular", MainGame.Instance.spaceDebrisField.particlePrefab.name);
		SetGraphicsLevel(0f);
		Assert.Equal(FXLevel.Low, GraphicsSettings.CurrentFXLevel);
		Assert.Equal("Skybox1", sky.material.name);
		// The level is kept for the program: the other tests fly at the one they had.
		GraphicsSettings.CurrentFXLevel = before;
	}

	[Fact]
	public void TheCommMenusHelpOrderKeepsTheWingmanCloseAndTheTutorialHasNoCommButton()
	{
		Play.StartAt("Mission21");
		GameStateManager.Instance.DebugSetupState(4);
		Host.Run(12f, Frame);
		Play.Touch("BnComm");
		Play.Touch("BnHelp");
		Assert.Equal(BaseShipAIController.AIState.stayCloseToSpecificsToDefend, Play.Find<WingmanAIController>().aiState);
		Assert.Contains("Help", Host.Log);

		StartMission10();
		Assert.Null(GameObject.Find("BnComm"));
	}

	[Fact]
	public void AHitShowsOnTheShieldScreensSectionAndArmour()
	{
		StartMission10();
		BaseFighter player = MainGame.Instance.Player;
		Transform model = MainGame.Instance.InGameGUI.shieldScreen.transform.Find("ShieldScreenLight(Clone)");
		UISprite front = model.Find("Shield0").GetComponent<UISprite>(), hull = model.Find("ShieldScreenShip").GetComponent<UISprite>();
		Assert.Equal(Constants.SHIELD_COLORS[3], front.color);
		Assert.Equal(Constants.SHIELD_COLORS[3], hull.color);
		// From ahead: the front section's 40 gone, 10 on the armour's 30.
		player.AddDamage(50f, player.transform.forward);
		Host.Step(Frame);
		Assert.Equal(Constants.SHIELD_COLORS[0], front.color);
		Assert.Equal(Constants.SHIELD_COLORS[2], hull.color);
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

		// Settings opens in place of the menu; Back applies them and brings the menu back.
		Play.Touch("BnSettings");
		Assert.NotNull(GameObject.Find("SettingsPanel(Clone)"));
		Assert.Null(GameObject.Find("PauseScreen(Clone)/BnContinue"));
		Play.Touch("BnBack");
		Assert.Null(GameObject.Find("SettingsPanel(Clone)"));
		Assert.NotNull(GameObject.Find("PauseScreen(Clone)/BnContinue"));

		Play.Touch("BnContinue");
		Assert.False(MainGame.Instance.Paused);
		Assert.Null(GameObject.Find("PauseScreen(Clone)"));
		Host.Run(0.5f, Frame);
		Assert.NotEqual(at, player.position);

		// A line that waits for its button holds the game; the mission clearing its lines lets it go on.
		InGameGUI hud = MainGame.Instance.InGameGUI;
		hud.ClearMessageQueue();
		hud.ShowMessage("Wait for me", true, false);
		Host.Run(0.5f, Frame);
		at = player.position;
		Host.Step(Frame);
		Assert.Equal(at, player.position);
		hud.ClearMessageQueue();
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
