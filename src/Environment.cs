/*
 * Holds one visual environment (skybox, debris prefabs, reflection cubemap, light ramps,
 * colour-grading LUT, vignette, sun placement, light angle and optional atmosphere colours) and
 * switches the running scene to it. Each static preset property builds a new instance by loading
 * those assets by resource path; fields a preset leaves out keep their defaults, so
 * isAtmosphericEnvironment stays false and usesSpaceDebris stays true. Apply does the switch: it
 * sets up or removes the GasGiant component and camera sphere, recycles debris and shots, swaps
 * the skybox, calls ApplyMaterials, rebuilds the debris fields, replaces the sun and reshades
 * every Exhaust through SetExhaustShader. For atmospheric environments ApplyMaterials registers
 * fog materials with the GasGiant component, so Apply adds that component before calling it.
 */
using UnityEngine;
using PS.Utils;

/// <summary>
/// Plain data plus the scene-switching logic; instances are normally taken from the preset
/// properties below rather than filled by hand.
/// </summary>
public class Environment {
	public Material skyboxMaterial;
	/// <summary>
	/// Chosen over skyboxMaterial only when GraphicsSettings.CurrentFXLevel is High; several
	/// presets load the same asset into both fields.
	/// </summary>
	public Material skyboxMaterialHQ;
	/// <summary>
	/// Handed to the gas debris field only when MainGame.Instance.gasDebrisField exists.
	/// </summary>
	public GameObject gasDebrisPrefab;
	public GameObject spaceDebrisPrefab;
	/// <summary>
	/// Decides whether the space debris field stays active after it is rebuilt; only
	/// System5InsideGiant and SystemSolEarthOrbit turn it off.
	/// </summary>
	public bool usesSpaceDebris = true;
	/// <summary>
	/// Written into the _Cube property of each ship material that has one.
	/// </summary>
	public Cubemap reflectionMap;
	/// <summary>
	/// Written into _Ramp on ship materials, while lightRampAsteroids goes only to the asteroid
	/// material.
	/// </summary>
	public Texture2D lightRampShips;
	public Texture2D lightRampAsteroids;
	public Texture2D colorGradingLUT;
	public Texture2D vignette;
	public GameObject sunPrefab;
	/// <summary>
	/// Used as the new sun's localPosition, so it is relative to whatever parent the previous sun
	/// had.
	/// </summary>
	public Vector3 sunPosition;
	/// <summary>
	/// Applied to the sun prefab's child named "Sun", not to the prefab root.
	/// </summary>
	public Vector3 sunScale;
	/// <summary>
	/// Local Euler angles given to MainGame.Instance.directionalLight, if there is one.
	/// </summary>
	public Vector3 lightRotation;
	/// <summary>
	/// Switches ship and exhaust materials to the gas-giant shaders, adds the GasGiant component
	/// and spawns the camera sphere.
	/// </summary>
	public bool isAtmosphericEnvironment;
	/// <summary>
	/// Written to _FogColorTop, and atmosphereBottom to _FogColor, on every material switched to a
	/// gas-giant shader.
	/// </summary>
	public Color atmosphereTop;
	public Color atmosphereBottom;

	/// <summary>
	/// Pushes this environment's ramps, reflection map and shader choice into the shared ship
	/// materials loaded by resource path, then sets the asteroid ramp and, for atmospheric
	/// environments, registers fog materials. Because these are project materials loaded through
	/// Resources, every ship using them changes at once.
	/// </summary>
	public void ApplyMaterials() {

		// Stays null when MainGame.Instance is missing or has no GasGiant component; the
		// atmospheric branches below depend on Apply having added one first.
		GasGiant gg = null;
		
		if(MainGame.Instance != null) {
			gg = MainGame.Instance.gameObject.GetComponent<GasGiant>();
		}

		// Any path that does not load as a Material ends up as a null entry; the loop logs it and
		// moves on.
		Material[] mats = {Resources.Load("Ships/Buoy/MaterialBuoy") as Material,
						   Resources.Load("Ships/CapShipTorpedo/Materials/CapShipTorpedoTexture") as Material, 
						   Resources.Load("Ships/EnemyCruiser/EnemyCruiserMaterial") as Material, 
						   Resources.Load("Ships/EnemyFreighter/Materials/EnemyFreighter") as Material,
						   Resources.Load("Ships/EnemySatellite/Materials/EnemySatelliteMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterMedium/EnemyFighterMediumMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterMedium/EnemyFighterMediumAceMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterSwarm/EnemyFighterSwarmMaterial") as Material,
						   Resources.Load("Ships/EnemyTorpedoBoat/EnemyTorpedoBoatMaterial") as Material,
						   Resources.Load("Ships/EnemyTurret/Materials/TurretMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterScout/Materials/EnemyFighterScoutMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterScout/Materials/EnemyFighterScoutAceMaterial") as Material,
						   Resources.Load("Ships/EnemyFighterElite/EnemyFighterEliteMaterial") as Material,
						   Resources.Load("Ships/EnemyDreadnought/EnemyDreadnoughtMaterial") as Material,
						   Resources.Load("Ships/FriendlyFighterElite/FriendlyEliteMaterial") as Material,
						   Resources.Load("Ships/FriendlyBomber/FriendlyBomberMaterial") as Material,
						   Resources.Load("Ships/FriendlyFighterLightMK2/Materials/SparrowMK2Texture") as Material,
						   Resources.Load("Ships/FriendlyCarrier/MaterialCarrier") as Material,
						   Resources.Load("Ships/FriendlyCarrier/MaterialCarrierDamaged") as Material,
						   Resources.Load("Ships/FriendlyFighterLight/FriendlyFighterLightMaterial") as Material,
						   Resources.Load("Ships/FriendlyFighterMedium/FriendlyFighterMediumMaterial") as Material,
						   Resources.Load("Ships/FriendlyFreighter/FriendlyFreighterMaterial") as Material,
						   Resources.Load("Ships/FriendlyShuttle/FriendlyShuttleMaterial") as Material};
		
		// Both shaders are looked up once here and reused for every material in the loop.
		Shader metalShader = Shader.Find("Custom/ShipMetal");
		Shader metalShaderGasGiant = Shader.Find("Custom/ShipMetalGasGiant");
		
		// Starting at -1 and incrementing at the top of the loop keeps idx equal to the array
		// position even when an entry is skipped; a null third entry logs "index: 2".
		int idx = -1;
		
		foreach(Material m in mats) {
		
			idx++;
		
			if(m == null) {
				Logger.LogWarning("Material is null! index: " + idx);
				continue;
			}

			// Materials lacking _Ramp or _Cube skip that texture but still get their shader
			// replaced below.
			if(m.HasProperty("_Ramp")) {
				m.SetTexture("_Ramp", lightRampShips);
			}
			if(m.HasProperty("_Cube")) {
				m.SetTexture("_Cube", reflectionMap);
			}
			
			// Fog colours are set straight after the shader swap, and the material is handed to
			// GasGiant so it can keep driving the fog on it.
			if(isAtmosphericEnvironment) {
			
				m.shader = metalShaderGasGiant;

				m.SetColor("_FogColorTop", atmosphereTop);
				m.SetColor("_FogColor", atmosphereBottom);

				gg.RegisterFogMaterial(m);
			} else {
				// Non-atmospheric environments put the plain metal shader back, undoing an earlier
				// gas-giant switch on the same shared material.
				m.shader = metalShader;
			}
		}

		// apply ramp to asteroid material
		UnityEngine.Material asteroidMat = Resources.Load("Debris/Asteroid/Materials/AsteroidMaterial") as Material;
		// The asteroid material only gets its ramp; its shader is left alone and it is not
		// registered for fog.
		asteroidMat.SetTexture("_Ramp", lightRampAsteroids);

		// The gas sphere material is registered for fog but is given no fog colours here.
		if(isAtmosphericEnvironment) {
			UnityEngine.Material gasSphereMat = Resources.Load("Environments/Skyboxes/BinaryGiantCloseUp/GasSphereMaterial") as Material;

			gg.RegisterFogMaterial(gasSphereMat);
		}

		// The local array is dropped before the unused-asset sweep and a forced garbage
		// collection, which run on every call.
		mats = null;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Rebuilds the scene's look for this environment. Order matters: the GasGiant component must
	/// exist before ApplyMaterials and the exhaust loop register fog materials, and the old sphere,
	/// debris and shots are cleared before new ones are set up.
	/// </summary>
	public void Apply() {
		Logger.Log("Applying environment");

		// When skyboxMaterial is null the whole switch is skipped and the scene keeps its current
		// environment.
		if(skyboxMaterial != null) {

			// Any GasGiant component from the previous environment is always removed, and a new
			// one is added only for atmospheric environments. The old component is removed
			// immediately, so only the new one is found when fog materials are registered.
			if(MainGame.Instance.gameObject.GetComponent<GasGiant>() != null) {
				Object.DestroyImmediate(MainGame.Instance.gameObject.GetComponent<GasGiant>());
			}
		
			if(isAtmosphericEnvironment) {
				MainGame.Instance.gameObject.AddComponent<GasGiant>();
			}
			
			// Any sphere created by an earlier Apply is looked up by the name GasGiantSphere,
			// which the new instance is given below, and removed for every environment.
			var gasCentered = MainGame.Instance.MainCameraBehaviour.transform.Find("GasGiantSphere");
			if(gasCentered) Object.Destroy(gasCentered.gameObject);

			if(isAtmosphericEnvironment) {
				// Instantiate of the loaded prefab is cast to GameObject; the name assigned below
				// is what the next Apply looks for.
				GameObject go = Object.Instantiate(Resources.Load("Environments/Skyboxes/BinaryGiantCloseUp/GasSphere")) as GameObject;
				var t = go.transform;

				t.parent = MainGame.Instance.MainCameraBehaviour.transform;
				t.name = "GasGiantSphere";
				// Scale and rotation are set after this Utils call, so whatever it writes to the
				// transform is replaced by them.
				Utils.SetTransformToIdentity(go);

				// The sphere is scaled through MathUtils.ScaleVector3(150) and then turned 270
				// degrees about its local X axis relative to the camera.
				t.localScale = MathUtils.ScaleVector3(150);
				t.localEulerAngles = new Vector3(270, 0, 0);
			}

			// The scene must contain objects named DebrisParent and ShotsParent, or the .transform
			// access throws.
			Transform debrisParent = GameObject.Find("DebrisParent").transform;

			// recycle all the debris objects
			foreach(Transform child in debrisParent) {
				// Each child is returned to its pool by its BaseDebris component, so live debris
				// from the previous environment is cleared.
				ObjectPool.Recycle<BaseDebris>(child.GetComponent<BaseDebris>());
			}

			Transform shotsParent = GameObject.Find("ShotsParent").transform;

			// recycle all the shots objects
			foreach(Transform child in shotsParent) {
				ObjectPool.Recycle<BaseShot>(child.GetComponent<BaseShot>());
			}

			// The FX level is read once per Apply, so changing it later does not swap the skybox
			// until Apply runs again.
			if(GraphicsSettings.CurrentFXLevel == FXLevel.High) {
				MainGame.Instance.MainCamera.GetComponent<Skybox>().material = skyboxMaterialHQ;
			} else {
				MainGame.Instance.MainCamera.GetComponent<Skybox>().material = skyboxMaterial;
			}

			// Runs after the GasGiant component is added above so fog registration finds it.
			ApplyMaterials();

			// The gas debris field is optional, whereas the space debris field below is used
			// without a null check.
			if(MainGame.Instance.gasDebrisField != null) {
				MainGame.Instance.gasDebrisField.particlePrefab = gasDebrisPrefab;
				MainGame.Instance.gasDebrisField.Reinitialize();
			}
			
			MainGame.Instance.spaceDebrisField.particlePrefab = spaceDebrisPrefab;
			MainGame.Instance.spaceDebrisField.Reinitialize();
			// The field is rebuilt with the new prefab first and only then enabled or disabled by
			// usesSpaceDebris.
			MainGame.Instance.spaceDebrisField.gameObject.SetActive(usesSpaceDebris);

			// The previous sun is kept until the new one has taken over its parent.
			var oldSun = MainGame.Instance.sun;
			GameObject newSun;

			if(sunPrefab != null) {
				newSun = Object.Instantiate(sunPrefab) as GameObject;

				// With no previous sun, the new one stays at the scene root, so sunPosition is
				// then in world space.
				if(oldSun != null)
					newSun.transform.parent = oldSun.transform.parent;

				// The transform is reset before localPosition is set below, so sunPosition is the
				// only offset left.
				Utils.SetTransformToIdentity(newSun.transform);
			} else newSun = null;

			// Destroy, not DestroyImmediate, so the old sun goes away at the end of the frame
			// after MainGame.Instance.sun already points at the replacement.
			if(oldSun != null)
				Object.Destroy(oldSun);

			// When sunPrefab is null (Simulator, System3 and the storm presets) the sun reference
			// becomes null.
			MainGame.Instance.sun = newSun;

			if(newSun != null) {
				
				newSun.transform.localPosition = sunPosition;

				// The prefab is expected to hold a child named "Sun" that receives sunScale.
				if(newSun.transform.Find("Sun") == null)
					PS.Utils.Logger.LogError("Sun prefab must have a scalable child named \"Sun\"!");

				newSun.transform.Find("Sun").localScale = sunScale;
			}

			// The light's rotation is local, so it is relative to its parent in the scene.
			if(MainGame.Instance.directionalLight != null)
				MainGame.Instance.directionalLight.transform.localEulerAngles = lightRotation;

			// Only Exhaust objects present and active at this moment are found and reshaded.
			Object[] exhausts = GameObject.FindObjectsOfType(typeof(Exhaust));

			foreach(Object exhaust in exhausts) {
				SetExhaustShader(exhaust as Exhaust);
			}

			// The LUT and vignette texture are always assigned, and the GraphicsSettings flags
			// then decide whether each effect is on; Simulator passes a null vignette texture.
			MainGame.Instance.GetComponentInChildren<AmplifyColorEffect>().LutTexture = colorGradingLUT;
			MainGame.Instance.inGameGUI.vignette.mainTexture = vignette;

			MainGame.Instance.GetComponentInChildren<AmplifyColorEffect>().enabled = GraphicsSettings.UseColorGrading;
			MainGame.Instance.inGameGUI.vignette.enabled = GraphicsSettings.UseVignette;
			
			// Bloom is turned off on every Apply when a FastBloom component exists, whatever the
			// settings.
			if(MainGame.Instance.GetComponentInChildren<FastBloom>() != null) {
				MainGame.Instance.GetComponentInChildren<FastBloom>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Picks the exhaust shaders for one Exhaust from three cases: atmospheric environments get the
	/// gas-giant shaders with fog colours, otherwise a camera rendering to the screen gets the
	/// normal shaders, and a camera rendering into a texture gets the simulator exhaust shader. It
	/// is public so it can be called per exhaust, and Apply calls it for each one found in the
	/// scene.
	/// </summary>
	public void SetExhaustShader(Exhaust e) {

		// The atmospheric case is checked first, so the camera's render target is ignored inside a
		// gas giant.
		if(isAtmosphericEnvironment) {
			GasGiant gg = null;
			
			if(MainGame.Instance != null) {
				// Unlike ApplyMaterials, registration here is skipped when no GasGiant component
				// is found.
				gg = MainGame.Instance.gameObject.GetComponent<GasGiant>();
			}

			// Both cached materials are optional, and each is handled only when present.
			Material m = e.CachedMaterial;
		
			if(m != null) {
				m.shader = Shader.Find("Custom/ExhaustGasGiantShader");

				m.SetColor("_FogColorTop", atmosphereTop);
				m.SetColor("_FogColor", atmosphereBottom);

				if(gg != null) gg.RegisterFogMaterial(m);
			}

			m = e.CachedExhaustPlaneMaterial;

			if(m != null) {
				m.shader = Shader.Find("Custom/ExhaustPlaneGasGiantShader");

				m.SetColor("_FogColorTop", atmosphereTop);
				m.SetColor("_FogColor", atmosphereBottom);

				if(gg != null) gg.RegisterFogMaterial(m);
			}
		} else if(MainGame.Instance.MainCamera.targetTexture == null) {
			if(e.CachedMaterial != null)
				e.CachedMaterial.shader = Shader.Find("Custom/ExhaustShader");
			
			if(e.CachedExhaustPlaneMaterial != null)
				e.CachedExhaustPlaneMaterial.shader = Shader.Find("Custom/ExhaustPlaneShader");
		} else {
			// Only the main exhaust material gets the simulator shader; the exhaust plane keeps
			// the normal plane shader.
			if(e.CachedMaterial != null)
				e.CachedMaterial.shader = Shader.Find("Custom/ExhaustShaderSimulator");
			if(e.CachedExhaustPlaneMaterial != null)
				e.CachedExhaustPlaneMaterial.shader = Shader.Find("Custom/ExhaustPlaneShader");
		}
	}

	/// <summary>
	/// Each preset property builds a new instance on every read and loads its assets again by path.
	/// BinaryGiant uses the same skybox asset for both quality levels.
	/// </summary>
	public static Environment BinaryGiant {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/BinaryGiant/SkyboxBinary") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/BinaryGiant/SkyboxBinary") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisBinary") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisBlue") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/BinaryGiantReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampBlue") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampBlue") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareBlueSun") as GameObject,
			sunPosition = new Vector3(245, 184, 465),
			sunScale = MathUtils.ScaleVector3(300f),
			lightRotation = new Vector3(22, 205, 10)
			};
		}
	}
	
	/// <summary>
	/// Matches System1 field for field except that its HQ skybox is the standard Skybox1 asset.
	/// </summary>
	public static Environment BasicEnvironment {
		get { return new Environment() {
			skyboxMaterial= Resources.Load("Environments/Skyboxes/Sky1/Skybox1") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/Sky1/Skybox1") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisRegular") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisRegular") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/Sky1Reflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRamp") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareYellowSun") as GameObject,
			sunPosition = new Vector3(-452, -38f, -197f),
			sunScale = MathUtils.ScaleVector3(300f),
			lightRotation = new Vector3(0, 60, 0)
			};
		}
	}
	
	/// <summary>
	/// No sun and no vignette texture, with the 8Bit LUT; sunPosition and sunScale keep their zero
	/// defaults and are not used because sunPrefab is null.
	/// </summary>
	public static Environment Simulator {
		get {
			Environment env = new Environment();
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/Simulator/SimulatorSkybox") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/Simulator/SimulatorSkybox") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisRegular") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSimulator") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/Sky1Reflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRamp") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D;
			env.vignette = null;
			// The LUT is still assigned here even though GraphicsSettings.UseColorGrading decides
			// in Apply whether the effect is enabled.
			env.colorGradingLUT = Resources.Load("LUTs/8Bit") as Texture2D;
			env.sunPrefab = null;
			env.lightRotation = new Vector3(0, 60, 0);
			return env;
		}
	}
	
	/// <summary>
	/// The only difference from BasicEnvironment is the Skybox1HQ asset for the high FX level.
	/// </summary>
	public static Environment System1 {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/Sky1/Skybox1") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/Sky1/Skybox1HQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisRegular") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisRegular") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/Sky1Reflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRamp") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareYellowSun") as GameObject,
			sunPosition = new Vector3(-452, -38f, -197f),
			sunScale = MathUtils.ScaleVector3(300f),
			lightRotation = new Vector3(0, 60, 0)
			};
		}
	}
	
	/// <summary>
	/// Green-tinted set with a larger sun, MathUtils.ScaleVector3(500f), than the other presets.
	/// </summary>
	public static Environment System2 {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/Sky2/Sky2") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/Sky2/Sky2HQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisGreen") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisGreen") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/Sky2Reflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampGreen") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampGreen") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System2LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareGreenSun") as GameObject,
			sunPosition = new Vector3(280, -310f, 299f),
			sunScale = MathUtils.ScaleVector3(500f),
			lightRotation = new Vector3(322, 224, 178)
			};
		}
	}
	
	/// <summary>
	/// Sunless preset; Apply destroys any existing sun and leaves MainGame.Instance.sun null.
	/// </summary>
	public static Environment System3 {
		get {
			Environment env = new Environment();
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/RedGiant/SkyRedGiant") as Material;
			// At the high FX level an animated skybox asset is used in place of the static one.
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/RedGiant/SkyRedGiantAnimated") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisRedGiant") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisRedGiant") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/RedGiantReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampRedGiant") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/VignetteRedGiant") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/RedGiantLUT") as Texture2D;
			env.sunPrefab = null;
			env.lightRotation = new Vector3(11.5f, 182.5f, 0.5f);
			return env;
		}
	}
	
	/// <summary>
	/// The three storm presets share the gas and space debris prefabs and differ in skybox,
	/// reflection map, ship ramp, vignette and light angle; none of them has a sun.
	/// </summary>
	public static Environment SystemStormFar {
		get {
			Environment env = new Environment();
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/StormFar/StormFar") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/StormFar/StormFar") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisStorm") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisStorm") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/StormFar/StormFarReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampStormFar") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/VignetteStormFar") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/StormFarLUT") as Texture2D;
			env.sunPrefab = null;
			env.lightRotation = new Vector3(344, 134, 358);
			return env;
		}
	}
	/// <summary>
	/// Shares the StormInnerLUT with SystemStormInner while using its own skybox and ramp.
	/// </summary>
	public static Environment SystemStormClose {
		get {
			Environment env = new Environment();
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/StormClose/StormClose") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/StormClose/StormCloseHQ") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisStorm") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisStorm") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/StormClose/StormCloseReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampStormClose") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/VignetteStorm") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/StormInnerLUT") as Texture2D;
			env.sunPrefab = null;
			env.lightRotation = new Vector3(347, 145, 8);
			return env;
		}
	}
	
	/// <summary>
	/// Same debris, vignette and LUT as SystemStormClose, with a different skybox, reflection map,
	/// ship ramp and light angle.
	/// </summary>
	public static Environment SystemStormInner {
		get {
			Environment env = new Environment();
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/StormInner/StormInner") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/StormInner/StormInnerHQ") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisStorm") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisStorm") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/StormInner/StormInnerReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampStormInner") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRamp") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/VignetteStorm") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/StormInnerLUT") as Texture2D;
			env.sunPrefab = null;
			env.lightRotation = new Vector3(351, 87, 2);
			return env;
		}
	}
	
	/// <summary>
	/// The same assets as BinaryGiant except for a separate HQ skybox, a different sun position and
	/// a different light rotation.
	/// </summary>
	public static Environment System5OutsideGiant {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/BinaryGiant/SkyboxBinary") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/BinaryGiant/SkyboxBinaryHQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisBinary") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisBlue") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/BinaryGiantReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampBlue") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampBlue") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareBlueSun") as GameObject,
			sunPosition = new Vector3(137, 145, 558f),
			sunScale = MathUtils.ScaleVector3(300f),
			lightRotation = new Vector3(22, 196, 178)
			};
		}
	}
	
	/// <summary>
	/// The only atmospheric preset: Apply adds the GasGiant component and camera sphere, and ship
	/// and exhaust materials get the gas-giant shaders.
	/// </summary>
	public static Environment System5InsideGiant {
		get {
			Environment env = new Environment();
			// Space debris is rebuilt with SpaceDebrisBlueGiant but then left inactive.
			env.usesSpaceDebris = false;
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUp") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUp") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisBinary") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisBlueGiant") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/BinaryGiantReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampBlue") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampBlue") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D;
			env.sunPrefab = Resources.Load("Environments/Suns/LensFlareBlueSun") as GameObject;
			env.sunPosition = new Vector3(137, 567, 272f);
			env.sunScale = MathUtils.ScaleVector3(300f);
			env.lightRotation = new Vector3(59, 210, 195);

			env.isAtmosphericEnvironment = true;
			// Colour components are in the 0 to 1 range with full alpha; top feeds _FogColorTop
			// and bottom feeds _FogColor.
			env.atmosphereTop = new Color(0.7921569f, 0.6901961f, 0.9019608f, 1);
			env.atmosphereBottom = new Color(0.43529412f, 0.4627451f, 0.7176471f, 1);
			return env;
		}
	}
	
	/// <summary>
	/// Sol presets share the Sol debris prefabs, ramps and sun prefab; Neptune and Saturn also
	/// share the light rotation and sun scale.
	/// </summary>
	public static Environment SystemSolNeptune {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/SolNeptune/SolNeptune") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/SolNeptune/SolNeptuneHQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisSol") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSol") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/SolNeptune/SolNeptuneReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampSol") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampSol") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareSolSun") as GameObject,
			sunPosition = new Vector3(732.2496f, 70.59387f, -205.5924f),
			sunScale = MathUtils.ScaleVector3(150),
			lightRotation = new Vector3(7.932078f, 298.7958f, 6.229683f)
			};
		}
	}
	
	/// <summary>
	/// Differs from SystemSolNeptune in its own skybox and reflection map and a slightly moved sun
	/// position.
	/// </summary>
	public static Environment SystemSolSaturn {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/SolSaturn/SolSaturn") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/SolSaturn/SolSaturnHQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisSol") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSol") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/SolSaturn/SolSaturnReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampSol") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampSol") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareSolSun") as GameObject,
			sunPosition = new Vector3(732.2496f, 105f, -208.5924f),
			sunScale = MathUtils.ScaleVector3(150),
			lightRotation = new Vector3(7.932078f, 298.7958f, 6.229683f)
			};
		}
	}
	
	/// <summary>
	/// Uses a smaller sun, MathUtils.ScaleVector3(230), and a steeper light angle than Neptune or
	/// Saturn.
	/// </summary>
	public static Environment SystemSolMars {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/SolMars/SolMars") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/SolMars/SolMarsHQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisSol") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSol") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/SolMars/SolMarsReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampSol") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampSol") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareSolSun") as GameObject,
			sunPosition = new Vector3(710f, 236f, -232f),
			sunScale = MathUtils.ScaleVector3(230),
			lightRotation = new Vector3(30, 288, 0)
			};
		}
	}
	
	/// <summary>
	/// Sun sits higher than in SystemSolMars, at a scale of 270, with the light pitched at 25
	/// degrees.
	/// </summary>
	public static Environment SystemSolEarthOuter {
		get { return new Environment() {
			skyboxMaterial = Resources.Load("Environments/Skyboxes/SolEarthOuter/SolEarthOuter") as Material,
			skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/SolEarthOuter/SolEarthOuterHQ") as Material,
			gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisSol") as GameObject,
			spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSol") as GameObject,
			reflectionMap = Resources.Load("Environments/ReflectionMaps/SolEarthOuter/SolEarthOuterReflection") as Cubemap,
			lightRampShips = Resources.Load("Environments/LightRamps/MetalRampSol") as Texture2D,
			lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampSol") as Texture2D,
			vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D,
			colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D,
			sunPrefab = Resources.Load("Environments/Suns/LensFlareSolSun") as GameObject,
			sunPosition = new Vector3(710f, 374f, -225f),
			sunScale = MathUtils.ScaleVector3(270),
			lightRotation = new Vector3(25, 288, 0)
			};
		}
	}
	
	/// <summary>
	/// The second preset without space debris; its sun is scaled by only MathUtils.ScaleVector3(10)
	/// and placed much closer than in the other Sol presets.
	/// </summary>
	public static Environment SystemSolEarthOrbit {
		get {
			Environment env = new Environment();
			env.usesSpaceDebris = false;
			env.skyboxMaterial = Resources.Load("Environments/Skyboxes/SolEarthOrbit/SolEarthOrbit") as Material;
			env.skyboxMaterialHQ = Resources.Load("Environments/Skyboxes/SolEarthOrbit/SolEarthOrbit") as Material;
			env.gasDebrisPrefab = Resources.Load("Environments/Gas/GasDebrisSol") as GameObject;
			env.spaceDebrisPrefab = Resources.Load("Environments/Starfields/SpaceDebrisSol") as GameObject;
			env.reflectionMap = Resources.Load("Environments/ReflectionMaps/SolEarthOrbit/SolEarthOrbitReflection") as Cubemap;
			env.lightRampShips = Resources.Load("Environments/LightRamps/MetalRampSol") as Texture2D;
			env.lightRampAsteroids = Resources.Load("Environments/LightRamps/AsteroidRampSol") as Texture2D;
			env.vignette = Resources.Load("FX/Vignette/Vignette") as Texture2D;
			env.colorGradingLUT = Resources.Load("LUTs/System1LUT") as Texture2D;
			env.sunPrefab = Resources.Load("Environments/Suns/LensFlareSolSun") as GameObject;
			env.sunPosition = new Vector3(30f, 374f, 24f);
			env.sunScale = MathUtils.ScaleVector3(10);
			// A pitch of 84 degrees makes the directional light point almost straight down in its
			// parent's space.
			env.lightRotation = new Vector3(84, 258, 0);
			return env;
		}
	}
}
