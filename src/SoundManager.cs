/*
 * Plays one-shot sound effects from a single persistent manager created from the SFX/SoundManager
 * prefab. Clip fields come partly from the inspector and partly from CurrentSet, which reloads the
 * effect clips from Resources as the normal or the simulator set. Each PlaySound overload settles
 * a position (the main camera, a transform or a given point) and, for arrays, a random clip. It
 * then passes them to the Vector3 overload, which spawns a prefab with an AudioSource under the
 * manager and plays it. Update destroys each spawned sound once it stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	static SoundManager instance = null;
	static public SoundManager Instance {
		get {
			// If we haven't created the Instance yet, do it now
			if (instance == null) {
				// Instantiating the prefab runs its Awake, which already sets instance, so the
				// GetComponent assignment points to the same component. DontDestroyOnLoad keeps
				// the manager and its spawned sound children across scene loads.
				GameObject newInst = Instantiate(
					Resources.Load("SFX/SoundManager")) as GameObject;
				DontDestroyOnLoad(newInst);

				instance = newInst.GetComponent<SoundManager>();
			}
			
			return instance;
		}
	}

	public enum SFXSet {
		NormalGame,
		Simulator
	}

	public UnityEngine.AudioClip	ButtonHover;
	public UnityEngine.AudioClip[]	ButtonPress;

	public UnityEngine.AudioClip SFX_GUI_Danger;


	SFXSet currentSet;
	/// <summary>
	/// Before any assignment the getter returns NormalGame, the enum default, but none of the clips
	/// below have been loaded yet; those fields keep their inspector values.
	/// </summary>
	public SFXSet CurrentSet {
		get { return currentSet; }
		set { 
			// Every assignment reloads the whole set from Resources, even when the value has not
			// changed.
			currentSet = value;
			switch(currentSet) {
				case SFXSet.NormalGame:
				
					SFX_Laser = new AudioClip[]
					{
						Resources.Load("SFX/Laser1") as AudioClip,
						Resources.Load("SFX/Laser2") as AudioClip,
						Resources.Load("SFX/Laser3") as AudioClip,
						Resources.Load("SFX/Laser4") as AudioClip,
						Resources.Load("SFX/Laser5") as AudioClip	
					};
					SFX_ExplosionShip1 = Resources.Load("SFX/ExplosionShip1") as AudioClip;
					SFX_Turbo = new AudioClip[]
					{
						Resources.Load("SFX/Turbo1") as AudioClip,
						Resources.Load("SFX/Turbo2") as AudioClip,
						Resources.Load("SFX/Turbo3") as AudioClip,
						Resources.Load("SFX/Turbo4") as AudioClip,
						Resources.Load("SFX/Turbo5") as AudioClip
					};
					SFX_CollisionShipLaser = new AudioClip[]
					{
						Resources.Load("SFX/CollisionShipLaser1") as AudioClip,
						Resources.Load("SFX/CollisionShipLaser2") as AudioClip,
						Resources.Load("SFX/CollisionShipLaser3") as AudioClip,
						Resources.Load("SFX/CollisionShipLaser4") as AudioClip,
						Resources.Load("SFX/CollisionShipLaser5") as AudioClip	
					};
                    SFX_CollisionMineLaser = new AudioClip[]
                    {
                        Resources.Load("SFX/CollisionMineLaser1") as AudioClip,
                        Resources.Load("SFX/CollisionMineLaser2") as AudioClip,
                        Resources.Load("SFX/CollisionMineLaser3") as AudioClip,
                        Resources.Load("SFX/CollisionMineLaser4") as AudioClip,
                        Resources.Load("SFX/CollisionMineLaser5") as AudioClip	
                    };
					SFX_CollisionAsteroidLaser = new AudioClip[]
					{
						Resources.Load("SFX/CollisionAsteroidLaser1") as AudioClip,
						Resources.Load("SFX/CollisionAsteroidLaser2") as AudioClip,
						Resources.Load("SFX/CollisionAsteroidLaser3") as AudioClip
					};
					SFX_CollisionShipShip = Resources.Load("SFX/CollisionShipShip") as AudioClip;
					SFX_CollisionAsteroidShip = Resources.Load("SFX/CollisionAsteroidShip") as AudioClip;
					SFX_GUI_Danger = Resources.Load("SFX/GUIDanger") as AudioClip;
					SFX_Thing_Done_Right = Resources.Load("SFX/DoneRight") as AudioClip;
					SFX_Thing_Done_Wrong = Resources.Load("SFX/DoneWrong") as AudioClip;
					SFX_Missile_Lock = Resources.Load("SFX/MissileLock") as AudioClip;
					SFX_Waypoint = Resources.Load("SFX/Waypoint") as AudioClip;
					SFX_RocketFire = Resources.Load("SFX/RocketFire") as AudioClip;
					SFX_RocketExplosion = Resources.Load("SFX/RocketExplosion") as AudioClip;
					SFX_ExplosionAsteroid = Resources.Load("SFX/ExplosionAsteroid") as AudioClip;
					SFX_ExplosionMine = Resources.Load("SFX/ExplosionMine") as AudioClip;
					SFX_MineArm = Resources.Load("SFX/MineArm") as AudioClip;
					SFX_GUI_Lock_Target = Resources.Load("SFX/GUILockTarget") as AudioClip;
					SFX_GUI_Unlock_Target = Resources.Load("SFX/GUIUnlockTarget") as AudioClip;
                    SFX_Barrel_Roll = new AudioClip[]
                    {
                        Resources.Load("SFX/Roll1") as AudioClip,
                        Resources.Load("SFX/Roll2") as AudioClip,
                        Resources.Load("SFX/Roll3") as AudioClip,
                        Resources.Load("SFX/Roll4") as AudioClip
                    };	
                    SFX_FlyBy = new AudioClip[]
                    {
                        Resources.Load("SFX/Flyby1") as AudioClip,
                        Resources.Load("SFX/Flyby2") as AudioClip,
                        Resources.Load("SFX/Flyby3") as AudioClip
                    };	
                    break;
				
                case SFXSet.Simulator:
					
					// Simulator arrays hold a single clip, so PlaySound's random pick always
					// returns it. Several effects share SimCollisionLaser or SimExplosion.
					SFX_Laser = new AudioClip[]
					{
						Resources.Load("SFX/Simulator/SimLaser") as AudioClip
					};
				
					SFX_ExplosionShip1 = Resources.Load("SFX/Simulator/SimExplosion") as AudioClip;
				
					SFX_Turbo = new AudioClip[]
					{
						Resources.Load("SFX/Simulator/SimTurbo") as AudioClip
					};
				
					SFX_CollisionShipLaser = new AudioClip[]
					{
						Resources.Load("SFX/Simulator/SimCollisionLaser") as AudioClip
					};
                    SFX_CollisionMineLaser = new AudioClip[]
                    {
                        Resources.Load("SFX/Simulator/SimCollisionLaser") as AudioClip
                    };
					SFX_CollisionAsteroidLaser = new AudioClip[]
					{
						Resources.Load("SFX/Simulator/SimCollisionLaser") as AudioClip
					};
					SFX_CollisionShipShip = Resources.Load("SFX/Simulator/SimCollisionLaser") as AudioClip;
					SFX_CollisionAsteroidShip = Resources.Load("SFX/Simulator/SimCollisionLaser") as AudioClip;
					
					SFX_GUI_Danger = Resources.Load("SFX/Simulator/SimGUIDanger") as AudioClip;
					SFX_Thing_Done_Right = Resources.Load("SFX/Simulator/SimDoneRight") as AudioClip;
					SFX_Thing_Done_Wrong = Resources.Load("SFX/Simulator/SimDoneWrong") as AudioClip;
					SFX_Missile_Lock = Resources.Load("SFX/Simulator/SimMissileLock") as AudioClip;
					SFX_Waypoint = Resources.Load("SFX/Simulator/SimWaypoint") as AudioClip;
					SFX_RocketFire = Resources.Load("SFX/Simulator/SimRocketFire") as AudioClip;
					SFX_RocketExplosion = Resources.Load("SFX/Simulator/SimExplosion") as AudioClip;
					SFX_ExplosionAsteroid = Resources.Load("SFX/Simulator/SimExplosion") as AudioClip;
					SFX_ExplosionMine = Resources.Load("SFX/Simulator/SimExplosion") as AudioClip;
					SFX_MineArm = Resources.Load("SFX/Simulator/SimMineArm") as AudioClip;
					SFX_GUI_Lock_Target = Resources.Load("SFX/Simulator/SimGUILockTarget") as AudioClip;
					SFX_GUI_Unlock_Target = Resources.Load("SFX/Simulator/SimGUIUnlockTarget") as AudioClip;

					// Barrel roll and fly-by both load SimEmpty, still as one-element arrays so
					// the array overloads can pick from them.
					SFX_Barrel_Roll = new AudioClip[] { Resources.Load("SFX/Simulator/SimEmpty") as AudioClip };
					SFX_FlyBy = new AudioClip[] { Resources.Load("SFX/Simulator/SimEmpty") as AudioClip };
					
					break;
			}
		}
	}

	/// <summary>
	/// Fields from here down that neither set assigns, such as the Talk arrays and the hyperspace,
	/// radio and proton cannon clips, keep their inspector values whatever CurrentSet is.
	/// </summary>
	public UnityEngine.AudioClip[] Talk_General;
	public UnityEngine.AudioClip[] Talk_General_Emphasis;
	public UnityEngine.AudioClip[] Talk_General_Radio;
	public UnityEngine.AudioClip[] Talk_General_Radio_Emphasis;
	public UnityEngine.AudioClip[] Talk_Rogers;
	public float[] Talk_Rogers_Lengths;
	public UnityEngine.AudioClip[] Talk_Rogers_Emphasis;
	public float[] Talk_Rogers_Emphasis_Lengths;
	public UnityEngine.AudioClip[] SFX_Projector;
	public UnityEngine.AudioClip SFX_GUI_PageInOut;
	public UnityEngine.AudioClip SFX_DNRaygunMove;
	public UnityEngine.AudioClip SFX_DNRaygunMoveOut;
	public UnityEngine.AudioClip SFX_DNRaygunMoveIn;
	public UnityEngine.AudioClip SFX_DNRaygun;
	public UnityEngine.AudioClip SFX_DNRaygunPowerUp;

	//Special Fleet Stuff
	public UnityEngine.AudioClip[] SFX_Barrel_Roll;
	public UnityEngine.AudioClip[] SFX_Radio_On;
	public UnityEngine.AudioClip[] SFX_Radio_Off;
	public UnityEngine.AudioClip SFX_Thing_Done_Right;
	public UnityEngine.AudioClip SFX_Thing_Done_Wrong;
	public UnityEngine.AudioClip SFX_Hyperspace_Other_In;
	public UnityEngine.AudioClip SFX_Hyperspace_Other;
	public UnityEngine.AudioClip SFX_Hyperspace_Self;
	public UnityEngine.AudioClip SFX_Missile_Lock;
	public UnityEngine.AudioClip SFX_Waypoint;
	public UnityEngine.AudioClip[] SFX_Turbo;
	public UnityEngine.AudioClip SFX_CollisionAsteroidShip;
	public UnityEngine.AudioClip SFX_CollisionShipShip;
	public UnityEngine.AudioClip[] SFX_CollisionShipLaser;
	public UnityEngine.AudioClip[] SFX_CollisionMineLaser;
	public UnityEngine.AudioClip[] SFX_CollisionAsteroidLaser;
	public UnityEngine.AudioClip SFX_RocketFire;
	public UnityEngine.AudioClip SFX_RocketExplosion;
	public UnityEngine.AudioClip[] SFX_Laser;
	public UnityEngine.AudioClip[] SFX_ProtonCannon;
	public UnityEngine.AudioClip SFX_ExplosionShip1;
	public UnityEngine.AudioClip SFX_ExplosionAsteroid;
	public UnityEngine.AudioClip SFX_ExplosionMine;
	public UnityEngine.AudioClip SFX_MineArm;
	public UnityEngine.AudioClip[] SFX_FlyBy;

	public UnityEngine.AudioClip SFX_GUI_Lock_Target;
	public UnityEngine.AudioClip SFX_GUI_Unlock_Target;
	
	/// <summary>
	/// Prefabs spawned for each sound; each needs an AudioSource component, which PlaySound fetches
	/// and tracks. The far prefab is used when a caller passes far = true.
	/// </summary>
	public GameObject audioSourcePrefab;
	public GameObject audioSourceFarPrefab;

	/// <summary>
	/// Spawned sources still being tracked; PlaySound adds to it, and Update removes and destroys
	/// those that have stopped.
	/// </summary>
	List<AudioSource> activeSounds;

	
	private bool soundFXOn = false;
	public bool SoundFXOn
	{
		get { return soundFXOn; }
		set {
			soundFXOn = value;
			// Sets the volume of the AudioSource on the manager's own GameObject, which must have
			// one; spawned sounds are not muted this way but skipped by PlaySound while this is
			// false.
			GetComponent<AudioSource>().volume = (SoundFXOn ? 1 : 0);
		}
	}
	
	
	void Awake()
	{
		// Make sure that there's only one instance, deleting the 2nd copy if needed
		if (instance != null && instance != this) {
			// The newest copy wins: an older instance's whole GameObject is destroyed and this one
			// takes its place.
			Destroy(instance.gameObject);
		}
		
		// Initialize the static reference to this instace
		instance = this;

		activeSounds = new List<AudioSource>();
		// Going through the property also sets the manager's own AudioSource volume to 1.
		SoundFXOn = true;
	}

	/// <summary>
	/// Plays at the main camera's position, or at the world origin when MainGame or its camera is
	/// missing.
	/// </summary>
	public GameObject PlaySound(AudioClip[] clip, bool far = false) {
		Vector3 position;
		if (MainGame.Instance != null && MainGame.Instance.MainCamera != null) {
			position = MainGame.Instance.MainCameraTransform.position;
		} else {
			position = Vector3.zero;
		}
		// Random.Range with int bounds excludes the maximum, so any index from 0 to Length - 1 can
		// be picked; an empty array gives index 0 and throws.
		return PlaySound(position, clip[Random.Range(0, clip.Length)], far);
	}

	public GameObject PlaySound(Transform transform, AudioClip[] clip, bool far = false) {
		// Reads the transform's position once; the spawned sound does not follow it afterward.
		return PlaySound(transform.position, clip[Random.Range(0, clip.Length)], far);
	}

	public GameObject PlaySound(Vector3 position, AudioClip[] clip, bool far = false) {
		return PlaySound(position, clip[Random.Range(0, clip.Length)], far);
	}

	public GameObject PlaySound(AudioClip clip, bool far = false) {
		Vector3 position;
		if (MainGame.Instance != null && MainGame.Instance.MainCamera != null) {
			position = MainGame.Instance.MainCameraTransform.position;
		} else {
			position = Vector3.zero;
		}
		return PlaySound(position, clip, far);
	}
	
	public GameObject PlaySound(Transform transform, AudioClip clip, bool far = false) {
		return PlaySound(transform.position, clip, far);
	}
	
	public GameObject PlaySound(Vector3 position, AudioClip clip, bool far = false) {
		// Returns null when effects are off or when a MainGame exists but has not launched; with
		// no MainGame at all the sound plays, so callers must allow a null result.
		if(!soundFXOn
		   || (MainGame.Instance != null && !MainGame.Instance.Launched)) {
			return null;
		}		

		GameObject go;
		if(!far) {
			go = Instantiate(audioSourcePrefab) as GameObject;
		} else {
			go = Instantiate(audioSourceFarPrefab) as GameObject;
		}
		
		// Parenting to the manager keeps spawned sounds alive across scene loads along with it;
		// the position is set after parenting, so it stays the given world point.
		go.transform.parent = transform;
		go.transform.position = position;
		AudioSource audioSource = go.GetComponent<AudioSource>();
		activeSounds.Add(audioSource);
		
		audioSource.clip = clip;
		audioSource.Play();	

		return go;
	}

	void Update() {
		// Walks by index so finished entries can be removed in place; after RemoveAt shifts the
		// list, i-- makes the loop revisit the same index. Example: with [A, B] and A finished, A
		// is removed at i = 0, i becomes -1 and then 0, and B is checked next.
		for(int i = 0; i < activeSounds.Count; i++) {
			AudioSource audioSource = activeSounds[i];
			
			if(!audioSource.isPlaying) {
				Destroy(audioSource.gameObject);
				activeSounds.RemoveAt(i);
				i--;
			}
		}
	}
}
