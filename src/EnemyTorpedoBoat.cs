/*
 * Enemy torpedo boat that does not count as a capital ship but uses the capital colour, sprite and
 * explosion. Awake sets its handling and makes torpedoes its rocket type, loading five of them
 * only when hasRockets is set.
 */
using UnityEngine;

public class EnemyTorpedoBoat : BaseFighter
{
    
    /// <summary>
    /// Read only in Awake, so it must be set on the prefab or in the scene before Awake runs;
    /// changing it later does not add or remove rockets.
    /// </summary>
    public bool hasRockets = true;

    public override bool IsCapitalShip()
    {
        return false;
    }
    
    protected override void Awake()
    {

        base.Awake();

        if (objectName == "DEFAULT") { objectName = "TRIFEROCIOUS"; }
        if (objectType == "DEFAULT") { objectType = "TORPEDO BOAT"; }

        this.turnAcceleration = 500.00f;
        this.turnMaxSpeed = 80.00f;
        this.speedAcceleration = 20;
        this.speedMax = 25.00f;

        this.maxArmor = 25.00f;

        this.armor = this.maxArmor;

        this.afterburnerSpeedMax = 120;

        this.pitchMax = 2;

        this.rocketMountPoint = new Vector3(0, -5.331884f, 12.17065f);

        if (hasRockets)
        {
            this.NumRockets = 5;
        }

        // The rocket type is set even when hasRockets is false, and NumRockets then stays at
        // whatever base.Awake left.
        this.SetRocketType(Resources.Load("Weapons/Rockets/Torpedo") as GameObject);

        this.stretchAtAfterburner = 1.2f;
    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        // Four shields at 20, 32 or 37 for Normal, Hard or Extreme.
        switch ( GameStateManager.Instance.CurrentState.difficulty )
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(20.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(32.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(37.0f);
                break;
        }
        
    }

    public override Color32 GetGUIColor()
    {
        return Constants.ENEMY_COLORS[2];
    }

    public override string GetGUITargetSprite()
    {
        return "PotentialTargetEnemyCapital";
    }

    protected override GameObject CreateExplosion()
    {
        GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabCapital) as GameObject;
        return explosion;
    }

    public override float Mass { get { return 50f; } }
}
