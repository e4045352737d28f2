// Not Unity's: the host's part. The late missions' own objects (Mission43 to Mission63), added to
// the shared mission scene (Scenes.Mission.cs): the objects that each mission script wires in its
// inspector fields, finds by name (event triggers) or by group (wing groups named in
// OnGroupDestroyed), and the capital ships, the dreadnought and its weak points that they hold.
// The carrier is the shared scene's CarrierShip, moved under the mission's carrierParent where the
// script moves that parent.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterLateMissions()
	{
		Host.RegisterScene("Mission43", () => BuildMission<Mission43>(WireMission43));
		Host.RegisterScene("Mission44", () => BuildMission<Mission44, FriendlyFighterMediumPlayer>(WireMission44));
		Host.RegisterScene("Mission51", () => BuildMission<Mission51, FriendlyFighterElitePlayer>(WireMission51));
		Host.RegisterScene("Mission52", () => BuildMission<Mission52, FriendlyFighterElitePlayer>(WireMission52));
		Host.RegisterScene("Mission53", () => BuildMission<Mission53, FriendlyFighterElitePlayer>(WireMission53));
		Host.RegisterScene("Mission54", () => BuildMission<Mission54, FriendlyBomberPlayer>(WireMission54));
		Host.RegisterScene("Mission61", () => BuildMission<Mission61, FriendlyFighterElitePlayer>(WireMission61));
		Host.RegisterScene("Mission62", () => BuildMission<Mission62, FriendlyFighterElitePlayer>(WireMission62));
		Host.RegisterScene("Mission63", () => BuildMission<Mission63, FriendlyFighterElitePlayer>(WireMission63));
	}

	/// <summary>The builders that the late missions share: the cruiser and the dreadnought with its weak points.</summary>
	static class Late
	{
		/// <summary>A hostile capital ship: the cruiser with its two torpedo bays of three tubes each, loaded from its torpedo prefab.</summary>
		public static EnemyCruiser Cruiser(string name, GameObject parent, string group, Vector3 position, BaseShip target)
		{
			EnemyCruiser cruiser = Ship<EnemyCruiser>(name, parent, group, 45f);
			cruiser.affinity = Affinity.HOSTILE;
			cruiser.transform.localPosition = position;
			cruiser.torpedoPrefab = (GameObject)Resources.Load("Ships/CapShipTorpedo/CapShipTorpedo");
			cruiser.targetShip = target;
			cruiser.leftTorpedoBayDoor = Make("LeftTorpedoBayDoor", cruiser.gameObject);
			cruiser.leftTorpedoBay = Bay("LeftTorpedoBay", cruiser.gameObject, -20f);
			cruiser.rightTorpedoBayDoor = Make("RightTorpedoBayDoor", cruiser.gameObject);
			cruiser.rightTorpedoBay = Bay("RightTorpedoBay", cruiser.gameObject, 20f);
			// Turned toward the carrier once its parts are in place (a part made later would keep its world rotation).
			cruiser.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			return cruiser;
		}

		/// <summary>A bay of three tubes at the bow, ahead of the hull's collider: a torpedo leaves it before its own colliders come on.</summary>
		static GameObject Bay(string name, GameObject cruiser, float x)
		{
			GameObject bay = Make(name, cruiser);
			bay.transform.localPosition = new Vector3(x, 0f, 60f);
			for (int i = 0; i < 3; i++)
				Make("Tube" + (i + 1), bay).transform.localPosition = new Vector3((i - 1) * 6f, 0f, 0f);
			return bay;
		}

		static GameObject Points(string name, GameObject parent)
		{
			GameObject go = Make(name, parent);
			for (int i = 0; i < 3; i++)
				Parts.Point("ExplosionPoint" + (i + 1), go, new Vector3((i - 1) * 20f, 0f, 0f));
			return go;
		}

		static MeshRenderer Model(string name, GameObject parent)
		{
			MeshRenderer renderer = Make(name, parent).AddComponent<MeshRenderer>();
			renderer.sharedMaterial = new Material((Shader)null);
			return renderer;
		}

		/// <summary>A weak point: its collider reports to it, and the ActiveObject points at it.</summary>
		static W Weakpoint<W>(string name, GameObject parent, Vector3 position, EnemyDreadnought owner) where W : Combatant
		{
			GameObject go = Parts.Point(name, parent, position);
			W weakpoint = go.AddComponent<W>();
			weakpoint.affinity = Affinity.HOSTILE;
			weakpoint.rootObject = owner;
			weakpoint.targetModelPrefab = (GameObject)Resources.Load(TargetModel);
			go.AddComponent<ActiveObject>().mainBehaviour = weakpoint;
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 8f;
			go.AddComponent<TriggerCollider>().receiver = weakpoint;
			return weakpoint;
		}

		/// <summary>
		/// The dinosaur dreadnought with the parts that EnemyDreadnought wires: the ray gun (its stem,
		/// dish, rays and the weak points it shows while reloading), three armour weak points, the
		/// mine launcher, three shield generators, the hull colliders, the targeting dummy, and the
		/// parents that its fighters and mines go under.
		/// </summary>
		public static EnemyDreadnought Dreadnought(string name, GameObject parent, Vector3 position, bool active)
		{
			EnemyDreadnought dn = Ship<EnemyDreadnought>(name, parent, "Dreadnought", 65f);
			GameObject go = dn.gameObject;
			go.SetActive(active);
			dn.affinity = Affinity.HOSTILE;
			dn.firstPartCollider = go.transform.Find("Collider").gameObject;
			dn.secondPartCollider = Make("SecondPartCollider", go);
			SphereCollider second = dn.secondPartCollider.AddComponent<SphereCollider>();
			second.isTrigger = true;
			second.radius = 40f;
			dn.secondPartCollider.AddComponent<TriggerCollider>().receiver = dn;

			dn.moveableParts = Make("MoveableParts", go);
			dn.raygunBase = Make("RaygunBase", dn.moveableParts);
			dn.raygunStemBase = Make("RaygunStemBase", dn.raygunBase);
			dn.raygunStemBaseParts = new List<GameObject>();
			for (int i = 0; i < 3; i++)
				dn.raygunStemBaseParts.Add(Make("StemPart" + (i + 1), dn.raygunStemBase));
			dn.raygunStemMoveable = Make("RaygunStemMoveable", dn.raygunStemBase);
			dn.raygunDishOuter = Make("RaygunDishOuter", dn.raygunStemMoveable);
			dn.raygunDish = Make("RaygunDish", dn.raygunDishOuter);
			dn.rayInner = Model("RayInner", dn.raygunDish).gameObject;
			dn.rayInner.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
			dn.rayGlow = Model("RayGlow", dn.raygunDish).gameObject;
			dn.rayGlow.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
			dn.rayInnerMaterial = new Material((Shader)null);
			dn.rayGlowMaterial = new Material((Shader)null);
			// The ray gun is modelled with z up: its stem turns about z toward the target, and the
			// ray runs down its own y axis. Turned once its parts are in place.
			dn.raygunBase.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
			dn.rayHitTriggerPrefab = (GameObject)Resources.Load("Ships/EnemyDreadnought/RayHitTrigger");
			dn.raygunExplosionParent = Points("RaygunExplosionParent", dn.raygunBase);
			// A gun weak point flashes its parent's material when hit.
			dn.raygunWeakpointsParent = Make("RaygunWeakpoints", dn.raygunBase);
			List<DreadnoughtGunWeakpoint> guns = new List<DreadnoughtGunWeakpoint>();
			for (int i = 0; i < 2; i++)
			{
				GameObject model = Model("GunWeakpointModel" + (i + 1), dn.raygunWeakpointsParent).gameObject;
				model.transform.localPosition = new Vector3((i * 2 - 1) * 10f, 0f, 0f);
				guns.Add(Weakpoint<DreadnoughtGunWeakpoint>("GunWeakpoint", model, Vector3.zero, dn));
			}
			foreach (DreadnoughtGunWeakpoint gun in guns)
				gun.otherWeakpoints = guns.FindAll(g => g != gun);

			// Armour weak points and shield generators flash the renderer below them when hit.
			dn.armorParent = Make("ArmorParent", dn.moveableParts);
			for (int i = 0; i < 3; i++)
				Model("Model", Weakpoint<DreadnoughtArmorWeakpoint>("ArmorWeakpoint" + (i + 1), dn.armorParent, new Vector3((i - 1) * 40f, 0f, 30f), dn).gameObject);
			dn.armorExplosionParent = Points("ArmorExplosionParent", dn.moveableParts);
			dn.outerArmor = Make("OuterArmor", dn.moveableParts);
			dn.mineLauncherExplosionParent = Points("MineLauncherExplosionParent", go);
			dn.mineLauncher = Make("MineLauncher", go).transform;
			dn.mineLaunchPoint = Parts.Point("MineLaunchPoint", dn.mineLauncher.gameObject, new Vector3(0f, 0f, 10f)).transform;
			dn.shieldGeneratorParent = Make("ShieldGenerators", go);
			for (int i = 0; i < 3; i++)
				Model("Model", Weakpoint<DreadnoughtShieldGenerator>("ShieldGenerator" + (i + 1), dn.shieldGeneratorParent, new Vector3((i - 1) * 50f, 0f, -30f), dn).gameObject);
			dn.shieldGeneratorDummies = Make("ShieldGeneratorDummies", go);
			dn.topPart = Make("TopPart", go);

			// The dummy stands in for the hull on the targeting screen and takes the hull's damage.
			GameObject dummy = Make("TargetScreenDummy", go);
			dn.targetScreenDummy = dummy.AddComponent<DreadnoughtTargetDummy>();
			dn.targetScreenDummy.shipModel = Make("ShipModel", dummy);
			dn.targetScreenDummy.affinity = Affinity.HOSTILE;
			dn.targetScreenDummy.targetModelPrefab = (GameObject)Resources.Load(TargetModelCapital);
			dummy.AddComponent<ActiveObject>().mainBehaviour = dn.targetScreenDummy;

			dn.enemyFightersParent = Make("EnemyFighters", go);
			dn.enemyFighterPrefab = (GameObject)Resources.Load("Ships/EnemyFighterScout/EnemyFighterScout");
			dn.minePrefab = (GameObject)Resources.Load("Ships/EnemyDreadnought/DreadnoughtMine");
			dn.mineParent = Make("Mines", go).transform;
			// Placed once its parts are in place (a part made later would keep its world position).
			go.transform.localPosition = position;
			return dn;
		}
	}

	/// <summary>
	/// Mission43: two Thagomizer cruisers attack Discordia. Raptors (group Enemies1) come first; the
	/// cruisers fire torpedoes at the carrier; waves 2 and 3 launch from tubes, the second cruiser
	/// jumps in, and the bombers jump in at the end; then home to the carrier.
	/// </summary>
	static void WireMission43(Mission43 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		scene.Carrier.landingPoint.GetComponent<Collider>().enabled = false;
		mission.cruiser1 = Late.Cruiser("Cruiser1", root, "Cruiser1", new Vector3(-200f, 0f, 700f), scene.Carrier);
		mission.cruiser2 = Late.Cruiser("Cruiser2", root, "Cruiser2", new Vector3(250f, 0f, 750f), scene.Carrier);
		mission.cruiser2.gameObject.SetActive(false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", root, "Enemies1", Affinity.HOSTILE, new Vector3(0f, 0f, 450f), 3);
		mission.wave2 = Make("Wave2", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave2, "Enemies2", Affinity.HOSTILE, new Vector3(-200f, 0f, 640f), 3);
		mission.wave3 = Make("Wave3", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave3, "Enemies3", Affinity.HOSTILE, new Vector3(250f, 0f, 690f), 3);
		mission.bombers = Make("Bombers", root, false);
		Parts.Wing<FriendlyBomber, WingmanAIController>("Bomber", mission.bombers, "Bombers", Affinity.FRIENDLY, new Vector3(0f, 0f, 250f), 3);
		mission.waypointHome = Parts.Waypoint("WaypointHome", root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission44: a Tackycephalos wing on the way (trigger EnemyTriggerMedium), the damaged cruiser
	/// and freighter at Waypoint1, two cruisers and a swarm at Waypoint2, a field of ship wrecks,
	/// Specter as wingman; after the jump home the damaged Discordia and the dreadnought.
	/// </summary>
	static void WireMission44(Mission44 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.waypoint1 = Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 900f), true).gameObject;
		mission.waypoint2 = Parts.Waypoint("Waypoint2", root, "Waypoint Beta", new Vector3(800f, 0f, 450f), false).gameObject;

		mission.wave1Medium = Make("Wave1Medium", root, false);
		EnemySpawnTrigger trigger = Parts.Trigger<EnemySpawnTrigger>("EnemyTriggerMedium", root, new Vector3(0f, 0f, 400f), 120f);
		trigger.ships.AddRange(Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave1Medium, "1", Affinity.HOSTILE, Vector3.zero, 2).ToArray());

		mission.cruiser1Parent = Make("Cruiser1Parent", root, false);
		mission.cruiser1Parent.transform.localPosition = new Vector3(0f, 0f, 900f);
		mission.cruiser1 = Late.Cruiser("Cruiser1", mission.cruiser1Parent, "Cruiser1", new Vector3(-150f, 0f, 250f), null);
		mission.freighter1 = Ship<EnemyFreighter>("Freighter1", mission.cruiser1Parent, "Cruiser1", 45f);
		mission.freighter1.affinity = Affinity.HOSTILE;
		mission.freighter1.transform.localPosition = new Vector3(150f, 0f, 250f);

		mission.cruiser2Parent = Make("Cruiser2Parent", root, false);
		mission.cruiser2a = Late.Cruiser("Cruiser2a", mission.cruiser2Parent, "Cruiser2", new Vector3(-200f, 0f, 350f), null);
		mission.cruiser2b = Late.Cruiser("Cruiser2b", mission.cruiser2Parent, "Cruiser2", new Vector3(200f, 0f, 350f), null);
		Parts.Swarm("SwarmLeader", mission.cruiser2Parent, "Swarm2", new Vector3(0f, 0f, 250f), 4);

		mission.wingman = Parts.Fighter<FriendlyFighterMedium, WingmanAIController, LaserWeapon>("Specter", root, "Player", Affinity.FRIENDLY, new Vector3(40f, 0f, 60f));
		mission.shipWreckField = Parts.Field<ShipWreckageField>("ShipWreckField", root, new Vector3(400f, 0f, 700f), 250f, "Debris/ShipWreck/ShipWreckDebris").gameObject;
		mission.shipWreckField.GetComponent<ShipWreckageField>().debrisPrefabs = new[] { mission.shipWreckField.GetComponent<ShipWreckageField>().debrisPrefab };

		mission.carrierDamaged = Parts.Carrier("CarrierDamaged", root);
		mission.carrierDamaged.gameObject.SetActive(false);
		mission.dreadnought = Late.Dreadnought("Dreadnought", root, Vector3.zero, false).gameObject;
	}

	/// <summary>
	/// Mission51: out of the gas giant past Waypoint Alpha (wave 1) to Waypoint Beta, the jump to
	/// far orbit with the comm satellite (a buoy to inspect), the asteroids that bring wave 2 and
	/// the jump point; back inside, wave 3, then Discordia comes up out of the clouds.
	/// </summary>
	static void WireMission51(Mission51 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.carrierParent = Parts.CarrierParent(scene);
		// On the way home the script holds the carrier about 89 below the player's plane while the
		// player is over its stern (Mission51.cs:260-267): the landing point sits that much higher.
		scene.Carrier.landingPoint.transform.localPosition = new Vector3(0f, 89f, -150f);
		Parts.Trigger<EventTrigger>("EventTriggerRemoveDiscordia", root, new Vector3(0f, 0f, 450f), 120f);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 800f), true);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", root, "Waypoint Beta", Vector3.zero, false);
		mission.wave1 = Make("Wave1", root, false);
		mission.wave1.transform.localPosition = new Vector3(0f, 0f, 800f);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave1, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);

		mission.waypoint3Parent = Make("Waypoint3Parent", root, false);
		mission.waypoint3 = Parts.Waypoint("Waypoint3", mission.waypoint3Parent, "Satellite", new Vector3(0f, 0f, 500f), true);
		mission.waypoint4 = Parts.Waypoint("Waypoint4", mission.waypoint3Parent, "Jump Point", new Vector3(300f, 0f, 900f), true);
		mission.buoy = Ship<Buoy>("Satellite", mission.waypoint3Parent, "Satellite", 5f);
		mission.buoy.affinity = Affinity.NEUTRAL;
		mission.buoy.transform.localPosition = new Vector3(0f, 0f, 520f);
		mission.buoy.gameObject.AddComponent<Inspectable>();
		mission.asteroids = Parts.Field<DebrisField>("Asteroids", mission.waypoint3Parent, new Vector3(0f, 0f, 300f), 300f, "Debris/Asteroid/Asteroid");
		mission.wave2 = Make("Wave2", mission.waypoint3Parent);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave2, "2", Affinity.HOSTILE, new Vector3(0f, 0f, 700f), 2);

		mission.wave3 = Make("Wave3", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave3, "3", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
	}

	/// <summary>
	/// Mission52: out of the atmosphere to Waypoint Alpha (wave 1), then to the freighter under
	/// attack (wave 2, then 2b), and the escort home, where the freighter's trigger brings in the
	/// Terrordactyl swarms of wave 3.
	/// </summary>
	static void WireMission52(Mission52 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.carrierParent = Parts.CarrierParent(scene);
		mission.freighterWaypointHome = Make("FreighterWaypointHome", mission.carrierParent).transform;
		Parts.Trigger<EventTrigger>("EventTriggerRemoveDiscordia", root, new Vector3(0f, 0f, 450f), 120f);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 800f), true);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", root, "Morning Star", Vector3.zero, false);
		mission.wave1 = Make("Wave1", root, false);
		mission.wave1.transform.localPosition = new Vector3(0f, 0f, 800f);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave1, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);

		mission.freighterParent = Make("FreighterParent", root, false);
		mission.freighter = Ship<FriendlyFreighter>("MorningStar", mission.freighterParent, "Freighter", 45f);
		mission.freighter.gameObject.AddComponent<FreighterController>().waypoints.Add(mission.freighterWaypointHome);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.freighterParent, "2", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
		mission.wave2b = Make("Wave2b", root, false);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave2b, "2b", Affinity.HOSTILE, new Vector3(0f, 0f, -250f), 2);
		mission.wave3 = Make("Wave3", root, false);
		Parts.Swarm("SwarmLeader1", mission.wave3, "3", new Vector3(-150f, 0f, 250f), 3);
		Parts.Swarm("SwarmLeader2", mission.wave3, "3", new Vector3(150f, 0f, 250f), 3);
		mission.triggerFreighterWave3 = Parts.Trigger<EventTriggerNPC>("TriggerFreighterWave3", root, Vector3.zero, 60f, false);
		mission.triggerFreighterWave3.npcThatTriggersEvent = mission.freighter;
	}

	/// <summary>
	/// Mission53: Discordia under attack inside the giant: four waves of Triferocious torpedo ships
	/// with three escort waves, the first led by the two Horrendous Sisters (aces); then the carrier's
	/// waypoint.
	/// </summary>
	static void WireMission53(Mission53 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		scene.Carrier.landingPoint.GetComponent<Collider>().enabled = false;
		mission.wave1Escort = Make("Wave1Escort", root);
		Parts.Wing<EnemyFighterMediumAce, EnemyMediumAIController>("HorrendousSister", mission.wave1Escort, "Escort1", Affinity.HOSTILE, new Vector3(0f, 0f, 550f), 2);
		mission.wave1Torpedoships = Make("Wave1Torpedoships", root);
		Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", mission.wave1Torpedoships, "Torp1", Affinity.HOSTILE, new Vector3(0f, 0f, 600f), 2);
		mission.wave2Escort = Make("Wave2Escort", root, false);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave2Escort, "Escort2", Affinity.HOSTILE, new Vector3(-300f, 0f, 550f), 2);
		mission.wave3Escort = Make("Wave3Escort", root, false);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.wave3Escort, "Escort3", Affinity.HOSTILE, new Vector3(300f, 0f, 550f), 2);
		mission.wave2Torpedoships = Make("Wave2Torpedoships", root, false);
		Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", mission.wave2Torpedoships, "Torp2", Affinity.HOSTILE, new Vector3(-300f, 0f, 600f), 2);
		mission.wave3Torpedoships = Make("Wave3Torpedoships", root, false);
		Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", mission.wave3Torpedoships, "Torp3", Affinity.HOSTILE, new Vector3(300f, 0f, 600f), 2);
		mission.wave4Torpedoships = Make("Wave4Torpedoships", root, false);
		Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", mission.wave4Torpedoships, "Torp4", Affinity.HOSTILE, new Vector3(0f, 0f, -600f), 3);
		mission.waypointCarrier = Parts.Waypoint("WaypointCarrier", root, "Discordia", new Vector3(0f, 0f, -200f), false).gameObject;
	}

	/// <summary>
	/// Mission54: out of the giant with Peterbot, Specter and Genghis to the jump; the cruiser and
	/// its escort at Waypoint Beta; three Raptor waves around the crippled Genghis; Search and
	/// Rescue; the jump home to Discordia.
	/// </summary>
	static void WireMission54(Mission54 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.carrierParent = Parts.CarrierParent(scene);
		Parts.Trigger<EventTrigger>("EventTriggerRemoveDiscordia", root, new Vector3(0f, 0f, 350f), 120f);
		mission.waypoint1 = Parts.Waypoint("Waypoint1", root, "Jump Point", new Vector3(0f, 0f, 700f), true);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", root, "Waypoint Beta", Vector3.zero, false);
		mission.peter = Parts.Fighter<FriendlyFighterElite, WingmanAIController, LaserWeapon>("Peterbot", root, "Player", Affinity.FRIENDLY, new Vector3(-40f, 0f, 60f));
		mission.specter = Parts.Fighter<FriendlyFighterElite, WingmanAIController, LaserWeapon>("Specter", root, "Player", Affinity.FRIENDLY, new Vector3(40f, 0f, 60f));
		mission.genghis = Parts.Fighter<FriendlyBomber, WingmanAIController, LaserWeapon>("Genghis", root, "Player", Affinity.FRIENDLY, new Vector3(0f, 0f, 40f));

		mission.cruiserParent = Make("CruiserParent", root, false);
		Late.Cruiser("Cruiser", mission.cruiserParent, "Cruiser", new Vector3(-400f, 0f, 350f), null);
		Parts.Wing<EnemyFighterMedium, EnemyMediumAIController>("Tackycephalos", mission.cruiserParent, "CruiserEscort", Affinity.HOSTILE, new Vector3(-400f, 0f, 250f), 3);
		mission.wave1 = Make("Wave1", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave1, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 3);
		mission.wave2 = Make("Wave2", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave2, "2", Affinity.HOSTILE, new Vector3(0f, 0f, -250f), 3);
		mission.wave3 = Make("Wave3", root, false);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave3, "3", Affinity.HOSTILE, new Vector3(250f, 0f, 0f), 4);
		mission.SARParent = Make("SARParent", root, false);
		Parts.Wing<FriendlyFighterMedium, WingmanAIController>("SearchAndRescue", mission.SARParent, "SAR", Affinity.FRIENDLY, new Vector3(0f, 0f, 40f), 2);
	}

	/// <summary>
	/// Mission61: Neptune: the wreckage on the way, two Tyrannofortresses at Waypoint Alpha; the
	/// jump to Saturn with Waypoint Beta, its trigger for wave 2 and the Triferocious charge of wave 3;
	/// then Discordia jumps in.
	/// </summary>
	static void WireMission61(Mission61 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		Parts.Trigger<EventTrigger>("EventTriggerRemoveDiscordia", root, new Vector3(0f, 0f, 350f), 120f);
		mission.debris = Parts.Field<DebrisField>("Debris", root, new Vector3(0f, 0f, 600f), 250f, "Debris/ShipWreck/ShipWreckDebris");
		mission.waypoint1 = Parts.Waypoint("Waypoint1", root, "Waypoint Alpha", new Vector3(0f, 0f, 1000f), true);
		mission.wave1 = Make("Wave1", root, false);
		mission.wave1.transform.localPosition = new Vector3(0f, 0f, 1000f);
		Parts.Wing<EnemyFighterElite, EnemyMediumAIController>("Tyrannofortress", mission.wave1, "1", Affinity.HOSTILE, new Vector3(0f, 0f, 250f), 2);

		mission.wp2Parent = Make("WP2Parent", root, false);
		mission.waypoint2 = Parts.Waypoint("Waypoint2", mission.wp2Parent, "Waypoint Beta", new Vector3(0f, 0f, -900f), true);
		Parts.Trigger<EventTrigger>("EventTriggerWave2", mission.wp2Parent, new Vector3(0f, 0f, -400f), 120f);
		mission.wave2 = Make("Wave2", mission.wp2Parent);
		Parts.Wing<EnemyFighterScout, FighterController>("Raptor", mission.wave2, "2", Affinity.HOSTILE, new Vector3(0f, 0f, -650f), 3);
		mission.wave3 = Make("Wave3", mission.wp2Parent);
		Parts.Wing<EnemyTorpedoBoat, FighterController>("Triferocious", mission.wave3, "3", Affinity.HOSTILE, new Vector3(0f, 0f, -1150f), 3);
	}

	/// <summary>
	/// Mission62: the jump to the dreadnought with Genghis, Specter and Jacques (their torpedoes do
	/// nothing, its ray gun cripples them one by one), then the scan and the jump home.
	/// </summary>
	static void WireMission62(Mission62 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.dreadnought = Late.Dreadnought("Dreadnought", root, Vector3.zero, false);
		mission.genghis = Parts.Fighter<FriendlyBomber, WingmanAIController, LaserWeapon>("Genghis", root, "Player", Affinity.FRIENDLY, new Vector3(-40f, 0f, 60f));
		mission.specter = Parts.Fighter<FriendlyFighterElite, WingmanAIController, LaserWeapon>("Specter", root, "Player", Affinity.FRIENDLY, new Vector3(40f, 0f, 60f));
		mission.jacques = Parts.Fighter<FriendlyBomber, WingmanAIController, LaserWeapon>("Jacques", root, "Player", Affinity.FRIENDLY, new Vector3(0f, 0f, 40f));
		mission.wingmen = new List<BaseShip> { mission.genghis, mission.specter, mission.jacques };
	}

	/// <summary>
	/// Mission63: the dreadnought over Earth, aiming its ray gun at the player; the trigger by its
	/// armour that tells of the weak points; Earth and, after the dreadnought falls, the wingmen
	/// jumping in with Discordia.
	/// </summary>
	static void WireMission63(Mission63 mission, MissionScene scene)
	{
		GameObject root = scene.Root;
		mission.dreadnought = Late.Dreadnought("Dreadnought", root, new Vector3(0f, 0f, 700f), true);
		mission.dreadnought.targetShip = scene.Player;
		Parts.Trigger<EventTrigger>("EventTriggerWeakpoints", root, new Vector3(0f, 0f, 450f), 150f);
		mission.earth = Make("Earth", root, false);
		mission.wingmen = Make("Wingmen", root, false);
		Parts.Fighter<FriendlyFighterElite, WingmanAIController, LaserWeapon>("Specter", mission.wingmen, "Player", Affinity.FRIENDLY, Vector3.zero);
		Parts.Fighter<FriendlyBomber, WingmanAIController, LaserWeapon>("Genghis", mission.wingmen, "Player", Affinity.FRIENDLY, Vector3.zero);
	}
}
