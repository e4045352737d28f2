/*
 * Elite enemy fighter whose Awake sets fixed handling, afterburner values and 90 armor, and whose
 * Start takes ownership of every weapon mount in its children; its shields scale with difficulty.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyFighterElite : BaseFighter
{
    
    protected override void Awake()
    {

        base.Awake();

        if (objectName == "DEFAULT") { objectName = "TYRANNOFORTRESS"; }
        if (objectType == "DEFAULT") { objectType = "HEAVY FIGHTER"; }

        this.turnAcceleration = 400.00f;
        this.turnMaxSpeed = 50.00f;
        this.speedAcceleration = 300;
        this.speedMax = 40.00f;

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 90f;
        }
        else
        {
            maxArmor = 90f;
        }
        armor = maxArmor;

        this.afterburnerSpeedMax = 100;
        this.afterburnerBurstDuration = 2.0f;

        this.bankMax = 1;
        this.pitchMax = 0;

        this.headingToVelocity = 6f;
    }

    protected override void Start()
    {
        base.Start();

        // Collects every WeaponMount below the ship into weaponMounts, clears each mount's
        // pairedMount so none are paired, and makes this ship their owner. It runs after
        // base.Start, so these assignments come last.
        WeaponMount[] gunMounts = GetComponentsInChildren<WeaponMount>();
        weaponMounts = new List<WeaponMount>(gunMounts);
        for (int i = 0; i < gunMounts.Length; ++i)
        {
            gunMounts[i].pairedMount = null;
        }

        foreach (WeaponMount weaponMount in gunMounts)
        {

            weaponMount.owner = this;

        }
    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        // Each of the four shields gets 40, 50 or 60 for Normal, Hard or Extreme; a difficulty
        // outside these cases sets no strength here.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(40.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(50.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(60.0f);
                break;
        }

    }

    public override bool IsNotBarrelRolling()
    {
        return false;
    }

    public override float Mass { get { return 90f; } }

    protected override GameObject CreateExplosion()
    {
        GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabCapital) as GameObject;
        return explosion;
    }

    /// <summary>
    /// Uses entry 2 of the enemy colour table with the capital target sprite, the same pair
    /// returned by the turret, the satellites and the torpedo boat.
    /// </summary>
    public override Color32 GetGUIColor()
    {
        return Constants.ENEMY_COLORS[2];

    }

    public override string GetGUITargetSprite()
    {
        return "PotentialTargetEnemyCapital";
    }
}
