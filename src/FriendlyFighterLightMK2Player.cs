/*
 * Configures the player-flown MK2 fighter: four shield sections with a stronger first one,
 * difficulty-scaled armor and rocket count, an afterburner top speed of 170 with burst duration
 * 1.0, and the MK2 shield-screen model. Base setup runs first in Awake, so each stat here replaces
 * the one it set.
 */
using UnityEngine;

public class FriendlyFighterLightMK2Player : BaseFighter
{
    protected override void CreateShields ()
    {
        shields = new Shields( 4, this.transform );
        
        // Every section takes the base strength, then section 0 is raised: Normal 25 and 35, Hard
        // 20 and 30, Extreme 18 and 25.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 25.0f );
                shields.SetShieldAndMaxStrength( 0, 35.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 20.0f );
                shields.SetShieldAndMaxStrength( 0, 30.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 18.0f );
                shields.SetShieldAndMaxStrength( 0, 25.0f );
                break;
        }
    }
    
    protected override void Awake ()
	{
        base.Awake();

		if(objectName == "DEFAULT")
		{
			objectName = "SPARROW MK2";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "MEDIUM FIGHTER";
		}

        turnAcceleration = 850.0f;
        turnMaxSpeed = 125.0f;
        headingToVelocity = 4.5f;


        

        // Normal gives 40 armor and 3 rockets, Hard 40 and 2, and any other difficulty 25 and 2.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            this.maxArmor = 40.0f;
            this.NumRockets = 3;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            this.maxArmor = 40.0f;
            this.NumRockets = 2;
        }
        else
        {
            this.maxArmor = 25.0f;
            this.NumRockets = 2;
        }
        this.armor = this.maxArmor;

        shieldRechargeRate = 0.6f;

        speedAcceleration = 20.0f;
        speedMax = 25.0f;

        afterburnerSpeedMax = 170.0f;
        afterburnerBurstDuration = 1.0f;

        barrelRollDuration = 0.6f;
        barrelRollVelocity = 50.0f;

        rocketMountPoint = new Vector3(0.0f, -1.549282f, 2.882385f);

        // The rocket prefab is loaded by resource path; if the asset is absent, the as cast passes
        // null to SetRocketType.
        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenLightMK2" ) as GameObject;
    }

    public override float		Mass
    {
        get
        {
            return 15.0f;
        }
    }
}
