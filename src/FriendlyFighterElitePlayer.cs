/*
 * Configures the player-flown medium fighter like the AI one, but with a top speed of 23, rocket
 * count set by difficulty, and a tube launch. Fire fires one weapon mount at a time and moves to
 * the next after each shot. Each shot starts a cooldown, which Update counts down every frame
 * after the base update. The two fields hold that rotation state between calls.
 */
using UnityEngine;

public class FriendlyFighterElitePlayer : BaseFighter
{
    /// <summary>
    /// Index of the mount that fires next; it wraps to 0 after the last mount.
    /// </summary>
    int      currentMount;
    /// <summary>
    /// Time left before Fire may shoot again; Update clamps it at 0.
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
        speedMax = 23.0f;

        afterburnerSpeedMax = 150.0f;
        afterburnerBurstDuration = 0.5f;


        afterburnerRecoveryInterval = 0.01f;

        barrelRollDuration = 0.6f;
        barrelRollVelocity = 60.0f;

        rocketMountPoint = new Vector3( 0.0f, -2.0f, 1.55f );

        // Normal gives 45 armor and 5 rockets, Hard 40 and 3, and any other difficulty 25 and 3.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 45.0f;
            this.NumRockets = 5;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 40.0f;
            this.NumRockets = 3;
        }
        else
        {
            this.maxArmor = 25.0f;
            this.NumRockets = 3;
        }
        this.armor = this.maxArmor;
        
        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenElite" ) as GameObject;

        this.CurrentFiringMode = FiringMode.FIRING_MODE_TOGETHER;

        shieldRechargeRate = 0.6f;

        stretchAtBarrelRoll = 1.7f;
        stretchAtAfterburner = 1.7f;

        this.bankMax = 30.0f;
    }
    
     protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        // Section 0 is raised after all sections are set: Normal 50 and 70, Hard 40 and 55,
        // Extreme 35 and 45.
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
        // Primes the base afterburner counter with 2.0; the method returns 1.5 to the launching
        // code.
        base.afterburnerBurstCounter = 2.0f;
        
        if( MainGame.Instance.Player == this )
        {
            SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_Turbo, false );   
        }
        
        return 1.5f;
    }

    public override float		Mass
    {
        get
        {
            return 15.0f;
        }
    }
    
    /// <summary>
    /// Needs at least one mount, because the current mount is read before anything else.
    /// </summary>
    public override bool Fire()
    {
        // shoot out of each gun into the mount, and then move on.
        WeaponMount mount = weaponMounts[currentMount];

        if (mountCounter > 0.0f) // must reload a bit
        {
            return false;
        }


        // The index only advances on a successful shot, so a mount that refuses is tried again
        // next time.
        if (mount.Fire())
        {
            currentMount = (currentMount + 1) % weaponMounts.Count;
            // The cooldown is a third of FireFrequency: a frequency of 0.3 lets the next mount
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

        // Counts the cooldown down by smoothed frame time and stops at zero.
        mountCounter -= GlobalTime.smoothDeltaTime;
        mountCounter = Mathf.Max(mountCounter, 0);
    }
}
