/*
 * Light enemy fighter with difficulty-scaled armor and two shields. It also tracks, through a hit
 * handler registered in Awake, whether it is killed under the conditions of the sniper
 * achievement.
 */
using UnityEngine;

public class EnemyFighterScout : BaseFighter
{
    
    protected override void Awake()
    {
        
        base.Awake();

        if (objectName == "DEFAULT") { objectName = "RAPTOR"; }
        if (objectType == "DEFAULT") { objectType = "LIGHT FIGHTER"; }

        this.turnAcceleration = 700;
        this.turnMaxSpeed = 100.00f;
        this.speedAcceleration = 40;
        this.speedMax = 35.00f;

        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 10.00f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
        {
            maxArmor = 12.0f;
        }
        else
        {
            maxArmor = 14.0f;
        }

        this.armor = this.maxArmor;

        this.afterburnerSpeedMax = 200;

        this.bankMax = 20;
        this.pitchMax = 0;

        onHitByProjectile += CheckForSniperAchievement;
    }

    /// <summary>
    /// Starts true and only ever goes false, so one disqualifying hit rules the achievement out for
    /// the rest of this ship's life.
    /// </summary>
    bool sniperAchievementPossible = true;
    void CheckForSniperAchievement(BaseShip ship, BaseShot projectile)
    {
        // A hit disqualifies when it is a rocket, was not fired by the player, or lands while the
        // player is nearer than 1 / Utils.UnitsToFurlongs(1) units. The report is sent only if the
        // ship is already marked for deletion when the handler runs and no hit so far disqualified
        // it. For example, three long-range player bullets report, but one earlier rocket hit
        // means it never does.
        if (projectile is BaseRocket || projectile.owner != MainGame.Instance.Player || Vector3.Distance(MainGame.Instance.Player.CenterPosition, CenterPosition) < 1f / Utils.UnitsToFurlongs(1))
        {
            sniperAchievementPossible = false;
        }

        if (ActiveObj.markedForDeletion && sniperAchievementPossible)
        {
            AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_KILL_FIGHTER_BY_BULLET", 100);
        }
    }

    protected override void CreateShields()
    {
        // Two shields: index 0 stays at 10 on every difficulty, while index 1 is raised to 20, 25
        // or 32.
        shields = new Shields(2, transform);


        switch (GameStateManager.Instance.CurrentState.difficulty)
        {
            case GameDifficulty.Normal:
                shields.SetAllShieldsAndMaxStrengths(10.0f);
                shields.SetShieldAndMaxStrength(1, 20.0f);
                break;

            case GameDifficulty.Hard:
                shields.SetAllShieldsAndMaxStrengths(10.0f);
                shields.SetShieldAndMaxStrength(1, 25.0f);
                break;

            case GameDifficulty.Extreme:
                shields.SetAllShieldsAndMaxStrengths(10.0f);
                shields.SetShieldAndMaxStrength(1, 32.0f);
                break;
        }

    }

    public override float Mass { get { return 20f; } }
}
