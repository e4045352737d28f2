/*
 * Swarm fighter spawned by the swarm leader, with very high turn limits, short afterburner bursts,
 * difficulty-based armor and no shields.
 */
using UnityEngine;

public class EnemyFighterSwarmAgent : BaseFighter
{
    
    protected override void Awake()
    {

        base.Awake();
        
        if (objectName == "DEFAULT") { objectName = "TERRORDACTYL"; }
        if (objectType == "DEFAULT") { objectType = "LIGHT FIGHTER"; }
        
        this.turnAcceleration = 1800;
        this.turnMaxSpeed = 360.00f;
        this.speedAcceleration = 200;
        this.speedMax = 40.00f;
        this.headingToVelocity = 6;

        this.afterburnerSpeedMax = 160;
        this.afterburnerBurstDuration = .4f;

        // Armor is 20 on Normal, 23 on Hard and 22 on any other difficulty, then filled to that
        // maximum.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 20.00f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            maxArmor = 23.00f;
        }
        else
        {
            maxArmor = 22.00f;
        }

        this.armor = this.maxArmor;
    }

    public override float Mass { get { return 6f; } }

    /// <summary>
    /// Uses colour entry 1, not entry 2 as the heavier enemies here do.
    /// </summary>
    public override Color32 GetGUIColor()
    {
        return Constants.ENEMY_COLORS[1];
    }

    public override bool IsNotBarrelRolling()
    {
        return false;
    }

    protected override void CreateShields()
    {
        // Four shield slots exist, but every one is set to zero strength.
        shields = new Shields(4, transform);

        // no shields
        shields.SetAllShieldsAndMaxStrengths(0);

    }
}
