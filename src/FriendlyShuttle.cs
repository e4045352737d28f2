/*
 * Sets up a friendly shuttle after base setup. Difficulty picks both armor and top speed, turning
 * is slow, and the target speed is set to SpeedMax at the end of Awake. CreateShields gives two
 * sections whose strength follows difficulty, and Mass is fixed at one million.
 */
using UnityEngine;

public class FriendlyShuttle : BaseShip, ITriggerReceiver
{
	protected override void Awake ()
	{
        base.Awake();

        // Normal gives 100 armor at speed 10; Hard gives 80 and other difficulties 60, both at
        // speed 12.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 100.0f;
            speedMax = 10f;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 80.0f;
            speedMax = 12f;
        }
        else
        {
            this.maxArmor = 60.0f;
            speedMax = 12f;
        }
        armor = this.maxArmor;		

		turnAcceleration = 15.0f;
		turnMaxSpeed = 20.0f;
		speedAcceleration = 2.0f;

		if( objectName == "DEFAULT" )
		{
			objectName = string.Empty;
		}
		
		if( objectType == "DEFAULT" )
		{
			objectType = "SHUTTLE";
		}	
		
		SpeedTarget = SpeedMax;
	}

    public override float		Mass
    {
        get
        {
            return 1000000;
        }
    }

	protected override void Start ()
	{
		base.Start ();
		
	}
	
    protected override void CreateShields ()
    {
        shields = new Shields( 2, this.transform );
        
        // Each section gets Normal 120, Hard 100, Extreme 70; unlisted difficulties keep the
        // constructor's strengths.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 120.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 100.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 70.0f );
                break;
        }
    }
	
		public override float	InnerBoundingRadius
	{	
		get
		{
			return 11.0f;
		}			
	}
}
