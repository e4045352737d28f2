/*
 * Immovable enemy buoy typed as a satellite, with armor and four shields chosen by difficulty and
 * an inner bounding radius of 10. It uses the capital colour, target sprite and explosion.
 */
using UnityEngine;

public class EnemySatellite : ImmoveableBuoy
{

    protected override void Awake()
    {

        base.Awake();

        // Armor is 50, 60 or 70 for Normal, Hard or Extreme. With no default case, any other value
        // keeps the maxArmor left by base.Awake.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                maxArmor = 50.00f;
                break;

            case GameDifficulty.Hard:
                maxArmor = 60.00f;
                break;

            case GameDifficulty.Extreme:
                maxArmor = 70.00f;
                break;
        }

        this.armor = this.maxArmor;

        // A "DEFAULT" name becomes an empty string, while the type reads SATELLITE.
        if (objectName == "DEFAULT") { objectName = string.Empty; }
        if (objectType == "DEFAULT") { objectType = "SATELLITE"; }

    }

    protected override void CreateShields()
    {
        shields = new Shields(4, transform);

        // All four shields get 45, 55 or 65 depending on difficulty.
        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(45.00f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(55.00f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(65.00f);
                break;
        }

    }
    public override float InnerBoundingRadius { get { return 10f; } }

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
}
