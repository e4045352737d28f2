/*
 * Configures the player-flown bomber like the AI one, but with a top speed of 13, a shield-screen
 * model for the player's display and a tube launch. LaunchFromTube primes an afterburner burst,
 * plays the turbo sound only when this ship is the game's player, and returns 4.5 to the caller.
 */
using UnityEngine;

public class FriendlyBomberPlayer : BaseFighter
{
    public override bool IsCapitalShip()
    {
        return false;
    }
    
    protected override void Awake ()
    {
        // Base setup runs first, so these assignments replace its values; name and type change
        // only while they are still "DEFAULT".
        base.Awake();
		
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
        speedMax = 13.0f;

        afterburnerSpeedMax = 55.0f;
        afterburnerBurstDuration = 1.6f;

        // Normal gives 80, Hard 65, and every other difficulty 60; armor is then filled to that
        // maximum.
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
        this.NumRockets = 5;
        this.armor = this.maxArmor;

        this.pitchMax = 2.0f;

        this.SetRocketType( Resources.Load( "Weapons/Rockets/Torpedo" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenBomber" ) as GameObject;
        
        barrelRollDuration = 0.9f;
        barrelRollVelocity = 22.0f;
        headingToVelocity = 1.1f;
    }

    protected override void CreateShields ()
    {
        shields = new Shields( 4, this.transform );
        
        // Each of the four sections gets Normal 60, Hard 50, Extreme 60; any other difficulty
        // keeps the constructor's strengths.
        switch( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths( 60.0f );
                break;
            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths( 50.0f );
                break;
            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths( 60.0f );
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
    
    public override float LaunchFromTube()
    {
        // Loads 4.2 into the base afterburner counter, rather than the 1.6
        // afterburnerBurstDuration set in Awake.
        base.afterburnerBurstCounter = 4.2f;
        
        // The turbo sound plays only for the player's own ship, so launches of other ships make no
        // sound here.
        if( MainGame.Instance.Player == this )
        {
            SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_Turbo, false );   
        }
        
        return 4.5f;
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
