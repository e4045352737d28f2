// Not Unity's: the host's part. The mission scenes: what every mission scene holds (the player,
// the carrier, the camera, MainGame, the HUD), built once in BuildMission, with each mission's own
// objects added on top by a callback (Mission10 here). Only the objects and paths that the scripts
// find are built, named as they find them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The HUD's NGUI atlas (sprite names with their rects), shared by the HUD's sprites.</summary>
	const string HudAtlas = "InGameGUI/Atlas/InGameGUIAtlas";

	/// <summary>The model that the targeting screen shows for a ship.</summary>
	const string TargetModel = "InGameGUI/TargetModels/TargetModel";

	/// <summary>The model that the targeting screen shows for a capital ship: with its phase shield.</summary>
	const string TargetModelCapital = "InGameGUI/TargetModels/TargetModelCapital";

	/// <summary>
	/// What a mission's own part gets to wire: the shared objects that mission scripts refer to.
	/// Objects added by the mission belong under <see cref="Root"/> (hidden ones stay hidden).
	/// </summary>
	public class MissionScene
	{
		public GameObject Root;
		public BaseFighter Player;
		public FriendlyCarrier Carrier;
		public InGameGUI Hud;
		/// <summary>The HUD panels by anchor name (TopLeftAnchor, TopRightAnchor, BottomLeftAnchor, ...).</summary>
		public Dictionary<string, Transform> Panels = new Dictionary<string, Transform>();
		/// <summary>Further roots that wake with the scene, after the HUD (ships, waypoints).</summary>
		public List<GameObject> Roots = new List<GameObject>();
	}

	static void RegisterMissions()
	{
		Host.RegisterScene("Mission10", () => BuildMission<Mission10>(WireMission10));
		RegisterEarlyMissions();
		RegisterMiddleMissions();
		RegisterLateMissions();
		Host.RegisterScene("SimulatorMission", BuildSimulatorMission);
		Host.RegisterScene("AIArena", BuildAIArena);
		Host.RegisterScene("MissionTest1", () => BuildMission<MissionTest1>(WireMissionTest1));
		Host.RegisterScene("MissionTest2", () => BuildMission<MissionTest2>((mission, scene) => { }));
	}

	/// <summary>
	/// Builds a mission scene: the objects every mission scene holds, then the mission script of
	/// type T on a root named "Mission", wired by the mission's own part. Everything is built
	/// inactive and then wakes as a loaded scene does, all active at once: MainGame first, then
	/// the HUD, then the mission, the ships and the rest.
	/// </summary>
	public static T BuildMission<T>(Action<T, MissionScene> wire) where T : BaseMission
	{
		return BuildMission<T, FriendlyFighterLightPlayer>(wire);
	}

	/// <summary>
	/// As <see cref="BuildMission{T}"/>, with the player flying a ship of type P, and MainGame of
	/// class mainGameType when given (a subclass, such as the simulator's).
	/// </summary>
	public static T BuildMission<T, P>(Action<T, MissionScene> wire, Type mainGameType = null) where T : BaseMission where P : BaseFighter
	{
		MissionScene scene = new MissionScene();
		GameObject mainGame = BuildMainGame(mainGameType ?? typeof(MainGame));
		GameObject hud = BuildHud(scene);

		Make("ShotsParent", null);
		Make("DebrisParent", null);
		Make("ShipsParent", null);
		GameObject touch = Make("TouchHandler", null);
		touch.AddComponent<TouchHandler>();
		touch.AddComponent<TouchInputManager>();

		// The carrier the player launches from and lands on.
		scene.Carrier = Parts.Carrier("CarrierShip", null);

		scene.Player = Ship<P>("PlayerShip", null, "Player", 3f);
		Make("CrosshairSecondary", scene.Player.gameObject);
		WeaponMounts<LaserWeapon>(scene.Player.gameObject);

		GameObject camera = BuildCamera();
		mainGame.transform.Find("AtmosphericsParent").GetComponent<AtomsphericsDebrisField>().camera = camera.transform.Find("CamOrigin/Camera");

		scene.Root = Make("Mission", null, false);
		T mission = scene.Root.AddComponent<T>();
		wire(mission, scene);

		// DebugUtils' number-key cheats are part of every mission scene.
		GameObject debug = Make("DebugUtils", null, false);
		debug.AddComponent<DebugUtils>();

		// As the scene is loaded: MainGame wakes first, the HUD next, then the camera, the ships,
		// the mission and what the mission added.
		List<GameObject> order = new List<GameObject> { mainGame, hud, camera, scene.Carrier.gameObject, scene.Player.gameObject, scene.Root };
		order.AddRange(scene.Roots);
		order.Add(debug);
		Host.Wake(order.ToArray());
		return mission;
	}

	/// <summary>MainGame with the children it looks up: atmospherics, the explosion light, the shot prefabs' parent, a light, impact sparks, colour grading.</summary>
	static GameObject BuildMainGame(Type type)
	{
		GameObject root = Make("MainGame", null, false);
		root.AddComponent(type);
		GameObject atmospherics = Make("AtmosphericsParent", root);
		AtomsphericsDebrisField dust = atmospherics.AddComponent<AtomsphericsDebrisField>();
		// The dust's particle template lends its material; kept hidden.
		dust.particlePrefab = Make("AtmosphericsParticle", atmospherics, false);
		dust.particlePrefab.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		GameObject light = Make("ExplosionPointLight", root);
		light.AddComponent<Light>();
		light.AddComponent<ExplosionPointLight>();
		Make("ShotPrefabs", root);
		Make("DirectionalLight", root).AddComponent<Light>();
		root.GetComponent<MainGame>().impactSparkParticleSystem = Make("ImpactSparks", root).AddComponent<ParticleSystem>();
		// The colour grading that the settings and the environment switch, found among MainGame's
		// children (GraphicsSettings.cs:44, Environment.cs:259).
		root.AddComponent<AmplifyColorEffect>();
		return root;
	}

	/// <summary>
	/// A ship as the game finds one: the ship script on a root (active, unless under an inactive
	/// parent), its ActiveObject, a WingGroupMember, the model, a trigger sphere child that reports
	/// to the ship, and the model the targeting screen shows (a capital ship's shows its phase shield).
	/// </summary>
	public static T Ship<T>(string name, GameObject parent, string groupID, float radius) where T : BaseShip
	{
		GameObject go = Make(name, parent, parent != null);
		GameObject model = Make("ShipModel", go);
		T ship = go.AddComponent<T>();
		ship.shipModel = model;
		ship.targetModelPrefab = (GameObject)Resources.Load(ship is CapitalShip ? TargetModelCapital : TargetModel);
		go.AddComponent<ActiveObject>().mainBehaviour = ship;
		go.AddComponent<WingGroupMember>().groupID = groupID;
		GameObject trigger = Make("Collider", go);
		SphereCollider sphere = trigger.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = radius;
		trigger.AddComponent<TriggerCollider>().receiver = ship;
		return ship;
	}

	/// <summary>Two paired gun mounts with their weapon W and muzzle flashes, left and right of the nose.</summary>
	public static void WeaponMounts<W>(GameObject ship) where W : BaseWeapon
	{
		foreach (float x in new[] { -1.5f, 1.5f })
		{
			GameObject mount = Make(x < 0 ? "WeaponMountLeft" : "WeaponMountRight", ship);
			mount.transform.localPosition = new Vector3(x, 0f, 3f);
			mount.AddComponent<W>();
			WeaponMount wm = mount.AddComponent<WeaponMount>();
			GameObject flash = Make("MuzzleFlash", mount);
			flash.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			wm.muzzleFlash = flash.AddComponent<MuzzleFlash>();
		}
	}

	/// <summary>CamParent follows the player; its camera renders the launch through a BuckRogersCamera.</summary>
	static GameObject BuildCamera()
	{
		GameObject parent = Make("CamParent", null, false);
		CameraBehaviour behaviour = parent.AddComponent<CameraBehaviour>();
		behaviour.camOrigin = Make("CamOrigin", parent);
		GameObject camera = Make("Camera", behaviour.camOrigin);
		behaviour.cam = camera.AddComponent<Camera>();
		// Environment.Apply sets the sky on the main camera.
		camera.AddComponent<Skybox>();
		camera.AddComponent<BuckRogersCamera>();
		return parent;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName = null)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.atlas = Resources.Load(HudAtlas, typeof(UIAtlas)) as UIAtlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label(string name, GameObject parent)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.font = Resources.Load("MainGUI/Fonts/FontStory", typeof(UIFont)) as UIFont;
		return label;
	}

	/// <summary>
	/// An NGUI image button with its sprite child, pressed by name (as the example's --press does)
	/// or touched where it is: its collider (100 pixels square) is what NGUI's camera hits, on
	/// layer 20, which the HUD's own touch test counts as a button (InGameGUI.cs:1075).
	/// </summary>
	static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.layer = 20;
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		UIImageButton button = go.AddComponent<UIImageButton>();
		button.target = Sprite("Background", go);
		return go;
	}

	static TutorialArrow Arrow(GameObject parent)
	{
		GameObject go = Make("TutorialArrow", parent);
		TutorialArrow arrow = go.AddComponent<TutorialArrow>();
		arrow.arrowInner = Make("ArrowInner", go);
		arrow.arrowSprite = Sprite("Arrow", arrow.arrowInner).gameObject;
		return arrow;
	}

	/// <summary>
	/// The HUD: a UIRoot with its UI camera (UICamera, LaunchSequencePanel), six anchors each
	/// with a Panel, the centre panel, and under them the paths and fields that InGameGUI,
	/// Radar, TargetingScreen, ShieldScreen, SpeedDisplay, Joypad and the progress bar look up.
	/// </summary>
	static GameObject BuildHud(MissionScene scene)
	{
		GameObject root = Make("InGameGUI", null, false);
		// Far below the play plane: the HUD's colliders take the UI camera's touches and must not
		// meet the ships' triggers (Unity keeps them apart by layer).
		root.transform.position = new Vector3(0f, -10000f, 0f);
		root.AddComponent<UIRoot>();
		GameObject camera = Make("Camera", root);
		// NGUI's camera: orthographic, so that with UIRoot's scale one unit is one pixel (the HUD
		// measures touches against its widgets' screen points in pixels), and the widgets in its
		// plane lie between its near and far planes, where its rays hit their colliders.
		Camera uiCamera = camera.AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1f;
		uiCamera.nearClipPlane = -1f;
		camera.AddComponent<UICamera>();
		Make("LaunchSequencePanel", camera);
		foreach (string anchor in new[] { "TopLeftAnchor", "TopRightAnchor", "BottomLeftAnchor", "BottomLeftAnchorGamepad", "BottomRightAnchor", "BottomRightAnchorGamepad" })
		{
			GameObject go = Make(anchor, camera);
			go.AddComponent<UIAnchor>().side = (UIAnchor.Side)Enum.Parse(typeof(UIAnchor.Side), anchor.Replace("Anchor", "").Replace("Gamepad", ""));
			GameObject panel = Make("Panel", go);
			panel.AddComponent<UIPanel>();
			scene.Panels[anchor] = panel.transform;
		}
		GameObject center = Make("CenterPanel", camera);
		center.AddComponent<UIPanel>();
		InGameGUI hud = root.AddComponent<InGameGUI>();
		scene.Hud = hud;

		// Top left: radar, shields, progress bar, the side backgrounds, hyperjump.
		GameObject topLeft = scene.Panels["TopLeftAnchor"].gameObject;
		GameObject bar = Make("ProgressBar", topLeft);
		Make("DividerParent", bar);
		Label("Label", bar);
		Make("BG", bar).AddComponent<UISlicedSprite>();
		Make("FG", bar).AddComponent<UISlicedSprite>();
		bar.AddComponent<InGameProgressBar>();
		Make("LeftSideBackground", topLeft);
		Make("LeftSideBackgroundJoypad", topLeft);
		Make("LeftSideBackgroundTouch", topLeft);
		Label("Label", Button("BnHyperjump", topLeft));
		GameObject radar = Make("Radar", topLeft);
		Make("RotatingLine", radar);
		hud.radar = radar.AddComponent<Radar>();
		GameObject shield = Make("ShieldScreen", topLeft);
		Sprite("Danger", shield);
		Sprite("CommCharacter", shield);
		Make("Noise", shield).AddComponent<UITexture>().material = new Material((Shader)null);
		hud.shieldScreen = shield.AddComponent<ShieldScreen>();

		// Top right: pause and the targeting screen.
		GameObject topRight = scene.Panels["TopRightAnchor"].gameObject;
		Button("BnPause", topRight);
		Arrow(topRight);
		GameObject targeting = Make("TargetingScreen", topRight);
		Make("ModelParent", targeting);
		Make("Background", targeting);
		Button("BnLock", Make("BnLockContainer", targeting));
		Sprite("TargetScreenBorder", targeting);
		Sprite("TargetScreenHitFlash", targeting);
		GameObject labels = Make("Labels", targeting);
		Label("LblMain", labels);
		Label("LblType", labels);
		Label("LblDetails", labels);
		hud.targetingScreen = targeting.AddComponent<TargetingScreen>();

		// Bottom left: the joypad (a touch element on layer 19), fast-forward, the notification.
		GameObject bottomLeft = scene.Panels["BottomLeftAnchor"].gameObject;
		Label("LblNotification", bottomLeft);
		Button("BnFFWD", bottomLeft);
		// The fast-forward's and (top right) the targeting screen's tutorial arrows, which the HUD moves on tablets.
		Arrow(bottomLeft);
		GameObject joypad = Make("Joypad", bottomLeft);
		joypad.layer = 19;
		joypad.AddComponent<BoxCollider>();
		Make("JoypadKnob", joypad);
		hud.joypad = joypad.AddComponent<Joypad>();

		// Bottom right: turbo, guns, rockets and the wingman's comm buttons.
		GameObject bottomRight = scene.Panels["BottomRightAnchor"].gameObject;
		Button("BnAfterburner", bottomRight);
		Button("BnPrimaryWeapons", bottomRight);
		Label("LblNumRockets", Button("BnRocket", bottomRight));
		Button("BnComm", bottomRight);
		GameObject comm = Make("CommButtonsParent", bottomRight);
		Make("Background", comm);
		foreach (string bn in new[] { "BnCancel", "BnAttackMyTarget", "BnHelp", "BnDamage" })
			Button(bn, comm);

		GameObject missiles = Make("GamepadMissileDisplay", scene.Panels["BottomLeftAnchorGamepad"].gameObject);
		Label("LblMissiles", missiles);
		Sprite("GamepadMissileDisplayBG", missiles);

		// Centre: speed display, the overlays over the 3D view, crosshairs, vignette, VHS stripes.
		GameObject speed = Make("SpeedDisplay", center);
		GameObject barsPanel = Make("BarsPanel", speed);
		barsPanel.AddComponent<UIPanel>();
		Sprite("Bars", barsPanel);
		Sprite("SpeedbarArrow", speed);
		hud.speedDisplay = speed.AddComponent<SpeedDisplay>();
		GameObject overlays = Make("Overlays", center);
		hud.targetsParent = Make("TargetsParent", overlays).transform;
		foreach (string name in new[] { "TargetArrow", "WaypointArrow" })
		{
			GameObject go = Make(name, overlays);
			TargetArrow arrow = go.AddComponent<TargetArrow>();
			arrow.label = Label("Label", go);
			arrow.arrow = Sprite("Arrow", go).transform;
		}
		Label("LblWaypoint", overlays);
		GameObject missileLock = Make("MissileLock", overlays);
		hud.missileLockTransform = missileLock.transform;
		hud.missileLock = missileLock.AddComponent<MissileLockIndicator>();
		GameObject rotation = Make("RotationParent", missileLock);
		hud.missileLock.rotationParent = rotation.transform;
		hud.missileLock.sprite1 = Sprite("Sprite1", rotation);
		hud.missileLock.sprite2 = Sprite("Sprite2", rotation);
		hud.missileLock.sprite3 = Sprite("Sprite3", rotation);
		hud.missileLock.sprite1Transform = hud.missileLock.sprite1.transform;
		hud.missileLock.sprite2Transform = hud.missileLock.sprite2.transform;
		hud.missileLock.sprite3Transform = hud.missileLock.sprite3.transform;
		hud.crosshairs1 = Sprite("Crosshairs1", center).transform;
		hud.crosshairs2 = Sprite("Crosshairs2", center).transform;
		hud.crosshairs3 = Sprite("Crosshairs3", center).transform;
		hud.crosshairs4 = Sprite("Crosshairs4", center).transform;
		hud.vignette = Make("Vignette", center).AddComponent<UITexture>();
		hud.vhsStripes = Make("VHSStripes", center);
		return root;
	}

	/// <summary>
	/// Mission10, the tutorial: Waypoint Alpha with three practice buoys, the home waypoint by the
	/// carrier, Chen (Herbert) flying alongside, the intro bubble and the tutorial arrows on the HUD.
	/// </summary>
	static void WireMission10(Mission10 mission, MissionScene scene)
	{
		mission.waypointBuoy = Parts.Waypoint("WaypointAlpha", scene.Root, "Waypoint Alpha", Vector3.zero, false);
		mission.buoysParent = Make("Buoys", scene.Root).transform;
		foreach (Vector3 offset in new[] { new Vector3(-40f, 0f, 60f), new Vector3(0f, 0f, 90f), new Vector3(40f, 0f, 60f) })
		{
			Buoy buoy = Ship<Buoy>("Buoy", mission.buoysParent.gameObject, "Buoys", 5.5f);
			buoy.affinity = Affinity.HOSTILE;
			buoy.transform.localPosition = offset;
			buoy.gameObject.SetActive(false);
			mission.buoys.Add(buoy);
		}
		mission.waypointHome = Parts.Waypoint("WaypointHome", scene.Root, "Discordia", new Vector3(0f, 0f, -200f), false);

		mission.herbert = Ship<FriendlyFighterLight>("Herbert", null, "Herbert", 3f);
		mission.herbert.transform.position = new Vector3(30f, 0f, 120f);
		scene.Roots.Add(mission.herbert.gameObject);
		WeaponMounts<LaserWeaponHerbert>(mission.herbert.gameObject);
		mission.herbert.gameObject.AddComponent<BaseShipAIController>();
		scene.Player.gameObject.AddComponent<DrunkenAceController>();

		GameObject bubble = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleSmall"));
		bubble.name = "IntroSpeechBubble";
		bubble.transform.parent = scene.Panels["TopLeftAnchor"];
		bubble.SetActive(false);
		mission.introSpeechBubble = bubble.GetComponent<SpeechBubble>();

		mission.arrowJoypad = Arrow(scene.Panels["BottomLeftAnchor"].gameObject);
		mission.arrowFWD = scene.Panels["BottomLeftAnchor"].Find("TutorialArrow").GetComponent<TutorialArrow>();
		mission.arrowSpeedGauge = Arrow(scene.Panels["BottomRightAnchor"].gameObject);
		mission.arrowTurbo = Arrow(scene.Panels["BottomRightAnchor"].gameObject);
		mission.arrowGuns = Arrow(scene.Panels["BottomRightAnchor"].gameObject);
		mission.arrowTargetScreen = scene.Panels["TopRightAnchor"].Find("TutorialArrow").GetComponent<TutorialArrow>();
		mission.arrowRadar = Arrow(scene.Panels["TopLeftAnchor"].gameObject);
	}

	/// <summary>Small parts that the missions' own scenes share.</summary>
	static class Parts
	{
		/// <summary>A trigger sphere that the mission knows by its name (or by reference).</summary>
		public static T Trigger<T>(string name, GameObject parent, Vector3 position, float radius, bool active = true) where T : MonoBehaviour
		{
			GameObject go = Make(name, parent, active);
			go.transform.localPosition = position;
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = radius;
			T trigger = go.AddComponent<T>();
			go.AddComponent<ActiveObject>().mainBehaviour = trigger;
			return trigger;
		}

		/// <summary>
		/// A waypoint placed under the mission's objects, shown or hidden at the start: its marker
		/// arrow, the trigger sphere the player flies into, its ActiveObject.
		/// </summary>
		public static Waypoint Waypoint(string name, GameObject parent, string description, Vector3 position, bool active)
		{
			GameObject go = Make(name, parent, false);
			go.transform.localPosition = position;
			Waypoint waypoint = go.AddComponent<Waypoint>();
			waypoint.description = description;
			waypoint.arrowParentTransform = Make("ArrowParent", go).transform;
			waypoint.arrowTransform = Make("Arrow", waypoint.arrowParentTransform.gameObject).transform;
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 30f;
			go.AddComponent<ActiveObject>().mainBehaviour = waypoint;
			go.SetActive(active);
			return waypoint;
		}

		/// <summary>Moves the shared carrier under a parent of its own, which the mission moves, hides and shows.</summary>
		public static GameObject CarrierParent(MissionScene scene)
		{
			GameObject parent = Make("CarrierParent", scene.Root);
			scene.Carrier.transform.parent = parent.transform;
			return parent;
		}

		/// <summary>An empty object at a place: a route point, a spawn or launch point.</summary>
		public static GameObject Point(string name, GameObject parent, Vector3 position)
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = position;
			return go;
		}

		/// <summary>A carrier (Discordia): spawn point ahead, landing point astern.</summary>
		public static FriendlyCarrier Carrier(string name, GameObject parent)
		{
			FriendlyCarrier carrier = Ship<FriendlyCarrier>(name, parent, "Discordia", 50f);
			carrier.playerSpawnPoint = Make("PlayerSpawnPoint", carrier.gameObject);
			carrier.playerSpawnPoint.transform.localPosition = new Vector3(0f, 0f, 80f);
			carrier.landingPoint = Make("LandingPoint", carrier.gameObject);
			carrier.landingPoint.transform.localPosition = new Vector3(0f, 0f, -150f);
			SphereCollider landing = carrier.landingPoint.AddComponent<SphereCollider>();
			landing.isTrigger = true;
			landing.radius = 40f;
			carrier.landingPoint.AddComponent<LandingPoint>();
			// A ship's trigger reports every collider it touches to CollisionMGR, which needs an ActiveObject there.
			carrier.landingPoint.AddComponent<ActiveObject>();
			return carrier;
		}

		/// <summary>A ship S of the given side at a position, heading the given degrees from north, without weapons or pilot.</summary>
		public static S Hull<S>(string name, GameObject parent, string group, Affinity affinity, Vector3 position, float heading, float radius) where S : BaseShip
		{
			S ship = Ship<S>(name, parent, group, radius);
			ship.affinity = affinity;
			ship.transform.localPosition = position;
			ship.transform.localEulerAngles = new Vector3(0f, heading, 0f);
			return ship;
		}

		/// <summary>A fighter S with its two gun mounts of weapon W, flown by the AI controller C, in wing group <paramref name="group"/>.</summary>
		public static S Fighter<S, C, W>(string name, GameObject parent, string group, Affinity affinity, Vector3 position, float heading = 0f)
			where S : BaseShip where C : BaseShipAIController where W : BaseWeapon
		{
			S ship = Hull<S>(name, parent, group, affinity, position, heading, 3f);
			WeaponMounts<W>(ship.gameObject);
			ship.gameObject.AddComponent<C>();
			return ship;
		}

		/// <summary>A fighter flying with the player: in the player's wing group, a root of its own that wakes with the scene.</summary>
		public static S Wingman<S, C, W>(string name, MissionScene scene, Vector3 position)
			where S : BaseShip where C : BaseShipAIController where W : BaseWeapon
		{
			S ship = Fighter<S, C, W>(name, null, scene.Player.GetComponent<WingGroupMember>().groupID, Affinity.FRIENDLY, position);
			scene.Roots.Add(ship.gameObject);
			return ship;
		}

		/// <summary>
		/// Fighters S with lasers, flown by C, of one wing group: side by side, 20 apart, around a
		/// point, every second one <paramref name="stagger"/> behind, heading the given degrees from north.
		/// </summary>
		public static List<S> Wing<S, C>(string name, GameObject parent, string group, Affinity affinity, Vector3 position, int count, float heading = 0f, float stagger = 0f)
			where S : BaseShip where C : BaseShipAIController
		{
			List<S> ships = new List<S>();
			for (int i = 0; i < count; i++)
			{
				Vector3 at = position + Quaternion.Euler(0f, heading, 0f) * new Vector3((i - (count - 1) / 2f) * 20f, 0f, -stagger * (i % 2));
				ships.Add(Fighter<S, C, LaserWeapon>(name + (i + 1), parent, group, affinity, at, heading));
			}
			return ships;
		}

		/// <summary>
		/// Gives the player's ship guns of weapon W in place of the shared scene's lasers: the Sparrow
		/// MK2 "carries a pair of proton cannons" (Mission31Briefing.cs:105), the simulator's ship its simulator guns.
		/// </summary>
		public static void Rearm<W>(MissionScene scene) where W : BaseWeapon
		{
			foreach (WeaponMount mount in scene.Player.GetComponentsInChildren<WeaponMount>(true))
				UnityEngine.Object.DestroyImmediate(mount.gameObject);
			WeaponMounts<W>(scene.Player.gameObject);
		}

		/// <summary>
		/// A hostile swarm: its invisible, untargetable leader, which spawns its agents (a prefab) around
		/// itself as it starts. The leader has no collider of its own, so no shot or ship can touch it.
		/// Where a script raises the agents' number above Normal (Mission23Freighters.cs:27,
		/// Mission24CapShip.cs:47, Mission31.cs:56, Mission41.cs:31-33, Mission44.cs:35-41,
		/// Mission52.cs:60-65), the scene has one fewer.
		/// </summary>
		public static EnemyFighterSwarmVirtualLeader Swarm(string name, GameObject parent, string group, Vector3 position, int agents)
		{
			GameObject go = Make(name, parent, parent != null);
			EnemyFighterSwarmVirtualLeader leader = go.AddComponent<EnemyFighterSwarmVirtualLeader>();
			leader.shipModel = Make("ShipModel", go);
			// Placed once its model is in place (a part made later would keep its world position).
			go.transform.localPosition = position;
			leader.affinity = Affinity.HOSTILE;
			leader.targetModelPrefab = (GameObject)Resources.Load(TargetModel);
			go.AddComponent<ActiveObject>().mainBehaviour = leader;
			go.AddComponent<WingGroupMember>().groupID = group;
			go.AddComponent<SwarmLeaderController>();
			leader.numAgents = agents;
			return leader;
		}

		/// <summary>A debris field of type F, spawning its prefab around the player within radius of it, shown or hidden at the start.</summary>
		public static F Field<F>(string name, GameObject parent, Vector3 position, float radius, string prefab, bool active = true) where F : DebrisField
		{
			GameObject go = Make(name, parent, active);
			go.transform.localPosition = position;
			F field = go.AddComponent<F>();
			field.radius = radius;
			field.debrisPrefab = (GameObject)Resources.Load(prefab);
			return field;
		}
	}
}
