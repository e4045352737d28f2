/*
 * A destructible part with its own armor and no shields. Each hit subtracts the full amount and
 * flashes the first child mesh renderer, fading from the hit colour back to white. At zero armor
 * it spawns a medium explosion, shakes the camera and plays a sound. Difficulty sets the armor,
 * and the public targetable field can hide it from targeting.
 */
using UnityEngine;

public class DreadnoughtArmorWeakpoint : Combatant, ICollidable, IDamageable, ITriggerReceiver {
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

        // Normal gives 15; every other difficulty gives 30.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 15f;
        }
        else
        {
            maxArmor = 30f;
        }

        armor = maxArmor;

        // Only names still at DEFAULT are filled in, so a subclass that sets them before calling
        // base keeps its own.
        if (objectName == "DEFAULT") { objectName = "WEAK POINT"; }
        if (objectType == "DEFAULT") { objectType = string.Empty; }
    }

    public override void AddDamage(float amount, Vector3 fromDirection)
    {
        // Invincible parts ignore damage entirely, unlike BaseShip, which keeps a 10% armor floor.
        if (invincible) { return; }

        armor -= amount;

        float smokeBefore = 0f;
        if (armor <= 0)
        {
            Explode();
        }
        else
        {
            MeshRenderer mr = GetComponentInChildren<MeshRenderer>();
            // Reading material gives this renderer its own copy, so the colour change stays on
            // this part; iTween then fades it to white over the flash duration.
            mr.material.color = Constants.DREADNOUGHT_WEAKPOINT_HIT_COLOR;
            iTween.ColorTo(mr.gameObject, iTween.Hash("color", Color.white,
                "time", Constants.DREADNOUGHT_WEAKPOINT_HIT_FLASH_DURATION));
        }
    }

    protected virtual void Explode()
    {
        ActiveObj.markedForDeletion = true;
        GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
        explosion.transform.position = transform.position;
        OnObjectDestroyed();
        if (MainGame.Instance.Player != null && this != MainGame.Instance.Player)
        {
            float distance = Vector3.Distance(MainGame.Instance.Player.transform.position,
                transform.position);
            float shakeAmount = MathUtils.RangeToRange(distance, 10, 100, 1, 0.2f);
            MainGame.Instance.MainCameraBehaviour.Shake(shakeAmount);
        }

        SoundManager.Instance.PlaySound(transform.position,
            SoundManager.Instance.SFX_ExplosionShip1, true);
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

    public override Color32 GetGUIColor() { return Constants.ENEMY_COLORS[2]; }
    public override string GetGUITargetSprite() { return "PotentialTargetEnemyCapital"; }

    /// <summary>
    /// Public, so it can be switched per instance; Targetable reports it.
    /// </summary>
    public bool targetable = true;
    public override bool Targetable
    {
        get { return targetable; }
    }
}
