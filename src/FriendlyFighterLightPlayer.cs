/*
 * Configures the player's light fighter. Shield recharge, difficulty-scaled maximum armor and
 * rocket count are set before base setup; handling, rockets and the light shield-screen model are
 * set after it. CreateShields gives two sections with a stronger first one, and Mass is fixed at
 * 10.
 */
using UnityEngine;

public class FriendlyFighterLightPlayer : BaseFighter
{
    protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        // Section 0 is raised after all sections are set: Normal 30 and 40, Hard 23 and 33,
        // Extreme 17 and 25.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 30.0f );
                shields.SetShieldAndMaxStrength( 0, 40.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 23.0f );
                shields.SetShieldAndMaxStrength( 0, 33.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 17.0f );
                shields.SetShieldAndMaxStrength( 0, 25.0f );
                break;
        }
    }
    
    protected override void Awake ()
	{
        shieldRechargeRate = 0.6f;

        // Normal gives 30 armor and 3 rockets, Hard 30 and 2, and other difficulties 25 and 2.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 30.0f;
            this.NumRockets = 3;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 30.0f;
            this.NumRockets = 2;
        }
        else
        {
            this.maxArmor = 25.0f;
            this.NumRockets = 2;
        }
		// Comes after the values above, so base setup runs with them in place; everything below
		// replaces what it assigns.
		base.Awake();
		
		if(objectName == "DEFAULT")
		{
			objectName = "SPARROW";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "LIGHT FIGHTER";
		}
		
        turnAcceleration = 1100.0f;
        turnMaxSpeed = 140.0f;
        headingToVelocity = 3.0f;

        afterburnerBurstDuration = 0.75f;

        this.rocketMountPoint = new Vector3(0, -1.279059f, 2.792297f);

        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenLight" ) as GameObject;
    }

    public override float		Mass
    {
        get
        {
            return 10.0f;
        }
    }
}
