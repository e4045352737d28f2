/*
 * Runs one mission scene through a single static instance. Awake finds the player, carrier,
 * camera, GUI and debris fields by name and loads the effect prefabs. Start pauses the game and
 * spawns the launch sequence, and one of the two Initialize methods later unpauses the game and
 * turns collisions back on. Scene objects join through RegisterObject, which sorts ships by
 * affinity into the friendly, hostile and neutral lists and puts debris in its own list; Update
 * checks these lists every frame to decide whether the player is in danger. LateUpdate processes
 * collisions, then removes, reports and recycles every object flagged for deletion.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class MainGame : MonoBehaviour {
	
	public delegate void ObjectRegistered(ActiveObject obj);
	/// <summary>
	/// Raised at the end of RegisterObject, after the object is already in the active list and in
	/// any ship or debris list.
	/// </summary>
	public event ObjectRegistered onObjectRegistered;
	
	public delegate void ObjectUnregistered(ActiveObject obj);
	/// <summary>
	/// Raised by UnregisterObject after the ship and debris lists are updated but before the object
	/// leaves the active list, so handlers still find it in ActiveObjects.
	/// </summary>
	public event ObjectUnregistered onObjectUnregistered;
		
	protected GameObject launchSequence;
	protected Transform shotPrefabs;
	/// <summary>
	/// Looks up the child named ShotPrefabs on first access and caches it; while the result is
	/// null, each access tries the lookup again.
	/// </summary>
	public Transform ShotPrefabs { 
		get {
			if (shotPrefabs == null)
				shotPrefabs = this.transform.Find("ShotPrefabs");
			return shotPrefabs;
		}
	}
	
	protected BaseMission mission;
	public BaseMission Mission { get { return mission; } }
	
	public bool touchGUIEnabled = false;
	
	protected CameraBehaviour mainCameraBehaviour;
	public CameraBehaviour MainCameraBehaviour { get { return mainCameraBehaviour; } }

	public GameObject inGameControls;
	public InGameGUI inGameGUI;
	public InGameGUI InGameGUI { get { return inGameGUI; } }

	protected bool gameRunning = false;
	public bool GameRunning { get { return gameRunning; } }
	
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	
	void OnApplicationQuit()
	{
		gameRunning = false;
	}

	protected ExplosionPointLight explosionLight;
	/// <summary>
	/// Needs a child named ExplosionPointLight that carries that component; the component is cached
	/// after the first successful lookup.
	/// </summary>
	public ExplosionPointLight ExplosionLight { 
		get {
			if (explosionLight == null)
				explosionLight = transform.Find("ExplosionPointLight").GetComponent<ExplosionPointLight>();
			return explosionLight;
		}
	}

	/// <summary>
	/// Set in Awake; if a scene holds more than one MainGame, the last Awake to run wins.
	/// </summary>
	protected static MainGame instance;
	public static bool Instantiated() { return instance != null; }
	public static MainGame Instance { get { return instance; } }

	protected Camera mainCamera;
	public Camera MainCamera { get { return mainCamera; } }
	
	protected Transform cachedMainCameraTransform;
	/// <summary>
	/// Caches the camera's transform on first read, so Awake must already have set mainCamera.
	/// </summary>
	public Transform MainCameraTransform {
		get {
			if (cachedMainCameraTransform == null)
				cachedMainCameraTransform = mainCamera.transform;
			return cachedMainCameraTransform;
		}
	}
	
	// friendly Units
	protected List<BaseShip> friendlyShips = new List<BaseShip>();
	protected List<BaseShip> hostileShips = new List<BaseShip>();
	protected List<BaseShip> neutralShips = new List<BaseShip>();
	protected List<BaseDebris> debrisInScene = new List<BaseDebris>();

	protected FriendlyCarrier carrier;
	public FriendlyCarrier Carrier { get { return carrier; } }
	
	protected BaseFighter player;
	public BaseFighter Player { get { return player; } 

	// Assigning from code logs a warning and switches the GUI to the new ship; Awake must already
	// have found inGameGUI.
	set { 
		player = value;
		Logger.LogWarning("Setting MainGame player in code. This should only ever be done for testing purposes!");
	    inGameGUI.ChangeShip(value); 
	}}
	
	protected List<ActiveObject> activeObjects;
	public List<ActiveObject> ActiveObjects { get { return activeObjects; } }
	public List<BaseDebris> DebrisInScene { get { return debrisInScene; } }
	public List<BaseShip> FriendlyShips { get { return friendlyShips; } }
	public List<BaseShip> HostileShips { get { return hostileShips; } }
	public List<BaseShip> NeutralShips { get { return neutralShips; } }

	protected GameObject explosionPrefabSmall;
	protected GameObject explosionPrefabMedium;
	protected GameObject explosionPrefabCapital;
	public GameObject ExplosionPrefabSmall { get { return explosionPrefabSmall; } }
	public GameObject ExplosionPrefabMedium { get { return explosionPrefabMedium; } }
	public GameObject ExplosionPrefabCapital { get { return explosionPrefabCapital; } }
	protected GameObject navSpikePrefab;		
	public GameObject NavSpikePrefab { get { return navSpikePrefab; } }

	public ParticleSystem impactSparkParticleSystem;
	
	protected Environment environment;
	/// <summary>
	/// Assigning an environment applies it immediately; MainGameSimulator overrides this setter to
	/// ignore assignments.
	/// </summary>
	public virtual Environment Environment {
		get { return environment; }
		set {
			environment = value;
			environment.Apply();
		}
	}
	
	public GasDebrisField gasDebrisField;
	public AtomsphericsDebrisField spaceDebrisField;
	public Light directionalLight;
	public GameObject sun;
	
	protected bool launched = false;

	/// <summary>
	/// Recomputed every frame in Update from the debris and hostile ship counts.
	/// </summary>
	protected bool playerInDanger = false;
	
	protected virtual void Awake() {
		instance = this;
		gameRunning = true;
		GlobalTime.Paused = false;
		
		// Resets the static collision and wing-group managers at scene start, before objects
		// register.
		CollisionMGR.Reset();
		WingGroupManager.Reset();
		
		if (transform.Find("GasParent") != null) {
			gasDebrisField = transform.Find("GasParent").GetComponent<GasDebrisField>();
		}
		// AtmosphericsParent must be a child, unlike GasParent above; PlayerShip, CamParent and
		// CamParent/CamOrigin/Camera must also exist in the scene.
		spaceDebrisField = transform.Find("AtmosphericsParent").GetComponent<AtomsphericsDebrisField>();
		
		mission = FindObjectOfType(typeof(BaseMission)) as BaseMission;
		inGameGUI = FindObjectOfType(typeof(InGameGUI)) as InGameGUI;
		
		activeObjects = new List<ActiveObject>();
		
		Application.targetFrameRate = 60;

		explosionPrefabSmall = Resources.Load("FX/Explosion/ExplosionSmall") as GameObject;
		explosionPrefabMedium = Resources.Load("FX/Explosion/ExplosionMedium") as GameObject;
		explosionPrefabCapital = Resources.Load("FX/Explosion/ExplosionCapital") as GameObject;
		
		navSpikePrefab = Resources.Load("InGameGUI/Old/NavSpike/NavSpike") as GameObject;

		touchGUIEnabled = true;
		if(touchGUIEnabled) InputManager.Instance.enabled = true;
		else InputManager.Instance.enabled = true;
		
		if(GameObject.Find("CarrierShip") == null) {
		} else {
			carrier = GameObject.Find("CarrierShip").GetComponent<FriendlyCarrier>();
			carrier.landingPoint.SetActive(false);
		}

		if(GameObject.Find("PlayerShip") == null) {
			Logger.LogError("Player not found!");
		} 
		player = GameObject.Find("PlayerShip").GetComponent<BaseFighter>();
		player.onObjectDestroyed += OnPlayerDestroyed;
		
		// Collisions stay off through the intro; ActivateAfterIntro_ switches them back on.
		CollisionMGR.Instance.Active = false;
		
		mainCameraBehaviour = GameObject.Find("CamParent").GetComponent<CameraBehaviour>();
		mainCamera = GameObject.Find("CamParent/CamOrigin/Camera").GetComponent<Camera>();
		// The sun reference is set only when a LensFlare exists under CamParent; otherwise the
		// serialized value is kept.
		if (GameObject.Find("CamParent").GetComponentInChildren<LensFlare>() != null)
			sun = GameObject.Find("CamParent").GetComponentInChildren<LensFlare>().gameObject;
		directionalLight = GetComponentInChildren<Light>();
		
		// Each explosion prefab is instantiated once and destroyed right away; Instantiate throws
		// if any Resources.Load path above returned null.
		Destroy(Instantiate(explosionPrefabSmall));
		Destroy(Instantiate(explosionPrefabMedium));
		Destroy(Instantiate(explosionPrefabCapital));
	}

	/// <summary>
	/// Leaves the game paused with fast-forward off, and play resumes only when an Initialize
	/// method calls Unpause. Awake must have found the mission, because its PathToLaunchSequence
	/// picks the prefab.
	/// </summary>
	protected virtual void Start() {
		
		GlobalTime.FFWD = false;
		Pause();
		
		launchSequence = Instantiate(Resources.Load(mission.PathToLaunchSequence)) as GameObject;
		launchSequence.transform.parent = transform;
		
	}

	
	public bool Launched { get { return launched; } }
	
	public bool IsPlayerInDanger() {
		return playerInDanger;
	}

	/// <summary>
	/// Starts the mission without the tube animation. The launch sequence object and its
	/// BuckRogersCamera component are removed when present, and the carrier, collisions and landing
	/// point are enabled at once instead of on timers.
	/// </summary>
	public void InitializeWithoutLaunchTube()
	{
		launched = true;

		if (launchSequence != null) {
			Destroy(launchSequence);
			UICamera.mainCamera.farClipPlane = 10f;
			mainCamera.GetComponent<BuckRogersCamera>().CameraActive = true;
			Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
			Vector2 pixelSizes = new Vector2(Screen.width, Screen.height);
			mainCamera.GetComponent<BuckRogersCamera>().CenterX = center.x;
			mainCamera.GetComponent<BuckRogersCamera>().CenterY = center.y;
			mainCamera.GetComponent<BuckRogersCamera>().PixelWidth = pixelSizes.x;
			mainCamera.GetComponent<BuckRogersCamera>().PixelHeight = pixelSizes.y;
			Destroy(mainCamera.GetComponent<BuckRogersCamera>());
		}

		Unpause();
		
		mainCameraBehaviour.ExitIntroState();
		
		ActivateAfterIntro_();
		ActivateLandingPoint_();

		mission.OnPlayerLaunched();
	}

	/// <summary>
	/// Plays the tube launch on timers derived from the turning time that LaunchFromTube reports,
	/// each divided by GlobalTime.TimeScale. For turningTime 2 at TimeScale 1, the camera leaves
	/// its intro state at 2 s and the tube is destroyed at 2.5 s. The GUI, carrier model and
	/// collisions return at 3 s, and the landing point appears at 6 s.
	/// </summary>
	public void InitializeLaunch() {

		launched = true;

		Unpause();
		
		float turningTime = player.LaunchFromTube();
		
		this.InGameGUI.Invoke("ActivateUI", (turningTime+1)/GlobalTime.TimeScale);
		
		mainCameraBehaviour.Invoke("ExitIntroState", turningTime / GlobalTime.TimeScale);
		
		// visual effects
		if (carrier != null)
			carrier.shipModel.SetActive(false);
		GlobalTime.Invoke(gameObject, "ActivateAfterIntro_", (turningTime + 1) / GlobalTime.TimeScale);
		GlobalTime.Invoke(gameObject, "ActivateLandingPoint_", (turningTime + 4) / GlobalTime.TimeScale);

		// player ship
		if (carrier != null) {
			player.transform.position = carrier.playerSpawnPoint.transform.position;
			player.transform.rotation = carrier.playerSpawnPoint.transform.rotation;
			Logger.Log("player rot: " + player.transform.eulerAngles.y);
			// The fighter stores RotationY with the opposite sign of the transform's yaw, so a
			// spawn yaw of 30 becomes -30.
			player.RotationY = -player.transform.eulerAngles.y;
		}
		// Runs one camera update right after the player is moved instead of waiting for the next
		// frame.
		mainCameraBehaviour.Update();
		
		GameObject tube = Instantiate(Resources.Load("FX/LaunchTube/LaunchTube")) as GameObject;
		tube.transform.position = player.transform.position;
		tube.transform.rotation = player.transform.rotation;
		tube.transform.localScale = new Vector3(1f, 1f, 2f);
		Destroy(tube, (turningTime + 0.5f) / GlobalTime.TimeScale);

		mission.OnPlayerLaunched();
	}
	
	protected void ActivateLandingPoint_() {
		if (carrier != null)
			carrier.landingPoint.SetActive(true);
	}
	
	/// <summary>
	/// Shows the carrier model again but deactivates every ParticleSystem object under it,
	/// including inactive ones, then enables the collision processing that Awake turned off.
	/// </summary>
	protected void ActivateAfterIntro_() {
		if (carrier != null) {
			carrier.shipModel.SetActive(true);
			ParticleSystem[] fx = carrier.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem p in fx)
			{
				p.gameObject.active = false;
					
			}
		}
		CollisionMGR.Instance.Active = true;
	}
	
	protected bool paused = false;
	public bool Paused { get { return paused; } }
	/// <summary>
	/// A second call does nothing. Otherwise it sets the global pause flag and pauses every
	/// ParticleSystem that Object.FindObjectsOfType returns, which covers active objects only.
	/// </summary>
	public void Pause() {
		if (paused)
			return;
			
		GlobalTime.Paused = true;

		Logger.Log("Pausing");
		paused = true;
		
		// pause particle systems
		Object[] objs = Object.FindObjectsOfType(typeof(ParticleSystem));
		foreach(ParticleSystem p in objs)
			p.Pause();
	}
	
	/// <summary>
	/// Mirrors Pause: Play is called on every active ParticleSystem found, not only on those that
	/// Pause paused.
	/// </summary>
	public void Unpause() {
		if (!paused)
			return;
			
		GlobalTime.Paused = false;

		Logger.Log("Continuing");
		paused = false;
		
		// resume particle system
		Object[] objs = Object.FindObjectsOfType(typeof(ParticleSystem));
		foreach(ParticleSystem p in objs)
			p.Play();
		
	}

	/// <summary>
	/// Subscribed for every registered ship, but only hits on the player shake the camera.
	/// </summary>
	private void OnShipHit(BaseShip ship, BaseShot projectile) {
		if (ship == player) {
			mainCameraBehaviour.Shake(0.3f);
		}
	}

	private void OnPlayerDestroyed(IDamageable playerShip) {
		mission.OnMissionFailed();
	}

	public void GoToMainMenu() {
		gameRunning = false;
		LoadingScreen.LoadLevel("MissionHub");
	}
	
	public void GoToLandingScreen() {		
		gameRunning = false;
		LoadingScreen.LoadLevel("LandingScreen");
	}

	public void RestartMission() {
		gameRunning = false;
		LoadingScreen.LoadLevel(Application.loadedLevelName);
	}
	
	/// <summary>
	/// Spawns the game-over panel under the GUI center panel and resets its local transform; a null
	/// reason keeps the panel's default text.
	/// </summary>
	public void ShowMissionFailedScreen(string reason = null) {
		GameObject go = (GameObject)Instantiate(Resources.Load("InGameGUI/GameOverScreen/GameOverPanel"));
		if (reason != null)
			go.GetComponent<GameOverScreen>().SetText(reason);
		go.transform.parent = Instance.InGameGUI.CenterPanel.transform;

		Utils.SetTransformToIdentity(go);
	}

	void Update() {
		// Runs every frame even while paused, because Update has no pause check, unlike
		// LateUpdate.
		GlobalTime.Process();
		
		// Danger means at least one debris object or hostile ship is registered. Fast-forward and
		// the VHS stripes are switched off only on the frame danger begins; later frames in danger
		// leave them alone.
		bool playerWasInDanger = playerInDanger;
		// determine new danger level
		playerInDanger = (debrisInScene.Count != 0 || hostileShips.Count != 0);
		
		// turn off ffwd if we got in danger
		if (playerInDanger && !playerWasInDanger)
		{
			GlobalTime.FFWD = false;
			inGameGUI.vhsStripes.SetActive(false);
		}
	}
	
	void LateUpdate() {
		
		if (Paused)
			return;
			
		// Collisions are processed before the deletion sweep, so any object marked during
		// ProcessCollisions is removed in the same frame.
		CollisionMGR.Instance.ProcessCollisions();
			
		for(int i = 0; i < activeObjects.Count; i++) {
			ActiveObject activeObj = activeObjects[i];
			if (activeObj.markedForDeletion) {
				UnregisterObject(activeObj);
				// Steps back because UnregisterObject removed this entry and shifted the rest
				// down. With [A, B, C] and B marked at i = 1, i returns to 0, and the loop next
				// checks C at index 1.
				--i;
				// The mission hears about a destroyed combatant only after it has left the lists,
				// and the behaviour goes back to the pool last.
				if ((activeObj.mainBehaviour is Combatant))
					MainGame.Instance.Mission.OnCombatantDestroyed((activeObj.mainBehaviour as Combatant));
				ObjectPool.Recycle(activeObj.mainBehaviour);
			}
		}
		
	}

	/// <summary>
	/// Nothing checks for duplicates: registering the same object twice adds it twice and
	/// subscribes OnShipHit twice. A ship is filed under its affinity at this moment.
	/// </summary>
	public void RegisterObject(ActiveObject obj) {
		activeObjects.Add(obj);
		if (obj.GetComponent<BaseShip>() != null) {	// this is a BaseShip instance
			BaseShip ship = obj.GetComponent<BaseShip>();
			
			ship.onHitByProjectile += OnShipHit;

			switch (ship.affinity)
			{
				case Affinity.FRIENDLY:
					friendlyShips.Add(ship);
					break;
				case Affinity.HOSTILE:
					hostileShips.Add(ship);
					break;
				case Affinity.NEUTRAL:
					neutralShips.Add(ship);
					break;
			}
		}
		if (obj.GetComponent<BaseDebris>() != null) {	// this is a BaseDebris instance
			BaseDebris debris = obj.GetComponent<BaseDebris>();
			debrisInScene.Add(debris);
		}

		if (onObjectRegistered != null)
			onObjectRegistered(obj);
		
	}
	
	
	/// <summary>
	/// The ship list is chosen by the ship's current affinity, so a ship leaves its list only if
	/// its affinity matches the one it had at registration. List.Remove drops only the first
	/// occurrence.
	/// </summary>
	public void UnregisterObject(ActiveObject obj) {
		if (obj.GetComponent<BaseShip>() != null) { // this is a BaseShip instance
			BaseShip ship = obj.GetComponent<BaseShip>();
			switch (ship.affinity)
			{
				case Affinity.FRIENDLY:
					friendlyShips.Remove(ship);
					break;
				case Affinity.HOSTILE:
					hostileShips.Remove(ship);
					break;
				case Affinity.NEUTRAL:
					neutralShips.Remove(ship);
					break;
			}
		}
		if (obj.GetComponent<BaseDebris>() != null) {	// this is a BaseDebris instance
			BaseDebris debris = obj.GetComponent<BaseDebris>();
			debrisInScene.Remove(debris);
		}	
		
		if (onObjectUnregistered != null)
			onObjectUnregistered(obj);
		
		if (activeObjects.Contains(obj))
			activeObjects.Remove(obj);
	}
	
}
