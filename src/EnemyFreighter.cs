/*
 * A stationary enemy freighter that counts as a capital ship. It has difficulty-scaled armor and
 * four shields, near-zero movement limits, a shield recharge rate of zero and its own explosion
 * effect.
 */
using UnityEngine;

public class EnemyFreighter : BaseShip, ITriggerReceiver
{

    public override bool IsCapitalShip()
    {
        return true;
    }

    public override float Mass { get { return 1000000f; } }

    protected override void Awake()
    {

        base.Awake();

        // Armor is 100 on Normal and 120 on any other difficulty, then filled to that maximum.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 100.0f;
        }
        else
        {
            maxArmor = 120.00f;
        }

        this.armor = this.maxArmor;

        // Turn off movement
        turnAcceleration = 5;
        turnMaxSpeed = 10;
        speedAcceleration = 2;
        speedMax = .01f;

        // Disable banking
        bankMax = 0f;
        pitchMax = 0f;

        if (objectName == "DEFAULT") { objectName = "SAUROPOD"; }
        if (objectType == "DEFAULT") { objectType = "FREIGHTER"; }
        shieldRechargeRate = 0;
    }

    protected override void CreateShields()
    {
        
        shields = new Shields(4, transform);

        // All four shields get the first value and index 0 gets the lower second one: 150/75 on
        // Normal, 150/80 on Hard and 170/85 otherwise.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            shields.SetAllShieldsAndMaxStrengths(150.00f);
            shields.SetShieldAndMaxStrength(0, 75.00f);
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            shields.SetAllShieldsAndMaxStrengths(150.00f);
            shields.SetShieldAndMaxStrength(0, 80.00f);
        }
        else
        {
            shields.SetAllShieldsAndMaxStrengths(170.00f);
            shields.SetShieldAndMaxStrength(0, 85.00f);
        }

    }

    public override float InnerBoundingRadius { get { return 45f; } }

    /// <summary>
    /// Marks the freighter for deletion and spawns the freighter explosion with its position, scale
    /// and rotation copied, so the effect matches the hull, before raising the destroyed
    /// notification.
    /// </summary>
    public override void ExplodeShip()
    {
        this.ActiveObj.markedForDeletion = true;

        GameObject explosion = Instantiate(Resources.Load("FX/CapShipExplosion/EnemyFreighterExplosion")) as GameObject;
        explosion.transform.position = this.transform.position;
        explosion.transform.localScale = this.transform.localScale;
        explosion.transform.rotation = this.transform.rotation;

        OnObjectDestroyed();
    }

}
