/*
 * Static helpers the ship AI uses to measure gaps between ships, place wingmen beside a leader,
 * grade its own damage, steer toward points or headings, lead moving targets and rate shots or
 * collisions. The hit and collision ratings share one pattern: TimeToNearestApproach finds when
 * two bodies on straight paths are closest, both are advanced to that moment, the gap is divided
 * by a radius, a power of that time may be added, and the result is sorted into buckets that
 * become an AIProbability. The class keeps no state. The turn helpers write TurnVelocityTarget on
 * the ship instead of returning a value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Pairs an AIProbability rating with the ICollidable it was computed for.
/// </summary>
public struct CollisionProbability
{
    public AIProbability probability;
    public ICollidable collidable;

    public CollisionProbability(AIProbability prob, ICollidable coll)
    {
        probability = prob;
        collidable = coll;
    }
}

public class AIUtils {

	public AIUtils ()
	{
	}

    /// <summary>
    /// Measures surface-to-surface gap, not centre distance: centres 50 apart with inner radii 5
    /// and 10 give 35, and overlapping ships give a negative value. An empty list returns +Infinity
    /// and a null closestShip.
    /// </summary>
    public static float GetClosestDistance(BaseShip ship, List<BaseShip> others, out BaseShip closestShip)
    {
        float shipBoundingRadius = ship.InnerBoundingRadius;
        float closestDist = float.PositiveInfinity;
        Vector3 shipPos = ship.CachedPosition;

        closestShip = null;
        foreach (BaseShip other in others)
        {
            Vector3 otherPos = other.CachedPosition;
            float otherShipBoundingRadius = other.InnerBoundingRadius;

            float dist = Vector3.Distance(shipPos, otherPos) - (shipBoundingRadius + otherShipBoundingRadius);
            if (dist < closestDist)
            {
                closestDist = dist;
                closestShip = other;
            }
        }
        return closestDist;
    }

    public static Vector3 GetWingPosition(BaseShip leaderShip, int wingIndex)
    {
        // wingIndex arrives 1-based. After the decrement, even indices fall on one side of the
        // leader and odd indices on the other.
        wingIndex--;
        Vector3 fwd = leaderShip.CachedTransform.forward;
        float guideTheta = 0.2f;
        float guideDist = 10f * leaderShip.InnerBoundingRadius;

        // Gives +1 for even and -1 for odd zero-based indices. The sign flips the rotation below.
        int side = -(wingIndex % 2 * 2 - 1);

        fwd = MathUtils.RotateVectorAroundY(fwd, (-guideTheta + 90) * side);
        // Each pair of wingmen sits one guideDist further out. With an inner radius of 3,
        // guideDist is 30, so zero-based indices 0 and 1 are scaled by 30 and indices 2 and 3 by
        // 60.
        fwd = fwd * guideDist * (wingIndex / 2 + 1);

        return leaderShip.CenterPosition + fwd;
    }

    /// <summary>
    /// Scores armour 0 to 2, adds 1 if any single shield is empty, and scores the average shield
    /// ratio 0 to 2. The sum is capped at 4 and cast to Damage. Example: armour 30/100 gives 2, and
    /// shields at 0 and 0.6 give 1 plus 2 (average 0.3), so 5 is capped to 4.
    /// </summary>
    public static Damage AssessDamage(BaseShip ship)
    {
        int damage = 0;

        //calculate armor percentage
        float armorPerc = ship.Armor / ship.MaxArmor;
        if (armorPerc < 0.4f)
        {
            damage += 2;
        }
        else if (armorPerc < 0.9f)
        {
            damage += 1;
        }

        Shields shields = ship.Shields;
        int numShields = shields.NumShields;
        float shieldRatioTotal = 0;
        bool shieldsDown = false;

        //calculate shield percentage
        for (int i = 0; i < numShields; ++i)
        {
            float shieldRatio = shields.GetShield(i) / shields.GetShieldMax(i);
            shieldRatioTotal += shieldRatio;
            if (shieldRatio <= 0)
            {
                shieldsDown = true;
            }
        }
        // With zero shields this is 0/0, which gives NaN. Both comparisons below then fail, so
        // shields add nothing.
        shieldRatioTotal /= numShields;

        if (shieldsDown)
        {
            damage += 1;
        }

        if (shieldRatioTotal < 0.4f)
        {
            damage += 2;
        }
        else if (shieldRatioTotal < 0.9f)
        {
            damage += 1;
        }

        if (damage > 4)
        {
            damage = 4;
        }
       

        return (Damage)damage;
    }

    /// <summary>
    /// Signed heading error in the XZ plane from the ship's forward to the direction of the target,
    /// measured from CenterPosition. Height is ignored.
    /// </summary>
    public static float GetAngleFromCenterToTarget(ICollidable ship, Vector3 targetPos)
    {
        Vector3 arriveVec = targetPos - ship.CenterPosition;
        Vector3 shipFwd = ship.CachedTransform.forward;
        return MathUtils.SignedAngle(new Vector2(shipFwd.x, shipFwd.z), new Vector2(arriveVec.x, arriveVec.z));
    }

    /// <summary>
    /// Same as the method above, but measured from the transform's position.
    /// </summary>
    public static float GetAngle(Transform transform, Vector3 targetPos)
    {
        Vector3 arriveVec = targetPos - transform.position;
        Vector3 shipFwd = transform.forward;
        return MathUtils.SignedAngle(new Vector2(shipFwd.x, shipFwd.z), new Vector2(arriveVec.x, arriveVec.z));
    }

    public static void TurnToPoint(BaseShip ship, Vector3 point)
    {
        Vector3 arriveVec = point - ship.CachedPosition;
        Vector3 shipFwd = ship.CachedTransform.forward;

        Vector2 vec0 = new Vector2(arriveVec.x, arriveVec.z);
        Vector2 vec1 = new Vector2(shipFwd.x, shipFwd.z);

        float theta = MathUtils.SignedAngle(vec1, vec0);

        // The turn rate is proportional to the heading error with a gain of 4. Nothing here clamps
        // it.
        ship.TurnVelocityTarget = theta * 4f;
    }

    public static void TurnToDirection(BaseShip ship, Vector3 dir, bool maxSpeed = false)
    {
        Vector3 shipFwd = ship.CachedTransform.forward;

        Vector2 vec0 = new Vector2(dir.x, dir.z);
        Vector2 vec1 = new Vector2(shipFwd.x, shipFwd.z);

        float theta = MathUtils.SignedAngle(vec1, vec0);

        // maxSpeed requests the full turn speed in the error's direction. Mathf.Sign returns 1 for
        // zero, so a zero error still asks for a positive turn.
        if (!maxSpeed) ship.TurnVelocityTarget = theta * 4f;
        else ship.TurnVelocityTarget = Mathf.Sign(theta) * ship.TurnMaxSpeed;
    }

    /// <summary>
    /// Single-step lead. The flight time uses the current distance, and the target is extrapolated
    /// linearly for that time. Example: distance 100 at shot speed 50 is 2 s, so a target moving at
    /// (5,0,0) is aimed 10 units ahead. accountForBarrelRoll scales a fighter's roll vector, and 0
    /// ignores it.
    /// </summary>
    public static Vector3 GetPointToHitTarget(ICollidable ship, BaseWeapon weapon, ICollidable target, float accountForBarrelRoll)
    {
        float projectileSpeed = weapon.ShotPrefab.Speed;
        Vector3 targetPos = target.CenterPosition;
        Vector3 targetVelocity = target.Velocity;
        if(target is BaseFighter)
        {
            targetVelocity += (target as BaseFighter).GetCurrentBarrelRollVector() * accountForBarrelRoll;
        }

        Vector3 shipPos = ship.CachedTransform.position;

        float dist = (targetPos - shipPos).magnitude;
        float time = dist / projectileSpeed; //time for our projectile to reach target's position 

        targetPos += targetVelocity * time; //position target will be if it continues on its current path for this duration

        return targetPos;
    }

    /// <summary>
    /// Copies the opposing side's list, so the lists held by MainGame are not modified. Any
    /// affinity other than FRIENDLY or HOSTILE yields an empty list.
    /// </summary>
    public static List<BaseShip> GetEnemyShips(Combatant combatant)
    {
        List<BaseShip> enemyShips;
        switch (combatant.affinity)
        {
            case Affinity.FRIENDLY:
                enemyShips = new List<BaseShip>(MainGame.Instance.HostileShips);
                break;
            case Affinity.HOSTILE:
                enemyShips = new List<BaseShip>(MainGame.Instance.FriendlyShips);
                break;
            default:
                enemyShips = new List<BaseShip>();
                break;
        }

        for (int i = 0; i < enemyShips.Count; ++i)
        {
            if (!enemyShips[i].Targetable)
            {
                enemyShips.RemoveAt(i);
                // Steps back so the element that shifted into slot i after the removal is also
                // checked.
                --i;
            }
        }

        return enemyShips;
    }

    /// <summary>
    /// Returns the best rating over the ships whose centres are within the shot's range. The
    /// projectile is assumed to leave the transform along its forward at the shot speed. An empty
    /// or out-of-range list leaves LOW.
    /// </summary>
    public static AIProbability GetProbabilityOfHittingShip(BaseWeapon weapon, Transform transform, List<BaseShip> ships, float accountForBarrelRoll)
    {
        AIProbability p = AIProbability.LOW;

        Vector3 pos = transform.position;
        Vector3 velocity = weapon.ShotPrefab.Speed * transform.forward;
        float weaponRangeSqr = Mathf.Pow(weapon.ShotPrefab.Range, 2);
        AIProbability temp;

        foreach (BaseShip ship in ships)
        {
            if ((ship.CachedPosition - pos).sqrMagnitude >= weaponRangeSqr)
                continue;

            temp = GetHitProbability(ship, pos, velocity, accountForBarrelRoll);
            if (temp > p) 
                p = temp;
        }

        return p;
    }

    /// <summary>
    /// Projects the relative position onto the unit relative velocity and divides by the relative
    /// speed. Example: p1=(10,0,0) at rest and p2 at the origin moving (2,0,0) gives 10/2 = 5.
    /// Equal velocities return 0.
    /// </summary>
    public static float TimeToNearestApproach(Vector3 p1, Vector3 v1, Vector3 p2, Vector3 v2)
    {
        Vector3 dv = v2 - v1;
        float dvmagnitude = dv.magnitude;
        if (dvmagnitude == 0)
        {
            return 0f;
        }

        Vector3 nv = dv/dvmagnitude;
        Vector3 dp = p1 - p2;
        float pvm = Vector3.Dot(nv,dp);

        if (pvm < 0)
        {
            // A negative value means the bodies are already separating, so the closest moment is
            // treated as now.
            pvm = 0;
        }

        return pvm / dvmagnitude;
    }

    public static AIProbability GetCollisionProbability(ICollidable a, ICollidable b)
    {
        Vector3 aPos = a.CenterPosition;
        Vector3 aVelocity = a.Velocity;
        float aInnerBoundingRadius = a.InnerBoundingRadius;
        Vector3 bPos = b.CenterPosition;
        Vector3 bVelocity = b.Velocity;
        float bInnerBoundingRadius = b.InnerBoundingRadius;

        float ttna = TimeToNearestApproach(aPos, aVelocity, bPos, bVelocity);

        aPos += aVelocity * ttna;
        bPos += bVelocity * ttna;

        float combinedInnerBoundingRadius = aInnerBoundingRadius + bInnerBoundingRadius;
        float dist = (aPos - bPos).magnitude;
        // Below 1 the two inner spheres overlap at closest approach.
        float hitness1 = dist / combinedInnerBoundingRadius;

        if (hitness1 > 1)
        {
            // Time is added only when the spheres would miss, so a predicted overlap keeps its
            // rating however far ahead it is.
            float dtm = Mathf.Pow(ttna, 1.6f);
            hitness1 += dtm; //account for time to collision; given same distance at t0 and t1= 5 and distance = 30, collision probability should be higher during t1
        }

        float[] avgs = new float[] { 1.0f, 2.7f, 5.0f };

        int index = avgs.Length;
        for (int i = 0; i < avgs.Length; ++i)
        {
            if (hitness1 < avgs[i])
            {
                index = i;
                break;
            }
        }
        // Bucket index 0 to 3 is reversed, so a smaller hitness gives a higher enum value.
        // Example: gap 20 with radii 5+5 is 2, plus 1^1.6 is 3, which gives bucket 2 and value 1.
        index = 3 - index;
        return (AIProbability)index;
    }

    public static AIProbability GetHitProbability(ICollidable collideable, Vector3 projectilePos, Vector3 projectileDir, float accountForBarrelRoll)
    {
        Vector3 targetPos = collideable.CenterPosition;
        Vector3 targetVelocity = collideable.Velocity;
        if (collideable is BaseFighter)
        {
            targetVelocity += (collideable as BaseFighter).GetCurrentBarrelRollVector() * accountForBarrelRoll;
        }
        float targetInnerBoundingRadius = collideable.InnerBoundingRadius;

        if (collideable is BaseShip && (collideable as BaseShip).IsCapitalShip())
        {
            // Capital ships count with 70% of their radius, so a shot must pass nearer their
            // centre to rate highly.
            targetInnerBoundingRadius *= 0.7f;
        }

        // projectileDir is a velocity (the caller passes speed times forward), so the result is in
        // seconds.
        float ttna = AIUtils.TimeToNearestApproach(targetPos, targetVelocity, projectilePos, projectileDir);

        targetPos += targetVelocity * ttna;
        projectilePos += projectileDir * ttna;

        float dist = (targetPos - projectilePos).magnitude;
        float hitness1 = dist / targetInnerBoundingRadius;

        //account for time to collision; given same distance at t0 and t1, time to collision should be higher during t1 (ie same distance, but t0 dist is further from collision than t1)            
        float dtm = Mathf.Pow(ttna, 1.5f); 
        // Unlike the collision rating, time is always added here. Example: gap 3 on radius 2 is
        // 1.5, plus ttna 1 is 2.5. That is not below 2.5, so it gives bucket 2 and value 1.
        hitness1 += dtm;

        float[] avgs = new float[] { 1.5f, 2.5f, 6.0f };

        int index = avgs.Length;
        for (int i = 0; i < avgs.Length; ++i)
        {
            if (hitness1 < avgs[i])
            {
                index = i;
                break;
            }
        }
        index = 3 - index;
        return (AIProbability)index;
    }

    /// <summary>
    /// Assumes the fighter keeps its current heading at afterburner top speed.
    /// </summary>
    public static AIProbability GetAfterburnerCollisionProbability(BaseFighter ship, ICollidable collidable)
    {
        float afterburnerDuration = ship.AfterburnerBurstDuration;
        float afterburnerSpeed = ship.AfterburnerSpeedMax;
        Vector3 newVelocity = ship.Velocity;
        newVelocity.Normalize();
        newVelocity *= afterburnerSpeed;
        float ttna = TimeToNearestApproach(ship.CenterPosition, newVelocity, collidable.CenterPosition, collidable.Velocity);

        // Approaches more than twice the burst duration away are rated LOW straight away.
        if (ttna > afterburnerDuration * 2)
        {
            return AIProbability.LOW;
        }

        float dist = (ship.CenterPosition + newVelocity * ttna - (collidable.CenterPosition + collidable.Velocity * ttna)).magnitude;
        float r = ship.InnerBoundingRadius + collidable.InnerBoundingRadius;

        AIProbability val = AIProbability.LOW;
        // Buckets the closest gap by multiples of the combined radius: within 1x, 1.5x and 2.5x.
        if (dist <= r)
        {
            val = AIProbability.CERTAIN;
        }
        else if (dist <= r * 1.5f)
        {
            val = AIProbability.HIGH;
        }
        else if (dist <= r * 2.5f)
        {
            val = AIProbability.MEDIUM;
        }

        // Downgrades by lateness. Below 0.4 of the burst duration the rating stays, below 1x it
        // drops one step, and below 2x it drops two. Example: duration 2 and ttna 1.5 give 0.75,
        // so one step down.
        float timePercent = ttna / afterburnerDuration;
        if (timePercent < .4f)
        {
            //leave as is
        }
        else if (timePercent < 1.0f)
        {
            val--;
        }
        else if (timePercent < 2.0f)
        {
            val -= 2;
        }

        return val;
    }
}
