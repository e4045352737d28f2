/*
 * A BaseShip with a phase shield of 70. Torpedo hits from enemies or with no owner drain it, and
 * while it is above 0 every AddDamage call is ignored, so armor and the regular shields only take
 * damage once it is gone.
 */
using UnityEngine;

public class CapitalShip : BaseShip
{

	public CapitalShip() { }
    public float phaseShieldStrength;

    public float phaseShieldStrengthMax = 70;

	protected override void Awake() {
		base.Awake();
        phaseShieldStrength = phaseShieldStrengthMax;
        // At 0.99, smoke appears on the first hit that takes armor below 99% of maximum.
        smokeThreshold = 0.99f;
	}

	public override void OnHitByProjectile (BaseShot projectile)
	{
		base.OnHitByProjectile (projectile);
        if (projectile is Torpedo)
        {
            if (projectile.owner == null || projectile.owner.affinity != affinity)
            {
                phaseShieldStrength -= projectile.Damage;
                phaseShieldStrength = Mathf.Max(phaseShieldStrength, 0);
                PS.Utils.Logger.Log("phase " + phaseShieldStrength);
            }
        }
	}

    public override void AddDamage(float amount, Vector3 fromDirection)
    {
        if (phaseShieldStrength > 0)
        {
            return;
        }
        base.AddDamage(amount, fromDirection);
    }

    public override bool IsCapitalShip()
    {
	    return true;
	}

    public bool PhaseShieldsUp
    {
        get { return phaseShieldStrength != 0; }
    }
}
