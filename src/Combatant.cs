/*
 * Base behaviour for any damageable scene object that fights: it owns the weapon mounts found in
 * its children, a single rocket launcher with lock-on and recharge timers, and GUI colour and
 * sprite choices by affinity and size. Awake pairs the mounts and sets cachedTransform, which
 * Start, CacheValues and InnerTransform then rely on. Each Update advances the rocket timers,
 * flattens Y if asked, and ends by snapshotting position, center and velocity for other objects to
 * read. Subclasses supply damage handling and may override mass, velocity, center position and
 * bounding radius.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Combatant : MonoBehaviour, ICollidable, IDamageable
{
    public bool invincible = false;

    public enum FiringMode
    {
        FIRING_MODE_TOGETHER,
        FIRING_MODE_PAIRED
    }

    public event ObjectDestroyed onObjectDestroyed;

    /// <summary>
    /// These three snapshots are written only by CacheValues at the end of Update, so they read
    /// Vector3.zero before the first Update.
    /// </summary>
    protected Vector3 cachedPos; //world origin
    protected Vector3 cachedCenterPos; //world center
    protected Vector3 cachedVelocity; //world velocity

    /// <summary>
    /// Looks up the Transform lazily on first read and reuses it afterwards.
    /// </summary>
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }
    protected Transform cachedTransform;


    public GameObject targetModelPrefab = null;
    public Affinity affinity = Affinity.FRIENDLY;
    public string objectName = "DEFAULT";
    public string objectType = "DEFAULT";
	public Combatant rootObject; //the owner of this debris/missile/etc if is created dynamically during GamePlay

    public virtual bool Targetable
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Raises onObjectDestroyed with this object, and does nothing when no handler is subscribed.
    /// </summary>
    public void OnObjectDestroyed()
    {
        if (onObjectDestroyed != null)
        {
            onObjectDestroyed(this);
        }
    }

    /// <summary>
    /// With this default of 100000, a non-capital object passes the Mass &gt; 5 test in the GUI
    /// methods and gets the middle tier unless a subclass overrides it.
    /// </summary>
    public virtual float Mass
    {
        get
        {
            return 100000;//return debug value
        }
    }

    /// <summary>
    /// Forwards to the virtual UncachedVelocity, which in the base class reads as zero and ignores
    /// writes.
    /// </summary>
    public Vector3 Velocity
    {
        get
        {
            return this.UncachedVelocity;
        }
        set
        {
            this.UncachedVelocity = value;
        }
    }
    protected virtual Vector3 UncachedVelocity
    {
        get { return Vector3.zero; }
        set { }
    }
    public virtual Vector3 LastPosition
    {
        get { return transform.position; }
    }
    public virtual Transform InnerTransform
    {
        get { return cachedTransform; }
    }

    private ActiveObject cachedActiveObj = null;
    /// <summary>
    /// If no ActiveObject component exists, the cache stays null and GetComponent runs again on
    /// every read.
    /// </summary>
    public virtual ActiveObject ActiveObj
    {
        get 
        {
            if (cachedActiveObj == null)
            {
                cachedActiveObj = GetComponent<ActiveObject>();
            }
            return cachedActiveObj; 
        }
    }

    public bool restrictGlobalYToZero = true; //so 3d object position can be limited to a set plane, hard-coded on-load

    public virtual float InnerBoundingRadius
    {
        get
        {
            return 4;
        }
    }

    public abstract void AddDamage(float amount, Vector3 fromDirection);

    public Vector3 CachedPosition
    {
        get
        {
            return cachedPos;
        }
    }
    public Vector3 CenterPosition
    {
        get
        {
            return cachedCenterPos;
        }
    }
    protected virtual Vector3 UncachedCenterPosition
    {
        get
        {
            return cachedTransform.position;
        }
    }

    protected List<WeaponMount> weaponMounts; //list of WeaponMounts
    public List<WeaponMount> WeaponMounts
    {
        get
        {
            return weaponMounts;
        }
    }

    private FiringMode currentFiringMode = FiringMode.FIRING_MODE_PAIRED;
    public FiringMode CurrentFiringMode
    {
        get { return currentFiringMode; }
        set { currentFiringMode = value; }
    }
    /// <summary>
    /// Uses |= rather than ||, so every mount is asked to fire even after one has already reported
    /// success.
    /// </summary>
    public virtual bool Fire()
    {
        bool retVal = false;

        foreach (WeaponMount mount in weaponMounts)
        {
            if (CurrentFiringMode == FiringMode.FIRING_MODE_TOGETHER)
            {
                retVal |= mount.Fire();
            }
            else //PAIRED
            {
                retVal |= mount.FirePaired();
            }
        }

        return retVal;
    }

    #region Missiles
    /// <summary>
    /// Missile Stuff
    /// </summary>
    protected GameObject rocketPrefab = null; //the type of rockets this fires
    protected BaseRocket rocketPrefabType = null;
    public BaseRocket RocketPrefabType
    {
        get
        {
            return rocketPrefabType;
        }
    }
    /// <summary>
    /// Lock speed is the reciprocal of the prefab's SecondsToLock: 2 seconds gives 0.5 per second,
    /// and a hostile object on Extreme difficulty gets 0.75, locking in about 1.33 seconds. It also
    /// creates the object pool that FireRocket spawns from.
    /// </summary>
    public void SetRocketType(GameObject rocketPrefab) //this should be called from initialization for objects which has rockets
    {
        this.rocketPrefab = rocketPrefab;
        this.rocketPrefabType = rocketPrefab.GetComponent<BaseRocket>();
        rocketTargetCounterSpeed = 1.0f / rocketPrefabType.SecondsToLock;
        if (affinity == Affinity.HOSTILE && GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Extreme)
        {
            rocketTargetCounterSpeed *= (3.0f / 2.0f);
        }

        ObjectPool.CreatePool<BaseRocket>(rocketPrefab.GetComponent<BaseRocket>());

    }

	protected int numRockets = 0;
    public int NumRockets
    {
        get
        {
            return numRockets;
        }
        set
        {
            numRockets = value;
        }
    }

	protected float rocketTargetCounterSpeed = 0;
	protected float rocketTargetCounter = 0;
    /// <summary>
    /// The internal counter can reach 1.5, but readers only ever see a value from 0 to 1.
    /// </summary>
    public float RocketTargetCounter
    {
        get
        {
            return Mathf.Clamp01(rocketTargetCounter);
        }
    }
	protected Combatant rocketTarget = null;
    public Combatant RocketTarget
    {
        get
        {
            return rocketTarget;
        }
        set
        {
            // Lock progress restarts only when the target actually changes, so assigning the same
            // target again keeps it.
            if (rocketTarget != value)
            {
                rocketTarget = value;
                rocketTargetCounter = 0;
            }
        }
    }

	protected float rocketRechargeDuration = 2.0f;
	protected float rocketRechargeCounter = 0;

    protected Vector3 rocketMountPoint = Vector3.zero;
    /// <summary>
    /// Returns null when recharging, out of rockets or with no rocket type set. Otherwise it uses
    /// up one rocket, starts the 2 second recharge and returns a pooled rocket placed at the mount
    /// point and owned by this object.
    /// </summary>
    public BaseRocket FireRocket()
    {
        if (!CanFireRocket() || rocketPrefab == null)
        {
            return null;
        }

        numRockets--;
        rocketRechargeCounter = rocketRechargeDuration;
        GameObject rocket = ObjectPool.Spawn<BaseRocket>(rocketPrefab.GetComponent<BaseRocket>()).gameObject;
        BaseRocket rocketType = rocket.GetComponent<BaseRocket>();
        rocketType.transform.parent = transform.parent;
        rocketType.transform.localEulerAngles = transform.localEulerAngles;
        rocketType.transform.localScale = Vector3.one;
        // rocketMountPoint is local to InnerTransform, so the launch point follows the inner
        // model's position and rotation.
        rocketType.transform.position = InnerTransform.TransformPoint(rocketMountPoint);
        PS.Utils.Logger.Log("rocket mount: " + rocketMountPoint, "default");
        rocketType.owner = this;
        return rocketType;
    }
    /// <summary>
    /// Exact comparison to zero works because Update clamps the recharge counter back to 0 once it
    /// goes negative.
    /// </summary>
    public bool CanFireRocket()
    {
        return rocketRechargeCounter == 0.0f && numRockets > 0;
    }
    #endregion

	/// <summary>
	/// The order matters: timers first, then the Y flattening, then CacheValues, so the snapshots
	/// hold this frame's final position.
	/// </summary>
	protected virtual void Update()
	{
        //fix for unity stupid culling problem when we move objects with 0 velocity AKA fighters, else don't touch for performance reasons
        if (!(this is BaseFighter))
        {
            transform.position += new Vector3(UnityEngine.Random.Range(-0.0001f, 0.0001f), 0,UnityEngine.Random.Range(-0.0001f, 0.0001f));
        }
        

        if (rocketRechargeCounter > 0.0f)
        {
        rocketRechargeCounter -= GlobalTime.smoothDeltaTime;
        if (rocketRechargeCounter < 0.0f)
        {
            rocketRechargeCounter = 0.0f;
        }
        }
            
		// Lock progress is reset while recharging, with no target, or with no rockets left.
		if (rocketRechargeCounter > 0.0f || rocketTarget == null || numRockets == 0)
        {
            rocketTargetCounter = 0;
        }
        else
        {
            Vector3 localTarget = transform.InverseTransformPoint(rocketTarget.CenterPosition);
            float angle = Vector3.Angle(Vector3.forward, localTarget); //angle Unity
            // The target must lie within 25 degrees of local forward and closer than 400 units,
            // since 40*40*100 is 400 squared.
            if (angle < 25.0f && localTarget.sqrMagnitude < 40.0f * 40.0f * 100.0f)
            {
                rocketTargetCounter += GlobalTime.smoothDeltaTime * rocketTargetCounterSpeed;
            }
            else
            {
                // Progress decays at a fixed 1.5 per second, whatever the lock speed.
                rocketTargetCounter -= GlobalTime.smoothDeltaTime * (3.0f / 2.0f);
            }
        }

		    // From the 1.5 cap, leaving the cone takes one third of a second before the public
		    // value drops below 1.
		    rocketTargetCounter = Mathf.Clamp(rocketTargetCounter, 0.0f, 1.5f);

        if (restrictGlobalYToZero)
		{
			var pos = transform.position;
			pos.y = 0.0f;
			transform.position = pos;
		}



        // Reads cachedTransform, so it depends on Awake having run.
        CacheValues();
	}
	protected void CacheValues()
	{
		cachedPos = cachedTransform.position;
		cachedCenterPos = UncachedCenterPosition;
		cachedVelocity = UncachedVelocity;
	}

    /// <summary>
    /// Collects every WeaponMount in the children and pairs neighbours in array order: 0 with 1, 2
    /// with 3. With an odd count, the last mount gets no partner here.
    /// </summary>
    protected virtual void Awake()
    {
        WeaponMount[] weaponMountsArray = transform.GetComponentsInChildren<WeaponMount>();

        //assign weapon groups:
        weaponMounts = new List<WeaponMount>(weaponMountsArray);
        for (int i = 0; i < weaponMountsArray.Length; i += 2)
        {
            if (i + 1 < weaponMountsArray.Length)
            {
                weaponMountsArray[i].pairedMount = weaponMountsArray[i + 1];
                weaponMountsArray[i + 1].pairedMount = weaponMountsArray[i];
            }
        }

        foreach (WeaponMount mount in weaponMountsArray)
        {
            mount.owner = this;
        }
        cachedTransform = transform;
    }

    /// <summary>
    /// Any affinity other than HOSTILE gets the friendly tint.
    /// </summary>
    protected virtual void Start()
    {
        foreach (WeaponMount mount in weaponMounts)
        {
            if (affinity == Affinity.HOSTILE)
            {
                mount.SetTint(mount.weapon.TintHostile);
            }
            else
            {
                mount.SetTint(mount.weapon.TintFriendly);
            }
        }
    }

    protected virtual void OnEnable()
    {
        MainGame.Instance.inGameGUI.RegisterObject(GetComponent<ActiveObject>());
    }

    protected virtual void OnDisable()
    {
        // Skips unregistering when MainGame no longer exists, such as during teardown. OnEnable
        // has no such check.
        if (!MainGame.Instantiated())
        {
            return;
        }
        MainGame.Instance.inGameGUI.UnregisterObject(GetComponent<ActiveObject>());
    }

    /// <summary>
    /// Three tiers are indexed the same way for both sides: 2 for a capital BaseShip, 1 when Mass
    /// exceeds 5, otherwise 0.
    /// </summary>
    public virtual Color32 GetGUIColor()
    {
        if (affinity == Affinity.HOSTILE)
        {
            if (this is BaseShip && (this as BaseShip).IsCapitalShip())
            {
                return Constants.ENEMY_COLORS[2];
            }
            else if (Mass > 5)
            {
                return Constants.ENEMY_COLORS[1];
            }
            return Constants.ENEMY_COLORS[0];
        }
        else
        {
            if (this is BaseShip && (this as BaseShip).IsCapitalShip())
            {
                return Constants.FRIENDLY_COLORS[2];
            }
            else if (Mass > 5)
            {
                return Constants.FRIENDLY_COLORS[1];
            }
            return Constants.FRIENDLY_COLORS[0];
        }
    }

    /// <summary>
    /// Picks the sprite name with the same capital, Mass &gt; 5 and small tiers as GetGUIColor.
    /// </summary>
    public virtual string GetGUITargetSprite()
    {
        if (affinity == Affinity.HOSTILE)
        {
            if (this is BaseShip && (this as BaseShip).IsCapitalShip())
            {
                return "PotentialTargetEnemyCapital";
            }
            else if (Mass > 5)
            {
                return "PotentialTargetEnemyMedium";
            }
            return "PotentialTargetEnemySmall";
        }
        else
        {
            if (this is BaseShip && (this as BaseShip).IsCapitalShip())
            {
                return "PotentialTargetFriendCapital";
            }
            else if (Mass > 5)
            {
                return "PotentialTargetFriendMedium";
            }
            return "PotentialTargetFriendSmall";
        }
    }
}
