/*
 * Configures the player-flown heavy fighter after base setup. It turns faster than the AI version
 * but has a top speed of 16, carries more rockets on each difficulty, uses the medium
 * shield-screen model, and sets firing mode to together. CreateShields gives four sections with a
 * stronger first one. LaunchFromTube primes an afterburner burst, plays the turbo sound for the
 * player's own ship and returns 2.0.
 */
using UnityEngine;

public class FriendlyFighterMediumPlayer : BaseFighter
{
    protected override void Awake ()
    {
        base.Awake();
		
		if(objectName == "DEFAULT")
		{
			objectName = "LEGHORN";
		}
		
		if(objectType == "DEFAULT")
		{
			objectType = "HEAVY FIGHTER";
		}
		
        turnAcceleration = 600.0f;
        turnMaxSpeed = 90.0f;
        headingToVelocity = 4.0f;
        
        speedAcceleration = 8.0f;
        speedMax = 16.0f;

        afterburnerSpeedMax = 100.0f;
        afterburnerBurstDuration = 0.5f;

        barrelRollDuration = 0.7f;
        barrelRollVelocity = 16.0f;

        rocketMountPoint = new Vector3( 0.0f, -1.13332f, 1.956665f );

        // Normal gives 50 armor and 4 rockets, Hard 45 and 3, and other difficulties 30 and 2.
        if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal )
        {
            this.maxArmor = 50.0f;
            this.NumRockets = 4;
        }
        else if( GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard )
        {
            this.maxArmor = 45.0f;
            this.NumRockets = 3;
        }
        else
        {
            this.maxArmor = 30.0f;
            this.NumRockets = 2;
        }


        this.SetRocketType( Resources.Load( "Weapons/Rockets/BasicRocket" ) as GameObject );

        this.playerShieldScreenModel = Resources.Load( "Ships/ShieldScreenModels/ShieldScreenMedium" ) as GameObject;

        this.CurrentFiringMode = FiringMode.FIRING_MODE_TOGETHER;

        // Armor is filled after rocket and firing setup, and it ends equal to the chosen maximum.
        this.armor = this.maxArmor;

        shieldRechargeRate = 0.6f;
    }

    protected override void CreateShields ()
    {
        shields = new Shields( 4, this.transform );
        
        // All sections take the base strength, then section 0 is raised: Normal 30 and 40, Hard 25
        // and 35, Extreme 20 and 30.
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
    
    public override float		LaunchFromTube()
    {
        // Primes the base afterburner counter with 3.0; the method returns 2.0 to the launching
        // code.
        base.afterburnerBurstCounter = 3.0f;
        
        // The turbo sound plays only when this ship is the game's player.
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
            return 20.0f;
        }
    }
}
