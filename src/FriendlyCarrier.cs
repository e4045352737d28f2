/*
 * Sets up a friendly carrier. Phase shield capacity is chosen from difficulty before base setup
 * runs, and armor, a near-zero top speed and slow turning are applied after it. CreateShields adds
 * two difficulty-scaled shield sections. ExplodeShip marks the ship for deletion, spawns a carrier
 * explosion matching the model's pose and scale, and then sends the destroyed notification.
 */
using UnityEngine;

public class FriendlyCarrier : CapitalShip, ITriggerReceiver
{
	public GameObject		playerSpawnPoint;
	public GameObject		landingPoint;
	
	public override float		Mass
	{
		get
		{
			return 1000000;
		}
	}
	
	protected override void Awake ()
	{
        // The value is in place before base.Awake runs: Normal 310, Hard 260, any other difficulty
        // 210, raised to 360 after mission 17.
        if(GameStateManager.Instance.CurrentState.difficulty==GameDifficulty.Normal)
        {
            phaseShieldStrengthMax = 310;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            phaseShieldStrengthMax = 260;
        }
        else
        {
            phaseShieldStrengthMax = 210;
            if (GameStateManager.Instance.CurrentState.missionNumber > 17)
            {
                phaseShieldStrengthMax = 360;
            }
        }

		base.Awake();
		
		this.maxArmor = 350.0f;
		
        // Replaces the 350 set just above: Normal keeps 350, Hard gets 300, and any other
        // difficulty 200.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 350.0f;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 300.0f;
        }
        else
        {
            this.maxArmor = 200.0f;
        }
		
		armor = this.maxArmor;
		turnAcceleration = 5.0f;
		turnMaxSpeed = 1.0f;	
		speedMax = 0.01f;

		if( objectName == "DEFAULT" )
		{
			objectName = "DISCORDIA";
		}
		
		if( objectType == "DEFAULT" )
		{
			objectType = "CARRIER";
		}
	}

    protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 200.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 170.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 130.0f );
                break;
        }
    }
	
	public override float	InnerBoundingRadius
	{	
		get
		{
			return 100.0f;
		}			
	}
	
    public override void ExplodeShip()
    { 
        ActiveObj.markedForDeletion = true;
        // The explosion copies the ship model's transform rather than the root's, so it matches
        // the model's position, scale and rotation.
        Transform tf = shipModel.transform;
        GameObject explosion = Instantiate( Resources.Load( "FX/CapShipExplosion/FriendlyCarrierExplosion" ) ) as GameObject;
        explosion.transform.position = tf.position;
        explosion.transform.localScale = tf.localScale;
        explosion.transform.rotation = tf.rotation;
        
		OnObjectDestroyed();		
	}
}
