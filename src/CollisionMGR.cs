/*
 * Collects the collider pairs reported during a frame and resolves them in one pass when
 * ProcessCollisions runs, through a singleton created on first access. AddCollision queues pairs
 * only while Active is true. ProcessCollisions drops repeated pairs and maps each collider to its
 * ActiveObject. It then handles shot hits (sparks, impulse, damage, kill count, sound), sphere
 * separation with damage and an elastic bounce, waypoint arrival for the player, and event
 * triggers for combatants. A numb list of pairs that touched recently stops repeated sounds and
 * damage while they stay overlapped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/**
 * Handles all collision related stuff.
 **/

public class CollisionMGR {

    /// <summary>
    /// Pair of collidables that recently collided; while its counter is above zero,
    /// ProcessCollisions treats further contact between them as numb.
    /// </summary>
    class NumbCollision {
        public ICollidable a;
        public ICollidable b;
        public float numbnessCounter;
        
        public NumbCollision()
        {
            // Each numb period lasts a random 0.4 to 0.6 seconds, counted down by
            // ProcessCollisions.
            numbnessCounter = UnityEngine.Random.Range(0.4f, 0.6f);
        }
    }

    private List<NumbCollision> numbCollisions;

    /**
	 * Singleton implementation below.
	 **/
	
	private static CollisionMGR instance;
    private bool active = false;
    /// <summary>
    /// Pairs queued since the last ProcessCollisions; emptied at the end of each pass.
    /// </summary>
    private List<SingleCollision> collisions;
	
	private CollisionMGR()
	{
        collisions = new List<SingleCollision>();
        numbCollisions = new List<NumbCollision>();
	}
    
        
    /// <summary>
    /// Matches in either order, so (a, b) also finds a stored (b, a); a linear scan over the numb
    /// list.
    /// </summary>
    private bool IsCollisionNumb(ICollidable a, ICollidable b)
    {
        foreach (NumbCollision nc in numbCollisions)
        {
            if ((nc.a == a && nc.b == b) || (nc.a == b && nc.b == a))
            {
                return true;
            }
        }
        return false;
    }
	
	/**
	 * Force "reset" to CollisionMGRs state.
	 **/
	public static void Reset()
	{
		// The next Instance access builds a new manager with empty lists and Active false.
		instance = null;
	}

    /**
     * Call on level change to make sure no old collisions
     * persist.
     */
    public void CleanUp()
    {
        collisions = new List<SingleCollision>();
        numbCollisions = new List<NumbCollision>();
    }
	
	public static CollisionMGR Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CollisionMGR();
			}
			return instance;
		}
	}
    
    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
        }
    }
    
    public void AddCollision(Collider a, Collider b)
    {
        // Pairs reported while inactive are dropped, not kept for later.
        if (!active)
        {
            return;
        }
        collisions.Add(new SingleCollision(a, b));
    }

    /**
     * Takes a collider and looks for the BaseShip/ActiveObject
     * that should be informed about the collision.
     * @return ActiveObject the collider is attached to or is part
     * of.
     **/
    public ActiveObject ActiveObjectForCollider(Collider coll)
    {
        // A trigger collider reports for its receiver, so the ActiveObject is looked up on the
        // receiver rather than on the collider's own GameObject.
        TriggerCollider triggerCollider = coll.GetComponent<TriggerCollider>();
        if (triggerCollider != null)
        {
            /* The receiver is not an ActiveObject but instead we need to inform
             * the parent. */
            return triggerCollider.receiver.GetComponent<ActiveObject>();
        }
        else
        {
            return coll.GetComponent<ActiveObject>();
        }
    }

    /**
     * Processes all collisions for the current frame.
     **/
    public void ProcessCollisions()
    {
        // Counts numb pairs down by the frame time and drops expired ones; i-- makes up for
        // RemoveAt shifting later items left.
        for (int i = 0; i < numbCollisions.Count; i++)
        {
            numbCollisions[i].numbnessCounter -= GlobalTime.smoothDeltaTime;
            if (numbCollisions[i].numbnessCounter < 0)
            {
                numbCollisions.RemoveAt(i);
                i--;
            }
        }

        // Removes later copies of each pair in either order, so a pair reported from both sides is
        // handled once this frame.
        for (int i = 0; i < collisions.Count; i++)
        {
            SingleCollision col = collisions[i];
            for (int j = i + 1; j < collisions.Count; j++)
            {
                SingleCollision otherCol = collisions[j];
                if ((col.a == otherCol.a && col.b == otherCol.b) ||
                    (col.b == otherCol.a && col.a == otherCol.b))
                {
                    collisions.RemoveAt(j);
                    j--;
                }
            }
        }

        foreach (SingleCollision col in collisions)
        {
            // Skips pairs whose objects are already marked for deletion, including shots marked
            // earlier in this same pass.
            ActiveObject actO1 = ActiveObjectForCollider(col.a);
            if (actO1.markedForDeletion)
            {
                continue;
            }
            ActiveObject actO2 = ActiveObjectForCollider(col.b);
            if (actO2.markedForDeletion)
            {
                continue;
            }
            // Two colliders on the same object never collide with each other.
            if (actO1 == actO2)
            {
                continue;
            }
            if (actO1.mainBehaviour is BaseShot || actO2.mainBehaviour is BaseShot)
            {
                // If actO1 is not a shot, actO2 is; either way cBehaviour and otherCol end up
                // referring to the side the shot hit.
                BaseShot shot;
                ICollidable cBehaviour;
                Collider otherCol;
                /* Handle shot collision */
                if ((shot = actO1.mainBehaviour as BaseShot) == null)
                {
                    shot = actO2.mainBehaviour as BaseShot;
                    if (shot.owner == actO1.mainBehaviour)
                    {
                        /* Rocket can't collide with ownner */
                        continue;
                    }
                    cBehaviour = actO1.mainBehaviour as ICollidable;
                    otherCol = col.a;
                    if (cBehaviour == null)
                    {
                        continue;
                    }
                    // When the owner is part of a larger combatant, hits on any part sharing that
                    // root are ignored.
                    if (shot.owner.rootObject != null)
                    {
                        if (cBehaviour is Combatant && 
                            ((Combatant)cBehaviour).rootObject == shot.owner.rootObject)
                        {
                            /* Parts of a combatant can't hit each-other. The only collisions
                             * that count are with the parent (in this case actO1). */
                            continue;
                        }
                    }
                    // The shot is marked for deletion once it hits something that counts, so later
                    // pairs with it this frame are skipped.
                    actO2.markedForDeletion = true;
                }
                else
                {
                    cBehaviour = actO2.mainBehaviour as ICollidable;
                    otherCol = col.b;
                    if (cBehaviour == null)
                    {
                        /* If actO2.mainBehaviour doesn't implement ICollidable
                         * we cannot handle the collision as hitting us with a 
                         * projectile has no consequences.
                         */
                        continue;
                    }
                    if (shot.owner == cBehaviour)
                    {
                        /* Rocket can't collide with ownner */
                        continue;
                    }
                    if (shot.owner.rootObject != null)
                    {
                        if (cBehaviour is Combatant && 
                            ((Combatant)cBehaviour).rootObject == shot.owner.rootObject)
                        {
                            /* Parts of a combatant can't hit each-other. The only collisions
                             * that count are with the parent (in this case actO1). */
                            continue;
                        }
                    }
                    actO1.markedForDeletion = true;
                }
                // The shot is still consumed here, but no sparks, impulse or damage follow.
                if (cBehaviour is IEventTrigger)
                {
                    /* Ignore collision as cBehaviour will receive a OnTrigger event. */
                    continue;
                }

                /* Spawn impact sparks at the position of the projectile */
                ParticleSystem impactSparks = MainGame.Instance.impactSparkParticleSystem;
                // One shared particle system is moved to the shot, given the shot's rotation and
                // turned 180 degrees, then emits 5 particles.
                Transform impactSparksT = impactSparks.transform;
                impactSparksT.position = shot.CachedTransform.position;

                /* If the shot has a BoxCollider we can get its correct impact radius
                 * from this BoxCollider. */
                BoxCollider shotBoxCollider = shot.GetComponent<BoxCollider>();
                if (shotBoxCollider != null)
                {
                    // Moves the sparks forward by a quarter of the box's length along the shot's
                    // forward axis.
                    impactSparksT.position = impactSparksT.position + 
                        shot.CachedTransform.forward * shotBoxCollider.size.z / 4.0f;
                }
                impactSparksT.localRotation = shot.CachedTransform.localRotation;
                impactSparksT.Rotate(impactSparksT.up, 180.0f);

                // The impulse that follows adds the shot's momentum divided by the target's mass:
                // a shot of mass 1 at 100 units per second adds 2 units per second to a target of
                // mass 50.
                impactSparks.Emit(5);

                /* Calculate velocity change from shot hiting target. */
                cBehaviour.Velocity += shot.Velocity * shot.Mass / cBehaviour.Mass;

                /* Hit target. */
                if (cBehaviour is IDamageable)
                {
                    /* Calculate the direction of the damage before applying it because
                     * otherwise the direction of our shot will change due to the 
                     * velocity change and we will get weird visual glitches.
                     */

                    bool ownerIsFriendly = false;
                    // A combatant target takes no damage from an owner with the same affinity;
                    // other damageables are hit unless DebugUtils.NoShotDamage is set.
                    if (cBehaviour is Combatant)
                    {
                        if (shot.owner.affinity == ((Combatant)cBehaviour).affinity)
                        {
                            ownerIsFriendly = true;
                        }
                    }

                    if (!ownerIsFriendly && !DebugUtils.NoShotDamage)
                    {
                        /* Calculate bullet direction. */
                        Vector3 bulletDir = shot.Velocity;
                        bulletDir.Normalize();
                        // Casts a ray from 1000 units back along the shot's direction against the
                        // hit collider to find the entry point, and passes it to AddDamage
                        // relative to the target's position.
                        Vector3 rayOrigin = bulletDir * -1000.0f + shot.CachedTransform.position;
                        Ray ray = new Ray(rayOrigin, bulletDir);
                        RaycastHit hitInfo = new RaycastHit();
                        if (otherCol.Raycast(ray, out hitInfo, 2000.0f))
                        {
                            ((IDamageable)cBehaviour).AddDamage(shot.Damage, 
                                hitInfo.point - cBehaviour.CachedTransform.position);
                        }
                        else
                        {
                            // If the ray misses, the point used is the closest point on the shot's
                            // line to the target's position, not before the ray origin; bulletDir
                            // has unit length, so mag is 1 and percentAlongLine equals the dot
                            // product.
                            Vector3 line = bulletDir;
                            float mag = line.magnitude;
                            Vector3 lineDir = line / mag;
                            Vector3 v = cBehaviour.CachedTransform.position - rayOrigin;
                            float dot = Vector3.Dot(lineDir, v);
                            if (dot < 0.0f)
                            {
                                dot = 0.0f;
                            }
                            float percentAlongLine = dot / mag;
                            Vector3 pointOnLine = percentAlongLine * bulletDir + rayOrigin;
                            ((IDamageable)cBehaviour).AddDamage(shot.Damage,
                                pointOnLine - cBehaviour.CachedTransform.position);
                        }
                    }
                }

                /* Player shot down an enemy? */ 
                if (cBehaviour is BaseShip)
                {
                    // A kill is counted only when OnHitByProjectile leaves the ship marked for
                    // deletion and the shooter is the player.
                    BaseShip s = (BaseShip)cBehaviour;
                    s.OnHitByProjectile(shot);
                    if (s.ActiveObj.markedForDeletion && shot.owner == MainGame.Instance.Player)
                    {
                        PS.Utils.Logger.Log("Player shot one down!");
                        MainGame.Instance.Mission.IncreasePlayerKillCount();
                    }
                }

                /* Play impact sound. */
                if (shot is BaseRocket)
                {
                    // A rocket always plays its explosion; otherwise the sound depends on what was
                    // hit, and other targets play none.
                    SoundManager.Instance.PlaySound(shot.CachedTransform.position, SoundManager.Instance.SFX_RocketExplosion);
                }
                else if (cBehaviour is BaseShip || cBehaviour is EnemyTurretPlatform)
                {
                    SoundManager.Instance.PlaySound(shot.CachedTransform.position, SoundManager.Instance.SFX_CollisionShipLaser);
                }
                else if (cBehaviour is Mine)
                {
                    SoundManager.Instance.PlaySound(shot.CachedTransform.position, SoundManager.Instance.SFX_CollisionMineLaser);
                }
                else if (cBehaviour is Asteroid)
                {
                    SoundManager.Instance.PlaySound(shot.CachedTransform.position, SoundManager.Instance.SFX_CollisionAsteroidLaser);
                }
            }
            /* Handle direct object-to-object collisions if both objects
             * are ICollidable.
             */
            if (actO1.mainBehaviour is ICollidable && actO2.mainBehaviour is ICollidable)
            {
                /* Find whether the objects are parts of the same combatant
                 * in which case we ignore the current collision */
                ICollidable cBehaviourFirst = actO1.mainBehaviour as ICollidable;
                // A shot pair handled above also reaches this block when both behaviours are
                // ICollidable.
                ICollidable cBehaviourSecond = actO2.mainBehaviour as ICollidable;
                if (cBehaviourFirst is Combatant && cBehaviourSecond is Combatant)
                {
                    if ((
                            (Combatant)cBehaviourFirst).rootObject != null &&
                            ((Combatant)cBehaviourFirst).rootObject == 
                            ((Combatant)cBehaviourSecond).rootObject)
                    {
                        continue;
                    }
                }

                // Radii come from each collider read as a SphereCollider and scaled by the x of
                // its lossy scale, so radius 2 at scale 3 counts as 6.
                float totalMass = cBehaviourFirst.Mass + cBehaviourSecond.Mass;

                /* Find how much to move each object the collision arrow. */
                float radius1 = ((SphereCollider)col.a).radius *
                    col.a.transform.lossyScale.x;
                float radius2 = ((SphereCollider)col.b).radius *
                    col.b.transform.lossyScale.x;

                float collisionRadius = radius1 + radius2;

                Vector3 collisionDir = col.b.transform.position - col.a.transform.position;
                // Separation is worked out in the horizontal plane; height differences are
                // ignored.
                collisionDir.y = 0.0f;
                float dist = collisionDir.magnitude;

                // A pair only counts as overlapping when its horizontal centre distance is below
                // the sum of the radii, whatever the physics engine reported.
                if (dist < collisionRadius)
                {
                    /* Add to the numbCollisions list so that the objects don't
                     * keep on colliding, causing weird bugs.
                     */
                    bool numb = IsCollisionNumb(cBehaviourFirst, cBehaviourSecond);
                    // Only a new contact is added; an existing numb entry keeps its remaining
                    // time.
                    if (!numb)
                    {
                        NumbCollision numbCol = new NumbCollision();
                        numbCol.a = cBehaviourFirst;
                        numbCol.b = cBehaviourSecond;
                        numbCollisions.Add(numbCol);
                    }
                    
                    // Pushes the objects apart by the overlap, split by mass so the lighter one
                    // moves more: with masses 1 and 3 and a 2-unit overlap, the first moves 1.5
                    // back and the second 0.5 forward.
                    float pen = collisionRadius - dist;
                    collisionDir.Normalize();

                    cBehaviourFirst.CachedTransform.position +=
                        collisionDir * (-cBehaviourSecond.Mass / totalMass) * pen;
                    cBehaviourSecond.CachedTransform.position +=
                        collisionDir * (cBehaviourFirst.Mass / totalMass) * pen;

                    /* Always inflict some collision damage, even if we are currently
                     * in the numb state. */
                    float damageArea = 12.0f;
                    if (!numb)
                    {
                        /* Play collision sound, but only if we are not yet in
                         * numb state. */
                        if (cBehaviourFirst is BaseDebris || cBehaviourSecond is BaseDebris)
                        {
                            // Debris contacts use a smaller divisor, so the same relative speed
                            // deals three times the damage.
                            damageArea = 4.0f;
                            /* Play asteroid sound. */
                            BaseDebris asteroid =
                                (BaseDebris)(cBehaviourFirst is BaseDebris ? 
                                    cBehaviourFirst : cBehaviourSecond);
                            SoundManager.Instance.PlaySound(
                                asteroid.CachedTransform.position,
                                SoundManager.Instance.SFX_CollisionAsteroidShip);
                        }
                        else if (cBehaviourFirst is BaseShip && cBehaviourSecond is BaseShip)
                        {
                            /* Play two spaceship collision sound. */
                            SoundManager.Instance.PlaySound(
                                cBehaviourFirst.CachedTransform.position,
                                SoundManager.Instance.SFX_CollisionShipShip);
                        }
                    }

                    // A friendly combatant touching a friendly carrier counts as entering it: no
                    // collision damage, and the player starts landing if the mission is waiting
                    // for it.
                    bool entering = false;
                    if (cBehaviourFirst is Combatant &&
                        (cBehaviourFirst as Combatant).affinity == Affinity.FRIENDLY &&
                        cBehaviourSecond is FriendlyCarrier)
                    {
                        entering = true;
                        if (cBehaviourFirst == MainGame.Instance.Player && 
                            MainGame.Instance.Mission.WaitingForLanding)
                        {
                            MainGame.Instance.Mission.CommenceLanding();
                        }
                    }
                    if (cBehaviourSecond is Combatant &&
                        (cBehaviourSecond as Combatant).affinity == Affinity.FRIENDLY &&
                        cBehaviourFirst is FriendlyCarrier)
                    {
                        entering = true;
                        if (cBehaviourSecond == MainGame.Instance.Player && 
                            MainGame.Instance.Mission.WaitingForLanding)
                        {
                            MainGame.Instance.Mission.CommenceLanding();
                        }
                    }

                    /* Deal collision damage, except if objects are in numb state
                     * or they are mines as they then have their own rules.
                     */
                    if (!numb && !entering)
                    {
                        // massDiff is the relative speed. Each side takes relative speed /
                        // damageArea times the other's mass over its own, with that ratio capped
                        // at 2 and the damage at 20: mass 1 hitting mass 4 at relative speed 30
                        // takes 2 * 30 / 12 = 5, and the heavier takes 0.25 * 30 / 12 = 0.625.
                        float massDiff = (cBehaviourFirst.Velocity - cBehaviourSecond.Velocity).magnitude;
                        float maxFactor = 2.0f;
                        float factor = cBehaviourSecond.Mass / cBehaviourFirst.Mass;
                        if (factor > maxFactor)
                        {
                            factor = maxFactor;
                        }
                        float damage = factor * massDiff / damageArea;
                        float invFactor = cBehaviourFirst.Mass / cBehaviourSecond.Mass;
                        if (invFactor > maxFactor)
                        {
                            invFactor = maxFactor;
                        }
                        float invDamage = invFactor * massDiff / damageArea;
                        float maxDamage = 20.0f;
                        damage = Mathf.Min(damage, maxDamage);
                        invDamage = Mathf.Min(invDamage, maxDamage);

                        /* Ships other than the player take less collision damage
                         * than the player and debrises. */
                        if (!(cBehaviourFirst is BaseDebris) && cBehaviourFirst != MainGame.Instance.Player)
                        {
                            // Objects that are neither debris nor the player take less: the first
                            // side's damage is scaled by 0.3, the second side's by 0.6.
                            damage *= 0.3f;
                        }
                        if (!(cBehaviourSecond is BaseDebris) && cBehaviourSecond != MainGame.Instance.Player)
                        {
                            invDamage *= 0.6f;
                        }

                        // Without a mine both sides are damaged along opposite directions; with a
                        // mine only a non-friendly combatant is hurt, by the mine's Damage, and
                        // the mine destroys itself with a huge hit.
                        if (!(cBehaviourFirst is Mine) && !(cBehaviourSecond is Mine))
                        {
                            if (cBehaviourFirst is IDamageable)
                            {
                                ((IDamageable)cBehaviourFirst).AddDamage(damage, collisionDir);
                            }
                            if (cBehaviourSecond is IDamageable)
                            {
                                ((IDamageable)cBehaviourSecond).AddDamage(invDamage, collisionDir * -1);
                            }
                        }
                        else
                        {
                            if (cBehaviourFirst is Mine)
                            {
                                if (cBehaviourSecond is Combatant &&
                                    ((Combatant)cBehaviourSecond).affinity != Affinity.FRIENDLY)
                                {
                                    ((IDamageable)cBehaviourSecond).AddDamage(((Mine)cBehaviourFirst).Damage, collisionDir * -1);
                                    /* Destroy the mine. */
                                    ((Mine)cBehaviourFirst).AddDamage(1000000f, Vector3.forward);
                                }
                            }
                            else
                            {
                                if (cBehaviourFirst is Combatant && 
                                    ((Combatant)cBehaviourFirst).affinity != Affinity.FRIENDLY)
                                {
                                    ((IDamageable)cBehaviourFirst).AddDamage(((Mine)cBehaviourSecond).Damage, collisionDir);
                                    /* Destroy the mine. */
                                    ((Mine)cBehaviourSecond).AddDamage(1000000f, Vector3.forward);
                                }
                            }
                        }
                    }

                    /* Apply collision response. */
                    collisionDir = col.b.transform.position - col.a.transform.position;
                    // Recomputes the direction in full 3D before the bounce. factorX gives an
                    // elastic exchange along that line: equal masses of 1 with speeds of 4 and 0
                    // along it give factorX 4, so the first ends at 0 and the second at 4.
                    collisionDir.Normalize();
                    float projA = Vector3.Dot(cBehaviourFirst.Velocity, collisionDir);
                    float projB = Vector3.Dot(cBehaviourSecond.Velocity, collisionDir);

                    float factorX = 2.0f * (projA - projB) / (cBehaviourFirst.Mass + cBehaviourSecond.Mass);
                    Vector3 newVelA = cBehaviourFirst.Velocity - (collisionDir * (factorX * cBehaviourSecond.Mass));
                    Vector3 newVelB = cBehaviourSecond.Velocity + (collisionDir * (factorX * cBehaviourFirst.Mass));
                    // Vertical velocity is cleared so objects stay in their plane.
                    newVelA.y = 0.0f;
                    newVelB.y = 0.0f;
                    cBehaviourFirst.Velocity = newVelA;
                    cBehaviourSecond.Velocity = newVelB;
                }
            }
            
            // Waypoints react only to the player ship, and only while the waypoint component is
            // enabled.
            if (actO1.mainBehaviour is Waypoint || actO2.mainBehaviour is Waypoint)
            {
                /* Figure out what part of the collision we care about (e.g.
                 * Waypoint or BaseShip). 
                 **/
                Waypoint waypoint = null;
                BaseShip spaceShip = null;
                if (actO1.mainBehaviour is Waypoint)
                {
                    waypoint = actO1.mainBehaviour as Waypoint;
                    spaceShip = actO2.mainBehaviour as BaseShip;
                }
                else if (actO2.mainBehaviour is Waypoint)
                {
                    waypoint = actO2.mainBehaviour as Waypoint;
                    spaceShip = actO1.mainBehaviour as BaseShip;
                }
                if (spaceShip == null || spaceShip != MainGame.Instance.Player)
                {
                    /* We only want to detect the player successfully
                     * reaching a waypoint.
                     */
                    continue;
                }

                /* Ignore the reach of inactive waypoints. */
                if (!waypoint.enabled) continue;

                /* Handle waypoint being reached. */
                waypoint.OnWaypointReached();
            }

            // A combatant touching an event trigger calls its OnTrigger once per pass for each
            // distinct pair.
            if (actO1.mainBehaviour is IEventTrigger || 
                actO2.mainBehaviour is IEventTrigger)
            {
                /* Figure out what part of the collision we care about (e.g.
                 * EventTrigger (a part of a level). */
                IEventTrigger eventTrigger = null;
                Combatant combatant = null;
                if (actO1.mainBehaviour is IEventTrigger)
                {
                    eventTrigger = actO1.mainBehaviour as IEventTrigger;
                    combatant = actO2.mainBehaviour as Combatant;
                }
                else if (actO2.mainBehaviour is IEventTrigger)
                {
                    eventTrigger = actO2.mainBehaviour as IEventTrigger;
                    combatant = actO1.mainBehaviour as Combatant;
                }
                if (combatant == null)
                {
                    /* We only handle collisions between a combatant 
                     * an an event trigger, so we are done here.
                     */
                    continue;
                }

                /* Handle event triggering. */
                eventTrigger.OnTrigger(combatant);
            }
        }
        // Pairs are used up each pass, so overlapping colliders must be reported again every frame
        // to keep colliding.
        collisions.Clear();
    }
	
	/// <summary>
	/// Two colliders in report order; ProcessCollisions matches copies in either order.
	/// </summary>
	private struct SingleCollision
	{
		public Collider a;
		public Collider b;

        public SingleCollision(Collider a, Collider b)
        {
            this.a = a;
            this.b = b;
        }
	}
}
