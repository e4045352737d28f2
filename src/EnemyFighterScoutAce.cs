/*
 * Ace version of the scout with higher speed, turn rates and barrel-roll settings, and armor and
 * two shields that grow with difficulty.
 */
using UnityEngine;

public class EnemyFighterScoutAce : BaseFighter
{
    
    protected override void Awake()
    {
        
        base.Awake();

        if (objectName == "DEFAULT") { objectName = "BARON ODIOUS"; }
        if (objectType == "DEFAULT") { objectType = "LIGHT FIGHTER MK2"; }

        this.turnAcceleration = 1200;
        this.turnMaxSpeed = 130.00f;
        this.speedAcceleration = 70;
        this.speedMax = 75.00f;

        // Armor is 70, 75 or 80 for Normal, Hard or any other difficulty, then filled to that
        // maximum.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 70.00f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            maxArmor = 75.00f;
        }
        else
        {
            maxArmor = 80.0f;
        }

        this.armor = this.maxArmor;

        this.headingToVelocity = 2.7f;

        this.afterburnerSpeedMax = 200;

        this.bankMax = 20;
        this.pitchMax = 0;

        this.barrelRollDuration = 0.6f;
        this.barrelRollVelocity = 45.0f;
    }

    protected override void CreateShields()
    {
        shields = new Shields(2, transform);

        // Indices 0 and 1 get 50 and 70 on Normal, 55 and 75 on Hard, and 60 and 85 on Extreme;
        // index 1 is set after the blanket value, so it overrides it.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(50.0f);
                shields.SetShieldAndMaxStrength(1, 70.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(55.0f);
                shields.SetShieldAndMaxStrength(1, 75.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(60.0f);
                shields.SetShieldAndMaxStrength(1, 85.0f);
                break;

        }
    }

    public override float Mass { get { return 20f; } }
}
