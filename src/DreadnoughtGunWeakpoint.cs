/*
 * Linked gun weak points that share damage. Each hit lowers this part's armor and the armor of
 * every part in otherWeakpoints by the same amount, then flashes the parent's renderer. Reaching
 * zero only marks the part for deletion and reports its destruction, with no explosion or sound
 * here.
 */
using UnityEngine;
using System.Collections.Generic;

public class DreadnoughtGunWeakpoint : Combatant, ICollidable, IDamageable, ITriggerReceiver {
    void ITriggerReceiver.OnTriggerReceiverEnter(Collider self, Collider other)
    {
        CollisionMGR.Instance.AddCollision(self, other);
    }

    void ITriggerReceiver.OnTriggerReceiverExit(Collider self, Collider other)
    {

    }

    void ITriggerReceiver.OnTriggerReceiverStay(Collider self, Collider other)
    {
        CollisionMGR.Instance.AddCollision(self, other);
    }

    protected override void Awake()
    {
        base.Awake();

        // Normal gives 100 and any other difficulty 150; AddDamage has no invincible check.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 100f;
        }
        else
        {
            maxArmor = 150f;
        }

        armor = maxArmor;

        if (objectName == "DEFAULT") { objectName = "RAY GUN"; }
        if (objectType == "DEFAULT") { objectType = string.Empty; }
    }

    public override void AddDamage(float amount, Vector3 fromDirection)
    {
        armor -= amount;
        // Linked parts only lose armor here. Their own flash and Explode run only from their own
        // AddDamage or Armor setter.
        foreach (DreadnoughtGunWeakpoint weakpoint in otherWeakpoints)
        {
            weakpoint.armor -= amount;
        }

        if (armor <= 0)
        {
            Explode();
        }
        else
        {
            (transform.parent).renderer.material.color = Constants.DREADNOUGHT_WEAKPOINT_HIT_COLOR;
            iTween.ColorTo(transform.parent.gameObject, iTween.Hash("color", Color.white,
                "time", Constants.DREADNOUGHT_WEAKPOINT_HIT_FLASH_DURATION));
        }
    }

    protected virtual void Explode()
    {
        ActiveObj.markedForDeletion = true;
        OnObjectDestroyed();
    }

    protected float maxArmor;
    protected float armor;
    public float Armor
    {
        get { return armor; }
        set
        {
            PS.Utils.Logger.LogWarning("Setting armor through code. Note that this should only be done for debug purposes!");
            armor = value;
            if (armor <= 0)
            {
                Explode();
            }
        }
    }


    public float MaxArmor
    {
        get { return maxArmor; }
    }

    /// <summary>
    /// AddDamage iterates this list on every hit, so it must be set before the part can take
    /// damage.
    /// </summary>
    public List<DreadnoughtGunWeakpoint> otherWeakpoints;

    public override Color32 GetGUIColor() { return Constants.ENEMY_COLORS[2]; }
    public override string GetGUITargetSprite() { return "PotentialTargetEnemyCapital"; }
}
