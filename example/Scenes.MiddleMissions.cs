// Not Unity's: the host's part. The middle campaign missions' own objects (Mission23Freighters to
// Mission42), added on top of the shared mission scene (Scenes.Mission.cs): each mission's
// inspector fields, its ships, waypoints, triggers and debris fields, named and wired as its script
// finds them. The player flies the ship that the mission's report names (Leghorn, Sparrow MK2,
// Tucan), the Sparrow MK2 with its proton cannons; the carrier sits at the origin and the player
// launches northwards (+z) from it.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMiddleMissions()
	{
		Host.RegisterScene("Mission23Freighters", () => BuildMission<Mission23Freighters, FriendlyFighterMediumPlayer>(WireMission23));
		Host.RegisterScene("Mission24CapShip", () => BuildMission<Mission24CapShip, FriendlyFighterMediumPlayer>(WireMission24));
		Host.RegisterScene("Mission31", () => BuildMission<Mission31, FriendlyFighterLightMK2Player>(WireMission31));
		Host.RegisterScene("Mission32LP", () => BuildMission<Mission32, FriendlyFighterLightMK2Player>(WireMission32));
		Host.RegisterScene("Mission33", () => BuildMission<Mission33, FriendlyFighterMediumPlayer>(WireMission33));
		Host.RegisterScene("Mission34", () => BuildMission<Mission34, FriendlyFighterLightMK2Player>(WireMission34));
		Host.RegisterScene("Mission41", () => BuildMission<Mission41, FriendlyBomberPlayer>(WireMission41));
		Host.RegisterScene("Mission42", () => BuildMission<Mission42, FriendlyFighterLightMK2Player>(WireMission42));
	}

	/// <summary>The builders that the middle missions share: hidden groups, mines, turrets, ships at the scene's root.</summary>
	static class Mid
	{
		/// <summary>The mine prefab that the mine fields are made of.</summary>
		public const string MinePrefab = "Debris/Mine/Mine";

		/// <summary>A group of objects that the mission shows later: under the mission's root, hidden.</summary>
		public static GameObject Hidden(string name, MissionScene scene)
		{
			return Make(name, scene.Root, false);
		}

		/// <summary>
		/// A mine placed in the scene, built as the mine prefab is: the model with its body and spike,
		/// the area plane, the mine's trigger sphere and the wider sphere that arms it.
		/// </summary>
		public static Mine MineAt(GameObject parent, Vector3 position)
		{
			GameObject go = Make("Mine", parent);
			go.transform.localPosition = position;
			GameObject model = Make("InnerModel", go);
			GameObject plane = Make("AreaPlane", go);
			plane.AddComponent<MeshRenderer>().sharedMaterial = (Material)Resources.Load("Debris/Mine/MineAreaPlane");
			Mine mine = go.AddComponent<Mine>();
			mine.innerModel = model.transform;
			mine.bodyTransform = Make("Body", model).transform;
			mine.spikeTransform = Make("Spike", model).transform;
			mine.areaPlaneTransform = plane.transform;
			go.AddComponent<ActiveObject>().mainBehaviour = mine;
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 1f;
			go.AddComponent<TriggerCollider>().receiver = mine;
			Parts.Trigger<MineArmTrigger>("ArmTrigger", go, Vector3.zero, 10f).mine = mine;
			return mine;
		}

		/// <summary>
		/// A hostile automatic turret: the platform with its cannon, which carries the gun mounts and
		/// turns toward the target; a trigger sphere that reports to the platform.
		/// </summary>
		public static EnemyTurretPlatform Turret(string name, GameObject parent, Vector3 position)
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = position;
			GameObject cannon = Make("Cannon", go);
			WeaponMounts<LaserWeapon>(cannon);
			EnemyTurretPlatform turret = go.AddComponent<EnemyTurretPlatform>();
			turret.cannon = cannon.transform;
			turret.affinity = Affinity.HOSTILE;
			turret.targetModelPrefab = (GameObject)Resources.Load(TargetModel);
			go.AddComponent<ActiveObject>().mainBehaviour = turret;
			go.AddComponent<TurretAIController>();
			GameObject trigger = Make("Collider", go);
			SphereCollider sphere = trigger.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 5f;
			trigger.AddComponent<TriggerCollider>().receiver = turret;
			return turret;
		}

		/// <summary>A ship that stands at the root of the scene and wakes with it, after the HUD.</summary>
		public static S Loose<S>(S ship, MissionScene scene) where S : BaseShip
		{
			scene.Roots.Add(ship.gameObject);
			return ship;
		}
	}

	/// <summary>
	/// Mission23Freighters: Waypoint1 north of the carrier brings in the first wave (a Terrordactyl
	/// swarm, group Wave1) and Waypoint2; at Waypoint2 the two freighters appear around the player,
	/// and thirty seconds later the reinforcements (Tackycephalos) behind the player. Both freighters
	/// destroyed shows the home waypoint by the carrier.
	/// </summary>
	static void WireMission23(Mission23Freighters mission, MissionScene scene)
	{
		Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Alpha", new Vector3(0f, 0f, 700f), true);
		mission.firstWave = Mid.Hidden("FirstWave", scene);
		Parts.Swarm("Swarm", mission.firstWave, "Wave1", new Vector3(150f, 0f, 950f), 5);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Omicron", new Vector3(400f, 0f, 1400f), false).gameObject;

		// Placed at the player as the player reaches Waypoint2: the freighters lie ahead of the player.
		mission.freighterParent = Mid.Hidden("Freighters", scene);
		mission.enemiesToDestroy = new List<Combatant>();
		foreach (float x in new[] { -90f, 90f })
			mission.enemiesToDestroy.Add(Parts.Hull<EnemyFreighter>(x < 0 ? "Freighter1" : "Freighter2", mission.freighterParent, "Freighters", Affinity.HOSTILE, new Vector3(x, 0f, 220f), 90f, 40f));

		// Placed at the player thirty seconds later: they come in from behind.
		mission.reinforcementsParent = Mid.Hidden("Reinforcements", scene);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Reinforcement", mission.reinforcementsParent, "Reinforcements", Affinity.HOSTILE, new Vector3(0f, 0f, -250f), 3, 0f, 10f);

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission24CapShip, laid out as its briefing tells it: the cruiser lies north, beyond Waypoint
	/// Beta, with a mine field on the straight line to it, so the flight detours west via Waypoint
	/// Alpha. Jacques' bomber (a Tucan, flown by its FighterController) flies in the player's wing.
	/// Waypoint1 brings in a Terrordactyl swarm (group 1) and Waypoint2; Waypoint2 shows the cruiser
	/// EnemyCruiser with its escort (group Escort1). The cruiser is scanned by flying close; then the
	/// bomber goes in with its torpedoes, and the second wave (group Escort2) launches from the
	/// cruiser. The mine field shows when the cruiser is destroyed, in the way home.
	/// </summary>
	static void WireMission24(Mission24CapShip mission, MissionScene scene)
	{
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Alpha", new Vector3(-600f, 0f, 800f), true).gameObject;
		mission.swarm = Parts.Swarm("Swarm", scene.Root, "1", new Vector3(-450f, 0f, 1050f), 5).gameObject;
		mission.swarm.SetActive(false);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Beta", new Vector3(0f, 0f, 1500f), false).gameObject;

		FriendlyBomber bomber = Mid.Loose(Parts.Hull<FriendlyBomber>("Jacques", null, "Player", Affinity.FRIENDLY, new Vector3(40f, 0f, 200f), 0f, 4.5f), scene);
		WeaponMounts<LaserWeapon>(bomber.gameObject);
		mission.bomber = bomber;
		mission.bomberAI = bomber.gameObject.AddComponent<FighterController>();

		// Jacques stops 800 from the cruiser; its escort waits ahead of it.
		Vector3 cruiserAt = new Vector3(0f, 0f, 2100f);
		mission.cruiserParent = Mid.Hidden("CruiserParent", scene);
		EnemyCruiser cruiser = Parts.Hull<EnemyCruiser>("EnemyCruiser", mission.cruiserParent, "Cruiser", Affinity.HOSTILE, cruiserAt, 180f, 45f);
		// Scanned from outside its hull, which is 45 across the middle.
		cruiser.gameObject.AddComponent<Inspectable>().inspectionDistanceThreshold = 110f;
		mission.enemyCruiser = cruiser;
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Escort", mission.cruiserParent, "Escort1", Affinity.HOSTILE, cruiserAt + new Vector3(0f, 0f, -150f), 2, 180f, 10f);

		// Launched from the cruiser's tubes.
		mission.wave2Parent = Mid.Hidden("Wave2", scene);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Launched", mission.wave2Parent, "Escort2", Affinity.HOSTILE, cruiserAt + new Vector3(0f, 0f, -60f), 3, 180f, 10f);

		DebrisField mines = Parts.Field<DebrisField>("MineField", scene.Root, new Vector3(0f, 0f, 1000f), 500f, Mid.MinePrefab, false);
		mines.numObjects = 12;
		mission.mineField = mines.gameObject;

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission31: Neena (a Sparrow MK2) flies in the player's wing. Waypoint1 brings in the Raptors
	/// (group 1) and Waypoint2; Waypoint2 brings in two Terrordactyl swarms (groups 2a and 2b), the
	/// first of them down brings in the third (group 3).
	/// </summary>
	static void WireMission31(Mission31 mission, MissionScene scene)
	{
		Parts.Rearm<ProtonWeapon>(scene);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Epsilon", new Vector3(0f, 0f, 700f), true).gameObject;
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Sigma", new Vector3(-500f, 0f, 1200f), false).gameObject;

		mission.neena = Parts.Wingman<FriendlyFighterLightMK2, WingmanAIController, ProtonWeapon>("Neena", scene, new Vector3(40f, 0f, 200f));

		mission.wave1Parent = Mid.Hidden("Wave1", scene);
		Parts.Wing<EnemyFighterScout, EnemyMediumAIController>("Raptor", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 1000f), 3, 180f, 10f);
		mission.wave2Parent = Mid.Hidden("Wave2", scene);
		Parts.Swarm("Swarm2a", mission.wave2Parent, "2a", new Vector3(-700f, 0f, 1450f), 3);
		Parts.Swarm("Swarm2b", mission.wave2Parent, "2b", new Vector3(-300f, 0f, 1450f), 3);
		mission.wave3Parent = Mid.Hidden("Wave3", scene);
		Parts.Swarm("Swarm3", mission.wave3Parent, "3", new Vector3(-500f, 0f, 900f), 3);

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission32LP: Neena flies in the player's wing. Waypoint1 brings in Tackycephalos (group 1)
	/// and Waypoint2; Waypoint2 shows the listening post, guarded by Baron Odious and his Raptors
	/// (group Enemies).
	/// </summary>
	static void WireMission32(Mission32 mission, MissionScene scene)
	{
		Parts.Rearm<ProtonWeapon>(scene);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Epsilon", new Vector3(0f, 0f, 700f), true).gameObject;
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Sigma", new Vector3(500f, 0f, 1200f), false).gameObject;

		mission.neena = Parts.Wingman<FriendlyFighterLightMK2, WingmanAIController, ProtonWeapon>("Neena", scene, new Vector3(40f, 0f, 200f));

		mission.wave1Parent = Mid.Hidden("Wave1", scene);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 1000f), 3, 180f, 10f);

		mission.listeningPostParent = Mid.Hidden("ListeningPostParent", scene);
		Vector3 post = new Vector3(800f, 0f, 1500f);
		mission.listeningPost = Parts.Hull<EnemyListeningPost>("ListeningPost", mission.listeningPostParent, "ListeningPost", Affinity.HOSTILE, post, 0f, 10f);
		mission.enemyAce = Parts.Fighter<EnemyFighterScoutAce, EnemyMediumAIController, LaserWeapon>("BaronOdious", mission.listeningPostParent, "Enemies", Affinity.HOSTILE, post + new Vector3(-60f, 0f, -80f), 225f);
		Parts.Wing<EnemyFighterScout, EnemyMediumAIController>("Raptor", mission.listeningPostParent, "Enemies", Affinity.HOSTILE, post + new Vector3(-100f, 0f, -120f), 2, 225f, 10f);

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission33: at Waypoint1 the shuttle waits; once it starts its engines its FreighterController
	/// flies it along its route (north, then east to the jump point), past the trigger spheres
	/// ShuttleWP1 to ShuttleWP3 that it sets off. The mines lie along the route and wake near the
	/// player or the shuttle; the turrets show at the turn, the Raptors (group Raptors) at the jump
	/// point.
	/// </summary>
	static void WireMission33(Mission33 mission, MissionScene scene)
	{
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Stella Maris", new Vector3(0f, 0f, 450f), true).gameObject;

		BaseShip shuttle = Mid.Loose(Parts.Hull<FriendlyShuttle>("Shuttle", null, "Shuttle", Affinity.FRIENDLY, new Vector3(40f, 0f, 500f), 0f, 11f), scene);
		// Off until StartShuttle turns it on; its hints as FreighterController.cs:11 wants them.
		FreighterController pilot = shuttle.gameObject.AddComponent<FreighterController>();
		pilot.hintDontAvoidCollisions = pilot.hintDontEvadeFire = pilot.hintDontChangeState = true;
		pilot.enabled = false;
		mission.shuttle = shuttle;

		// The route that the shuttle's pilot flies, and the triggers that it sets off on the way.
		Vector3[] route = { new Vector3(40f, 0f, 1000f), new Vector3(600f, 0f, 1000f), new Vector3(1000f, 0f, 1000f) };
		GameObject routeParent = Make("ShuttleRoute", scene.Root);
		for (int i = 0; i < route.Length; i++)
		{
			GameObject point = Make("Point" + (i + 1), routeParent);
			point.transform.localPosition = route[i];
			pilot.waypoints.Add(point.transform);
			Parts.Trigger<EventTriggerNPC>("ShuttleWP" + (i + 1), scene.Root, route[i], 20f).npcThatTriggersEvent = shuttle;
		}

		mission.mines1 = Make("Mines1", scene.Root);
		for (int i = 0; i < 6; i++)
		{
			Mid.MineAt(mission.mines1, new Vector3(40f + (i % 2 == 0 ? -15f : 15f), 0f, 600f + i * 70f));
			Mid.MineAt(mission.mines1, new Vector3(120f + i * 130f, 0f, 1000f + (i % 2 == 0 ? -15f : 15f)));
		}

		mission.turrets = Mid.Hidden("Turrets", scene);
		Mid.Turret("Turret1", mission.turrets, new Vector3(820f, 0f, 1090f));
		Mid.Turret("Turret2", mission.turrets, new Vector3(820f, 0f, 910f));

		mission.raptors = Mid.Hidden("Raptors", scene);
		Parts.Wing<EnemyFighterScout, EnemyMediumAIController>("Raptor", mission.raptors, "Raptors", Affinity.HOSTILE, new Vector3(1400f, 0f, 1100f), 3, 270f, 10f);

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission34: Genghis (a Leghorn) flies in the player's wing. At Waypoint1 three shuttles jump in
	/// around the player, then the first wave (group 1); a close fly-by transmits each shuttle's
	/// orders. At Waypoint2 the freighter jumps in ahead of the player; its fly-by brings the second
	/// wave (group 2).
	/// </summary>
	static void WireMission34(Mission34 mission, MissionScene scene)
	{
		Parts.Rearm<ProtonWeapon>(scene);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Alpha", new Vector3(0f, 0f, 700f), true).gameObject;
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Gamma", new Vector3(-600f, 0f, 1300f), false).gameObject;

		mission.genghis = Parts.Wingman<FriendlyFighterMedium, WingmanAIController, LaserWeapon>("Genghis", scene, new Vector3(40f, 0f, 200f));

		// Placed at the player, turned as the player is: the shuttles stand ahead, waiting for orders.
		mission.shuttleParent = Make("ShuttleParent", scene.Root);
		BaseShip[] shuttles = new BaseShip[3];
		for (int i = 0; i < 3; i++)
		{
			shuttles[i] = Parts.Hull<FriendlyShuttle>("Shuttle" + (i + 1), mission.shuttleParent, "Shuttles", Affinity.FRIENDLY, new Vector3((i - 1) * 70f, 0f, 120f + 30f * (i % 2)), 0f, 11f);
			shuttles[i].gameObject.AddComponent<StopShipOnEnable>();
			shuttles[i].gameObject.AddComponent<Inspectable>();
			shuttles[i].gameObject.SetActive(false);
		}
		mission.shuttle1 = shuttles[0];
		mission.shuttle2 = shuttles[1];
		mission.shuttle3 = shuttles[2];

		mission.freighter1Parent = Mid.Hidden("Freighter1Parent", scene);
		mission.freighter1 = Parts.Hull<FriendlyFreighter>("Freighter1", mission.freighter1Parent, "Freighter", Affinity.FRIENDLY, Vector3.zero, 0f, 30f);
		mission.freighter1.gameObject.AddComponent<Inspectable>().inspectionDistanceThreshold = 60f;

		mission.wave1Parent = Mid.Hidden("Wave1", scene);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3, 180f, 10f);
		mission.wave2Parent = Mid.Hidden("Wave2", scene);
		Parts.Wing<EnemyFighterScout, EnemyMediumAIController>("Raptor", mission.wave2Parent, "2", Affinity.HOSTILE, new Vector3(250f, 0f, 0f), 4, 270f, 10f);

		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission41: the player flies a Tucan bomber with Specter in the wing, and may jump at once.
	/// The enemy cruiser (group Cruiser) lies in the storm; Waypoint1 and Waypoint2 are placed by the
	/// script after the jumps. Waypoint1 brings in two wings of Tackycephalos (group 1), Waypoint2
	/// two Terrordactyl swarms (groups 2a and 2b), the first of them down a third (group 3).
	/// </summary>
	static void WireMission41(Mission41 mission, MissionScene scene)
	{
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Alpha", Vector3.zero, false).gameObject;
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint Gamma", Vector3.zero, false).gameObject;

		mission.wingman = Parts.Wingman<FriendlyFighterLightMK2, WingmanAIController, ProtonWeapon>("Specter", scene, new Vector3(-40f, 0f, 200f));

		mission.cruiser = Mid.Loose(Parts.Hull<EnemyCruiser>("EnemyCruiser", null, "Cruiser", Affinity.HOSTILE, new Vector3(600f, 0f, 2300f), 200f, 45f), scene);

		// Each wave is placed at the player as it comes in.
		mission.wave1Parent = Mid.Hidden("Wave1", scene);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("TackycephalosA", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(-120f, 0f, 250f), 2, 160f, 10f);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("TackycephalosB", mission.wave1Parent, "1", Affinity.HOSTILE, new Vector3(120f, 0f, 250f), 2, 200f, 10f);
		mission.wave2Parent = Mid.Hidden("Wave2", scene);
		Parts.Swarm("Swarm2a", mission.wave2Parent, "2a", new Vector3(-200f, 0f, 220f), 4);
		Parts.Swarm("Swarm2b", mission.wave2Parent, "2b", new Vector3(200f, 0f, 220f), 4);
		mission.wave3Parent = Mid.Hidden("Wave3", scene);
		Parts.Swarm("Swarm3", mission.wave3Parent, "3", new Vector3(0f, 0f, -250f), 5);
	}

	/// <summary>
	/// Mission42: Specter flies in the player's wing. On the way to Waypoint1 the trigger WP1Trigger
	/// turns the flight toward Waypoint2, past a ship wreck field; Waypoint2 brings in the Triferocious
	/// torpedo boats (group Torpedoboats), their end brings Delta Wing (three Junebugs) and Waypoint3,
	/// where the freighter convoy (group Freighter) and its escort wait.
	/// </summary>
	static void WireMission42(Mission42 mission, MissionScene scene)
	{
		Parts.Rearm<ProtonWeapon>(scene);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", scene.Root, "Waypoint Alpha", new Vector3(0f, 0f, 1200f), true).gameObject;
		Parts.Trigger<EventTrigger>("WP1Trigger", scene.Root, new Vector3(0f, 0f, 600f), 120f);
		// Waypoint2 marks where the torpedo boats come in; the script names no place for it.
		mission.waypoint2 = Parts.Waypoint("Waypoint2", scene.Root, "Waypoint", Vector3.zero, false).gameObject;
		mission.waypoint3 = Parts.Waypoint("Waypoint3", scene.Root, "Waypoint Beta", Vector3.zero, false).gameObject;

		mission.wingman = Parts.Wingman<FriendlyFighterLightMK2, WingmanAIController, ProtonWeapon>("Specter", scene, new Vector3(-40f, 0f, 200f)).gameObject;

		ShipWreckageField wrecks = Parts.Field<ShipWreckageField>("ShipWreckField", scene.Root, Vector3.zero, 300f, "Debris/ShipWreck/ShipWreckDebris", false);
		wrecks.numObjects = 15;
		wrecks.debrisPrefabs = new[] { wrecks.debrisPrefab };
		mission.shipWreckField = wrecks.gameObject;

		// Each group is placed at the player as it comes in.
		mission.torpedoboatsParent = Mid.Hidden("Torpedoboats", scene);
		Parts.Wing<EnemyTorpedoBoat, EnemyMediumAIController>("Triferocious", mission.torpedoboatsParent, "Torpedoboats", Affinity.HOSTILE, new Vector3(0f, 0f, 300f), 3, 180f, 10f);
		mission.militaryParent = Mid.Hidden("Military", scene);
		for (int i = 0; i < 3; i++)
			Parts.Fighter<FriendlyFighterElite, FighterController, LaserWeapon>("Delta" + (i + 1), mission.militaryParent, "Delta", Affinity.FRIENDLY, new Vector3((i - 1) * 25f, 0f, -40f));
		mission.freightersParent = Mid.Hidden("Freighters", scene);
		foreach (float x in new[] { -80f, 80f })
			Parts.Hull<EnemyFreighter>(x < 0 ? "Freighter1" : "Freighter2", mission.freightersParent, "Freighter", Affinity.HOSTILE, new Vector3(x, 0f, 300f), 90f, 40f);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Escort", mission.freightersParent, "Escort", Affinity.HOSTILE, new Vector3(0f, 0f, 200f), 3, 180f, 10f);
	}
}
