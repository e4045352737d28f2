/*
 * Configures an AI heavy fighter after base setup. Handling, afterburner, barrel roll, rocket
 * mount and firing mode are fixed values, while armor and rocket count fall as difficulty rises.
 * CreateShields builds four sections, all at a base strength with section 0 raised, and Mass is
 * fixed at 20.
 */
using UnityEngine;

public class FriendlyFighterMedium : BaseFighter
{
    protected override void Awake ()
    {
        // Base setup runs first, so these stats replace its values; name and type change only
        // while still "DEFAULT".
        base.Awake();
		
		if(objectName == "DEFAULT")
		{
			objectName = "LEGHORN";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "HEAVY FIGHTER";
		}

        turnAcceleration = 500.0f;
        turnMaxSpeed = 85.0f;
        headingToVelocity = 4.0f;
        
        speedAcceleration = 8.0f;
        speedMax = 20.0f;

        afterburnerSpeedMax = 100.0f;
        afterburnerBurstDuration = 0.5f;

        // Normal gives 50 armor and 2 rockets, Hard 45 and 1, and other difficulties 30 and none.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 50.0f;
            this.NumRockets = 2;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 45.0f;
            this.NumRockets = 1;
        }
        else
        {
            this.maxArmor = 30.0f;
            this.NumRockets = 0;
        }
        this.armor = this.maxArmor;

        barrelRollDuration = 0.7f;
        barrelRollVelocity = 16.0f;

        rocketMountPoint = new Vector3( 0.0f, -1.13332f, 1.956665f );

        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenMedium" ) as GameObject;

        this.CurrentFiringMode = FiringMode.FIRING_MODE_TOGETHER;
    }

    protected override void CreateShields ()
    {
        shields = new Shields( 4, this.transform );
        
        // Normal gives 30 with 40 on section 0, Hard 25 and 35, Extreme 20 and 30; unlisted
        // difficulties keep the constructor's strengths.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 30.0f );
                shields.SetShieldAndMaxStrength( 0, 40.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 25.0f );
                shields.SetShieldAndMaxStrength( 0, 35.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 20.0f );
                shields.SetShieldAndMaxStrength( 0, 30.0f );
                break;
        }
    }

    public override float		Mass
    {
        get
        {
            return 20.0f;
        }
    }
}
