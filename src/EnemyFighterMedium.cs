/*
 * Medium enemy fighter that sets its handling and barrel-roll values in Awake and scales armor and
 * shields with difficulty.
 */
using UnityEngine;

public class EnemyFighterMedium : BaseFighter
{
    
    protected override void Awake()
    {
        
        base.Awake();

        this.maxArmor = 10f;
        // Armor is 10 on Normal and Extreme and 12 on Hard, the only case that adds the extra 2.
        // The armor field is then filled to that maximum.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            this.maxArmor += 2f;
        }

        this.armor = this.maxArmor;

        if (objectName == "DEFAULT") { objectName = "TACKYCEPHALOS"; }
        if (objectType == "DEFAULT") { objectType = "MEDIUM FIGHTER"; }

        this.turnAcceleration = 500.00f;
        this.turnMaxSpeed = 90.00f;
        this.headingToVelocity = 4;
        this.speedAcceleration = 20;
        this.speedMax = 25.00f;
        this.afterburnerBurstDuration = 0.65f;
        
        this.barrelRollDuration = 0.6f;
        this.barrelRollVelocity = 45.0f;
    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        // Four shields at 20, 23 or 25 for Normal, Hard or Extreme; any other difficulty sets no
        // strength here.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(20.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(23.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(25.0f);
                break;
        }
        
    }

    public override float Mass { get { return 30f; } }
}
