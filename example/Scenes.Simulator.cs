// Not Unity's: the host's part. The training simulator (SimulatorMission, which the hub's Simulator
// loads), the AI arena and the test missions (AIArena, MissionTest1 and MissionTest2, scenes opened
// on their own): the shared mission scene with each one's own objects on top. Only the objects and
// paths that the scripts find are built.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The simulator: the mission scene with MainGameSimulator in MainGame's place.</summary>
	static void BuildSimulatorMission()
	{
		BuildMission<SimulatorMission, FriendlyFighterLightPlayer>(WireSimulatorMission, typeof(MainGameSimulator));
	}

	/// <summary>
	/// The simulator's own part: the HUD in simulator mode (renderTextureParent set, pause at the
	/// bottom right), the player on simulator guns and rockets, the duck flying ahead of the
	/// player and the enemy ships waiting ahead.
	/// </summary>
	static void WireSimulatorMission(SimulatorMission mission, MissionScene scene)
	{
		scene.Hud.renderTextureParent = Make("RenderTextureParent", scene.Hud.gameObject);
		scene.Panels["TopRightAnchor"].Find("BnPause").parent = scene.Panels["BottomRightAnchor"];

		// Away from the carrier, which the simulator does not launch from.
		scene.Player.transform.position = new Vector3(0f, 0f, 300f);
		Parts.Rearm<LaserWeaponSimulator>(scene);
		scene.Player.gameObject.AddComponent<SimulatorShipAdditions>();

		mission.duck = Ship<FriendlyFighterLight>("Duck", null, "Player", 3f);
		mission.duck.transform.position = new Vector3(15f, 0f, 340f);
		WeaponMounts<LaserWeaponSimulator>(mission.duck.gameObject);
		mission.duck.gameObject.AddComponent<DuckController>();
		scene.Roots.Add(mission.duck.gameObject);

		mission.enemyShips = new List<BaseFighter>();
		for (int i = 0; i < 3; i++)
		{
			EnemyFighterMedium enemy = Ship<EnemyFighterMedium>("EnemyShip" + i, null, "Enemies", 3f);
			enemy.affinity = Affinity.HOSTILE;
			enemy.transform.position = new Vector3(-40f + i * 40f, 0f, 480f);
			enemy.transform.eulerAngles = new Vector3(0f, 180f, 0f);
			if (i % 2 == 0)
				WeaponMounts<RayGunWeaponSimulator>(enemy.gameObject);
			else
				WeaponMounts<ProtonWeaponSimulator>(enemy.gameObject);
			enemy.gameObject.AddComponent<FighterController>();
			mission.enemyShips.Add(enemy);
			scene.Roots.Add(enemy.gameObject);
		}
	}

	/// <summary>
	/// The AI arena: the mission scene with an AIArena, its two squadrons' fighter prefabs and its
	/// target, the ship the camera follows first (the player's).
	/// </summary>
	static void BuildAIArena()
	{
		BuildMission<AIArena>((arena, scene) =>
		{
			arena.prefabA = (GameObject)Resources.Load("AIArena/FighterA");
			arena.prefabB = (GameObject)Resources.Load("AIArena/FighterB");
			arena.target = scene.Player;
		});
	}

	/// <summary>
	/// MissionTest1: straight ahead, the trigger that sends in two Raptors (EnemyTriggerDart) and
	/// Waypoint1; beyond them the trigger that sends in two Tackycephalos (EnemyTriggerTestShip) and
	/// Waypoint2, where the mission is complete. The jumps between them are the player's.
	/// </summary>
	static void WireMissionTest1(MissionTest1 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		EnemySpawnTrigger dart = Parts.Trigger<EnemySpawnTrigger>("EnemyTriggerDart", root, new Vector3(0f, 0f, 450f), 120f);
		dart.ships.AddRange(Parts.Wing<EnemyFighterScout, FighterController>("Raptor", root, "Dart", Affinity.HOSTILE, Vector3.zero, 2).ToArray());
		mission.waypoints.Add(Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 1300f), true));
		EnemySpawnTrigger test = Parts.Trigger<EnemySpawnTrigger>("EnemyTriggerTestShip", root, new Vector3(0f, 0f, 1800f), 120f);
		test.ships.AddRange(Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", root, "TestShip", Affinity.HOSTILE, Vector3.zero, 2).ToArray());
		mission.waypoints.Add(Parts.Waypoint("Waypoint2", root, "Waypoint Beta", new Vector3(0f, 0f, 2600f), false));
	}
}
