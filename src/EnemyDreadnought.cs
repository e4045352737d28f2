/*
 * Runs a boss capital ship. Its main weapon is a raygun driven by a per-frame state machine that
 * extends, aims, charges, fires a ray and then retracts to reload. Around that it manages armor
 * and shield-generator weakpoints, a spinning mine launcher and repeating waves of escort
 * fighters. Each frame, Update calls UpdateCannon, which advances raygunState and sets target
 * joint angles through MoveCannonToTarget; UpdateCannonRotations then steps the joints toward
 * those angles, and UpdateMineLauncher spawns pooled mines. Start branches on currentBehaviour, so
 * PrepareForM62 and PrepareForM44 only shape that setup when they are called before it. Weakpoint
 * callbacks and the ray trigger feed back into this shared state and raise the ship's events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PS.Utils;

public class EnemyDreadnought : CapitalShip, ITriggerReceiver
{		
	/// <summary>
	/// Current phase of the cannon cycle, advanced by UpdateCannon. Once it is Destroyed, Update
	/// stops running any cannon logic.
	/// </summary>
	private RaygunState raygunState = RaygunState.MovingOut;
	/// <summary>
	/// Starts at 2 so the first reload after the outer armor falls makes it 3 and shows the hint;
	/// after that the hint appears on every third reload.
	/// </summary>
	private int numReloadsSinceLastWeakpointComment = 2;
	
	/// <summary>
	/// Gets a copy of every accepted hit in AddDamage and is switched on and off to choose what the
	/// player can target.
	/// </summary>
	public DreadnoughtTargetDummy targetScreenDummy;
	/// <summary>
	/// Aim target for the raygun. When it is null, GetTargetPos falls back to the point above the
	/// raygun base.
	/// </summary>
	public BaseShip targetShip;
	
	public GameObject moveableParts;
	public GameObject raygunBase;
	public GameObject raygunStemBase;
	/// <summary>
	/// Stem segments that SetRaygunStemPosition spreads along local z as the gun extends.
	/// </summary>
	public List<GameObject> raygunStemBaseParts;
	public GameObject raygunStemMoveable;
	public GameObject raygunDishOuter;
	public GameObject raygunDish;
	public GameObject rayInner;
	public GameObject rayGlow;
	public Material rayInnerMaterial;
	public Material rayGlowMaterial;
	public GameObject rayHitTriggerPrefab;
	/// <summary>
	/// The ground trigger that exists only while a shot is live. It is cleared when the ray is
	/// disabled or when the trigger reports a hit.
	/// </summary>
	private GameObject currentRayHitTrigger;
	
	public GameObject raygunExplosionParent;
	public GameObject raygunWeakpointsParent;
	public GameObject firstPartCollider;
	public GameObject secondPartCollider;
	
	public GameObject armorParent;
	public GameObject armorExplosionParent;
	public GameObject outerArmor;
	/// <summary>
	/// Set once the last armor weakpoint is gone. It decides whether each reload exposes the raygun
	/// weakpoints.
	/// </summary>
	private bool outerArmorDestroyed = false;
	
	public GameObject mineLauncherExplosionParent;
	public Transform mineLauncher;
	public Transform mineLaunchPoint;
	private bool mineLauncherActive = false;
	/// <summary>
	/// Running seconds since the launcher started. It drives both the spin angle and the mine spawn
	/// timing.
	/// </summary>
	private float mineLauncherCounter = 0;
	
	public GameObject shieldGeneratorParent;
	public GameObject shieldGeneratorDummies;
	public GameObject topPart;
	
	public GameObject enemyFightersParent;
	public GameObject enemyFighterPrefab;
	
	public AudioSource sfx_moving;
	/// <summary>
	/// Reused by every state: a 0..1 fraction in the tweened states and elapsed seconds in the
	/// timed ones. Each transition resets it to 0.
	/// </summary>
	private float raygunCounter = 0;
	/// <summary>
	/// Incremented on entering WaitingForShot and compared with the shots-per-reload limit when a
	/// shot ends.
	/// </summary>
	private int raygunShotCounter = 0;
	private GameObject powerUpSound;
	
	/// <summary>
	/// Backs Targetable and gates the base OnEnable/OnDisable. Only PrepareForM62 sets it.
	/// </summary>
	private bool targetable = false;
	/// <summary>
	/// While true, Reloading keeps counting time but never moves on to MovingOut.
	/// </summary>
	public bool holdAfterReload = false;
	
	public enum Behaviour
	{
		M44, M62, M63
	}
	private Behaviour currentBehaviour = Behaviour.M63;
	
	private enum RaygunState
	{
		Inactive,
		MovingOut,
		MovingToTarget,
		Targetting,
		WaitingForShot,
		Shooting,
		MovingToCenter,
		MovingIn,
		Reloading,
		Destroyed
	}
	
	/// <summary>
	/// Destroys the dummy for good, so later code that shows or hides it has nothing to act on.
	/// </summary>
	public void PrepareForM62()
	{
		targetable = true;
		currentBehaviour = Behaviour.M62;
		
		Destroy(targetScreenDummy.gameObject);
	}
	
	/// <summary>
	/// Setting raygunCounter to 1 makes the first MovingOut frame clamp at 1, place the gun fully
	/// extended and switch straight to MovingToTarget.
	/// </summary>
	public void PrepareForM44()
	{
		currentBehaviour = Behaviour.M44;
		raygunState = RaygunState.MovingOut;
		targetScreenDummy.gameObject.SetActiveRecursively(true);
		raygunCounter = 1;
	}
	
	/// <summary>
	/// Sets up the far-range looping move sound and difficulty-based armor, wires the weakpoint
	/// callbacks, hides the parts exposed later, creates the mine pool and starts the aim-offset
	/// loop.
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();
		
		GameObject c = Instantiate(SoundManager.Instance.audioSourceFarPrefab) as GameObject;
		c.transform.parent = transform;
		Utils.SetTransformToIdentity(c);
		sfx_moving = c.GetComponent<AudioSource>();
		sfx_moving.clip = SoundManager.Instance.SFX_DNRaygunMove;
		
		// Normal difficulty gets 250 armor; every other difficulty gets 350.
		if(GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
		{
			maxArmor = 250;
		}
		else
		{
			maxArmor = 350;
		}
		armor = maxArmor;
		turnAcceleration = 5;
		turnMaxSpeed = 10;
		speedAcceleration = 2;
		speedMax = 0.01f;
		bankMax = 0;
		pitchMax = 0;
		shieldRechargeRate = 0;
		
		if(objectName == "DEFAULT")
		{
			objectName = "DREADNOUGHT";
		}
		if(objectType == "DEFAULT")
		{
			objectType = "";
		}
		
		// Passing true includes inactive children, so weakpoints that are hidden now are still
		// wired to their handler.
		DreadnoughtArmorWeakpoint[] armorWeakpoints = armorParent.GetComponentsInChildren<DreadnoughtArmorWeakpoint>(true);
		foreach(DreadnoughtArmorWeakpoint d in armorWeakpoints)
		{
			d.onObjectDestroyed += OnWeakpointDestroyed;
		}
		
		// The generator is disabled before its weakpoints are collected; the includeInactive flag
		// still finds them.
		shieldGeneratorParent.SetActive(false);
		armorWeakpoints = shieldGeneratorParent.GetComponentsInChildren<DreadnoughtArmorWeakpoint>(true);
		foreach(DreadnoughtArmorWeakpoint d in armorWeakpoints)
		{
			d.onObjectDestroyed += OnShieldGeneratorDestroyed;
		}
		
		foreach(DreadnoughtGunWeakpoint gw in raygunWeakpointsParent.GetComponentsInChildren<DreadnoughtGunWeakpoint>(true))
		{
			gw.onObjectDestroyed += OnDestroyRaygun;
		}
		// Stays hidden until a retraction happens with the outer armor already destroyed.
		raygunWeakpointsParent.SetActive(false);
		
		if(targetScreenDummy != null)
		{
			targetScreenDummy.gameObject.SetActive(false);
		}
		
		secondPartCollider.SetActive(false);
	
		// The pool must exist before UpdateMineLauncher calls Spawn.
		ObjectPool.CreatePool<DreadnoughtMine>(minePrefab.GetComponent<DreadnoughtMine>());
		
		// SetRandomTargetOffset reschedules itself, so this single call starts an ongoing loop.
		SetRandomTargetOffset();
	}
	
	public event PartDestroyed onCannonDestroyed;
	public event PartDestroyed onShieldsDestroyed;
	
	public delegate void PartDestroyed();
	
	public event CannonFired onCannonFireStarted;
	public event CannonFired onCannonFireEnded;
	public event CannonFired onCannonReloads;
	
	public delegate void CannonFired();
	
	/// <summary>
	/// Maps pos 0 (retracted) to 1 (extended). Segment i sits at z = i*7.1*pos, so at pos 1 segment
	/// 2 is at 14.2. Stem x-scale lerps from 0.1 to 1 and the outer dish z-scale takes the
	/// reciprocal, for example 10 at pos 0.
	/// </summary>
	private void SetRaygunStemPosition(float pos)
	{
		for(int i = 0; i < raygunStemBaseParts.Count; i++)
		{
			raygunStemBaseParts[i].transform.localPosition = new Vector3(0, 0, i * 7.1f * pos);
		}
		
		float maxScale = .1f;
		float scale = Mathf.Lerp(maxScale, 1, pos);
		raygunStemMoveable.transform.localScale = new Vector3(scale, 1, 1);
		raygunDishOuter.transform.localScale = new Vector3(1, 1, 1/scale);
	}
	
	/// <summary>
	/// Hides the ray, retracts the gun to y 170 and starts the loop sound, which is muted by volume
	/// instead of being stopped. The remaining setup depends on the behaviour.
	/// </summary>
	protected override void Start() 
	{
		base.Start();
		
		if(GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Extreme)
		{
			// On Extreme difficulty, launched fighters use the medium fighter prefab instead.
			enemyFighterPrefab = Resources.Load("Ships/EnemyFighterMedium/EnemyFighterMedium") as GameObject;
		}
		
		sfx_moving.loop = true;
		sfx_moving.Play();
		
		rayInnerMaterial.SetFloat("_Alpha", 0);
		rayInnerMaterial.SetFloat("_Intensity", 0);
		rayGlowMaterial.SetFloat("_Alpha", 0);
		rayGlowMaterial.SetFloat("_Intensity", 0);
		
		// 170 matches startYPos in UpdateCannon, the retracted height.
		float basePosInner = 170;
		raygunBase.transform.localPosition = new Vector3(0, basePosInner, 0);
		SetRaygunStemPosition(0);
		
		// Outside M63, armor weakpoints become invincible and untargetable and are removed from
		// the GUI. M62 also parks the cannon as Inactive until ActivateCannonInM62 is called.
		if(currentBehaviour != Behaviour.M63)
		{
			//disable all armor weakpoints
			foreach(DreadnoughtArmorWeakpoint d in armorParent.GetComponentsInChildren<DreadnoughtArmorWeakpoint>(true))
			{
				d.targetable = false;
				d.invincible = true;
				MainGame.Instance.inGameGUI.UnregisterObject(d.ActiveObj);
			}
			
			if(currentBehaviour == Behaviour.M62)
			{
				raygunState = RaygunState.Inactive;
			}
		}
		else if(currentBehaviour == Behaviour.M63)
		{
			// M63 begins with a reload wait of more than 4 s before the first extension.
			raygunState = RaygunState.Reloading;
		}
		
		if(currentBehaviour == Behaviour.M44)
		{
			// Runs one frame of logic right away, so the M44 setup from PrepareForM44 applies
			// during Start.
			Update();
		}
	}
	
	public void ActivateCannonInM62()
	{
		// Outside M63, Reloading lasts more than 2 s, then the gun moves out.
		raygunState = RaygunState.Reloading;
	}
	
	/// <summary>
	/// Tops up the escorts to 2 fighters (3 on Hard or above), minus those still alive. They are
	/// placed 65 units from the ship on the side facing away from the player and fanned 20 degrees
	/// apart. With 3 to launch, the offsets are -20, 0 and 20 degrees; with 2, they are -10 and 10.
	/// </summary>
	public void LaunchRaptors()
	{	
		if(MainGame.Instance.Player == null || gameObject == null) {return;}
		
		float radius = 65;
		float amount = 2;
		if(GameStateManager.Instance.CurrentState.difficulty >= GameDifficulty.Hard)
		{
			amount = 3;
		}
		float theta = 20;
		
		// If enough fighters are alive, amount drops to zero or below and nothing is launched.
		amount -= enemyFightersParent.GetComponentsInChildren<BaseFighter>().Length;
		
		for(int i = 0; i < amount; i++)
		{
			Vector3 a = MathUtils.FlattenAlongY(transform.position - MainGame.Instance.Player.transform.position).normalized * radius;
			
			a = MathUtils.RotateVectorAroundY(a, theta * (-amount/2.0f + i + 0.5f));
			Vector3 targetAvPos = transform.position + a;
			GameObject avPrefab = Instantiate(enemyFighterPrefab) as GameObject;
			avPrefab.transform.position = targetAvPos;
			float angle = -MathUtils.SignedAngle(a.normalized, Vector3.forward);
			avPrefab.transform.localEulerAngles = new Vector3(0, angle, 0);
			avPrefab.transform.parent = enemyFightersParent.transform;
			avPrefab.GetComponent<BaseShip>().RotationY = angle;
			avPrefab.GetComponent<BaseFighter>().StartAfterburner();
			// The destroyed handler schedules the next top-up, so waves continue for as long as
			// fighters die.
			avPrefab.GetComponent<BaseFighter>().onObjectDestroyed += OnFighterDestroyed;
		}
	}
	
	/// <summary>
	/// Counts fighter kills over the ship's lifetime and is never reset.
	/// </summary>
	private int numDestroyed = 0;
	
	/// <summary>
	/// Every 5th kill in M63 shows a hint, and the 15th kill during a Mission62 reports achievement
	/// progress. Every kill schedules LaunchRaptors 5 s later, which only refills up to the cap.
	/// </summary>
	void OnFighterDestroyed(IDamageable obj)
	{
		if (gameObject != null) {
			numDestroyed += 1;
			if(numDestroyed%5 == 0
			  && currentBehaviour == Behaviour.M63)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, I [ffffff]don't think they'll stop[-] \nlaunching fighters! [ffffff]Concentrate[-]\nyour fire on the [ffffff]dreadnought[-]!", false, false, null);
			}
			if(numDestroyed == 15 && MainGame.Instance.Mission is Mission62)
			{
				AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID", 100);
			}
				
			GlobalTime.Invoke(gameObject, "LaunchRaptors", 5);
		}
	}
	
	/// <summary>
	/// Destroying any one gun weakpoint removes the whole raygun. The Destroyed state makes Update
	/// skip all cannon logic, and the dummy and first collider become the target again.
	/// </summary>
	void OnDestroyRaygun(IDamageable wp)
	{
		Destroy(raygunWeakpointsParent);
		Destroy(raygunBase);
		sfx_moving.Stop();
		
		raygunState = RaygunState.Destroyed;
		targetScreenDummy.gameObject.SetActiveRecursively(true);
		firstPartCollider.SetActiveRecursively(true);
		
		TriggerMultipartExplosion(raygunExplosionParent);
		
		if(MainGame.Instance.Player != null && this != MainGame.Instance.Player)
		{
			float dist = Vector3.Distance(MainGame.Instance.Player.transform.position, transform.position);
			// Maps player distance from the 50–200 range onto a shake amplitude of 1.0–0.2, so
			// closer players get the stronger shake.
			float amplitude = MathUtils.RangeToRange(dist, 50, 200, 1.0f, 0.2f, true);
			MainGame.Instance.MainCameraBehaviour.Shake(amplitude);
		}
		if(onCannonDestroyed != null)
		{
			onCannonDestroyed();
		}
	}
	
	/// <summary>
	/// Turns off both part colliders, starts the mine launcher, lifts the moveable parts to y 50
	/// (MoveToLastPart later raises them to 87) and hides the target dummies.
	/// </summary>
	public void PrepareAfterHyperjump()
	{
		firstPartCollider.SetActive(false);
		secondPartCollider.SetActive(false);
		mineLauncherActive = true;
		moveableParts.transform.localPosition = new Vector3(0, 50, 0);
		targetScreenDummy.gameObject.SetActive(false);
		
		shieldGeneratorDummies.SetActive(false);
	}
	
	/// <summary>
	/// Creates one capital explosion per direct child, each created inactive and passed to
	/// GlobalTime.Invoke with a delay of 0.06 s times its index. A sound plays on indices 0, 3, 6
	/// and so on; for example, 7 children give delays from 0 to 0.36 s and three sounds.
	/// </summary>
	void TriggerMultipartExplosion(GameObject parentWithExplosionPoints)
	{
		int i = 0;
		foreach(Transform t in parentWithExplosionPoints.transform)
		{
			GameObject c = Instantiate(MainGame.Instance.ExplosionPrefabCapital) as GameObject;
			c.transform.position = t.position;
			c.SetActive(false);
			GlobalTime.Invoke(c, "", 0.06f*i, true);
			if(i % 3 == 0)
			{
				SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_ExplosionShip1, true);
			}
			i += 1;
		}
	}
	
	/// <summary>
	/// Only M63 reacts. The destroyed weakpoint can still be listed as a child when this runs, so
	/// both "none left" and "only that one left" count as the last one.
	/// </summary>
	void OnWeakpointDestroyed(IDamageable wp)
	{
		if(currentBehaviour != Behaviour.M63) {return;}
		
		DreadnoughtArmorWeakpoint[] weakpoints = armorParent.GetComponentsInChildren<DreadnoughtArmorWeakpoint>();
		if(weakpoints.Length == 0 || (weakpoints.Length == 1 && weakpoints[0] == wp))
		{
			TriggerMultipartExplosion(armorExplosionParent);
			Destroy(outerArmor, 0.06f);
			outerArmorDestroyed = true;
			// During Reloading the exposed raygun weakpoints are the target, so the dummy stays
			// hidden; it is shown again when the gun moves out.
			if(raygunState != RaygunState.Reloading)
			{
				targetScreenDummy.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Uses the same last-one test as OnWeakpointDestroyed. Losing the final generator removes the
	/// launcher, destroys every live mine with overwhelming damage, drops the phase shields,
	/// exposes the second collider and lifts the ship into its last stage one second later.
	/// </summary>
	void OnShieldGeneratorDestroyed(IDamageable wp)
	{
		Logger.Log("Shield Generator destroyed!");
		DreadnoughtArmorWeakpoint[] weakpoints = shieldGeneratorParent.GetComponentsInChildren<DreadnoughtArmorWeakpoint>();
		if(weakpoints.Length == 0 || (weakpoints.Length == 1 && weakpoints[0] == wp))
		{
			Logger.Log("all destroyed!");
			Destroy(mineLauncher.gameObject);
			Destroy(topPart);

			DreadnoughtMine[] mines = mineParent.GetComponentsInChildren<DreadnoughtMine>();
			foreach(DreadnoughtMine d in mines)
			{
				d.AddDamage(10000, Vector3.zero);
			}
				
			GlobalTime.Invoke(gameObject, "MoveToLastPart", 1);
			mineLauncherActive = false;
			TriggerMultipartExplosion(mineLauncherExplosionParent);
			
			if(MainGame.Instance.Player != null && this != MainGame.Instance.Player)
			{
				float dist = Vector3.Distance(MainGame.Instance.Player.transform.position, transform.position);
				float amplitude = MathUtils.RangeToRange(dist, 50, 200, 1.0f, 0.2f, true);
				MainGame.Instance.MainCameraBehaviour.Shake(amplitude);
			}
			
			secondPartCollider.SetActiveRecursively(true);
			
			phaseShieldStrength = 0;
			targetScreenDummy.phaseShieldStrength = 0;
			targetScreenDummy.gameObject.SetActiveRecursively(true);
			
			if(onShieldsDestroyed!=null)
			{
				onShieldsDestroyed();
			}
		}
	}
	
	/// <summary>
	/// Hits are ignored while a phase shield is up, and accepted hits are mirrored onto the dummy.
	/// Outside M63, Update resets phaseShieldStrength to its maximum every frame, so this returns
	/// early there unless that maximum is 0.
	/// </summary>
	public override void AddDamage(float amount, Vector3 fromDirection)
	{
		if(phaseShieldStrength != 0){return;}
		base.AddDamage(amount, fromDirection);
		targetScreenDummy.AddDamage(amount, fromDirection);
	}
	
	/// <summary>
	/// Tweens the parts over 3 s to local y 87 and starts a fighter wave 4 s later.
	/// </summary>
	void MoveToLastPart()
	{
		iTween.MoveTo(moveableParts, iTween.Hash(
            "position", new Vector3(0, 87, 0), "islocal", true, "time", 3f, "easetype", iTween.EaseType.easeInOutCubic));
		
		 GlobalTime.Invoke(gameObject, "LaunchRaptors", 4);

	}
	
	/// <summary>
	/// Enabling fires a ray along the inner beam's -up axis to the plane y = 0. For example, origin
	/// y 100 and direction y -0.5 give a distance of 200. A ray that is horizontal or points upward
	/// spawns no trigger.
	/// </summary>
	private void EnableRay(bool enabled)
	{
		if(!enabled)
		{
			if(currentRayHitTrigger != null)
			{
				currentRayHitTrigger.GetComponent<EventTrigger>().onEventTrigger -= OnRayHitsPlayer;
				currentRayHitTrigger.GetComponent<ActiveObject>().markedForDeletion = true;
				currentRayHitTrigger = null;
			}
		}
		else
		{
			Vector3 origin = rayInner.transform.position;
			Vector3 direction = -rayInner.transform.up;
			if(direction.y >= 0){return;}
			
			float distance = -origin.y / direction.y;
			Vector3 point = origin + direction * distance;
			
			currentRayHitTrigger = Instantiate(rayHitTriggerPrefab) as GameObject;
			// Parenting the trigger and zeroing its local rotation makes it take the beam's
			// orientation; it is then detached and moved to the hit point.
			currentRayHitTrigger.transform.parent = rayInner.transform;
			currentRayHitTrigger.transform.localEulerAngles = new Vector3(0, 0, 0);
			currentRayHitTrigger.transform.parent = null;
			currentRayHitTrigger.transform.position = point;
			currentRayHitTrigger.GetComponent<EventTrigger>().onEventTrigger += OnRayHitsPlayer;
		}
	}
	
	/// <summary>
	/// The trigger reference is dropped first, so a later EnableRay(false) no longer handles this
	/// consumed trigger. The player loses 30% of max armor and 30% of each shield's max; for
	/// example, max armor 100 and armor 50 leave 20.
	/// </summary>
	public void OnRayHitsPlayer(IEventTrigger trigger)
	{
		Logger.Log("PLAYER HIT!");
		currentRayHitTrigger = null;
		
		if(MainGame.Instance.Player == null) {return;}
		
		MainGame.Instance.Player.Armor -= MainGame.Instance.Player.MaxArmor * 0.3f;
		for(int i = 0; i < MainGame.Instance.Player.Shields.NumShields; i++)
		{
			MainGame.Instance.Player.Shields.SetShield(i, MainGame.Instance.Player.Shields.GetShield(i) - MainGame.Instance.Player.Shields.GetShieldMax(i) * 0.3f);
		}
		
		if(MainGame.Instance.Player.Armor <= 0)
		{
			MainGame.Instance.Player.ExplodeShip();
		}
		else
		{
			GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabSmall) as GameObject;
			explosion.transform.position = MainGame.Instance.Player.transform.position;
			
			MainGame.Instance.MainCameraBehaviour.Shake(1);	
			SoundManager.Instance.PlaySound(MainGame.Instance.Player.transform.position, SoundManager.Instance.SFX_ExplosionAsteroid, true);
		}
	}
	
	/// <summary>
	/// Cycle timings: MovingOut extends in 1.5 s, MovingToTarget fades the ray in over 2 s,
	/// Targetting lasts 0.7 s, WaitingForShot charges for 1 s and Shooting lasts 0.8 s. The gun
	/// then returns to MovingToTarget, or after enough shots goes through MovingToCenter (3 s) and
	/// MovingIn (1.5 s) to Reloading.
	/// </summary>
	void UpdateCannon()
	{
		// Retracted and extended heights of the raygun base; 170 matches the value set in Start.
		float startYPos = 170;
		float endYPos = 193;
		
		Vector3 inactivePos = GetInactivePos();
		Vector3 targetPos = GetTargetPos();
			

		switch(raygunState)
		{
			case RaygunState.Inactive:
				rayInnerMaterial.SetFloat("_Alpha", 0);
				rayGlowMaterial.SetFloat("_Alpha", 0);
				sfx_moving.volume = 0;
				break;
			case RaygunState.MovingOut:
				rayInnerMaterial.SetFloat("_Alpha", 0);
				rayInnerMaterial.SetFloat("_Intensity", 0);
				rayGlowMaterial.SetFloat("_Alpha", 0);
				rayGlowMaterial.SetFloat("_Intensity", 0);
				// Dividing by 1.5 takes the fraction from 0 to 1 in 1.5 s. Clamp01 returns exactly
				// 1, so the equality test below is reliable.
				raygunCounter = Mathf.Clamp01(raygunCounter + GlobalTime.smoothDeltaTime / 1.5f);
				raygunBase.transform.localPosition = new Vector3(0, Mathf.Lerp(startYPos, endYPos, raygunCounter), 0);
				SetRaygunStemPosition(raygunCounter);
				if(raygunCounter == 1)
				{
					raygunCounter = 0;
					raygunState = RaygunState.MovingToTarget;
				}
				break;
			case RaygunState.MovingToTarget:
				raygunCounter = Mathf.Clamp01(raygunCounter + GlobalTime.smoothDeltaTime / 2.0f);
				sfx_moving.volume = 1;
				
				rayInnerMaterial.SetFloat("_Alpha", raygunCounter);
				rayGlowMaterial.SetFloat("_Alpha", raygunCounter);
				if(raygunCounter == 1)
				{
					raygunCounter = 0;
					raygunState = RaygunState.Targetting;
				}
				break;
			case RaygunState.Targetting:
				raygunCounter += GlobalTime.smoothDeltaTime;
				sfx_moving.volume = 1;
				if(raygunCounter > 0.7f)
				{
					raygunCounter = 0;
					// Counted when the charge starts, so the comparison in Shooting includes the
					// shot that is just ending.
					raygunShotCounter++;
					raygunState = RaygunState.WaitingForShot;
					// Kept so the charge sound can be cut off the moment the ray fires.
					powerUpSound = SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_DNRaygunPowerUp, true);
				}
				break;
			case RaygunState.WaitingForShot:
				float timeTillShot = 1.0f;
				
				sfx_moving.volume = 0;
				raygunCounter += GlobalTime.smoothDeltaTime;
				// Brightness ramps from 0 to 1 across the one-second charge.
				rayInnerMaterial.SetFloat("_Intensity", raygunCounter / timeTillShot);
				rayGlowMaterial.SetFloat("_Intensity", raygunCounter / timeTillShot);
				if(raygunCounter > timeTillShot)
				{
					if(powerUpSound != null)
					{
						powerUpSound.GetComponent<AudioSource>().Stop();
					}
					SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_DNRaygun, true);
					raygunCounter = 0;
					raygunState = RaygunState.Shooting;
					EnableRay(true);
					if(onCannonFireStarted != null)
					{
						onCannonFireStarted();
					}
				}
				break;
			case RaygunState.Shooting:
				sfx_moving.volume = 0;
				raygunCounter += GlobalTime.smoothDeltaTime;
				rayInnerMaterial.SetFloat("_Intensity", 1);
				rayGlowMaterial.SetFloat("_Intensity", 1);
				if(raygunCounter > 0.8f)
				{
					rayInnerMaterial.SetFloat("_Intensity", 0);
					rayGlowMaterial.SetFloat("_Intensity", 0);
					
					raygunCounter = 0;
					EnableRay(false);
					rayInnerMaterial.SetFloat("_Alpha", 0);
					rayGlowMaterial.SetFloat("_Alpha", 0);
					
					// Three shots per reload by default, four for M63 on Hard or above, and 3000
					// for M44. The check uses ==, and the counter resets when it reaches the
					// limit.
					int numShotsBeforeReload = 3;
					if(currentBehaviour == Behaviour.M44)
					{
						numShotsBeforeReload = 3000;
					}
					else
					{
						GameState gs = GameStateManager.Instance.CurrentState;
						if(gs.difficulty >= GameDifficulty.Hard && currentBehaviour == Behaviour.M63)
						{
							numShotsBeforeReload = 4;
						}
					}
					if(raygunShotCounter == numShotsBeforeReload)
					{
						raygunState = RaygunState.MovingToCenter;
						raygunShotCounter = 0;
					}
					else
					{
						raygunState = RaygunState.MovingToTarget;
					}
					if(onCannonFireEnded != null)
					{
						onCannonFireEnded();
					}
				}
				break;
			case RaygunState.MovingToCenter:
				sfx_moving.volume = 1;
				// Leaving the aim states makes the code after the switch reset the stem and dish
				// targets, so the gun swings back to rest during these 3 s.
				raygunCounter = Mathf.Clamp01(raygunCounter + GlobalTime.smoothDeltaTime / 3.0f);
				if(raygunCounter == 1)
				{
					raygunCounter = 0;
					raygunState = RaygunState.MovingIn;
					SoundManager.Instance.PlaySound(transform, SoundManager.Instance.SFX_DNRaygunMoveIn, true);
				}
				break;
			case RaygunState.MovingIn:
				sfx_moving.volume = 0;
				raygunCounter = Mathf.Clamp01(raygunCounter + GlobalTime.smoothDeltaTime / 1.5f);
				raygunBase.transform.localPosition = new Vector3(0, Mathf.Lerp(endYPos, startYPos, raygunCounter), 0);
				SetRaygunStemPosition(1-raygunCounter);
				if(raygunCounter == 1)
				{
					raygunCounter = 0;
					raygunState = RaygunState.Reloading;
					// With the armor gone, the raygun weakpoints grow from half height to full in
					// 0.2 s. The dummy and first collider are hidden so that only the weakpoints
					// can be targeted.
					if(outerArmorDestroyed)
					{
						raygunWeakpointsParent.SetActiveRecursively(true);
						foreach(Transform d in raygunWeakpointsParent.transform)
						{
							d.localScale = new Vector3(1, 0.5f, 1);
							iTween.ScaleTo(d.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.2f));
						}
						targetScreenDummy.gameObject.SetActive(false);
						firstPartCollider.SetActive(false);
					}
					if(onCannonReloads != null)
					{
						onCannonReloads();
					}
				}
				break;
			case RaygunState.Reloading:
				raygunCounter += GlobalTime.smoothDeltaTime;
				sfx_moving.volume = 0;
				if(!holdAfterReload)
				{
					// M63 waits more than 4 s; every other behaviour waits more than 2 s.
					if((currentBehaviour != Behaviour.M63 && raygunCounter > 2) || raygunCounter > 4)
					{
						raygunCounter = 0;
						raygunState = RaygunState.MovingOut;
						// Weakpoints shrink over 0.1 s and are deactivated by a timed
						// MonoBehaviour.Invoke at the same moment.
						foreach(Transform t in raygunWeakpointsParent.transform)
						{
							iTween.ScaleTo(t.gameObject, iTween.Hash("scale", new Vector3(1, 0.5f, 1), "time", 0.1f));
						}
						
						Invoke("DeactivateRaygunWeakpoints", 0.1f);	
						SoundManager.Instance.PlaySound(transform, SoundManager.Instance.SFX_DNRaygunMoveOut, true);
						
						if(outerArmorDestroyed)
						{
							targetScreenDummy.gameObject.SetActiveRecursively(true);
							firstPartCollider.SetActiveRecursively(true);
							numReloadsSinceLastWeakpointComment += 1;
							if(numReloadsSinceLastWeakpointComment % 3 == 0)
							{
								MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Looks like that [ffffff]ray gun[-] needs\nto [ffffff]reload[-] every few shots.\nAce, you can [ffffff]target and shoot \nat it[-], while it's [ffffff]reloading[-]!", false, false, null);
							}
						}
					}
				}
				break;
		}
		
		// Aim tracks the target while MovingToTarget and Targetting. While charging and shooting
		// it keeps tracking only when ShootingAtWingmen is true; otherwise the targets keep their
		// last values.
		if(raygunState == RaygunState.MovingToTarget || raygunState == RaygunState.Targetting)
		{
			 MoveCannonToTarget(targetPos);
		}
		else if(raygunState == RaygunState.Shooting || raygunState == RaygunState.WaitingForShot)
		{
			if(ShootingAtWingmen())
			{
				MoveCannonToTarget(targetPos);
			}
		}
		else
		{
			targetAngleStem2 = -90;
			targetAngleDish = 0;
		}
		
		
	}
	
	void DeactivateRaygunWeakpoints()
	{
		raygunWeakpointsParent.SetActive(false);
	}
	
	/// <summary>
	/// Target joint angles written by MoveCannonToTarget and UpdateCannon and approached gradually
	/// by UpdateCannonRotations.
	/// </summary>
	private float targetAngleStem = 0;
	private float targetAngleStem2 = 0;
	private float targetAngleDish = 0;
		
	Vector3 GetInactivePos()
	{
		// Rest aim point, 250 units above the raygun base.
		return raygunBase.transform.position + new Vector3(0.1f, 250, 0);
	}
	
	private Vector3 targetPosRandomOffset = new Vector3(0, 0, 0);
	/// <summary>
	/// Picks a random horizontal direction and scales it by random² × 50; squaring favours small
	/// offsets, so a random value of 0.5 gives 12.5. Distance from the beam scales this by a factor
	/// that maps 200–650 onto 1–0. The method reschedules itself every 0.25–0.5 s.
	/// </summary>
	void SetRandomTargetOffset()
	{
		if(gameObject == null || rayInner == null) {return;}
		
		targetPosRandomOffset = MathUtils.FlattenAlongY(MathUtils.RandomVector3()).normalized;
		targetPosRandomOffset *= Mathf.Pow(UnityEngine.Random.value, 2) * 50;
		
		
		if(targetShip != null)
		{
			targetPosRandomOffset *= MathUtils.RangeToRange((targetShip.CachedPosition - rayInner.transform.position).magnitude, 200, 650, 1, 0, true);
		}
		
		GlobalTime.Invoke(gameObject, "SetRandomTargetOffset", UnityEngine.Random.Range(0.25f, 0.5f));
	}
		
	/// <summary>
	/// Leads the player along their forward vector by a distance that maps speed 0..SpeedMax onto
	/// 0..2.5×SpeedMax; for example, full speed 20 gives 50 units. Other targets are aimed at
	/// exactly, with the random offset cleared.
	/// </summary>
	Vector3 GetTargetPos()
	{
		if(targetShip == null)
		{
			return GetInactivePos();
		}
		
		float distance = MathUtils.RangeToRange(targetShip.Speed, 0, targetShip.SpeedMax, 0, targetShip.SpeedMax * 2.5f, true);
		if(targetShip != MainGame.Instance.Player)
		{
			distance = 0;
			targetPosRandomOffset = Vector3.zero;
		}
		
		return targetShip.CachedPosition + targetShip.CachedTransform.forward*distance + targetPosRandomOffset;
	}
	
	/// <summary>
	/// Only computes targets and moves nothing itself: the stem angles are set before the dish
	/// calculation, and all three joints are restored at the end.
	/// </summary>
	void MoveCannonToTarget(Vector3 targetPos)
	{
		Vector3 oldStemBase = raygunStemBase.transform.localEulerAngles;
		Vector3 oldStemMove = raygunStemMoveable.transform.localEulerAngles;
		Vector3 oldDish = raygunDish.transform.localEulerAngles;
		
		//calculate base stem angle
		Vector3 p = targetPos - raygunStemBase.transform.position;
		Vector2 stemBaseDir = new Vector2(p.x, p.z);

		float angle = MathUtils.SignedAngle(stemBaseDir, Vector2.up);
		// Stem base yaw comes from the target's horizontal direction relative to the stem base,
		// shifted by -90 degrees.
		targetAngleStem = angle - 90;
		float dist = stemBaseDir.magnitude;
		raygunStemBase.transform.localEulerAngles = new Vector3(0, 0, targetAngleStem);
		
		//calculate stemMoveable stemMoveable angle
		float target90Angle = MathUtils.RangeToRange(dist, 200, 400, 345, 270, true);
		targetAngleStem2 = target90Angle;	
		raygunStemMoveable.transform.localEulerAngles = new Vector3(0, targetAngleStem2, 0);
		
		//calculate dish angle
		Vector3 pp = raygunDishOuter.transform.InverseTransformPoint(targetPos) - raygunDish.transform.localPosition;
		// The implicit conversion to Vector2 keeps (pp.z, pp.x) from the target in the outer
		// dish's space.
		Vector2 dishDir = new Vector3(pp.z, pp.x);
		float targetDishAngle = MathUtils.SignedAngle(Vector2.right, dishDir);
		targetAngleDish = targetDishAngle;
		
		raygunStemBase.transform.localEulerAngles = oldStemBase;
		raygunStemMoveable.transform.localEulerAngles = oldStemMove;
		raygunDish.transform.localEulerAngles = oldDish;
	}
	
	/// <summary>
	/// Turn rates are 40°/s in M63, 180°/s in other behaviours and 1800°/s in M44. The ray is
	/// stretched to reach the target: a target 350 units from the dish gives a y-scale of 2.
	/// </summary>
	void UpdateCannonRotations()
	{
		float stepAngle = 40 * GlobalTime.smoothDeltaTime;
		float step2Angle = 40 * GlobalTime.smoothDeltaTime;
		float dishStepAngle =  40 * GlobalTime.smoothDeltaTime;
		
		if(currentBehaviour != Behaviour.M63)
		{
			stepAngle = 180 * GlobalTime.smoothDeltaTime;
			step2Angle = 180 * GlobalTime.smoothDeltaTime;
			dishStepAngle = 180 * GlobalTime.smoothDeltaTime;
		}
		
		if(currentBehaviour == Behaviour.M44)
		{
			stepAngle = 1800 * GlobalTime.smoothDeltaTime;
			step2Angle = 1800 * GlobalTime.smoothDeltaTime;
			dishStepAngle = 1800 * GlobalTime.smoothDeltaTime;
		}
		
		raygunStemBase.transform.localEulerAngles = new Vector3(0, 0,
			_UpdateAngle(raygunStemBase.transform.localEulerAngles.z, targetAngleStem, stepAngle));
		
		raygunStemMoveable.transform.localEulerAngles = new Vector3(0,
			_UpdateAngle(raygunStemMoveable.transform.localEulerAngles.y, targetAngleStem2, step2Angle), 0);
		
		raygunDish.transform.localEulerAngles = new Vector3(0,
			_UpdateAngle(raygunDish.transform.localEulerAngles.y, targetAngleDish, dishStepAngle), 0);
		

		if(targetShip != null)
		{
			float maxDist = 175;
			float targetDist = raygunDish.transform.InverseTransformPoint(targetShip.transform.position).magnitude;
			float distScale = targetDist / maxDist;
			rayInner.transform.localScale = new Vector3(1, distScale, 1);
			rayGlow.transform.localScale = new Vector3(1, distScale, 1);	
		}
	}
	
	/// <summary>
	/// Normalises both angles to [0, 360), takes the shortest signed difference and limits it to
	/// maxSpeed. For example, current 350, target 10 and step 5: the difference of -340 becomes 20,
	/// so the result is 355. Results can exceed 360, such as 363.
	/// </summary>
	float _UpdateAngle(float cAngle, float targetAngle, float maxSpeed)
	{
		while(cAngle < 0){cAngle += 360;}
		while(targetAngle < 0){targetAngle += 360;}
		cAngle %= 360;
		targetAngle %= 360;
		float angle = targetAngle - cAngle;
		if(angle < 0)
		{
			if(Mathf.Abs(targetAngle + 360 - cAngle) < Mathf.Abs(angle))
			{
				angle = targetAngle + 360-cAngle;
			}
		}
		else
		{
			if(Mathf.Abs(targetAngle - 360 - cAngle) < Mathf.Abs(angle))
			{
				angle = targetAngle - 360-cAngle;
			}
		}
		angle = Mathf.Min(Mathf.Abs(angle), maxSpeed) * Mathf.Sign(angle);
		
		angle += cAngle;
		
		return angle;
	}
	
	public override bool IsCapitalShip()
	{
		return true;
	}
	
	public override float Mass
	{
		get
		{
			return 1000000;
		}
	}
	
	protected override void CreateShields()
	{
		// Four shield slots, all set to 0 strength and 0 maximum.
		shields = new Shields(4, transform);
		shields.SetAllShieldsAndMaxStrengths(0);
	}
	
	public override float InnerBoundingRadius
	{
		get
		{
			return 65;
		}
	}
	
	/// <summary>
	/// Spawns the explosion prefab matching the ship's transform, destroys every escort fighter
	/// with overwhelming damage, then raises the destroyed notification.
	/// </summary>
	public override void ExplodeShip()
	{
		ActiveObj.markedForDeletion = true;
		GameObject g = Instantiate(Resources.Load("Ships/EnemyDreadnought/DreadnoughtExplosion")) as GameObject;
		g.transform.position = transform.position;
		g.transform.localScale = transform.localScale;
		g.transform.rotation = transform.rotation;
		
		foreach(BaseShip c in enemyFightersParent.GetComponentsInChildren<BaseShip>())
		{
			c.AddDamage(10000, Vector3.zero);
		}
		
		OnObjectDestroyed();
	}
	
	public GameObject minePrefab;
	public Transform mineParent;
	
	/// <summary>
	/// True only outside M63 when the aim target is not the player.
	/// </summary>
	private bool ShootingAtWingmen()
	{
		if(currentBehaviour != Behaviour.M63 && targetShip != MainGame.Instance.Player)
		{
			return true;
		}
		return false;
	}
	
	protected override void Update() 
	{
		base.Update();
		
		if(raygunState != RaygunState.Destroyed)
		{
			UpdateCannon();
			
			// Rotations run in every state except Shooting. During Shooting they only run when the
			// target is a wingman, so a shot at the player keeps its aim.
			if((ShootingAtWingmen() && raygunState != RaygunState.Inactive) || raygunState != RaygunState.Shooting)
			{
				UpdateCannonRotations();
			}
			if(!sfx_moving.isPlaying)
			{
				sfx_moving.volume = 0;
			}
		}
	
		if(mineLauncherActive)
		{
			UpdateMineLauncher();
		}
		
		
		// Keeps every behaviour except M63 fully phase-shielded, which blocks AddDamage.
		if(currentBehaviour != Behaviour.M63)
		{
			phaseShieldStrength = phaseShieldStrengthMax;
		}
	}
	
	/// <summary>
	/// The launcher spins one full turn per second. A mine spawns whenever the counter crosses a
	/// multiple of 0.21 s, which shows as the remainder dropping; for example, 0.20 → 0.22 gives
	/// remainders 0.20 → 0.01. At most one mine spawns per frame, launched at 40 along the launch
	/// point's forward axis.
	/// </summary>
	void UpdateMineLauncher()
	{
		float lastCounter = mineLauncherCounter;
		mineLauncherCounter += GlobalTime.smoothDeltaTime;
		
		float rotationSpeed = 1.0f;
		
		mineLauncher.transform.localEulerAngles = new Vector3(270, ((mineLauncherCounter * 360) * rotationSpeed)%360, 0);
		
		
		float minTimeBetweenMines = 0.21f;
		if(mineLauncherCounter % minTimeBetweenMines < lastCounter % minTimeBetweenMines)
		{
			GameObject dm = ObjectPool.Spawn<DreadnoughtMine>(minePrefab.GetComponent<DreadnoughtMine>()).gameObject;
			dm.transform.parent = mineParent;
			dm.transform.position = mineLaunchPoint.transform.position;
			dm.GetComponent<Mine>().Velocity = mineLaunchPoint.transform.forward * 40;
			
		}
	}
	
	public override bool Targetable
	{
		get{return targetable;}
	}
	
	protected override void OnEnable() 
	{
		// On the first enable, which directly follows Awake, this is false unless PrepareForM62
		// has already run, so base handling is skipped.
		if(targetable)
		{
			base.OnEnable();
		}
	}
	
	protected override void OnDisable() 
	{
		if(targetable)
		{
			base.OnDisable();
		}
	}
}
