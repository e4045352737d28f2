/*
 * Configures an AI light fighter. Handling, shield recharge and difficulty-based maximum armor are
 * set before base setup runs, and top speed after it. CreateShields gives two sections with a
 * stronger first one, and Mass is fixed at 10.
 */
using UnityEngine;

public class FriendlyFighterLight : BaseFighter
{
	protected override void Awake ()
	{
		if(objectName == "DEFAULT")
		{
			objectName = "SPARROW";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "LIGHT FIGHTER";
		}

        this.rocketMountPoint = new Vector3(0, -1.279059f, 2.792297f);

        turnAcceleration = 1100.0f;
        turnMaxSpeed = 140.0f;
        headingToVelocity = 3.0f;

        afterburnerBurstDuration = 0.75f;

        shieldRechargeRate = 0.2f;

        // Normal and Hard both give 30, and any other difficulty 25.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            this.maxArmor = 30.0f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            this.maxArmor = 30.0f;
        }
        else
        {
            this.maxArmor = 25.0f;
        }
        // Runs after the values above, so base setup works with them in place; speedMax follows
        // and replaces any top speed base setup assigns.
        base.Awake();


        speedMax = 25.0f;

    }

    protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        // Section 0 is set after the others: Normal 30 with 40 on section 0, Hard 23 and 33,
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
    
    public override float		Mass
    {
        get
        {
            return 10.0f;
        }
    }
}
