/*
 * Configures an AI-flown bomber when it wakes. Base setup runs first, then flight, afterburner,
 * barrel-roll, armor and torpedo values are overwritten, with armor scaled by the current
 * difficulty. CreateShields builds four shield sections whose strength also follows difficulty,
 * and the remaining overrides return fixed mass, bounding radius, GUI colour and target sprite.
 */
using UnityEngine;

public class FriendlyBomber : BaseFighter
{
    public override bool IsCapitalShip()
    {
        return false;
    }
    
    protected override void Awake ()
    {
        // Base setup runs first, so every value assigned below replaces what it set.
        base.Awake();
		
		// Only placeholder values are replaced, so a name or type already given to this object is
		// kept.
		if(objectName == "DEFAULT")
		{
			objectName = "TUCAN";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "BOMBER";
		}
		
        turnAcceleration = 200.0f;
        turnMaxSpeed = 50.0f;
        
        speedAcceleration = 8.0f;
        speedMax = 22.0f;

        afterburnerSpeedMax = 55.0f;
        afterburnerBurstDuration = 1.6f;

        // Normal gives 80, Hard 65, and any other difficulty, Extreme included, 60.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 80.0f;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 65.0f;
        }
        else
        {
            this.maxArmor = 60.0f;
        }

        this.armor = this.maxArmor;

        this.pitchMax = 2.0f;

        this.NumRockets = 5;

        this.SetRocketType( Resources.Load( "Weapons/Rockets/Torpedo" ) as GameObject );
        
        barrelRollDuration = 0.9f;
        barrelRollVelocity = 22.0f;
        headingToVelocity = 1.1f;
    }

    protected override void CreateShields ()
    {
        shields = new Shields( 4, this.transform );
        
        // With no default case, a difficulty outside these three leaves the shields at the
        // strengths Shields was built with.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 60.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 50.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 45.0f );
                break;
        }
    }

    public override Color32 GetGUIColor()
    {
        return Constants.FRIENDLY_COLORS[2];
    }
    
    public override string GetGUITargetSprite()
    {
        return "PotentialTargetFriendCapital";
    }
    
    public override bool IsNotBarrelRolling()
    {
        return false;
    }
    
    public override float		Mass
    {
        get
        {
            return 40.0f;
        }
    }
	
	public override float	InnerBoundingRadius
	{
		get
		{
			return 4.5f;
		}
	}
}
