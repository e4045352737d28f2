/*
 * Enemy automatic turret that keeps its own armor fields and forwards trigger contacts to the
 * collision manager. On damage it lights its child particle effects once armor drops below zero,
 * and it explodes when armor reaches zero or less.
 */
using UnityEngine;
using PS.Utils;


public class EnemyTurretPlatform : Turret, ICollidable, IDamageable, ITriggerReceiver
{
    protected float maxArmor;
    protected float armor;


    /// <summary>
    /// Enter and stay both register the pair with CollisionMGR, so a lasting contact keeps being
    /// reported, while exit is ignored.
    /// </summary>
    void ITriggerReceiver.OnTriggerReceiverEnter(Collider self, Collider other)
    {
        CollisionMGR.Instance.AddCollision(self, other);
    }

    void ITriggerReceiver.OnTriggerReceiverExit(Collider self, Collider other)
    {
        return;
    }

    void ITriggerReceiver.OnTriggerReceiverStay(Collider self, Collider other)
    {
        CollisionMGR.Instance.AddCollision(self, other);
    }


    protected override void Awake()
    {

        base.Awake();
     
        angleLimitMin = angleLimitMax = 0;

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 30.00f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            maxArmor = 35.00f;
        }
        else
        {
            maxArmor = 40.00f;
        }

        this.armor = this.maxArmor;

        if (objectName == "DEFAULT") { objectName = "MK 1"; }
        if (objectType == "DEFAULT") { objectType = "AUTOMATIC TURRET"; }
    }



    public override void AddDamage(float amount, Vector3 fromDirection)
    {

        Vector3 localDir = this.transform.InverseTransformDirection(fromDirection);
        Vector2 xzLocDir = new Vector2(localDir.x, localDir.z);

        // oldArmor lets the particle effects switch on only on the hit that takes armor from zero
        // or above to below zero. At armor 5, a hit of 8 leaves -3 and turns them on; a later hit
        // starting from -3 does not repeat it.
        float oldArmor = this.armor;
        this.armor -= amount;

        if (this.armor < 0 && oldArmor >= 0)
        {
            // Passing true includes inactive children, which is how effects that start switched
            // off are found and turned on.
            ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem item in particleSystems)
            {
                item.gameObject.active = true;
            }
        }

        // While invincible, armor is held at no less than 10% of maxArmor (3 for a 30-armor
        // turret), so the explode check below never passes.
        if (this.invincible && this.armor <= this.maxArmor * 0.1f) { this.armor = this.maxArmor * 0.1f; }

        if (this.armor <= 0) { Explode(); }
    }

    protected virtual void Explode()
    {
        ActiveObj.markedForDeletion = true;

        GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
        explosion.transform.position = this.transform.position;

        OnObjectDestroyed();

        // The camera shake is skipped when there is no player or when this turret is the player.
        // Otherwise the player's distance goes through MathUtils.RangeToRange with the 10 to 100
        // and 1.0 to 0.2 ranges.
        if (MainGame.Instance.Player != null && this != MainGame.Instance.Player)
        {
            float distToPlayer = Vector3.Distance(MainGame.Instance.Player.transform.position, this.transform.position);
            float shake = MathUtils.RangeToRange(distToPlayer, 10.00f, 100.00f, 1.00f, 0.20f, true);
            MainGame.Instance.MainCameraBehaviour.Shake(shake);
        }

        SoundManager.Instance.PlaySound(this.transform.position, SoundManager.Instance.SFX_ExplosionShip1, true);
    }

    public float Armor
    {
        get { return armor; }
        // Assigns the value directly and explodes at zero or less, without the invincible floor or
        // the particle trigger that AddDamage applies.
        set
        {
            Logger.LogWarning("Setting armor through code. Note that this should only be done for debug purposes!", null);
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

    public override Color32 GetGUIColor()
    {
        return Constants.ENEMY_COLORS[2];
    }

    public override string GetGUITargetSprite()
    {
        return "PotentialTargetEnemyCapital";
    }
}
