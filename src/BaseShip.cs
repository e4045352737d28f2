/*
 * Drives a ship each frame: Update recharges its shields, eases turn rate and speed toward their
 * targets, blends the heading-based thrust into a lagging velocity that moves the transform, tilts
 * the model, and steps any hyperjump animation. Incoming damage goes through Shields first, and
 * the rest lowers armor, which turns on smoke particles below a threshold and calls ExplodeShip at
 * zero. Trigger contacts go to CollisionMGR, and projectile hits are announced through an event.
 * The subclasses here tune the protected fields in their own Awake after calling base.Awake, and
 * replace CreateShields to change the shield layout.
 */
using UnityEngine;

public class BaseShip : Combatant, ICollidable, IDamageable, ITriggerReceiver {
	
	public delegate void HitByProjectile(BaseShip ship, BaseShot projectile);
	/// <summary>
	/// Raised by OnHitByProjectile with this ship and the projectile; the call is skipped when
	/// nothing has subscribed.
	/// </summary>
	public event HitByProjectile onHitByProjectile;

	/// <summary>
	/// Enter and Stay both queue the pair with CollisionMGR, so a contact is reported on every
	/// physics step it lasts; Exit does nothing.
	/// </summary>
	void ITriggerReceiver.OnTriggerReceiverEnter(Collider self, Collider other) {
		CollisionMGR.Instance.AddCollision(self, other);
	}
	
	void ITriggerReceiver.OnTriggerReceiverExit(Collider self, Collider other) {

	}

	void ITriggerReceiver.OnTriggerReceiverStay(Collider self, Collider other) {
		CollisionMGR.Instance.AddCollision(self, other);
	}

	#region Ship event routines
	
	/// <summary>
	/// CapitalShip overrides this and calls base first, so subscribers still hear about the hit
	/// before its own handling.
	/// </summary>
	public virtual void OnHitByProjectile(BaseShot projectile) {
		if (onHitByProjectile != null) { onHitByProjectile(this, projectile); }
	}
	
	#endregion

	
	#region Transforms
	
	public GameObject shipModel;
	protected Transform shipModelTransform;

	/// <summary>
	/// The model's transform, cached in Awake from shipModel; null until Awake has run.
	/// </summary>
	public override Transform InnerTransform { 
		get { return shipModelTransform; }
	} 

	/// <summary>
	/// True makes CreateExplosion pick the capital prefab and is also passed to the explosion
	/// light.
	/// </summary>
	public virtual bool IsCapitalShip() {
		return false;
	}
	
	#endregion
	
	#region Turning Code
	
	/// <summary>
	/// Heading in degrees, stored with the opposite sign of the transform's local Y angle;
	/// turnAcceleration is in degrees per second per second and turnMaxSpeed in degrees per second.
	/// </summary>
	protected float rotationY;
	protected float turnAcceleration = 500f;
	protected float turnMaxSpeed = 90f;
	protected float bankMax = 10f;
	protected float pitchMax = 5f;
	protected float turnVelocity;
	protected float turnVelocityTarget;
	
	/// <summary>
	/// speed moves toward speedTarget by speedAcceleration per second and is held within 0 to
	/// speedMax by UpdateSpeed.
	/// </summary>
	protected float speed;
	protected float speedAcceleration = 10f;
	protected float speedMax = 20f;
	protected float speedTarget;

	/// <summary>
	/// thrustVelocity points along the heading at the current speed; velocity trails it and is what
	/// actually moves the ship, so the ship drifts through turns before its motion catches up.
	/// </summary>
	protected Vector3 thrustVelocity;
	protected Vector3 velocity;
	protected Vector3 lastPosition;
    /// <summary>
    /// Blend rate toward thrustVelocity per second: with 2.0 and a 0.02 s frame, 4% of the gap
    /// closes each frame.
    /// </summary>
    protected float headingToVelocity = 2.0f;
	protected Transform centerTransform;

	/// <summary>
	/// Writes the transform at once with the sign flipped, so setting 30 gives a local Y angle of
	/// -30.
	/// </summary>
	public float RotationY { get { return rotationY; } 
        set { rotationY = value; this.CachedTransform.localEulerAngles = new Vector3(0, -rotationY, 0); } }
    
	public float TurnVelocity { get { return turnVelocity; } }
    public float TurnMaxSpeed { get { return turnMaxSpeed; } }

	/// <summary>
	/// Clamped to plus or minus turnMaxSpeed: with the default 90, setting 120 stores 90 and
	/// setting -200 stores -90.
	/// </summary>
	public float TurnVelocityTarget { get { return turnVelocityTarget; } set { 
			turnVelocityTarget = value;
			if (turnVelocityTarget > turnMaxSpeed) { turnVelocityTarget = turnMaxSpeed; }
			if (turnVelocityTarget < -turnMaxSpeed) { turnVelocityTarget = -turnMaxSpeed; }
		} 
	}
	
	public float Speed { get { return speed; } }
	public float SpeedMax { get { return speedMax; } }
	
	/// <summary>
	/// Clamped to 0..speedMax, so a ship can't be told to reverse; setting 25 with speedMax 20
	/// stores 20.
	/// </summary>
	public float SpeedTarget { get { return speedTarget; } set { 
			speedTarget = value;
			if (speedTarget > speedMax) { speedTarget = speedMax; }
			if (speedTarget < 0) { speedTarget = 0; }
		} 
	}

	protected override Vector3 UncachedVelocity {
		get{ return velocity; }
		set{ velocity = value; }
	}

	public override float Mass {
		get { return 10; }
	}

	public override Vector3 LastPosition {
		get {
			return lastPosition;
		}
	}

	public override float InnerBoundingRadius {
		get {
			return 2.0f;
		}
	}

	/// <summary>
	/// Uses the optional CenterPoint child found in Awake, falling back to the ship's own position
	/// when it is absent.
	/// </summary>
	protected override Vector3 UncachedCenterPosition { 
		get {
			if (centerTransform == null) { return cachedTransform.position; }
			else { return centerTransform.position; }
		}
	} 
	#endregion
	
	
	#region Armor Code
	protected float armor;

	protected enum JumpState {
		In, None, Out
	}

	/// <summary>
	/// None while flying normally; In or Out makes Update run UpdateHyperjump until the animation
	/// finishes.
	/// </summary>
	protected JumpState jumpState = JumpState.None;

	/// <summary>
	/// The colliders switched off when a jump starts, kept so the same set can be switched back on
	/// at its end.
	/// </summary>
	protected Collider[] collidersDeactivatedAtJump;
	
	/// <summary>
	/// Setting zero or below explodes the ship at once, bypassing shields and the smoke check.
	/// </summary>
	public float Armor { 
		get { return armor; } 
		set { 
			PS.Utils.Logger.LogWarning("Setting armor through code. Note that this should only be done for debug purposes!");
			armor = value;
		    if (armor <= 0) {
		        ExplodeShip();
		    }
	    }
	}


    protected float maxArmor = 20;
    public float MaxArmor {
        get { return maxArmor; }
    }

	protected float smokeThreshold = 0.7f;
    /// <summary>
    /// Steps run in order: the player invincibility cheat, shields, armor, smoke, the invincible
    /// floor, then the explosion check.
    /// </summary>
    public override void AddDamage(float amount, Vector3 fromDirection)
    {
        if (DebugUtils.Invincible && this == MainGame.Instance.Player) { return; }
    
		// The hit direction is moved into the ship's local frame and flattened to X and Z, so
		// shields see it relative to the ship's facing.
		Vector3 fromDirectionInForwardSpace = base.transform.InverseTransformDirection(fromDirection);
		Vector2 mySpaceDirection = new Vector2(fromDirectionInForwardSpace.x, fromDirectionInForwardSpace.z);
		
		float amountLeft = 0;
		float armorBefore = armor;
		// Shields absorb what they can and pass back the unabsorbed part in amountLeft, which is
		// all that reaches armor.
		shields.ApplyDamage(amount, mySpaceDirection, out amountLeft);

		armor -= amountLeft;

		// Smoke starts only on the hit that crosses the threshold: with maxArmor 20 and 0.7 that
		// is 14, so armor going from 15 to 13 turns it on, while 13 to 11 does not.
		float smokeBefore = maxArmor * smokeThreshold;
		if (armor < smokeBefore&& armorBefore >= smokeBefore) 
        {
			// The true flag includes inactive children, needed because Start switched the smoke
			// objects off.
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem part in particles) {
				part.gameObject.active = true;
			}
		}
		
		// The invincible flag holds armor at 10% of maxArmor or more, 2 for the default 20, so the
		// ship is not destroyed.
		if (invincible && armor <= maxArmor * 0.1f) { armor = maxArmor * 0.1f; }
		
		if (armor <= 0) {
			ExplodeShip();
		}
	}
	
	/// <summary>
	/// Capital ships get the capital prefab and all others the medium one; the caller positions the
	/// result.
	/// </summary>
	protected virtual GameObject CreateExplosion() {
		GameObject explosion;
		
		if (IsCapitalShip()) {
			explosion = Instantiate(MainGame.Instance.ExplosionPrefabCapital) as GameObject;
		}
		else {
			explosion = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
		}
		
		return explosion;
	}
	
	/// <summary>
	/// Marks the object for deletion, places an explosion at the ship and fires OnObjectDestroyed,
	/// then shakes the camera unless this is the player, plays the sound and flashes the explosion
	/// light.
	/// </summary>
	public virtual void ExplodeShip() {
		ActiveObj.markedForDeletion = true;
		GameObject explosion = CreateExplosion();
		explosion.transform.position = cachedTransform.position;
		OnObjectDestroyed();
		if (MainGame.Instance.Player != null && this != MainGame.Instance.Player) {
			float distance = Vector3.Distance(MainGame.Instance.Player.CachedTransform.position, 
				cachedTransform.position);
			// The shake depends on the player's distance, with 10 and 100 as the distance bounds
			// and 1 and 0.2 as the shake bounds.
			float shakeAmount = MathUtils.RangeToRange(distance, 10, 100, 1, 0.2f);
			MainGame.Instance.MainCameraBehaviour.Shake(shakeAmount);
		}
		
		SoundManager.Instance.PlaySound(cachedTransform.position, 
			SoundManager.Instance.SFX_ExplosionShip1, true);
		MainGame.Instance.ExplosionLight.Explode(cachedTransform.position, IsCapitalShip());
	}

	public Shields Shields { get { return shields; } }
	protected Shields shields;
	/// <summary>
	/// Four shields, all at strength 20 except index 0 at 30. This runs from Awake, and Update and
	/// AddDamage read shields afterwards.
	/// </summary>
	protected virtual void CreateShields() {
		
		shields = new Shields(4, base.transform);
		shields.SetAllShieldsAndMaxStrengths(20f);
		shields.SetShieldAndMaxStrength(0, 30f);
	}

    /// <summary>
    /// Strength regained per second by every shield; Awake raises it to 0.5 for friendly ships on
    /// Extreme.
    /// </summary>
    public float shieldRechargeRate = 0.2f;

	#endregion

	
	#region Initialization Code
	
	/// <summary>
	/// Subclasses call this first and then overwrite fields such as maxArmor, so they must also
	/// reset armor themselves.
	/// </summary>
	protected override void Awake() {
		
		base.Awake();

		shipModelTransform = shipModel.transform;
		// Optional child; when it is missing, UncachedCenterPosition uses the ship's own position.
		centerTransform = transform.Find("CenterPoint");
		
		armor = maxArmor;

		CreateShields();
		if (GetComponent<WingGroupMember>() == null) { PS.Utils.Logger.Log("Ship has no wing group component!"); }
		// Goes through the setter, so the ship starts out accelerating toward full speed.
		SpeedTarget = SpeedMax;

        if (this.affinity == Affinity.FRIENDLY && GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Extreme)
        {
            shieldRechargeRate = 0.5f;
        }
	}
	
	/// <summary>
	/// Reads the heading back from the placed transform, negated to match RotationY, and starts
	/// with zero velocity.
	/// </summary>
	protected override void Start() {
		base.Start();

		rotationY = -transform.localEulerAngles.y;
		thrustVelocity = new Vector3(0, 0, 0);
		velocity = new Vector3(0, 0, 0);
		
		// Without the include-inactive flag this finds only active particle objects, and switching
		// them off means an undamaged ship shows no smoke.
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem part in particles) {
			part.gameObject.active = false;
		}
	}
	
	#endregion

	protected override void Update() 
    {
		base.Update();

        // Update the shield recharge
        float deltaShieldStrength = GlobalTime.smoothDeltaTime * shieldRechargeRate;
        // Every shield gains rate times frame time; the player gains four times as much while not
        // in danger, 0.8 per second at the default 0.2.
        if (this == MainGame.Instance.Player && !MainGame.Instance.IsPlayerInDanger())
        {
            deltaShieldStrength *= 4.0f;
        }
        for (int shieldDex = 0; shieldDex < shields.NumShields; shieldDex++)
        {
            shields.SetShield(shieldDex, shields.GetShield(shieldDex) + deltaShieldStrength);
        }

		// Stored before this frame's move, so LastPosition is the position at the start of the
		// frame.
		lastPosition = transform.position;
		//  Update turning attributes
		float deltaTurn = turnVelocityTarget - turnVelocity;
		// turnVelocity steps toward the target by turnAcceleration per second and stops on it
		// rather than overshooting: from 0 toward 90 at 500 with a 0.02 s frame, it rises 10 per
		// frame and reaches 90 on the ninth.
		float turnAcc = (Mathf.Sign(deltaTurn) * turnAcceleration);
		if (deltaTurn < 0) {
			turnVelocity += turnAcc * GlobalTime.smoothDeltaTime;
			if (turnVelocity < turnVelocityTarget) { turnVelocity = turnVelocityTarget; }
		}
		else {
			turnVelocity += turnAcc * GlobalTime.smoothDeltaTime;
			if (turnVelocity > turnVelocityTarget) { turnVelocity = turnVelocityTarget; }
		}

		// A second clamp for when turnMaxSpeed is lowered after a target or velocity was already
		// stored.
		if (turnVelocity > turnMaxSpeed) { turnVelocity = turnMaxSpeed; }
		if (turnVelocity < -turnMaxSpeed) { turnVelocity = -turnMaxSpeed; }
		
		// Turn rate as a fraction of the maximum, times bankMax, used as the model's Z angle: at
		// 45 of 90 degrees per second with bankMax 10, that is 5 degrees.
		float pitch = turnVelocity / turnMaxSpeed;
		pitch *= bankMax;
		
		rotationY += turnVelocity * GlobalTime.smoothDeltaTime;
		this.CachedTransform.localEulerAngles = new Vector3(0, -rotationY, 0);
		//  Update speed attributes
		UpdateSpeed();
		// Capped at 1 in case an overriding UpdateSpeed leaves speed above SpeedMax.
		float speedAlpha = speed / SpeedMax;
		if (speedAlpha > 1) { speedAlpha = 1; }
		
		// Forward speed along local Z, turned by the heading converted from degrees to radians.
		thrustVelocity = MathUtils.RotateVectorAroundYRadians(new Vector3(0, 0, speed), 
		                                               rotationY * Mathf.PI / 180f);

		float elapsedTime, alpha;
		// Frame time is clamped to 0.01..0.5 for the blend only, so at the default rate alpha lies
		// between 0.02 and 1; at 0.5 s velocity becomes the thrust outright.
		elapsedTime = Mathf.Clamp(GlobalTime.smoothDeltaTime, .01f, .5f);
		alpha = headingToVelocity * elapsedTime;
		velocity = thrustVelocity * alpha + velocity * (1 - alpha);

		this.CachedTransform.position += velocity * GlobalTime.smoothDeltaTime;
		//  Rotate ship model
		shipModel.transform.localEulerAngles = new Vector3(-speedAlpha * pitchMax, 0, pitch);

		// Runs after the normal move, so the jump animation's position and scale replace this
		// frame's movement.
		if (jumpState != JumpState.None) { UpdateHyperjump(); }
		
		CacheValues();
	}
	
	/// <summary>
	/// Uses the same approach-and-stop scheme as turning: with acceleration 10 and speedMax 20, a
	/// stopped ship reaches full speed in 2 seconds. speedTarget is clamped again here because
	/// subclasses assign the field directly or lower speedMax after it was set.
	/// </summary>
	protected virtual void UpdateSpeed() {
		speedTarget = Mathf.Clamp(speedTarget, 0, speedMax);
		
		float deltaSpeed = speedTarget - speed;
		float accSpeed = (Mathf.Sign(deltaSpeed) * speedAcceleration);
		if (deltaSpeed < 0) {
			speed += accSpeed * GlobalTime.smoothDeltaTime;
			if (speed < speedTarget) { speed = speedTarget; }
		}
		else {
			speed += accSpeed * GlobalTime.smoothDeltaTime;
			if (speed > speedTarget) { speed = speedTarget; }
		}
		
		if (speed < 0) { speed = 0; }
		if (speed > speedMax) { speed = speedMax; }
	}
	

	/// <summary>
	/// Hyperjump animation state, filled by HyperjumpOut or HyperjumpIn and read by
	/// UpdateHyperjump.
	/// </summary>
	protected float jumpCounter;
	protected Vector3 jumpPosition;
	protected MeshRenderer[] jumpRenderers;
	protected Material[] jumpMaterials;
	protected GameObject jumpFlash;
	protected float flashScale;
	
	/// <summary>
	/// Starts the 0.3 s jump-out: it disables colliders, saves each renderer's shared material,
	/// records the start position and spawns a flash sized from InnerBoundingRadius.
	/// UpdateHyperjump finishes the jump by deactivating the ship.
	/// </summary>
	public virtual void HyperjumpOut() {
		SoundManager.Instance.PlaySound(base.transform, SoundManager.Instance.SFX_Hyperspace_Other, true);
		PS.Utils.Logger.Log("Jumping out: " + gameObject.name);
		jumpState = JumpState.Out;

		//  Deactivate colliders
		collidersDeactivatedAtJump = GetComponentsInChildren<Collider>();
		// Only colliders on active objects are collected, and exactly these are re-enabled when
		// the jump ends.
		foreach (Collider col in collidersDeactivatedAtJump) {
			col.enabled = false;
		}
		
		jumpRenderers = GetComponentsInChildren<MeshRenderer>();
		jumpMaterials = new Material[jumpRenderers.Length];
		Material jumpMat = Resources.Load("FX/Hyperjump/HyperjumpMaterial") as Material;
		
		int i = 0;
		// Materials are stored by index in renderer order and restored in that same order at the
		// end.
		foreach (MeshRenderer mr in jumpRenderers) {
			jumpMaterials[i] = mr.sharedMaterial;
			i++;
		}
		jumpCounter = 0;
		jumpPosition = CachedTransform.position;
		jumpFlash = Instantiate(Resources.Load("FX/Hyperjump/HyperjumpFlash")) as GameObject;
		// Twice the diameter times 2.2: 8.8 for the default radius of 2.
		flashScale = InnerBoundingRadius * 2 * 2.2f;
		jumpFlash.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		jumpFlash.transform.position = jumpPosition;
	}

	/// <summary>
	/// Reapplies the smoke state from current armor whenever the ship is enabled. Below the
	/// threshold it switches on all particle objects, inactive ones included; otherwise it switches
	/// off the active ones.
	/// </summary>
	protected override void OnEnable()
	{
        base.OnEnable();
        float smokeBefore = maxArmor * smokeThreshold;
        if (armor < smokeBefore)
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem part in particles) {
				part.gameObject.active = true;
			}
        }
        else
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem part in particles) {
				part.gameObject.active = false;
			}
        }
	}

	/// <summary>
	/// Arrival counterpart of HyperjumpOut: it activates the ship first, which also runs OnEnable,
	/// then sets up the same collider, material and flash state with the current position as the
	/// arrival point.
	/// </summary>
	public virtual void HyperjumpIn() {
		SoundManager.Instance.PlaySound(base.transform, SoundManager.Instance.SFX_Hyperspace_Other_In, true);
		PS.Utils.Logger.Log("Jumping in: " + gameObject.name);
		gameObject.SetActive(true);

        float smokeBefore = maxArmor * smokeThreshold;
        if (armor < smokeBefore)
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem part in particles) {
				part.gameObject.active = true;
			}
        }
        else
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem part in particles) {
				part.gameObject.active = false;
			}
        }
        
		jumpState = JumpState.In;

		//  Deactivate colliders
		collidersDeactivatedAtJump = GetComponentsInChildren<Collider>();
		foreach (Collider col in collidersDeactivatedAtJump) {
			col.enabled = false;
		}
		
		jumpRenderers = GetComponentsInChildren<MeshRenderer>();
		jumpMaterials = new Material[jumpRenderers.Length];
		Material jumpMat = Resources.Load("FX/Hyperjump/HyperjumpMaterial") as Material;
		
		int i = 0;
		foreach (MeshRenderer mr in jumpRenderers) {
			jumpMaterials[i] = mr.sharedMaterial;
			i++;
		}
		jumpCounter = 0;
		jumpPosition = transform.position;
		jumpFlash = Instantiate(Resources.Load("FX/Hyperjump/HyperjumpFlash")) as GameObject;
		flashScale = InnerBoundingRadius * 2 * 2.2f;
		jumpFlash.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		jumpFlash.transform.position = jumpPosition;
	}

	/// <summary>
	/// Both directions advance jumpCounter from 0 to 1 over 0.3 s. Once it passes 1, they restore
	/// unit scale, the recorded position, colliders and materials, and set jumpState back to None.
	/// </summary>
	protected virtual void UpdateHyperjump() {
		if (jumpState == JumpState.Out) {
			jumpCounter += (GlobalTime.smoothDeltaTime / 0.3f);
			if (jumpCounter > 1) {
				jumpCounter = 1;
				
				transform.localScale = Vector3.one;
				transform.position = jumpPosition;
				jumpState = JumpState.None;
				
				//  Reactivate colliders 
				foreach (Collider col in collidersDeactivatedAtJump) {
					col.enabled = true;
				}
				
				int i = 0;
				foreach (MeshRenderer mr in jumpRenderers) {
					mr.sharedMaterial = jumpMaterials[i];
					i++;
				}

				// Jumping out ends with the ship deactivated, which also stops its Update.
				gameObject.SetActive(false);
				Destroy(jumpFlash);
			}
			else {
				// jp is counter to the fourth times 5, slow at first and fast at the end: 0.3125
				// halfway, 5 at the end. The ship slides forward 1.1 radii times jp, 11 units at
				// the end for radius 2, stretching along Z to jp+1 and thinning in X and Y.
				float jp = Mathf.Pow(jumpCounter, 4) * 5;
				
				Vector3 dest;
				dest = jumpPosition;
				dest += transform.forward * (InnerBoundingRadius * 1.1f) * jp;
				transform.position = dest;
				
				Vector3 flashPos;
				// The flash starts one 1.1-radius step behind the start point and moves forward
				// twice as fast as the ship.
				flashPos = jumpPosition - (transform.forward * (InnerBoundingRadius * 1.1f));
				flashPos += transform.forward * (InnerBoundingRadius * 1.1f) * jp * 2;
				jumpFlash.transform.position = flashPos;
				
				float flashScaleHere;
				// sin(pi times counter) to the 0.4 power peaks halfway, so the flash grows from 1%
				// of flashScale to full size and shrinks back.
				flashScaleHere = (flashScale * (Mathf.Pow(Mathf.Sin(jumpCounter * Mathf.PI), 0.4f) * 0.99f + 0.01f));
				jumpFlash.transform.localScale = new Vector3(flashScaleHere, flashScaleHere, flashScaleHere);
				
				// counter to the 25th power stays near 0 until the very end, so the ship keeps
				// nearly full width, then collapses to 1% just before finishing.
				float scaleHere = (1 - Mathf.Pow(jumpCounter, 25)) * 0.99f + 0.01f;
				transform.localScale = new Vector3(scaleHere / (jp * 0.1f + 1), scaleHere / (jp * 0.1f + 1), jp + 1);
			}
		}
		
		if (jumpState == JumpState.In) {
			jumpCounter += (GlobalTime.smoothDeltaTime / 0.3f);
			if (jumpCounter > 1) {
				jumpCounter = 1;
				
				transform.localScale = Vector3.one;
				transform.position = jumpPosition;
				jumpState = JumpState.None;
				
				//  Reactivate colliders 
				foreach (Collider col in collidersDeactivatedAtJump) {
					col.enabled = true;
				}
				
				int i = 0;
				foreach (MeshRenderer mr in jumpRenderers) {
					mr.sharedMaterial = jumpMaterials[i];
					i++;
				}

				Destroy(jumpFlash);

			}
			else {	
				
				// Arrival runs the same curves backwards: rjp falls from 5 to 0, so for radius 2
				// the ship begins about 11 units behind the arrival point, stretched, and settles
				// onto it.
				float recj = 1 - jumpCounter;
				float rjp = Mathf.Pow(recj, 4) * 5;
				
				Vector3 dest;
				dest = jumpPosition;
				dest -= transform.forward * (InnerBoundingRadius * 1.1f) * rjp;
				transform.position = dest;
				
				Vector3 flashPos;
				flashPos = jumpPosition + (transform.forward * (InnerBoundingRadius * 1.1f));
				flashPos -= transform.forward * (InnerBoundingRadius * 1.1f) *
					(1 - rjp) * 2;
				jumpFlash.transform.position = flashPos;
				
				float flashScaleHere;
				flashScaleHere = (flashScale * (Mathf.Pow(Mathf.Sin(jumpCounter * Mathf.PI), 0.4f) * 0.99f + 0.01f));
				jumpFlash.transform.localScale = new Vector3(flashScaleHere, flashScaleHere, flashScaleHere);
				
				// recj to the 25th power is near 1 at the start, so the ship begins at 1% width
				// and is back above 90% width a tenth of the way in.
				float scaleHere = (1 - Mathf.Pow(recj, 25)) * 0.99f + 0.01f;
				transform.localScale = new Vector3(scaleHere / (rjp * 0.1f + 1), scaleHere / (rjp * 0.1f + 1), rjp + 1);

			}
		}
	}
}
