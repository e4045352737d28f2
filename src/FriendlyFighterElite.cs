/*
 * Configures an AI medium fighter with two rockets, firing mode set to together, difficulty-scaled
 * armor, and two shield sections of which the first is stronger. Fire cycles through the weapon
 * mounts one at a time. A successful shot advances to the next mount and starts a short cooldown,
 * which Update counts down every frame after the base update. The two fields hold that shared
 * rotation state.
 */
using UnityEngine;

public class FriendlyFighterElite : BaseFighter
{
    /// <summary>
    /// Index of the mount that fires next; it wraps back to 0 after the last mount.
    /// </summary>
    int      currentMount;
    /// <summary>
    /// Time left before Fire may shoot again; Update keeps it from going below 0.
    /// </summary>
    float    mountCounter;

    protected override void Awake ()
    {
        base.Awake();

        if(objectName == "DEFAULT")
		{
			objectName = "JUNEBUG";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "MEDIUM FIGHTER";
		}
		
        turnAcceleration = 950.0f;
        turnMaxSpeed = 140.0f;
        headingToVelocity = 2.2f;
        
        speedAcceleration = 15.0f;
        speedMax = 26.0f;

        afterburnerSpeedMax = 150.0f;
        afterburnerBurstDuration = 0.5f;


        afterburnerRecoveryInterval = 0.01f;

        barrelRollDuration = 0.6f;
        barrelRollVelocity = 60.0f;

        rocketMountPoint = new Vector3( 0.0f, -2.0f, 1.55f );

        this.NumRockets = 2;

        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenLight" ) as GameObject;

        this.CurrentFiringMode = FiringMode.FIRING_MODE_TOGETHER;

        // Normal gives 45, Hard 40, and any other difficulty 25.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 45.0f;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 40.0f;
        }
        else
        {
            this.maxArmor = 25.0f;
        }
        armor = this.maxArmor;

        shieldRechargeRate = 0.6f;

        stretchAtBarrelRoll = 1.7f;
        stretchAtAfterburner = 1.7f;

        this.bankMax = 30.0f;
    }
    
    protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        // Every section gets the base strength, then section 0 is raised: Normal 50 and 70, Hard
        // 40 and 55, Extreme 35 and 45.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 50.0f );
                shields.SetShieldAndMaxStrength( 0, 70.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 40.0f );
                shields.SetShieldAndMaxStrength( 0, 55.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 35.0f );
                shields.SetShieldAndMaxStrength( 0, 45.0f );
                break;
        }
    }
    
    public override float		LaunchFromTube()
    {
        base.afterburnerBurstCounter = 3.0f;
        
        if( MainGame.Instance.Player == this )
        {
            SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_Turbo, false );   
        }
        
        return 2.0f;
    }

    public override float		Mass
    {
        get
        {
            return 15.0f;
        }
    }
    
    /// <summary>
    /// Fires at most one mount per call. It needs at least one mount, because the current mount is
    /// read before the cooldown check.
    /// </summary>
    public override bool Fire()
    {
        // shoot out of each gun into the mount, and then move on.
        WeaponMount mount = weaponMounts[currentMount];

        if (mountCounter > 0.0f) // must reload a bit
        {
            return false;
        }


        // The index only advances when this mount's own Fire succeeds, so a mount that refuses is
        // tried again on the next call.
        if (mount.Fire())
        {
            currentMount = (currentMount + 1) % weaponMounts.Count;
            // The cooldown is a third of the weapon's FireFrequency: with 0.3, the next mount may
            // fire after 0.1.
            mountCounter = mount.weapon.FireFrequency / 3.0f;
            return true;
        }
        else
        {
            return false;
        }

    }

    protected override void Update()
    {
        base.Update();

        // Counts the cooldown down by the frame's smoothed time and stops at zero.
        mountCounter -= GlobalTime.smoothDeltaTime;
        mountCounter = Mathf.Max(mountCounter, 0);
    }
}
