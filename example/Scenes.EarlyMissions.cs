// Not Unity's: the host's part. The first campaign missions' own objects (Mission11Tutorial to
// Mission22Satellite), added to the shared mission scene (Scenes.Mission.cs): what each mission
// script wires in its inspector fields, finds by name (waypoints, event triggers) or by wing group
// (the groups named in OnGroupDestroyed), and the ships those hold. The carrier is the shared
// scene's CarrierShip, moved under the mission's carrierParent where the script moves that parent.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterEarlyMissions()
	{
		Host.RegisterScene("Mission11Tutorial", () => BuildMission<Mission11Tutorial>(WireMission11));
		Host.RegisterScene("Mission12", () => BuildMission<Mission12>(WireMission12));
		Host.RegisterScene("Mission13Shuttle", () => BuildMission<Mission13>(WireMission13));
		Host.RegisterScene("Mission14", () => BuildMission<Mission14>(WireMission14));
		Host.RegisterScene("Mission21", () => BuildMission<Mission21, FriendlyFighterMediumPlayer>(WireMission21));
		Host.RegisterScene("Mission22Satellite", () => BuildMission<Mission22Satellite, FriendlyFighterMediumPlayer>(WireMission22));
	}

	/// <summary>
	/// Mission11Tutorial: Herbert (the duck) flies with the player to Waypoint Gamma, where the
	/// freighter Civet waits to be escorted to Discordia; three Raptors (group Enemies) wait hidden;
	/// the home waypoint by the carrier shows at the end.
	/// </summary>
	static void WireMission11(Mission11Tutorial mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.duck = Parts.Wingman<FriendlyFighterLight, WingmanAIController, LaserWeaponHerbert>("Herbert", scene, new Vector3(30f, 0f, 120f));
		mission.waypointCivet = Parts.Waypoint("WaypointGamma", root, "Waypoint Gamma", new Vector3(0f, 0f, 700f), true);
		mission.waypointHome = Parts.Waypoint("WaypointHome", root, "Discordia", new Vector3(0f, 0f, -200f), false);

		FriendlyFreighter civet = Ship<FriendlyFreighter>("Civet", root, "Civet", 30f);
		civet.transform.localPosition = new Vector3(80f, 0f, 760f);
		civet.gameObject.AddComponent<FreighterController>().waypoints.Add(Parts.Point("CivetRoute", root, new Vector3(150f, 0f, 0f)).transform);
		mission.freighter = civet.gameObject;

		// Each enemy is shown by itself (EnableEnemies), so each waits hidden.
		mission.enemyShips = new List<BaseFighter>();
		foreach (EnemyFighterScout raptor in Parts.Wing<EnemyFighterScout, FighterController>("Raptor", root, "Enemies", Affinity.HOSTILE, new Vector3(-280f, 0f, 600f), 3))
		{
			raptor.gameObject.SetActive(false);
			mission.enemyShips.Add(raptor);
		}
	}

	/// <summary>
	/// Mission12: Herbert (DuckController) shows the barrel roll; the satellite group, which the
	/// mission turns to the player's heading, holds Waypoint XS-1 with the satellite to inspect, an
	/// asteroid field on the way, the ion trail beyond it with a second asteroid field, and the
	/// trigger at the trail's end; the enemy fleet (its ships jump out ten seconds after it shows)
	/// and its two fighter waves (groups 1 and 2, three on Hard in the second) wait hidden; the
	/// carrier sits under carrierParent.
	/// </summary>
	static void WireMission12(Mission12 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.carrierParent = Parts.CarrierParent(scene);
		mission.duckAI = Parts.Wingman<FriendlyFighterLight, DuckController, LaserWeaponHerbert>("Herbert", scene, new Vector3(30f, 0f, 120f)).GetComponent<DuckController>();

		mission.waypointParent = Make("WaypointParent", root, false);
		mission.waypointBuoy = Parts.Waypoint("WaypointXS1", mission.waypointParent, "XS-1", new Vector3(0f, 0f, 700f), true);
		ImmoveableBuoy satellite = Ship<ImmoveableBuoy>("SatelliteXS1", mission.waypointParent, "Satellite", 8f);
		satellite.transform.localPosition = new Vector3(0f, 0f, 720f);
		satellite.gameObject.AddComponent<Inspectable>();
		mission.buoyToInspect = satellite.gameObject;
		mission.asteroidField = Parts.Field<DebrisField>("AsteroidField", mission.waypointParent, new Vector3(0f, 0f, 350f), 150f, "Debris/Asteroid/Asteroid");

		// The ion trail: from the satellite out to the fleet, with the trigger at its end.
		mission.trailGO = Make("Trail", mission.waypointParent);
		mission.trailGO.AddComponent<LineRenderer>().sharedMaterial = new Material((Shader)null);
		mission.trail = mission.trailGO.AddComponent<ParticleTrail>();
		mission.trail.vertices = new List<GameObject>();
		Vector3[] bends = { new Vector3(0f, 0f, 720f), new Vector3(200f, 0f, 1100f), new Vector3(150f, 0f, 1500f), new Vector3(300f, 0f, 1900f) };
		for (int i = 0; i < bends.Length; i++)
			mission.trail.vertices.Add(Parts.Point("TrailPoint" + (i + 1), mission.trailGO, bends[i]));
		mission.asteroidField2 = Parts.Field<DebrisField>("AsteroidField2", mission.waypointParent, new Vector3(200f, 0f, 1500f), 300f, "Debris/Asteroid/Asteroid");
		mission.enemyFleetTrigger = Parts.Trigger<EventTrigger>("EnemyFleetTrigger", mission.waypointParent, bends[bends.Length - 1], 60f, false);

		mission.enemyFleetParent = Make("EnemyFleet", root, false);
		for (int i = 0; i < 2; i++)
		{
			EnemyFreighter freighter = Ship<EnemyFreighter>("EnemyFreighter" + (i + 1), mission.enemyFleetParent, "Fleet", 30f);
			freighter.affinity = Affinity.HOSTILE;
			freighter.transform.localPosition = new Vector3(80f + i * 120f, 0f, 1200f);
			JumpOutAfterTimeController pilot = freighter.gameObject.AddComponent<JumpOutAfterTimeController>();
			pilot.hintDontAvoidCollisions = pilot.hintDontEvadeFire = pilot.hintDontChangeState = true;
		}
		mission.enemyFighterParent = Make("EnemyFighters", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.enemyFighterParent, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 2);
		mission.enemyFighterParent2 = Make("EnemyFighters2", root, false);
		List<EnemyFighterScout> second = Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.enemyFighterParent2, "2", Affinity.HOSTILE, new Vector3(0f, 0f, -250f), 3);
		second[2].GetComponent<WingGroupMember>().useAtDifficulty = GameDifficulty.Hard;
	}

	/// <summary>
	/// Mission13Shuttle: the shuttle flies its route to the jump point with Jacques and Herbert as its
	/// escort (wing group Shuttle; the script hands both to the player's group, "player"); the shuttle
	/// sets off the first wave's trigger; three waves (groups 1 to 3) wait hidden; the carrier's
	/// waypoint for the way home.
	/// </summary>
	static void WireMission13(Mission13 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		// The wing group that the script hands the wingmen to (Mission13.cs:128).
		scene.Player.GetComponent<WingGroupMember>().groupID = "player";
		mission.carrierParent = Parts.CarrierParent(scene);

		FriendlyShuttle shuttle = Ship<FriendlyShuttle>("Shuttle", root, "Shuttle", 8f);
		shuttle.transform.localPosition = new Vector3(0f, 0f, 220f);
		shuttle.gameObject.AddComponent<FreighterController>().waypoints.Add(Parts.Point("JumpPoint", root, new Vector3(0f, 0f, 1800f)).transform);
		mission.shuttle = shuttle;
		mission.jacques = Parts.Fighter<FriendlyFighterLight, WingmanAIController, LaserWeapon>("Jacques", root, "Shuttle", Affinity.FRIENDLY, new Vector3(-30f, 0f, 200f));
		mission.duck = Parts.Fighter<FriendlyFighterLight, WingmanAIController, LaserWeaponHerbert>("Herbert", root, "Shuttle", Affinity.FRIENDLY, new Vector3(30f, 0f, 200f));
		mission.arrowSpeedGauge = Arrow(scene.Panels["BottomRightAnchor"].gameObject);
		mission.arrowComm = Arrow(scene.Panels["BottomRightAnchor"].gameObject);

		EventTriggerNPC trigger = Parts.Trigger<EventTriggerNPC>("FirstWaveTrigger", root, new Vector3(0f, 0f, 700f), 60f, true);
		trigger.npcThatTriggersEvent = shuttle;
		mission.firstWaveTrigger = trigger;
		mission.firstWave = Make("FirstWave", root, false);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.firstWave, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 1100f), 2);
		mission.secondWave = Make("SecondWave", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.secondWave, "2", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
		mission.thirdWave = Make("ThirdWave", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.thirdWave, "3", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
		mission.waypointCarrier = Parts.Waypoint("WaypointCarrier", root, "Discordia", Vector3.zero, false).gameObject;
	}

	/// <summary>
	/// Mission14: three hidden waves (groups 1 to 3) of Triferocious torpedo ships, which go for
	/// Discordia, with Raptors; the carrier's waypoint; the landing point closed until the last wave
	/// is gone (EnableLandingPoint opens it).
	/// </summary>
	static void WireMission14(Mission14 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		scene.Carrier.landingPoint.GetComponent<Collider>().enabled = false;
		mission.wave1 = Wave14("Wave1", root, "1", new Vector3(0f, 0f, 900f), scene.Carrier);
		mission.wave2 = Wave14("Wave2", root, "2", new Vector3(-800f, 0f, 300f), scene.Carrier);
		mission.wave3 = Wave14("Wave3", root, "3", new Vector3(800f, 0f, -300f), scene.Carrier);
		mission.waypointCarrier = Parts.Waypoint("WaypointCarrier", root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>A hidden wave: two torpedo ships set on the carrier and two Raptors, in one wing group.</summary>
	static GameObject Wave14(string name, GameObject root, string group, Vector3 position, FriendlyCarrier carrier)
	{
		GameObject wave = Make(name, root, false);
		foreach (EnemyTorpedoBoat boat in Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", wave, group, Affinity.HOSTILE, position, 2))
			boat.GetComponent<FighterController>().specificsToDestroy.Add(carrier);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", wave, group, Affinity.HOSTILE, position + new Vector3(0f, 0f, 60f), 2);
		return wave;
	}

	/// <summary>
	/// Mission21: the three point patrol in a Leghorn with Jacques: Waypoint1 shown, Waypoint2 past
	/// EnemyTrigger2 and the asteroids, Waypoint3, the home waypoint; six Raptors (group 1) at
	/// Waypoint1, a second wave (group 2) at the trigger, and the Tackycephalos to scan (group 3, one
	/// more on Hard), whom Jacques does not harm until they are scanned.
	/// </summary>
	static void WireMission21(Mission21 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.arrowFWD = scene.Panels["BottomLeftAnchor"].Find("TutorialArrow").GetComponent<TutorialArrow>();
		Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 700f), true);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", root, "Waypoint Beta", new Vector3(700f, 0f, 1300f), false).gameObject;
		mission.waypoint3 = Parts.Waypoint("Waypoint3", root, "Waypoint Gamma", new Vector3(0f, 0f, 1900f), false).gameObject;
		mission.waypointHome = Parts.Waypoint("WaypointHome", root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
		Parts.Trigger<EventTrigger>("EnemyTrigger2", root, new Vector3(350f, 0f, 1000f), 80f, true);
		mission.asteroids = Parts.Field<DebrisField>("Asteroids", root, new Vector3(550f, 0f, 1150f), 200f, "Debris/Asteroid/Asteroid");

		mission.wave1Parent = Make("Wave1", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 1000f), 6);
		mission.wave2Parent = Make("Wave2", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave2Parent, "2", Affinity.HOSTILE, new Vector3(600f, 0f, 1000f), 3);
		mission.wave3Parent = Make("Wave3", root, false);
		List<EnemyFighterMedium> scan = Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave3Parent, "3", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
		scan[2].GetComponent<WingGroupMember>().useAtDifficulty = GameDifficulty.Hard;

		FriendlyFighterMedium jacques = Parts.Wingman<FriendlyFighterMedium, WingmanAIController, LaserWeapon>("Jacques", scene, new Vector3(30f, 0f, 120f));
		mission.jacquesAI = jacques.GetComponent<WingmanAIController>();
		mission.shipsToInspect = new List<Inspectable>();
		foreach (EnemyFighterMedium ship in scan)
		{
			mission.shipsToInspect.Add(ship.gameObject.AddComponent<Inspectable>());
			mission.jacquesAI.specificsToNotHarm.Add(ship);
		}
	}

	/// <summary>
	/// Mission22Satellite: Jacques in his Leghorn; the jump points; the first wave (group 1) and
	/// the relay's parts, each brought to the player: Waypoint2, the relay (EnemySatellite) with its
	/// second wave (group 2), and Waypoint3, the jump point home; the carrier under carrierParent.
	/// </summary>
	static void WireMission22(Mission22Satellite mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.carrierParent = Parts.CarrierParent(scene);
		mission.jacques = Parts.Wingman<FriendlyFighterMedium, WingmanAIController, LaserWeapon>("Jacques", scene, new Vector3(30f, 0f, 120f));
		mission.jumpPoint1 = Parts.Waypoint("JumpPoint1", root, "Jump Point", Vector3.zero, false);
		mission.jumpPoint2 = Parts.Waypoint("JumpPoint2", root, "Jump Point", Vector3.zero, false);
		mission.waypointCarrier = Parts.Waypoint("WaypointCarrier", root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;

		mission.firstWave = Make("FirstWave", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.firstWave, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 300f), 3);
		mission.waypoint2Parent = Make("Waypoint2Parent", root, false);
		Parts.Waypoint("Waypoint2", mission.waypoint2Parent, "Comm Relay", new Vector3(0f, 0f, 700f), true);
		mission.satelliteParent = Make("SatelliteParent", root, false);
		EnemySatellite relay = Ship<EnemySatellite>("EnemySatellite", mission.satelliteParent, "Relay", 10f);
		relay.affinity = Affinity.HOSTILE;
		relay.transform.localPosition = new Vector3(0f, 0f, 200f);
		mission.secondWave = Make("SecondWave", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.secondWave, "2", Affinity.HOSTILE, new Vector3(0f, 0f, 300f), 3);
		mission.waypoint3Parent = Make("Waypoint3Parent", root, false);
		Parts.Waypoint("Waypoint3", mission.waypoint3Parent, "Jump Point", new Vector3(0f, 0f, 500f), true);
	}
}
