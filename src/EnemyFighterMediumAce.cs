/*
 * Faster variant of the medium fighter, with higher turn, speed and afterburner limits, and armor
 * and shields chosen by difficulty.
 */
using UnityEngine;

public class EnemyFighterMediumAce : BaseFighter
{
    
    protected override void Awake()
    {

        // maxArmor is chosen before base.Awake runs, so base.Awake sees these values: 90 on Normal
        // and Hard, 70 on any other difficulty. This override does not copy the value into armor
        // afterwards.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            this.maxArmor = 90.0f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            this.maxArmor = 90.0f;
        }
        else
        {
            this.maxArmor = 70.0f;
        }

        base.Awake();
        

        if (objectName == "DEFAULT") { objectName = "TACKYCEPHALOS"; }
        if (objectType == "DEFAULT") { objectType = "MEDIUM FIGHTER MK2"; }

        this.turnAcceleration = 1000.00f;
        this.turnMaxSpeed = 115.00f;
        this.headingToVelocity = 6.0f;
        this.speedAcceleration = 40;
        this.speedMax = 55.00f;
        this.afterburnerBurstDuration = 0.65f;

        this.afterburnerSpeedMax = 180;

        this.barrelRollDuration = 0.6f;
        this.barrelRollVelocity = 45.0f;
    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        // Four shields at 70 on Normal, 80 on Hard and 60 on Extreme.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(70.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(80.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(60.0f);
                break;
        }

    }

    public override float Mass { get { return 35f; } }
}
