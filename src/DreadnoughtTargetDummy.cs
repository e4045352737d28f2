/*
 * Sets up a capital ship whose armour depends on difficulty, with zero bank, pitch and shield
 * recharge, a top speed of 0.01, and a fixed mass of 1,000,000. Awake runs the base setup first,
 * then overwrites the stats it assigned.
 */
using System;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class DreadnoughtTargetDummy : CapitalShip, ITriggerReceiver
{
    protected override void Awake()
    {
        base.Awake();

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 250f;
        }
        else
        {
            maxArmor = 350f;
        }
        // Armour starts full, at 250 on Normal or 350 otherwise.
        armor = maxArmor;
        turnAcceleration = 5f;
        turnMaxSpeed = 10f;
        speedAcceleration = 2f;
        speedMax = 0.01f;
        bankMax = 0f;
        pitchMax = 0f;
        shieldRechargeRate = 0f;

        // Only the "DEFAULT" values are replaced, so a name or type set elsewhere is kept.
        if (objectName == "DEFAULT")
        {
            objectName = "DREADNOUGHT";
        }
        if (objectType == "DEFAULT")
        {
            objectType = String.Empty;
        }
    }

    public override bool IsCapitalShip()
    {
        return true;
    }

    public override float Mass
    {
        get { return 1000000f; }
    }

    protected override void CreateShields()
    {
        // Four shield sections, each set to strength and maximum 1 on every difficulty.
        shields = new Shields(4, transform);
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            shields.SetAllShieldsAndMaxStrengths(1f);
        }
        else
        {
            shields.SetAllShieldsAndMaxStrengths(1f);
        }
    }
}
