/*
 * Drives one ship's AI every frame. It is a MonoBehaviour paired with a BaseShip, and it picks
 * targets and sets the ship's SpeedTarget and TurnVelocityTarget, firing, rockets, afterburner,
 * barrel rolls and evasive maneuvers. Update first caches the ship's pose. Then an active
 * EvasiveManeuver drives the ship, or an agitated chase follows one target, or a state machine
 * over AIState calls the SteerTo and SteerFor methods; it ends with turn-balance bookkeeping and a
 * fire check. Hits reported through the ship's onHitByProjectile event build evasion and agitation
 * levels that can start a maneuver or an agitated chase. Collision, hit and target estimates come
 * back from AIUtils as AIProbability levels that are compared against HIGH.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using PS.Utils;

/// <summary>
/// Needs a BaseShip on the same GameObject, because Awake fetches it and nearly every method
/// dereferences it.
/// </summary>
[RequireComponent(typeof(BaseShip))]
public class BaseShipAIController : MonoBehaviour
{
    /// <summary>
    /// Skill sets afterburner block times, the cap-ship approach speed, the turn-around speed when
    /// a target is behind, and whether the afterburner fires when retreating from a capital ship;
    /// low skill also lowers the agitation threshold.
    /// </summary>
    public enum AiSkill
    {
        low,
        medium,
        high
    }

    /// <summary>
    /// Courage selects the evasion and agitation thresholds and the afterburner range in head-on
    /// passes, and shifts the firing estimates when aggressive; cowards also skip the check that
    /// keeps them fighting a shooter they are likely to hit.
    /// </summary>
    public enum AiCourage
    {
        coward,
        normal,
        aggressive
    }

    /// <summary>
    /// The top-level behaviour chosen in Update's switch; the transitions there go through the
    /// aiState property, so hintDontChangeState can freeze them.
    /// </summary>
    public enum AIState
    {
        idle,
        navigateToWaypoint,
        flee,
        attackFreely,
        attackSpecifics,
        stayCloseToSpecificsToDefend
    }

    /// <summary>
    /// Ratings for candidate maneuvers in StartEvasiveManeuver. The code adds to and subtracts from
    /// these values, so a rating can fall below No or rise above Great, and comparisons then use
    /// the underlying integers.
    /// </summary>
    protected enum EvasiveManeuverMatch {
        No = 0,
        Poor,
        Medium,
        Good,
        Great
    }

    /// <summary>
    /// When set, GetPotentialCollidables returns an empty list and GetMostLikelyCollision reports
    /// LOW, so there is no collision avoidance and no afterburner safety veto.
    /// </summary>
    public bool hintDontAvoidCollisions;
    public bool hintNeverFlee = true;
    /// <summary>
    /// Makes StartEvasiveManeuver return at once; evasion necessity still builds up and resets in
    /// OnHitByProjectile.
    /// </summary>
    public bool hintDontEvadeFire;
    /// <summary>
    /// Freezes aiState, because the setter ignores writes while this is true, including the
    /// attackFreely assignment in Awake.
    /// </summary>
    public bool hintDontChangeState;
    //this next is used to determine when an AI to use a barrel roll
    public bool hintDontUseBarrelRoll;

    /// <summary>
    /// Backing field; SteerForWaypoint writes it directly when the route ends, which is the only
    /// write in this class that bypasses hintDontChangeState.
    /// </summary>
    protected AIState aiState_;
    public AIState aiState
    {
        get { return this.aiState_; }
        set
        {
            if (this.hintDontChangeState)
            {
                return;
            }
            this.aiState_ = value;
        }
    }

    public AiSkill skill = AiSkill.medium;
    public AiCourage courage = AiCourage.normal;

    protected BaseShip ship;
    public BaseShip Ship
    {
        get { return ship; }
    }
    /// <summary>
    /// The ship being attacked, chosen in Update's state machine or forced by EnterAgitatedState,
    /// and handed to the ship as its rocket target each frame. A change of it resets the
    /// barrel-roll compensation at the end of Update.
    /// </summary>
    protected BaseShip currentTargetShip;

    /// <summary>
    /// Pose copied from the ship at the start of each unpaused Update; the helpers read these
    /// instead of the transform, so calls from event handlers such as OnHitByProjectile see the
    /// values of the last Update.
    /// </summary>
    protected Vector3 cachedPos;
    protected Vector3 cachedCenterPos;
    protected Vector3 cachedFwd;

    /// <summary>
    /// Lead compensation against a rolling target. accountForBarrelRoll grows by Inc per second
    /// while the target rolls and shrinks by Dec per second otherwise, staying within 0 to 1; it is
    /// passed to AIUtils aiming and hit-probability calls after being multiplied by
    /// accountForBarrelRollScalar.
    /// </summary>
    protected float accountForBarrelRollInc = 0.3f;
    protected float accountForBarrelRollDec = 0.2f;
    protected float accountForBarrelRoll;

    /// <summary>
    /// Tracks recent reversals of the target's roll direction: each flip adds 0.3, the level decays
    /// 0.1 per second and is clamped to 0..1, and accountForBarrelRoll never drops below it while
    /// the target is not rolling. Example: two quick flips give 0.6, which takes about six seconds
    /// of steering at that fighter to decay.
    /// </summary>
    protected float accountForBarrelRollRecentDirectionChangesInc = 0.3f;
    protected float accountForBarrelRollRecentDirectionChangesDec = 0.1f;
    protected float accountForBarrelRollRecentDirectionChanges;

    protected float accountForBarrelRollScalar = 1f;
    //this next is used to determine when the ship is attacking an enemy that is currently in the middle of a barrel roll
    protected bool targetRolling;
    /// <summary>
    /// Sign of the target's current roll (+1 or -1), compared each frame to detect a change of
    /// direction.
    /// </summary>
    protected int targetRollSign;

    /// <summary>
    /// Ships this AI is ordered to destroy. A non-empty list pushes attackFreely into
    /// attackSpecifics, and pushes idle there when at least one listed ship is active; destroyed
    /// entries are removed at the start of each Update.
    /// </summary>
    public List<BaseShip> specificsToDestroy = new List<BaseShip>();
    /// <summary>
    /// Ships never to be targeted or fired near: GetBestTarget scores them zero, and
    /// FireIfGoodPosition drops them from its list to hit and adds them to its list to spare.
    /// </summary>
    public List<BaseShip> specificsToNotHarm = new List<BaseShip>();

    /// <summary>
    /// Agitation decays by agitationDecay per second in Update and is reset by EnterAgitatedState.
    /// agitatedCalmDownCounter, set there, makes Update chase that target until the counter reaches
    /// zero or the target is gone.
    /// </summary>
    protected float agitationLevel;
    protected float agitationThreshold;
    protected float agitatedCalmDownCounter;
    protected float agitationDecay;

    /// <summary>
    /// The maneuver in progress. While it is non-null it owns steering in Update and blocks new
    /// maneuvers and the defend-range check; OnEvasiveManeuverComplete clears it and starts
    /// evasionNumbnessCounter, so hits are ignored for evasion for 1.5 seconds.
    /// </summary>
    protected EvasiveManeuver evasiveManeuver;
    /// <summary>
    /// Each evadable hit adds 0.6. The level decays by evasionDecay per second, and once it exceeds
    /// evasionThreshold it triggers a maneuver and resets to zero.
    /// </summary>
    protected float evasionNecessityLevel;
    protected float evasionThreshold;
    protected float evasionDecay;
    protected float evasionNumbnessCounter;

    /// <summary>
    /// Offset added to the bearing of a capital ship to fly away from it. It is picked at random
    /// once per close approach, and capShipFlyAwayAngleSet is cleared again when the ship goes
    /// beyond the far range.
    /// </summary>
    protected float capShipFlyAwayAngle = 180;
    protected bool capShipFlyAwayAngleSet = false;

    public List<BaseShip> specificsToDefend = new List<BaseShip>();
    /// <summary>
    /// Hysteresis for defending. Getting more than 300 units from the nearest defended ship
    /// switches to stayCloseToSpecificsToDefend, which flies back until the ship is within 150 and
    /// then goes idle.
    /// </summary>
    protected float defenseDistanceToReturnTo = 150f;
    protected float defenseDistanceThreshold = 300f;

    /// <summary>
    /// Route for navigateToWaypoint. currentWaypoint starts at the first entry in Awake and
    /// advances when the ship is within waypointDistanceThreshold; at the end it wraps to the first
    /// entry when loopBetweenPoints is set, and becomes null otherwise.
    /// </summary>
    public bool loopBetweenPoints;
    public List<Transform> waypoints = new List<Transform>();
    protected Transform currentWaypoint;
    protected float waypointDistanceThreshold = 15f;

    protected WingGroupMember wingGroupMember;

    /// <summary>
    /// Seconds before the afterburner may be used again. It counts down only inside
    /// UseAfterburnerIfNotBlockedAndSafe, so time is spent against it only on frames that ask for
    /// the afterburner.
    /// </summary>
    protected float afterburnerBlockCounter;
    /// <summary>
    /// Seconds until another head-on break roll may start. It starts at 5, so no break roll happens
    /// in the first five seconds; Update counts it down, and it is set to 7 to 15 seconds after
    /// each roll sequence.
    /// </summary>
    protected float barrelRollBlockCounter = 5f;
    /// <summary>
    /// Rolls left in the current sequence, counting the one in progress; Update starts the next
    /// roll when the fighter finishes one.
    /// </summary>
    protected int numBarrelRolls = 0;
    /// <summary>
    /// Chosen together with the roll count: whether the afterburner fires once the last roll ends,
    /// and which side every roll in the sequence goes to.
    /// </summary>
    protected bool afterburnerAfterRolls = false;
    protected bool barrelRollGoesToRight;

    /// <summary>
    /// Signed seconds spent turning one way, counted as positive for a non-negative TurnVelocity
    /// because Mathf.Sign(0) is 1. While turnLimitsImposed is set, the dogfight branches force
    /// turns away from the built-up side; it is set when the magnitude reaches turnBalanceLimit and
    /// stays set until the magnitude falls to turnBalanceRecoveryThreshold.
    /// </summary>
    protected float turnBalance;
    protected float turnBalanceLimit;
    protected float turnBalanceRecoveryThreshold;
    protected bool turnLimitsImposed;

    /// <summary>
    /// Per-frame text describing the branch taken. Several steering methods rebuild it from
    /// scratch, so it reflects the last of them that ran.
    /// </summary>
    public string debugText = "Debug Text";

    /// <summary>
    /// Debug spheres collected during Update, cleared at its start and drawn by OnDrawGizmos.
    /// </summary>
    protected List<GizmoObject> gizmos = new List<GizmoObject>();
    protected class GizmoObject {
        public Vector3 pos;
        public Color color;
        public float size = 3f;
        public GizmoObject (Vector3 p, float s, Color c) {
            this.size = s;
            this.pos = p;
            this.color = c;
        }
    }

    /// <summary>
    /// Subscribes to the ship's hit event (OnDestroy removes the same handler), starts at the first
    /// waypoint at half speed in attackFreely, then sets tuning from skill, courage and difficulty.
    /// If hintDontChangeState is already set, the state assignment is ignored and the AI starts in
    /// idle, the enum's default value.
    /// </summary>
    protected virtual void Awake()
    {
        this.ship = this.GetComponent<BaseShip>();
       
        this.ship.onHitByProjectile += new BaseShip.HitByProjectile(this.OnHitByProjectile);

        this.wingGroupMember = this.GetComponent<WingGroupMember>();
        if (this.waypoints.Count != 0)
        {
            this.currentWaypoint = this.waypoints[0];
        }

        this.ship.SpeedTarget = this.ship.SpeedMax * 0.5f;
        this.aiState = AIState.attackFreely;

        this.InitializeParameters();

    }

    protected virtual void OnDestroy()
    {
        if (this.ship != null)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in Awake.
            this.ship.onHitByProjectile -= new BaseShip.HitByProjectile(this.OnHitByProjectile);
        }
    }

    /// <summary>
    /// Reads the current game difficulty, so GameStateManager must be available when Awake runs.
    /// Example: medium skill draws an initial afterburner block of 0 to 2.5 seconds, which is
    /// halved to 0 to 1.25 on Hard or above.
    /// </summary>
    protected virtual void InitializeParameters()
    {
        GameDifficulty gameDifficulty = GameStateManager.Instance.CurrentState.difficulty;

        switch(this.skill) {
            case AiSkill.high:
                this.afterburnerBlockCounter = 0f; break;
            case AiSkill.medium:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(0f, 2.5f); break;
            case AiSkill.low:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(0f, 5f); break;
            default:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(0f, 5f); break;
        }

        if (gameDifficulty >= GameDifficulty.Hard) {
            this.afterburnerBlockCounter *= 0.5f;
        }

        // Every skill gets the same turn-balance limit of 4 seconds, released again at 2.
        switch(this.skill) {
            case AiSkill.low:
                this.turnBalanceLimit = 4;
                this.turnBalanceRecoveryThreshold = 2;
                break;
            case AiSkill.medium:
                this.turnBalanceLimit = 4;
                this.turnBalanceRecoveryThreshold = 2;
                break;
            case AiSkill.high:
                this.turnBalanceLimit = 4;
                this.turnBalanceRecoveryThreshold = 2;
                break;
            default:
                this.turnBalanceLimit = 4;
                this.turnBalanceRecoveryThreshold = 2;
                break;
        }

        // Normal courage evades soonest, with threshold 4 and decay 0.6 per second: about seven
        // hits close together start a maneuver (7 × 0.6 = 4.2 > 4). The other courages need more
        // than 5, which is nine hits at 0.6, and their level decays faster.
        switch (this.courage)
        {
            case AiCourage.coward:
                this.evasionThreshold = 5f;
                this.evasionDecay = 1f;
                break;

            case AiCourage.normal:
                this.evasionThreshold = 4f;
                this.evasionDecay = 0.6f;
                break;

            case AiCourage.aggressive:
                this.evasionThreshold = 5f;
                this.evasionDecay = 1f;
                break;

            default:
                this.evasionThreshold = 5f;
                this.evasionDecay = 1f;
                break;
        }
        // Agitation thresholds by courage: normal is the hardest to agitate at 10, coward 5,
        // aggressive 4.
        switch (this.courage) {
            case AiCourage.coward:
                this.agitationThreshold = 5f;
                this.agitationDecay = 0.3f;
                break;
            case AiCourage.normal:
                this.agitationThreshold = 10f;
                this.agitationDecay = 0.3f;
                break;
            case AiCourage.aggressive:
                this.agitationThreshold = 4f;
                this.agitationDecay = 0.3f;
                break;
            default:
                this.agitationThreshold = 4f;
                this.agitationDecay = 0.3f;
                break;
        }

        // Low skill overrides the courage choice with a threshold of 3.
        if (this.skill == AiSkill.low) {
            this.agitationThreshold = 3f;
        }
    }

    /// <summary>
    /// Switches to stayCloseToSpecificsToDefend when the nearest defended ship is farther than
    /// defenseDistanceThreshold; does nothing when there are no defended ships or during a
    /// maneuver. The attack states call it after choosing their steering, so the new state acts
    /// from the next frame.
    /// </summary>
    protected virtual void CheckIfOutsideRangeOfDefensibles()
    {
        if (this.specificsToDefend.Count == 0 || this.evasiveManeuver != null)
        {
            return;
        }

        BaseShip other;
        float closestDistanceFromSpecificsToDefend = AIUtils.GetClosestDistance(this.ship, this.specificsToDefend, out other);

        if (closestDistanceFromSpecificsToDefend > this.defenseDistanceThreshold)
        {
            this.aiState = AIState.stayCloseToSpecificsToDefend;
        }
    }

    /// <summary>
    /// Order matters. Pose caching comes first because the helpers read the cached values; an
    /// active maneuver or the agitated chase returns early and skips the state machine; the
    /// target-change reset and firing run last. Nothing runs while the game is paused.
    /// </summary>
    protected virtual void Update()
    {
        if (MainGame.Instance != null && MainGame.Instance.Paused)
        {
            return;
        }

        this.gizmos.Clear();

        this.cachedPos = this.ship.CachedTransform.position;
        this.cachedCenterPos = this.ship.CenterPosition;
        this.cachedFwd = this.ship.CachedTransform.forward;

        //firing rockets
        this.ship.RocketTarget = this.currentTargetShip;
        // Torpedoes are launched only at capital ships, whether their shields are up or not. Other
        // rockets go at non-capital targets or at capital ships whose phase shields are down.
        // Launching also needs RocketTargetCounter to read exactly 1 and rockets left.
        if (this.ship.RocketTargetCounter == 1 && this.ship.NumRockets != 0)
        {
            if (((this.ship.RocketPrefabType is Torpedo) && (this.currentTargetShip is CapitalShip)) || (!(this.currentTargetShip is CapitalShip) || !(this.currentTargetShip as CapitalShip).PhaseShieldsUp))
            {
                if (!((this.ship.RocketPrefabType is Torpedo) && !(this.currentTargetShip is CapitalShip)))
                {
                    BaseRocket rocket = this.ship.FireRocket();
                    rocket.Target = this.currentTargetShip.CachedTransform;
                }
            }
        }

        //clean out nulls from lists
        for (int i = 0; i < this.specificsToDefend.Count; i++)
        {
            // Removing at i and stepping i back re-checks the element that slid into slot i, so
            // runs of nulls are all removed; destroyed Unity objects also compare equal to null
            // here.
            if (this.specificsToDefend[i] == null)
            {
                this.specificsToDefend.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < this.specificsToDestroy.Count; i++)
        {
            if (this.specificsToDestroy[i] == null)
            {
                this.specificsToDestroy.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < this.specificsToNotHarm.Count; i++) {
            if (this.specificsToNotHarm[i] == null) {
                this.specificsToNotHarm.RemoveAt(i);
                i--;
            }
        }

        // Counts the roll block down to exactly zero, since the head-on branch only rolls when it
        // equals 0.
        if (this.barrelRollBlockCounter != 0f)
        {
            this.barrelRollBlockCounter -= GlobalTime.smoothDeltaTime;
            if (this.barrelRollBlockCounter < 0f)
            {
                this.barrelRollBlockCounter = 0f;
            }
        }

        // Chains the queued rolls. numBarrelRolls is only set after CanUseBarrelRoll confirmed a
        // BaseFighter, so the cast here is reached only for fighters. When the last roll ends and
        // afterburnerAfterRolls was picked, the block is cleared so the afterburner fires at once,
        // unless debris is present or a collision looks likely.
        if (this.numBarrelRolls != 0 && (this.ship as BaseFighter).IsNotBarrelRolling())
        {
            this.numBarrelRolls--;
            if (this.numBarrelRolls > 0)
            {
                (this.ship as BaseFighter).InitiateBarrelRoll(this.barrelRollGoesToRight);
            }
            else if (this.afterburnerAfterRolls)
            {
                this.afterburnerBlockCounter = 0f;
                if (!DebrisNear())
                {
                    this.UseAfterburnerIfNotBlockedAndSafe();
                }
            }
        }

        // Numbness after a maneuver counts down to zero; evasion accumulates again only once it is
        // exactly zero.
        if (this.evasionNumbnessCounter != 0f)
        {
            this.evasionNumbnessCounter -= GlobalTime.smoothDeltaTime;
            if (this.evasionNumbnessCounter < 0f)
            {
                this.evasionNumbnessCounter = 0f;
            }
        }

        // Example: with decay 0.6, a level of 3 drains to zero in 5 seconds without further hits.
        this.evasionNecessityLevel -= GlobalTime.smoothDeltaTime * this.evasionDecay;
        if (this.evasionNecessityLevel < 0f)
        {
            this.evasionNecessityLevel = 0f;
        }

        // A running maneuver drives the ship alone: agitation does not decay, and the state
        // machine and the target reset are skipped, but turn balance and firing still update.
        if (this.evasiveManeuver != null)
        {
            this.evasiveManeuver.Update();
            this.UpdateTurnBalance();

            this.FireIfGoodPosition();

            return;
        }

        // Example: a decay of 0.3 per second drains a level of 3 in 10 seconds.
        this.agitationLevel -= this.agitationDecay * GlobalTime.smoothDeltaTime;
        this.agitationLevel = Mathf.Max(this.agitationLevel, 0f);

        // flying marks the agitated chase. While the calm-down counter is above zero, the AI
        // attacks the target set by EnterAgitatedState whatever aiState says, and the chase ends
        // early if that target is gone.
        bool flying = false;
        if (this.agitatedCalmDownCounter != 0f)
        {
            this.agitatedCalmDownCounter -= GlobalTime.smoothDeltaTime;
            this.agitatedCalmDownCounter = Mathf.Max(this.agitatedCalmDownCounter, 0f);

            flying = true;
        }

        if (flying)
        {
            this.SteerToAttackTarget();

            if (this.currentTargetShip == null)
            {
                agitatedCalmDownCounter = 0;
            }

            this.UpdateTurnBalance();
            this.FireIfGoodPosition();

            this.debugText = "AGITATED! " + agitatedCalmDownCounter + "\n" + debugText;

            return;
        }

        // Remembered so that a target switch can reset the barrel-roll compensation after the
        // switch.
        BaseShip prevTargetShip = this.currentTargetShip;
        switch (this.aiState)
        {
            case AIState.attackFreely:

                // Re-picks the best enemy every frame; GetBestTarget's 1.3 bonus for the current
                // target keeps the choice from flickering between similar scores.
                this.currentTargetShip = this.GetBestTarget(AIUtils.GetEnemyShips(this.ship));

                this.SteerToAttackTarget();
                
                if (this.currentTargetShip == null)
                {
                    this.aiState = AIState.idle;
                }

                // Runs after the idle check, so a non-empty destroy list wins even when no target
                // was found.
                if (this.specificsToDestroy.Count != 0)
                {
                    this.aiState = AIState.attackSpecifics;
                }

                CheckIfOutsideRangeOfDefensibles();

                break;

            case AIState.attackSpecifics:

                // Falls back to any enemy when no listed ship scores above zero, for example when
                // all of them are inactive, untargetable or protected.
                this.currentTargetShip = this.GetBestTarget(this.specificsToDestroy);
                if (this.currentTargetShip == null)
                {
                    this.currentTargetShip = this.GetBestTarget(AIUtils.GetEnemyShips(this.ship));
                }

                if (this.currentTargetShip == null)
                {
                    this.aiState = AIState.idle;
                }else if (this.currentTargetShip.IsCapitalShip())
                {
                    this.SteerToAttackCapitalShip();
                }
                else
                {
                    this.SteerToAttackTarget();
                }

                CheckIfOutsideRangeOfDefensibles();

                break;

            case AIState.stayCloseToSpecificsToDefend:
                // Also goes idle when there is no current target.
                if (this.specificsToDefend.Count == 0)
                {
                    this.aiState = AIState.idle;
                }
                else if (this.currentTargetShip == null)
                {
                    this.aiState = AIState.idle;
                }else{
                    BaseShip closest;
                    float closestDistanceFromSpecificsToDefend = AIUtils.GetClosestDistance(ship, this.specificsToDefend, out closest);

                    // Within defenseDistanceToReturnTo (150) the ship goes idle, which then picks
                    // targets again; beyond it, the ship flies toward the nearest defended ship.
                    if (closestDistanceFromSpecificsToDefend < this.defenseDistanceToReturnTo)
                    {
                        this.aiState = AIState.idle;
                    }else{
                        this.SteerForPosition(closest.CachedTransform.position);
                    }
                }

                break;

            case AIState.flee:

                this.SteerToFlee();
                break;

            case AIState.navigateToWaypoint:

                // Only the wing leader follows waypoints; the other members hold their formation
                // slot relative to it.
                if (WingGroupManager.Instance.IsLeader(this.ship))
                {
                    this.SteerForWaypoint();
                }
                else
                {
                    this.SteerForWingPosition();
                }

                break;

            case AIState.idle:

                // An idle leader stops and only steers to avoid a likely collision. That path
                // returns from Update, skipping the target search, the target-change reset, turn
                // balance and firing for this frame.
                if (WingGroupManager.Instance.IsLeader(this.ship))
                {
                    this.ship.SpeedTarget = 0;
                    this.ship.TurnVelocityTarget = 0;

                    CollisionProbability probabilityOfRunInWithWall = this.GetMostLikelyCollision();
                    if (probabilityOfRunInWithWall.probability >= AIProbability.HIGH)
                    {
        	            this.SteerToAvoidCollisions();

                        return;
                    }
                }else{
                    this.SteerForWingPosition();
                }
                    
                // Attacks the specifics only if at least one is active; if all are inactive, the
                // AI stays idle and does not look for other enemies.
                if (this.specificsToDestroy.Count != 0)
                {
                    foreach (BaseShip specificToDestroy in this.specificsToDestroy)
                    {
                        if (specificToDestroy.gameObject.active)
                        {
        		            this.aiState = AIState.attackSpecifics;

                            break;
                        }
                    }
        	    }
                else
                {
                    // With no specifics, any enemy scoring above zero restarts attackFreely.
                    this.currentTargetShip = this.GetBestTarget(AIUtils.GetEnemyShips(this.ship));
                    if (this.currentTargetShip != null)
                    {
                        this.aiState = AIState.attackFreely;
                    }
                }

                break;
        }

        // Compensation learned from one target's rolls does not carry over to another target.
        if (prevTargetShip != this.currentTargetShip)
        {
            this.targetRolling = false;
            this.accountForBarrelRoll = 0;
            this.accountForBarrelRollRecentDirectionChanges = 0;
        }

        // Runs on every path that reaches here, so turn balance keeps decaying and firing stays
        // active even when idle.
        this.UpdateTurnBalance();
        this.FireIfGoodPosition();
    }

    /// <summary>
    /// Returns the enemies from AIUtils.GetEnemyShips with capital ships removed, removing them
    /// from the returned list in place with the same step-back loop as Update.
    /// </summary>
    public List<BaseShip> GetNonCapShipEnemies()
    {
        List<BaseShip> enemies = AIUtils.GetEnemyShips(this.ship);
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].IsCapitalShip())
            {
                enemies.RemoveAt(i);
                i--;
            }
        }
        return enemies;
    }

    /// <summary>
    /// Adds frame time to turnBalance only when the turn continues the side already built up, or
    /// starts from zero, so the value measures a sustained one-way turn. The dogfight branches that
    /// can circle a target call it; UpdateTurnBalance handles decay, limits and clamping.
    /// </summary>
    protected void AffectTurnBalance() {
        float turnSign = Mathf.Sign(this.ship.TurnVelocity);
        if (turnSign > 0 && this.turnBalance >= 0) {
            this.turnBalance += GlobalTime.smoothDeltaTime;
        } else if (turnSign < 0 && this.turnBalance <= 0) {
            this.turnBalance -= GlobalTime.smoothDeltaTime;
        }
    }

    /// <summary>
    /// Worked example with limit 4 and recovery 2: after four seconds of steady right turns the
    /// balance reaches 4, limits are imposed and the dogfight branches reverse the turn. Each
    /// second of turning left then takes one off, and at 2 the limits lift. The magnitude is
    /// clamped to the limit, so an overshoot cannot lengthen the recovery.
    /// </summary>
    protected void UpdateTurnBalance()
    {
        float turnSign = Mathf.Sign(this.ship.TurnVelocity);
        if (turnSign > 0 && this.turnBalance < 0) {
            this.turnBalance += GlobalTime.smoothDeltaTime;
        } else if (turnSign < 0 && this.turnBalance > 0) {
            this.turnBalance -= GlobalTime.smoothDeltaTime;
        }

        if (!this.turnLimitsImposed) {
            if (Mathf.Abs(this.turnBalance) >= this.turnBalanceLimit) {
                this.turnLimitsImposed = true;
            }
        } else {
            if (Mathf.Abs(this.turnBalance) <= this.turnBalanceRecoveryThreshold) {
                this.turnLimitsImposed = false;
            }
            // The blue gizmo marks frames spent under turn limits.
            this.gizmos.Add(new GizmoObject(cachedPos, 5, new Color(0.3f, .3f, 1f)));
        }

        if (Mathf.Abs(this.turnBalance) > this.turnBalanceLimit) { 
            this.turnBalance = this.turnBalanceLimit * Mathf.Sign(this.turnBalance);
        }
    }

    /// <summary>
    /// Candidate maneuver types. A new list is built on every access, and a subclass can override
    /// this to restrict the choices. Each type is later created by reflection through a constructor
    /// taking (BaseShip, BaseShipAIController, BaseShip).
    /// </summary>
    protected virtual List<System.Type> EvasiveManeuvers {
        get {
            List<System.Type> list = new List<System.Type>();
            list.Add(typeof(EMSnake));
            list.Add(typeof(EMBigTurnAndRun));
            list.Add(typeof(EMUTurn));
            list.Add(typeof(EMRightAngleTurns));
            list.Add(typeof(EMRoll));
            return list;
        }
    }

    /// <summary>
    /// Rates each candidate maneuver from the geometry between this ship and the shooter, keeps
    /// every type tied at the best rating, and starts one of them at random.
    /// </summary>
    public void StartEvasiveManeuver(BaseShip evadeTarget)
    {
        if (this.hintDontEvadeFire)
        {
            return;
        }

        bool canUseAfterburner = this.afterburnerBlockCounter <= 0 && this.ship is BaseFighter && (this.ship as BaseFighter).AfterburnerReady(); 
        bool canUseBarrelRoll = this.ship is BaseFighter && (this.ship as BaseFighter).IsNotBarrelRolling();

        Vector3 evadeTargetCenterPos = evadeTarget.CenterPosition;
        Vector3 evadeTargetForward = evadeTarget.CachedTransform.forward;

        Vector3 shipCenterPos = this.cachedPos;
        Vector3 shipForward = this.cachedFwd;

        // shipAngleToTarget is the angle from this ship's heading to the shooter;
        // targetAngleToShip is the angle from the shooter's heading to this ship, so small values
        // mean the shooter points at us.
        Vector3 centerToCenter = evadeTargetCenterPos - shipCenterPos;
        float shipAngleToTarget = MathUtils.SignedAngle(shipForward, centerToCenter);
        float targetAngleToShip = MathUtils.SignedAngle(evadeTargetForward, -centerToCenter);
        float distanceToTarget = centerToCenter.magnitude;

        bool shipSameDirectionAsTarget = Mathf.Abs(shipAngleToTarget) < 50;
        bool shipFreeDirectionAsTarget = Mathf.Abs(shipAngleToTarget) < 50;

        //make weighted decisions about which evasive maneuver to do now
        List<Type> availableManeuversFound = new List<Type>();
        // Starts at Poor, so a maneuver rated No or lower can never be picked, and if nothing
        // reaches Poor no maneuver starts.
        EvasiveManeuverMatch bestManeuverMatch = EvasiveManeuverMatch.Poor;

        // Each rating gets a 20% chance of a bump of one.
        float randomMixer = 0.2f;

        EvasiveManeuverMatch maneuverMatch = EvasiveManeuverMatch.Medium;

        // Snake rating: Poor when the shooter is nearly dead ahead, Good when its aim is 20 to 120
        // degrees off us or we face more than 80 degrees away from it, else Medium, then reduced
        // by distance. Example: a shooter 90 degrees to our side, aiming straight at us from 100
        // units, is Good by the third test, minus one for being beyond 80, which gives Medium.
        if (Mathf.Abs(shipAngleToTarget) < 20)
        {
            maneuverMatch = EvasiveManeuverMatch.Poor;
        }
        else if (Mathf.Abs(targetAngleToShip) > 20 && Mathf.Abs(targetAngleToShip) < 120)
        {
            maneuverMatch = EvasiveManeuverMatch.Good;
        }
        else if (Mathf.Abs(shipAngleToTarget) > 80)
        {
            maneuverMatch = EvasiveManeuverMatch.Good;
        }

        if (distanceToTarget < 15) {
            maneuverMatch--;
        }

        if (distanceToTarget > 150) {
            maneuverMatch -= 2;
        } else if (distanceToTarget > 80) {
            maneuverMatch--;
        }

        if (UnityEngine.Random.value < randomMixer) {
            maneuverMatch++;
        }

        // A strictly better rating replaces the tied list; an equal rating joins it.
        if (this.EvasiveManeuvers.Contains(typeof(EMSnake))) {
            if (maneuverMatch >= bestManeuverMatch) {
                if (maneuverMatch > bestManeuverMatch) {
                    availableManeuversFound.Clear();
                    bestManeuverMatch = maneuverMatch;
                }
                availableManeuversFound.Add(typeof(EMSnake));
            }
        }

        Logger.LogWarning("Rating Snake: " + maneuverMatch);

        // U-turn rating: Great when the shooter is at least 50 degrees off our heading, else
        // Medium, then cut by distance and ruled out beyond 100 units. Example: a shooter beside
        // us at 60 units gets Great minus two, which is Medium.
        maneuverMatch = EvasiveManeuverMatch.Medium;

        if (!shipSameDirectionAsTarget) {
            maneuverMatch = EvasiveManeuverMatch.Great;
        }

        if (distanceToTarget > 100) {
            maneuverMatch = EvasiveManeuverMatch.No;
        } else if (distanceToTarget > 80) {
            maneuverMatch -= 3;
        } else if (distanceToTarget > 50) {
            maneuverMatch -= 2;
        } else if (distanceToTarget > 30) {
            maneuverMatch -= 1;
        }

        if (UnityEngine.Random.value < randomMixer) {
            maneuverMatch++;
        }

        if (this.EvasiveManeuvers.Contains(typeof(EMUTurn))) {
            if (maneuverMatch >= bestManeuverMatch) {
                if (maneuverMatch > bestManeuverMatch) {
                    availableManeuversFound.Clear();
                    bestManeuverMatch = maneuverMatch;
                }
                availableManeuversFound.Add(typeof(EMUTurn));
            }
        }

        Logger.LogWarning("Rating UTurn: " + maneuverMatch);

        // Big turn is ruled out when the shooter aims within 10 degrees of us from under 30 units.
        // Otherwise it is Poor, raised to Medium at 15 to 60 units when the shooter is at least 50
        // degrees off our heading.
        if (Mathf.Abs(targetAngleToShip) < 10f && distanceToTarget < 30) {
            maneuverMatch = EvasiveManeuverMatch.No;
        } else {
            maneuverMatch = EvasiveManeuverMatch.Poor;
            if (distanceToTarget > 15 && distanceToTarget < 60 && !shipFreeDirectionAsTarget)
            {
                maneuverMatch = EvasiveManeuverMatch.Medium;
            }
        }

        if (UnityEngine.Random.value < randomMixer) {
            maneuverMatch++;
        }

        if (this.EvasiveManeuvers.Contains(typeof(EMBigTurnAndRun))) {
            if (maneuverMatch >= bestManeuverMatch) {
                if (maneuverMatch > bestManeuverMatch) {
                    availableManeuversFound.Clear();
                    bestManeuverMatch = maneuverMatch;
                }
                availableManeuversFound.Add(typeof(EMBigTurnAndRun));
            }
        }

        Logger.LogWarning("Rating Big Turn: " + maneuverMatch);

        // Right-angle turns: No when the shooter aims within 10 degrees of us from under 20 units,
        // and Medium from 20 to 60; when its aim is elsewhere, Poor, or No beyond 120.
        if (Mathf.Abs(targetAngleToShip) < 10f) {
            if (distanceToTarget < 20) {
                maneuverMatch = EvasiveManeuverMatch.No;
            } else if (distanceToTarget < 60) {
                maneuverMatch = EvasiveManeuverMatch.Medium;
            }
        } else {
            maneuverMatch = EvasiveManeuverMatch.Poor;
            if (distanceToTarget > 120) {
                maneuverMatch = EvasiveManeuverMatch.No;
            }
        }

        if (UnityEngine.Random.value < randomMixer) {
            maneuverMatch++;
        }

        if (this.EvasiveManeuvers.Contains(typeof(EMRightAngleTurns))) {
            if (maneuverMatch >= bestManeuverMatch) {
                if (maneuverMatch > bestManeuverMatch) {
                    availableManeuversFound.Clear();
                    bestManeuverMatch = maneuverMatch;
                }
                availableManeuversFound.Add(typeof(EMRightAngleTurns));
            }
        }

        Logger.LogWarning("Rating Right Angle Turn: " + maneuverMatch);

        // Roll is rated by how nearly the two ships are lined up, head-on or tail-on. Both angles
        // within 20 (ours may instead be beyond 160) gives Great, within 40 Good, within 60
        // Medium; then it loses one beyond 40 units and two beyond 60. Example: a shooter aiming
        // within 15 degrees of us from 170 degrees behind, 50 units away, is Great minus one,
        // which is Good.
        maneuverMatch = EvasiveManeuverMatch.No;

        Logger.Log("angle: " + shipAngleToTarget + " from target: " + targetAngleToShip);
        if (Mathf.Abs(targetAngleToShip) < 20 && (Mathf.Abs(shipAngleToTarget) < 20 || Mathf.Abs(shipAngleToTarget) > 160)) {
            maneuverMatch = EvasiveManeuverMatch.Great;
        } else if (Mathf.Abs(targetAngleToShip) < 40 && (Mathf.Abs(shipAngleToTarget) < 40 || Mathf.Abs(shipAngleToTarget) > 140)) {
            maneuverMatch = EvasiveManeuverMatch.Good;
        } else if (Mathf.Abs(targetAngleToShip) < 60 && (Mathf.Abs(shipAngleToTarget) < 60 || Mathf.Abs(shipAngleToTarget) > 120)) {
            maneuverMatch = EvasiveManeuverMatch.Medium;
        } else {
            maneuverMatch = EvasiveManeuverMatch.No;
        }

        if (distanceToTarget > 60) {
            maneuverMatch -= 2;
        } else if (distanceToTarget > 40) {
            maneuverMatch -= 1;
        }

        if (UnityEngine.Random.value < randomMixer)
        {
            maneuverMatch++;
        }

        // Roll is a candidate only for a BaseFighter that is not already rolling.
        if (this.EvasiveManeuvers.Contains(typeof(EMRoll)) && this.ship is BaseFighter && (this.ship as BaseFighter).IsNotBarrelRolling())
        {
            if (maneuverMatch >= bestManeuverMatch) {
                if (maneuverMatch > bestManeuverMatch) {
                    availableManeuversFound.Clear();
                    bestManeuverMatch = maneuverMatch;
                }
                availableManeuversFound.Add(typeof(EMRoll));
            }
        }

        Logger.LogWarning("Rating Roll: " + maneuverMatch);

        String debugBestMatches = "Best match(es): ";
        foreach (Type type in availableManeuversFound) {
            debugBestMatches = debugBestMatches + type.Name + " ";
        }
        Logger.LogWarning(debugBestMatches);

        //now do the manuever
        if (availableManeuversFound.Count == 0) {
            return;
        }

        // Ties are broken uniformly at random. The chosen type is built with this ship, this
        // controller and the shooter, and its completion is routed back to clear evasiveManeuver.
        ConstructorInfo constructionInfo = availableManeuversFound[UnityEngine.Random.Range(0, availableManeuversFound.Count)].GetConstructor(new Type[] {typeof(BaseShip), typeof(BaseShipAIController), typeof(BaseShip)});
        this.evasiveManeuver = constructionInfo.Invoke(new object[] { this.ship, this, evadeTarget }) as EvasiveManeuver;
        this.evasiveManeuver.onManeuverComplete += this.OnEvasiveManeuverComplete;
    }

    /// <summary>
    /// True whenever the scene lists any debris, whatever its distance; several branches skip the
    /// afterburner while it is true.
    /// </summary>
    public bool DebrisNear() {
        return !(MainGame.Instance.DebrisInScene.Count == 0);
    }

    /// <summary>
    /// Clearing the maneuver hands steering back to Update's state machine on the next frame; the
    /// 1.5 second numbness stops a new maneuver from starting at once under the same burst of fire.
    /// </summary>
    private void OnEvasiveManeuverComplete(EvasiveManeuver em)
    {
        this.evasiveManeuver = null;
        this.evasionNumbnessCounter = 1.5f;
    }

    /// <summary>
    /// Only shots owned by a BaseShip count. A hit from a capital ship, or, for a non-coward, from
    /// a ship this AI is itself likely to hit (HIGH or above), marks the shooter as worth fighting
    /// and adds nothing to evasion. Other hits raise evasionNecessityLevel by 0.6 unless numbness
    /// is running; once the level passes evasionThreshold it is capped, and when no maneuver is
    /// running one is requested and the level resets to zero.
    /// </summary>
    protected virtual void OnHitByProjectile(BaseShip s, BaseShot projectile)
    {
        Combatant owner = projectile.owner;
        BaseShip enemyShip = owner as BaseShip;

        if (enemyShip == null)
        {
            return;
        }

        //do a friendly check here to see if the shot is probable to hit the player rather than engage in evasive motions
        //capital ships are always considered to be harmful
        bool isEnemyPotentinalHarmful = false;
        if (enemyShip.IsCapitalShip())
        {
            isEnemyPotentinalHarmful = true;
        }

        if (this.courage != AiCourage.coward) {
            List<BaseShip> potentialTarget = new List<BaseShip>();
            potentialTarget.Add(enemyShip);
            // Checks whether this AI's own first weapon would likely hit the shooter, with the
            // same barrel-roll compensation used in aiming.
            AIProbability probabilityOfShotsHittingThePlayer = this.GetProbabilityOfHittingShip(potentialTarget);
            if (probabilityOfShotsHittingThePlayer >= AIProbability.HIGH)
            {
                isEnemyPotentinalHarmful = true;
            }
        }

        if (!isEnemyPotentinalHarmful && this.evasionNumbnessCounter == 0f)
        {
            this.evasionNecessityLevel += 0.6f;
            if (this.evasionNecessityLevel > this.evasionThreshold)
            {
                this.evasionNecessityLevel = this.evasionThreshold;

                if (this.evasiveManeuver == null)
                {
                    this.StartEvasiveManeuver(enemyShip);
                    this.evasionNecessityLevel = 0f;
                }
            }
        }
        if (this.currentTargetShip != enemyShip && this.skill != AiSkill.high && !enemyShip.IsCapitalShip() && this.skill == AiSkill.high && !specificsToNotHarm.Contains(enemyShip))
        {
            this.agitationLevel += 1;
            if (agitationLevel > agitationThreshold)
            {
                this.EnterAgitatedState(enemyShip);
            }
        }
    }

    /// <summary>
    /// Locks onto the given shooter for 10 seconds at every courage level and resets agitation;
    /// Update's agitated branch counts this down and chases the target until the time ends or the
    /// target is gone. Targets already marked for deletion are ignored.
    /// </summary>
    protected virtual void EnterAgitatedState(BaseShip target)
    {
        if (target == null || target.ActiveObj.markedForDeletion)
        {
            return;
        }

        this.currentTargetShip = target;

        this.agitationLevel = 0f;

        switch (this.courage)
        {
            case AiCourage.aggressive:
                this.agitatedCalmDownCounter = 10f;
                break;

            case AiCourage.normal:
                this.agitatedCalmDownCounter = 10f;
                break;

            case AiCourage.coward:
                this.agitatedCalmDownCounter = 10f;
                break;
        }
    }

    /// <summary>
    /// Vetoes the afterburner when the ten-second collision estimate is HIGH or above.
    /// </summary>
    public bool IsAfterburnerSafe()
    {
        AIProbability probabilty = GetAfterburnerCollisionProbability();
        if (probabilty >= AIProbability.HIGH)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks ten seconds ahead, against the two seconds used for steering. Non-fighters report LOW,
    /// and the scan stops early once CERTAIN is found.
    /// </summary>
    public AIProbability GetAfterburnerCollisionProbability() {
        if (!(this.ship is BaseFighter)) {
            return AIProbability.LOW;
        }

        List<ICollidable> potentialCollidables = this.GetPotentialCollidables(10);

        AIProbability greatestProbability = AIProbability.LOW;
        foreach (ICollidable collidable in potentialCollidables) {
            AIProbability probability = AIUtils.GetAfterburnerCollisionProbability(this.ship as BaseFighter, collidable);
            if (probability > greatestProbability) {
                greatestProbability = probability;

                if (greatestProbability == AIProbability.CERTAIN) {
                    return greatestProbability;
                }
            }
        }

        return greatestProbability;
    }

    /// <summary>
    /// Collects objects whose surface lies within the distance the ship covers in
    /// maxSecondsToImpact, minus its own radius, and that lie within 90 degrees of its heading;
    /// objects already inside the combined radii are kept whatever the angle. Example: at speed 20
    /// with 2 seconds and radius 5, the reach is 35 units. The ship itself is skipped.
    /// </summary>
    public virtual List<ICollidable> GetPotentialCollidables(float maxSecondsToImpact = 2f)
    {
        List<ICollidable> potentialCollidables = new List<ICollidable>();
        if (this.hintDontAvoidCollisions)
        {
            return potentialCollidables;
        }

        float distanceFromFrontOfShipInWhichIWillConsiderCollidable = this.ship.Velocity.magnitude * maxSecondsToImpact - this.ship.InnerBoundingRadius;

        float fanOfConsideration = 90f;

        Vector3 centerPosThis = this.cachedCenterPos;
        Vector3 forwardThis = this.cachedFwd;

        List<ActiveObject> activeObjects = MainGame.Instance.ActiveObjects;
        foreach (ActiveObject activeObject in activeObjects)
        {
            if (activeObject.mainBehaviour is ICollidable)
            {
                ICollidable collidable = activeObject.mainBehaviour as ICollidable;
                if (collidable == this.ship)
                {
                    continue;
                }

                Vector3 centerPosAI2 = collidable.CenterPosition;
                Vector3 toTarget = centerPosAI2 - centerPosThis;
                if (toTarget.magnitude - collidable.InnerBoundingRadius > distanceFromFrontOfShipInWhichIWillConsiderCollidable)
                {
                    continue;
                }

                if (toTarget.magnitude > collidable.InnerBoundingRadius + this.ship.InnerBoundingRadius && Vector3.Angle(forwardThis, toTarget) > fanOfConsideration)
                {
                    continue;
                }

                potentialCollidables.Add(collidable);
            }
        }

        return potentialCollidables;
    }

    /// <summary>
    /// Scores each candidate by distance, mapped from 5–200 units onto 1–0.0001 by
    /// MathUtils.RangeToRange, times bearing, mapped from 10–90 degrees the same way, then applies
    /// the modifiers. Only a score above zero can win, and the first of equal scores is kept, so an
    /// empty list or all-zero scores give null.
    /// </summary>
    public virtual BaseShip GetBestTarget(List<BaseShip> potentialTargets)
    {
        if (potentialTargets.Count == 0)
        {
            return null;
        }

        float distanceRangeOuterRange = 200f;
        float distanceRangeInnerRange = 5f;

        float angleRangeOuterRange = 90f;
        float angleRangeInnerRange = 10f;

        Vector3 shipCenterPos = this.cachedPos;
        Vector3 shipForward = this.cachedFwd;

        float bestScore = 0f;
        int bestTargetIndex = -1;
        for (int i = 0; i < potentialTargets.Count; i++)
        {
            BaseShip potentialTarget = potentialTargets[i];
            Vector3 potentialTargetCenterPos = potentialTarget.CenterPosition;

            Vector3 shipToTarget = potentialTargetCenterPos - shipCenterPos;
            float distanceFromShipToTarget = shipToTarget.magnitude;

            float score = MathUtils.RangeToRange(distanceFromShipToTarget, distanceRangeInnerRange, distanceRangeOuterRange, 1f, 0.0001f,  true);

            float angle = Vector3.Angle(shipForward, shipToTarget);
            float angleModifier = MathUtils.RangeToRange(angle, angleRangeInnerRange, angleRangeOuterRange, 1f,  0.0001f, true);
            score *= angleModifier;

            // Example: two fighters each scoring 0.5; the current target gets 0.65 and is kept,
            // which damps target switching.
            if (potentialTarget == this.currentTargetShip)
            {
                score *= 1.3f;
            }

            // On Hard or above the player is favoured by a further factor of 1.2.
            if (MainGame.Instance != null && potentialTarget == MainGame.Instance.Player)
            {
                if (GameStateManager.Instance.CurrentState.difficulty >= GameDifficulty.Hard)
                {
                    score *= 1.2f;

                }
            }

            // Shielded capital ships are worth nothing unless this ship carries torpedoes with
            // rockets left.
            if (potentialTarget is CapitalShip && (potentialTarget as CapitalShip).PhaseShieldsUp)
            {
                if( !(this.ship.RocketPrefabType is Torpedo) || this.ship.NumRockets == 0 ){
                    score = 0f;
                }
            }

            // Example: a capital ship with a base score of 0.5 ends at 0.1, so any fighter above
            // 0.1 wins over it.
            if (potentialTarget is CapitalShip)
            {
                score *= 0.2f;
            }

            // Inactive, protected and untargetable ships are zeroed after every multiplier, so
            // nothing can bring them back.
            if (!potentialTarget.gameObject.active)
            {
                score = 0f;
            }

            if (this.specificsToNotHarm.Contains(potentialTarget))
            {
                score = 0f;
            }

            if (!potentialTarget.Targetable)
            {
                score = 0f;
            }

            if (score > bestScore)
            {
                bestScore = score;
                bestTargetIndex = i;
            }
        }

        if (bestTargetIndex == -1)
        {
            return null;
        }

        return potentialTargets[bestTargetIndex];
    }

    /// <summary>
    /// Takes the worst case over the enemies, modelling each one's first weapon as a shot leaving
    /// its center along its forward at the projectile's speed. Enemies without weapon mounts are
    /// skipped, and an empty list gives LOW.
    /// </summary>
    public AIProbability GetProbabilityOfBeingHit(List<BaseShip> enemies)
    {
        AIProbability probability = AIProbability.LOW;
        foreach (BaseShip enemy in enemies)
        {

            if (enemy.WeaponMounts.Count == 0)
            {
                continue;
            }
            WeaponMount weaponMount = enemy.WeaponMounts[0];
            AIProbability e = AIUtils.GetHitProbability(this.ship, enemy.CenterPosition, weaponMount.weapon.ShotPrefab.Speed * enemy.CachedTransform.forward, 0f);
            if (e > probability)
            {
                probability = e;
            }
        }
        return probability;
    }

    /// <summary>
    /// Uses only the first weapon mount, aimed along this ship's transform, with the current
    /// barrel-roll compensation; a ship without weapons gets LOW.
    /// </summary>
    public AIProbability GetProbabilityOfHittingShip(List<BaseShip> ships)
    {
        if (this.ship.WeaponMounts.Count == 0) {
            return AIProbability.LOW;
        }

        return AIUtils.GetProbabilityOfHittingShip(this.ship.WeaponMounts[0].weapon, this.ship.CachedTransform, ships, accountForBarrelRoll * this.accountForBarrelRollScalar);
    }

    /// <summary>
    /// A point behind the target along its heading, its inner radius plus 25 units from its center.
    /// Example: a radius of 5 puts the point 30 units behind the target's center.
    /// </summary>
    protected Vector3 GetBestAttackPosition(BaseShip target)
    {
        Vector3 targetCenterPos = target.CenterPosition;
        Vector3 targetForward = target.CachedTransform.forward;
        float distanceInfrontOffset = target.InnerBoundingRadius;

        float t = 25;
        Vector3 bestAttackPosition = targetCenterPos - targetForward * (distanceInfrontOffset + t);
        return bestAttackPosition;
    }

    /// <summary>
    /// Considers objects within two seconds of travel and returns the one with the highest AIUtils
    /// collision probability, keeping the first on ties; the collidable is null when nothing rates
    /// above LOW. Excluded objects, such as the ship's own wing, are skipped.
    /// </summary>
    protected virtual CollisionProbability GetMostLikelyCollision(List<ICollidable> objectsToExclude = null)
    {
        List<ICollidable> potentialCollidables = this.GetPotentialCollidables(2f);

        AIProbability greatestProbability = AIProbability.LOW;
        ICollidable greatestCollidable = null;
        if (this.hintDontAvoidCollisions) {
            return new CollisionProbability(greatestProbability, greatestCollidable);
        }

        foreach (ICollidable collidable in potentialCollidables)
        {
            if (objectsToExclude != null && objectsToExclude.Contains(collidable))
            {
                continue;
            }

            AIProbability probability = AIUtils.GetCollisionProbability(this.ship, collidable);
            if (probability > greatestProbability)
            {
                greatestProbability = probability;
                greatestCollidable = collidable;
            }
        }

        return new CollisionProbability(greatestProbability, greatestCollidable);
    }

    /// <summary>
    /// Aims at the object's position half a second ahead and treats 1.5 times the combined radii as
    /// clearance. It returns the to-object vector rotated about Y by twice the angle between the
    /// tangents, to whichever side is nearer the heading. If the heading is already that far off
    /// the object, the forward vector itself comes back, which callers test by equality. Example:
    /// 10 units away with a scaled clearance of 10, asin(8.66/10) is 60 degrees, and the angle
    /// between tangents is 60, doubled to 120.
    /// </summary>
    protected Vector3 GetDirectionToAvoidObject(ICollidable obj)
    {
        float timeAmp = 0.5f;
        Vector3 vectorToCenterOfObjOffset = obj.CenterPosition + (obj.Velocity * timeAmp);
        Vector3 vectorToCenterOfObj = (vectorToCenterOfObjOffset) - this.cachedCenterPos;
        float combinedRadius = this.ship.InnerBoundingRadius + obj.InnerBoundingRadius;
        combinedRadius *= 1.5f;

        float distanceToCenterOfObj = vectorToCenterOfObj.magnitude;

        float oppositeSideOfRightTriangle = Mathf.Sqrt(Mathf.Pow(distanceToCenterOfObj, 2) - Mathf.Pow(combinedRadius / 2, 2));

        float angleToTangentPointA = Mathf.Asin(oppositeSideOfRightTriangle / distanceToCenterOfObj);

        float angleBetweenTangents = Mathf.PI - 2 * angleToTangentPointA;

        angleBetweenTangents *= 2;

        // The rotated vectors keep the length of the to-object vector; callers use them as
        // directions.
        Vector3 rightDir = MathUtils.RotateVectorAroundYRadians(vectorToCenterOfObj, angleBetweenTangents);
        Vector3 leftDir = MathUtils.RotateVectorAroundYRadians(vectorToCenterOfObj, -angleBetweenTangents);

        Vector3 fwd = this.cachedFwd;
        // Vector3.Angle returns degrees, so this converts to radians to compare with the tangent
        // angle.
        float angle = Vector3.Angle(fwd, vectorToCenterOfObj) * Mathf.Deg2Rad;
        if (angle >= angleBetweenTangents)
        {
            return fwd;
        }

        float angle01 = Vector3.Angle(fwd, rightDir);
        float angle02 = Vector3.Angle(fwd, leftDir);
        if (angle01 < angle02)
        {
            return rightDir;
        }

        return leftDir;
    }

    /// <summary>
    /// False for non-fighters and while a roll is in progress.
    /// </summary>
    public bool CanUseBarrelRoll()
    {
        BaseFighter f = this.ship as BaseFighter;
        if (f == null) {
            return false;
        }
        return f.IsNotBarrelRolling();
    }

    /// <summary>
    /// Example: low skill blocks for 8 to 10 seconds after each use, 4.8 to 6 on Hard or above;
    /// high skill never blocks.
    /// </summary>
    protected virtual void BlockAfterBurnerAfterUse()
    {
        switch (this.skill)
        {
            case AiSkill.high:
                this.afterburnerBlockCounter = 0f;
                break;

            case AiSkill.medium:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(5.5f, 7.5f);
                break;

            case AiSkill.low:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(8f, 10f);
                break;

            default:
                this.afterburnerBlockCounter = UnityEngine.Random.Range(8f, 10f);
                break;
        }

        if (GameStateManager.Instance.CurrentState.difficulty >= GameDifficulty.Hard)
        {
            this.afterburnerBlockCounter *= 0.6f;
        }
    }

    /// <summary>
    /// Collision safety is checked first, then the fighter type, then the block countdown. A
    /// blocked call only spends the frame's time and returns, so the afterburner starts on a later
    /// call after the block reaches zero, and each start sets a fresh block.
    /// </summary>
    public void UseAfterburnerIfNotBlockedAndSafe()
    {
        if ( !IsAfterburnerSafe())
        {
            return;
        }

        if (!(this.ship is BaseFighter))
        {            
            return;
        }

        BaseFighter fighter = (this.ship as BaseFighter);

        if (this.afterburnerBlockCounter > 0f)
        {
            this.afterburnerBlockCounter -= GlobalTime.smoothDeltaTime;
            if (this.afterburnerBlockCounter < 0f)
            {
                this.afterburnerBlockCounter = 0f;
            }
            return;
        }

        this.BlockAfterBurnerAfterUse();
        fighter.StartAfterburner();
    }

    /// <summary>
    /// Fires the ship's weapons when its shots are likely to hit the opposing side and unlikely to
    /// hit its own. For either affinity, alliedShips receives the opposing side's ships and
    /// hostileShips this ship's own side.
    /// </summary>
    protected void FireIfGoodPosition()
    {
        List<BaseShip> alliedShips;
        List<BaseShip> hostileShips;

        switch (this.ship.affinity)
        {
            case Affinity.FRIENDLY:
                alliedShips = new List<BaseShip>(MainGame.Instance.HostileShips);
                hostileShips = new List<BaseShip>(MainGame.Instance.FriendlyShips);
                break;
            case Affinity.HOSTILE:
            case Affinity.NEUTRAL:
            default:
                alliedShips = new List<BaseShip>(MainGame.Instance.FriendlyShips);
                hostileShips = new List<BaseShip>(MainGame.Instance.HostileShips);
                break;
        }

        // Neutral and protected ships join the list to spare, and this ship is removed from it;
        // capital ships are dropped from it, so they never hold back fire.
        hostileShips.AddRange(MainGame.Instance.NeutralShips);
        hostileShips.AddRange(this.specificsToNotHarm);

        hostileShips.Remove(this.ship);
        for (int i = 0; i < hostileShips.Count; i++)
        {
            if (hostileShips[i].IsCapitalShip())
            {
                hostileShips.RemoveAt(i);
                i--;
            }
        }

        // Shielded capital ships and protected ships are dropped from the list to hit; the i >= 0
        // guard covers a removal at index zero just above.
        for (int i = 0; i < alliedShips.Count; i++)
        {
            if (alliedShips[i] is CapitalShip && (alliedShips[i] as CapitalShip).PhaseShieldsUp)
            {
                alliedShips.RemoveAt(i);
                i--;
            }
            if (i >= 0 && this.specificsToNotHarm.Contains(alliedShips[i]))
            {
                alliedShips.RemoveAt(i);
                i--;
            }
        }

        // An aggressive AI adds one to the underlying value of this estimate and takes one off the
        // spare-list estimate, so it fires in cases where a normal AI holds.
        AIProbability probabilityOfShotsHittingEnemies = this.GetProbabilityOfHittingShip(alliedShips);
        if (this.courage == AiCourage.aggressive)
        {
            probabilityOfShotsHittingEnemies++;
        }

        AIProbability probabilityOfShotsHittingPlayer = AIProbability.LOW;
        if (probabilityOfShotsHittingEnemies >= AIProbability.HIGH)
        {
            probabilityOfShotsHittingPlayer = this.GetProbabilityOfHittingShip(hostileShips);

            if (courage == AiCourage.aggressive)
            {
                probabilityOfShotsHittingPlayer--;
            }

            // Fires only when the chance of hitting its own side is MEDIUM or below.
            if (probabilityOfShotsHittingPlayer <= AIProbability.MEDIUM)
            {
                this.ship.Fire();
                gizmos.Add(new GizmoObject(cachedPos, 2f, (UnityEngine.Random.value < 0.5) ? Color.yellow : Color.red));
            }
        }
    }

    /// <summary>
    /// Holds the formation slot that AIUtils.GetWingPosition gives for this member and the leader.
    /// A leader steering this way avoids collisions except with its own wing members; the others
    /// avoid everything. Near the slot the ship matches the leader's heading and speed. Otherwise
    /// it turns toward the slot, stops if the slot is behind, eases to half speed when it is ahead
    /// of the slot, and catches up otherwise.
    /// </summary>
    protected void SteerForWingPosition()
    {
        int wingIndex = WingGroupManager.Instance.GetPositionOnWing(this.ship);
        BaseShip wingleader = WingGroupManager.Instance.GetWingleader(WingGroupManager.Instance.GetGroupForMember(this.ship));

        if (this.ship == wingleader)
        {
            List<BaseShip> wingShips = WingGroupManager.Instance.GetMembers(WingGroupManager.Instance.GetGroupForMember(this.ship));
            List<ICollidable> allowedCollisions = wingShips.ConvertAll(input => { return (ICollidable)input; });

            CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision(allowedCollisions);
            if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
            {
                this.SteerToAvoidCollisionsExceptWith(allowedCollisions);

                return;
            }
        }
        else
        {
            CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision();
            if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
            {
                this.SteerToAvoidCollisions();

                return;
            }
        }

        Vector3 fwd = this.cachedFwd;
        Vector3 center = this.cachedPos;
        
        Vector3 target = AIUtils.GetWingPosition(wingleader, wingIndex);

        Vector3 center2Center = target - center;

        Vector3 wingleaderFwd = wingleader.CachedTransform.forward;
        float wingleaderSpeed = wingleader.Speed;

        // angleToRight is the flat (XZ) angle to the slot; angleFromTarget is the flat angle to
        // the leader's heading.
        float angleToRight = MathUtils.SignedAngle(new Vector2(fwd.x, fwd.z), new Vector2(center2Center.x, center2Center.z));
        float angleFromTarget = MathUtils.SignedAngle(new Vector2(fwd.x, fwd.z), new Vector2(wingleaderFwd.x, wingleaderFwd.z));
        float distanceToTarget = center2Center.magnitude;

        // The slow-down radius and the angle window widen as the leader slows. Example: a leader
        // at half this ship's top speed gives (1 − 0.5)³ = 0.125, a radius of 10 × 1.25 = 12.5
        // units and a window of 45 × 1.0625 ≈ 47.8 degrees; a stopped leader gives 30 units and
        // 67.5 degrees.
        float distanceToSlowDownRange = 10f;
        float percentSpeedMax = Mathf.Clamp01(wingleaderSpeed / this.ship.SpeedMax);
        percentSpeedMax = Mathf.Pow(1f - percentSpeedMax, 3);
        distanceToSlowDownRange *= (percentSpeedMax * 2f) + 1f;

        float withinAngle = 45f;
        withinAngle *= (percentSpeedMax * 0.5f + 1f);

        gizmos.Add(new GizmoObject(target, distanceToSlowDownRange, Color.yellow));

        float targetAngleToRight;
        float targetSpeed;
        if (distanceToTarget < distanceToSlowDownRange)
        {
            // When the slot lies roughly ahead or behind along the heading, fly parallel to the
            // leader rather than chase the exact point.
            if (Mathf.Abs(angleToRight) < withinAngle || Mathf.Abs(angleToRight) > (180f - withinAngle))
            {
                targetAngleToRight = angleFromTarget;
                targetSpeed = wingleaderSpeed;
                gizmos.Add(new GizmoObject(target, 7f, Color.white));
            }
            else
            {
                targetAngleToRight = angleToRight;
                if (Mathf.Abs(angleToRight) > 90f)
                {
                    targetSpeed = 0f;
                    gizmos.Add(new GizmoObject(target, 7f, Color.blue));
                }
                else
                {
                    Vector3 target2center = center - target;
                    // Under 120 degrees between the leader's heading and the slot-to-ship vector
                    // means this ship is not behind the slot, so it drops to half speed.
                    bool backwardsFromWingAimPoint = Vector3.Angle(wingleaderFwd, target2center) < 120;
                    if (backwardsFromWingAimPoint)
                    {
                        targetSpeed = this.ship.SpeedMax * 0.5f;
                        gizmos.Add(new GizmoObject(target, 2f, Color.yellow));
                    }else{
	                    // Catch-up speed is the leader's speed plus a fifth of the distance, for
	                    // example 10 above the leader's speed at 50 units.
	                    targetSpeed = wingleaderSpeed + (distanceToTarget / 5);
	                    gizmos.Add(new GizmoObject(target, 2f, Color.green));

	                    if (angleToRight < 10f && distanceToTarget > 120f)
	                    {

	                        BaseFighter fighter = this.ship as BaseFighter;
	                        if (fighter != null && this.IsAfterburnerSafe())
	                        {
	                            fighter.StartAfterburner();
	                        }
	                    }
                    }
                }
            }
        }
        else
        {
            targetAngleToRight = angleToRight;
            if (Mathf.Abs(angleToRight) > 90f)
            {
                targetSpeed = 0f;
                gizmos.Add(new GizmoObject(target, 7f, Color.blue));
            }
            else
            {
                Vector3 target2center = center - target;
                bool backwardsFromWingAimPoint = Vector3.Angle(wingleaderFwd, target2center) < 120;
                if (backwardsFromWingAimPoint) {
                    targetSpeed = this.ship.SpeedMax * 0.5f;
                    gizmos.Add(new GizmoObject(target, 2f, Color.yellow));
                } else {
	                targetSpeed = wingleaderSpeed + (distanceToTarget / 5);
	                gizmos.Add(new GizmoObject(target, 2f, Color.green));

	                if (angleToRight < 10f && distanceToTarget > 120f)
	                {
	                    BaseFighter fighter = this.ship as BaseFighter;
	                    if (fighter != null && this.IsAfterburnerSafe())
	                    {
	                            fighter.StartAfterburner();
	                    }
	                }
                }
            }

        }

        // The turn demand is TurnMaxSpeed times MathUtils.RangeToRange of the absolute angle,
        // mapped from 0–30 degrees onto 0–1, signed by the angle.
        float angleSteeringSlowdownRange = 30f;
        float t = MathUtils.RangeToRange(Mathf.Abs(targetAngleToRight), 0f, angleSteeringSlowdownRange, 0f, 1f, true);
        if (targetAngleToRight > 0f)
        {
            this.ship.TurnVelocityTarget = this.ship.TurnMaxSpeed * t;
        }
        else if (targetAngleToRight < 0f)
        {
            this.ship.TurnVelocityTarget = -this.ship.TurnMaxSpeed * t;
        }
        else
        {
            this.ship.TurnVelocityTarget = 0f;
        }

        this.ship.SpeedTarget = targetSpeed;
    }

    /// <summary>
    /// A fleeing ship is removed from its wing for good. The escape heading points away from the
    /// inverse-distance-weighted mean of enemy positions, so nearer enemies push harder. With no
    /// enemies, the ship keeps its heading at full speed.
    /// </summary>
    protected void SteerToFlee()
    {
        // The ship leaves its wing here once; later frames find no membership.
        if (WingGroupManager.Instance.HasMember(this.ship))
        {
            WingGroupManager.Instance.UnregisterMember(this.ship);
        }
        List<BaseShip> enemies = AIUtils.GetEnemyShips(this.ship);
        Vector3 averageEnemyPos = new Vector3(0f, 0f, 0f);
        float invTotal = 0f;

        Vector3 shipCenterPos = this.cachedPos;
        foreach (BaseShip enemy in enemies)
        {
            Vector3 enemyCenterPos = enemy.CenterPosition;
            float distanceBetweenThisAndEnemy = (enemyCenterPos - shipCenterPos).magnitude;
            // Example: enemies at 10 and 30 units weigh 0.1 and about 0.033, so three quarters of
            // the weight falls on the nearer one.
            float inv = 1 / distanceBetweenThisAndEnemy;
            averageEnemyPos += (enemyCenterPos * inv);
            invTotal += inv;
        }
        if (invTotal == 0f)
        {
            this.ship.SpeedTarget = this.ship.SpeedMax;
            return;
        }
        averageEnemyPos /= invTotal;

        Vector3 direction = shipCenterPos - averageEnemyPos;

        AIUtils.TurnToDirection(this.ship, direction, false);
        this.ship.SpeedTarget = this.ship.SpeedMax;
    }

    /// <summary>
    /// Collision avoidance takes over when a collision rates HIGH. Otherwise the ship heads for the
    /// point at full speed, and AIUtils.TurnToPoint sets the turn after the turn target is zeroed.
    /// </summary>
    protected virtual void SteerForPosition(Vector3 target)
    {
        CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision();
        if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
        {
            this.SteerToAvoidCollisions();

            return;
        }

        this.ship.TurnVelocityTarget = 0f;
        this.ship.SpeedTarget = this.ship.SpeedMax;

        AIUtils.TurnToPoint(this.ship, target);

        Vector3 centerThis = this.cachedPos;
        Vector3 toTarget = target - centerThis;
        float distance = Vector3.Distance(centerThis, target);

        Vector3 fwd = this.cachedFwd;
        float angle2Dbetween = MathUtils.SignedAngle(new Vector2(fwd.x, fwd.z), new Vector2(toTarget.x, toTarget.z));

        // The signed angle is made absolute, so only a target roughly ahead passes.
        if (Mathf.Abs(angle2Dbetween) < 10 && distance > 60) {
            // This afterburner path does not consult the afterburner block, only the
            // collision-safety check.
            BaseFighter fighter = this.ship as BaseFighter;
            if (fighter != null && this.IsAfterburnerSafe())
            {
                fighter.StartAfterburner();
            }
        }
    }

    /// <summary>
    /// Leader route following at 70% speed. The collision checks mirror SteerForWingPosition, with
    /// the leader ignoring its own wing.
    /// </summary>
    protected void SteerForWaypoint()
    {
        if (this.currentWaypoint != null )
        {
            gizmos.Add(new GizmoObject(currentWaypoint.position, waypointDistanceThreshold, Color.white));
        }

        BaseShip wingleader = WingGroupManager.Instance.GetWingleader(WingGroupManager.Instance.GetGroupForMember(this.ship));

        if (this.ship == wingleader)
        {
            List<BaseShip> wingShips = WingGroupManager.Instance.GetMembers(WingGroupManager.Instance.GetGroupForMember(this.ship));
            List<ICollidable> allowedCollisions = wingShips.ConvertAll(input => { return (ICollidable)input; });

            CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision(allowedCollisions);
            if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
            {
                this.SteerToAvoidCollisionsExceptWith(allowedCollisions);

                return;
            }
        }
        else
        {
            CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision();
            if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
            {
                this.SteerToAvoidCollisions();

                return;
            }
        }      

        this.ship.TurnVelocityTarget = 0f;

        if (this.currentWaypoint != null)
        {
            this.ship.SpeedTarget = this.ship.SpeedMax * 0.7f;
            AIUtils.TurnToPoint(this.ship, this.currentWaypoint.position);

            float distanceFromWaypoint = Vector3.Distance(this.currentWaypoint.position, this.cachedCenterPos);
            if (distanceFromWaypoint < this.waypointDistanceThreshold)
            {
                Logger.Log("Waypoint reached", "default");
                // Advances from the current waypoint's first index in the list, so a transform
                // listed twice resumes after its first occurrence.
                int indexOfCurrentWaypoint = this.waypoints.IndexOf(this.currentWaypoint) + 1;
                if (indexOfCurrentWaypoint < this.waypoints.Count)
                {
                    this.currentWaypoint = this.waypoints[indexOfCurrentWaypoint];
                }
                else if(this.loopBetweenPoints)
                {
                    this.currentWaypoint = this.waypoints[0];
                }else{
                    this.currentWaypoint = null;
                }
            }
        }
        else
        {
            this.ship.SpeedTarget = 0f;
            this.ship.TurnVelocityTarget = 0f;

            // With no waypoint left the ship stops and goes idle through the field, so this
            // happens even when hintDontChangeState is set.
            aiState_ = AIState.idle;
        }
    }

    /// <summary>
    /// Dogfight steering, run after collision avoidance and barrel-roll bookkeeping. It classifies
    /// the geometry with thisIsAheadOfTarget (target within 90 degrees of the nose, by
    /// AIUtils.GetAngle) and targetIsAheadOfThis (headings within 90 degrees of each other). Both
    /// true means chasing from behind; target behind with the same heading, being chased; target
    /// behind with the opposite heading, flying apart; target in front with the opposite heading,
    /// head-on. Each branch picks an angle and a speed, then the angle becomes a turn target.
    /// </summary>
    protected void SteerToAttackTarget()
    {
        CollisionProbability probabilityOfRunInWithObs = this.GetMostLikelyCollision();
        if (probabilityOfRunInWithObs.probability >= AIProbability.HIGH)
        {
            this.SteerToAvoidCollisions();

            return;
        }

        this.debugText = "Steer To Attack\n"; 

        this.debugText += "Collision probability: " + probabilityOfRunInWithObs.probability + "\n";
        if (this.currentTargetShip == null)
        {
            this.targetRolling = false;
            this.accountForBarrelRoll = 0;
            this.accountForBarrelRollRecentDirectionChanges = 0;

            return;
        }
        // Compensation example: a target rolling for 2 seconds raises accountForBarrelRoll to 0.6;
        // once it stops, the value falls by 0.2 per second, but not below the
        // recent-direction-change level.
        if (this.currentTargetShip is BaseFighter)
        {
            BaseFighter targetFighter = this.currentTargetShip as BaseFighter;
            if (targetFighter.IsNotBarrelRolling())
            {
                this.targetRolling = false;
                this.accountForBarrelRoll -= GlobalTime.smoothDeltaTime * accountForBarrelRollDec;
                this.accountForBarrelRoll = Mathf.Max(this.accountForBarrelRoll, this.accountForBarrelRollRecentDirectionChanges);
            }
            else
            {
                this.accountForBarrelRoll += GlobalTime.smoothDeltaTime * accountForBarrelRollInc;
                bool updateRollDirection = false;
                Vector3 targetCurrentBarrelRollVector = targetFighter.GetCurrentBarrelRollVector();
                float rollAngle = Vector3.Angle(targetCurrentBarrelRollVector, targetFighter.transform.right);
                int rollSign = rollAngle > 90 ? -1 : 1;

                // A flip of roll direction between frames of one roll sequence adds to the
                // recent-changes level.
                if (this.targetRolling && rollSign != this.targetRollSign)
                {
                    this.accountForBarrelRollRecentDirectionChanges += accountForBarrelRollRecentDirectionChangesInc;
                }

                this.targetRolling = true;
                this.targetRollSign = rollSign;
                this.accountForBarrelRoll = Mathf.Clamp01(this.accountForBarrelRoll);
            }

            this.accountForBarrelRollRecentDirectionChanges -= GlobalTime.smoothDeltaTime * accountForBarrelRollRecentDirectionChangesDec;
            this.accountForBarrelRollRecentDirectionChanges = Mathf.Clamp01(this.accountForBarrelRollRecentDirectionChanges);
        }

        Vector3 centerThis = this.cachedPos;
        Vector3 fwdThis = this.cachedFwd;
        Vector3 fwdTarget = this.currentTargetShip.CachedTransform.forward;
        Vector3 centerTarget = this.currentTargetShip.CenterPosition;
        float distanceToTarget = (centerTarget - centerThis).magnitude;

        float angleFromThisToTarget = AIUtils.GetAngle(this.ship.CachedTransform, centerTarget);
        float angleFromTargetToThis = MathUtils.SignedAngle(new Vector2(fwdThis.x, fwdThis.z), new Vector2(fwdTarget.x, fwdTarget.z));

        float angle = 0;
        float spd = this.ship.SpeedMax * 0.5f;

        Vector3 bestAttackPosition = this.GetBestAttackPosition(this.currentTargetShip);
        Vector3 toAttackPosition = bestAttackPosition - centerThis;
        float distanceToAttackPosition = toAttackPosition.magnitude;
        float attackDistanceMami = 10f;

        bool thisIsAheadOfTarget = Mathf.Abs(angleFromThisToTarget) <= 90;
        bool targetIsAheadOfThis = Mathf.Abs(angleFromTargetToThis) <= 90;

        // A slow target, at 60% of this ship's top speed or less, in the chasing or flying-apart
        // geometry is attacked with the capital-ship pattern instead.
        if (this.currentTargetShip.Speed <= 0.6f * this.ship.SpeedMax) {
            if (!(thisIsAheadOfTarget ^ targetIsAheadOfThis)) {
                this.SteerToAttackCapitalShip();
                return;
            }
        }

        // Within 10 units of the point behind the target, the ship matches the target's speed
        // target and points at it.
        if (distanceToAttackPosition < attackDistanceMami)
        {
            debugText += "In best attack position\n";
            gizmos.Add(new GizmoObject(bestAttackPosition, 2f, (UnityEngine.Random.value < 0.5) ? Color.white : Color.black));
            gizmos.Add(new GizmoObject(this.currentTargetShip.CachedTransform.position, 4f, (UnityEngine.Random.value < 0.5) ? Color.blue : Color.black));

            spd = this.currentTargetShip.SpeedTarget;
            angle = AIUtils.GetAngle(this.ship.CachedTransform, this.currentTargetShip.CenterPosition);
        }
        else if (thisIsAheadOfTarget && targetIsAheadOfThis)
        {
            debugText += "1 Behind enemy, chasing.\n";
            gizmos.Add(new GizmoObject(centerThis, 2f, (UnityEngine.Random.value < 0.5) ? Color.green : Color.black));

            //we've got the drop on them, don't be so reckless
            float bestAttackAngle = AIUtils.GetAngle(this.ship.CachedTransform, bestAttackPosition);
            
            // Close to the attack point and nearly aligned, the ship flies straight at the point
            // at full speed. Otherwise it aims at the lead point AIUtils gives for the first
            // weapon, or at the target itself when it has no weapons.
            if (distanceToAttackPosition < 50 && Mathf.Abs(bestAttackAngle) < 30 && Mathf.Abs(angleFromThisToTarget) < 60)
            {
                gizmos.Add(new GizmoObject(centerThis, 4f, (UnityEngine.Random.value < 0.5) ? Color.cyan : Color.magenta));
                spd = this.ship.SpeedMax;
                angle = bestAttackAngle;
            }
            else
            {
                if (this.ship.WeaponMounts.Count != 0)
                {
                    WeaponMount weapon = this.ship.WeaponMounts[0];

                    Vector3 posToHit = AIUtils.GetPointToHitTarget(this.ship, weapon.weapon, this.currentTargetShip, this.accountForBarrelRoll * this.accountForBarrelRollScalar);
                    angle = AIUtils.GetAngle(this.ship.CachedTransform, posToHit);
                }
                else
                {
                    angle = AIUtils.GetAngle(this.ship.CachedTransform, this.currentTargetShip.CachedTransform.position);
                }
                spd = this.ship.SpeedMax;
            }

            if (distanceToTarget > 130 && bestAttackAngle < 30)
            {
                this.UseAfterburnerIfNotBlockedAndSafe();
            }
        }
        else if (!thisIsAheadOfTarget && targetIsAheadOfThis)
        {
            gizmos.Add(new GizmoObject(centerThis, 2f, (UnityEngine.Random.value < 0.5) ? Color.red : Color.black));

            this.debugText += "2 ahead, being chased.\n";
            this.debugText += "Distance: " + distanceToTarget + "\n";

            // angleToBeHit combines the heading difference with how far behind us the target sits;
            // the evasive turn goes opposite to its sign.
            float angleToBeHit = angleFromTargetToThis + ((180 - Mathf.Abs(angleFromThisToTarget)) * Mathf.Sign(angleFromThisToTarget));

            float distanceWhenEnemyShootsAtShip = 30;
            // When the chaser is under 30 units away with headings more than 70 degrees apart, the
            // ship tries the afterburner if no debris is around.
            if (Mathf.Abs(angleFromTargetToThis) > 70 && distanceToTarget < distanceWhenEnemyShootsAtShip)
            {
                BaseFighter fighter = this.ship as BaseFighter;
                if (fighter != null && fighter.AfterburnerReady() && !DebrisNear())
                {
                    UseAfterburnerIfNotBlockedAndSafe();
                }
            }

            float escapeAfterburnerRange = 90;

            // Beyond 90 units the ship turns back toward the chaser at 20% speed. Within 90 it
            // flies at full speed and uses TurnMaxSpeed as the angle, turning away from the
            // chaser's line of fire, and the turn is reversed when turn limits are imposed.
            if (distanceToTarget > escapeAfterburnerRange)
            {
                spd = this.ship.SpeedMax * 0.2f;
                angle = angleFromThisToTarget;

                this.AffectTurnBalance();
            }
            else
            {
                angle = this.ship.TurnMaxSpeed * -Mathf.Sign(angleToBeHit);

                spd = this.ship.SpeedMax;
                this.AffectTurnBalance();

                if (this.turnLimitsImposed) {
                    this.debugText += "Turn limits :" + (Mathf.Abs(this.turnBalance)) + " > " + this.turnBalanceRecoveryThreshold + "\n";
                    angle = -Mathf.Sign(turnBalance) * Mathf.Abs(angle);
                }
            }
        }
        else if (!thisIsAheadOfTarget && !targetIsAheadOfThis)
        {
            debugText += "3 behind, facing away\n";
            gizmos.Add(new GizmoObject(centerThis, 2f, (UnityEngine.Random.value < 0.5) ? Color.blue : Color.white));
            // Within 40 units the ship steers along the target's heading offset by 180 degrees,
            // wrapped into −180..180, and flies straight when that is within 45 degrees.
            if (distanceToTarget < 40)
            {
                angle = angleFromTargetToThis + 180;
                if (angle > 180)
                {
                    angle -= 360;
                }

                if (Mathf.Abs(angle) < 45)
                {
                    angle = 0;
                }

                spd = this.ship.SpeedMax;

                gizmos.Add(new GizmoObject(centerThis, 5f, Color.white));
            }
            else
            {
                angle = angleFromThisToTarget;

                // When far and with the target more than 135 degrees off the nose, speed depends
                // on skill while turning around: low keeps full speed, medium half, high a fifth.
                if (Mathf.Abs(angleFromThisToTarget) > 135)
                {
                    switch (this.skill)
                    {
                        case AiSkill.low:
                            spd = this.ship.SpeedMax * 1f;
                            break;
                        case AiSkill.medium:
                            spd = this.ship.SpeedMax * 0.5f;
                            break;
                        case AiSkill.high:
                            spd = this.ship.SpeedMax * 0.2f;
                            break;
                    }

                }
                else
                {
                    spd = this.ship.SpeedMax;
                }
            }

            this.AffectTurnBalance();

            if (this.turnLimitsImposed)
            {
                this.debugText += "Turn limits :" + (Mathf.Abs(this.turnBalance)) + " > " + this.turnBalanceRecoveryThreshold + "\n";
                angle = -Mathf.Sign(turnBalance) * Mathf.Abs(angle);
            }
        }
        else
        {
            this.debugText += "4 playing chicken with enemy\n";
            gizmos.Add(new GizmoObject(centerThis, 2f, (UnityEngine.Random.value < 0.5) ? Color.yellow : Color.black));
            //be reckless
            float range = 100;
            // Afterburner range in a head-on pass by courage: cowards need more than 200 units,
            // normal 70, aggressive 50, with the nose within 30 degrees of the target and no
            // debris around.
            switch( this.courage )
            {
                case AiCourage.coward:
                    range = 200f; break;
                case AiCourage.normal:
                    range = 70; break;
                case AiCourage.aggressive:
                    range = 50; break;
            }
            if (Mathf.Abs(angleFromThisToTarget) < 30 && distanceToTarget > range && !DebrisNear() )
            {
                this.UseAfterburnerIfNotBlockedAndSafe();
            }


            float steps = 0;
            
            switch( this.courage )
            {
                case AiCourage.coward:
                    steps = 50; break;
                case AiCourage.normal:
                    steps = 50; break;
                case AiCourage.aggressive:
                    steps = 50; break;
            }

            // Beyond 50 units, which is the same for every courage, the ship aims at the lead
            // point and closes at full speed; inside 50 it breaks away.
            if (distanceToTarget > steps)
            {
                debugText += "firing\n";
                //full speed ahead
                if (this.ship.WeaponMounts.Count != 0)
                {
                    WeaponMount weapon = this.ship.WeaponMounts[0];
                    Vector3 posToHit = AIUtils.GetPointToHitTarget(this.ship, weapon.weapon, this.currentTargetShip, this.accountForBarrelRoll * this.accountForBarrelRollScalar);
                    angle = AIUtils.GetAngle(this.ship.CachedTransform, posToHit);
                }
                else
                {
                    angle = AIUtils.GetAngle(this.ship.CachedTransform, this.currentTargetShip.CachedTransform.position);
                }

                spd = this.ship.SpeedMax;
            }
            else
            {
                debugText += "breaking\n";
                // A break roll queues one or two rolls, since Random.Range with ints excludes the
                // upper bound. The side comes from comparing signed angles from the target's
                // heading with and without this ship's right vector added, and further break rolls
                // are blocked for 7 to 15 seconds. Half the time the afterburner follows the last
                // roll.
                if (!this.hintDontUseBarrelRoll && this.barrelRollBlockCounter == 0f && this.CanUseBarrelRoll())
                {
                    this.numBarrelRolls = UnityEngine.Random.Range(1, 3);
                    this.afterburnerAfterRolls = UnityEngine.Random.value < 0.5f;

                    spd = this.ship.SpeedMax;
                    Vector3 inAndOut = this.cachedPos - centerTarget;
                    float angleFwd = MathUtils.SignedAngle(fwdTarget, inAndOut);
                    float angleRight = MathUtils.SignedAngle(fwdTarget, inAndOut + this.ship.CachedTransform.right);

                    this.barrelRollGoesToRight = Mathf.Abs(angleRight) > Mathf.Abs(angleFwd);

                    (this.ship as BaseFighter).InitiateBarrelRoll(this.barrelRollGoesToRight);

                    this.barrelRollBlockCounter = UnityEngine.Random.Range(7f, 15f);
                }
                else if (this.numBarrelRolls == 0)
                {
                    if (!DebrisNear())
                    {
                        this.UseAfterburnerIfNotBlockedAndSafe();
                    }

                    float angle_right = 45f;
                    float angle_left = 65f;

                    float time = AIUtils.TimeToNearestApproach(centerThis, this.ship.Velocity, centerTarget, this.currentTargetShip.Velocity);
                    Vector3 targetPos = centerTarget + this.currentTargetShip.Velocity * time;
                    float angle_toTarget = AIUtils.GetAngle(this.ship.CachedTransform, targetPos);
                    float absAngleToTarget = Mathf.Abs(angle_toTarget);

                    //pursue the enemy
                    spd = this.ship.SpeedMax * 0.5f;
                    // Example: a predicted bearing of 20 degrees gives a turn of 20 − 45 = −25,
                    // which pushes the target out to 45 degrees; 80 degrees gives 80 − 65 = 15.
                    // Inside the 45–65 window the ship holds its course at full speed.
                    if (absAngleToTarget < angle_right)
                    {
                        if (angle_toTarget > 0f)
                        {
                            angle = angle_toTarget - angle_right;
                        }
                        else
                        {
                            angle = angle_toTarget + angle_right;
                        }
                    }
                    else if (absAngleToTarget > angle_left)
                    {
                        if (angle_toTarget > 0f)
                        {
                            angle = angle_toTarget - angle_left;
                        }
                        else
                        {
                            angle = angle_toTarget + angle_left;
                        }
                    }
                    else
                    {
                        spd = this.ship.SpeedMax;
                    }

                    // Full speed regardless when the headings are more than 135 degrees apart.
                    if (Mathf.Abs(angleFromTargetToThis) > 135)
                    {
                        spd = this.ship.SpeedMax;
                    }
                }
            }

            this.AffectTurnBalance();
        }

        // The turn demand is TurnMaxSpeed times RangeToRange of the absolute angle, mapped from
        // 0–10 degrees onto 0–1, signed by the angle.
        float angleSteeringSlowdownRange = 10f;
        float t = MathUtils.RangeToRange(Mathf.Abs(angle), 0f, angleSteeringSlowdownRange, 0f, 1f, true);
        if (angle > 0f)
        {
            this.ship.TurnVelocityTarget = this.ship.TurnMaxSpeed * t;
        }
        else if (angle < 0f)
        {
            this.ship.TurnVelocityTarget = -this.ship.TurnMaxSpeed * t;
        }
        else
        {
            this.ship.TurnVelocityTarget = 0f;
        }

        // When chasing or flying apart within 50 units of a target whose speed target is under
        // half the chosen speed, the chosen speed is halved.
        if ((thisIsAheadOfTarget && targetIsAheadOfThis) || (!thisIsAheadOfTarget && !targetIsAheadOfThis))
        {
            if (distanceToTarget < 50 && this.currentTargetShip.SpeedTarget < spd / 2)
            {
                spd *= 0.5f;
            }
        }

        this.ship.SpeedTarget = spd;
    }

    /// <summary>
    /// Fly-past attack around a capital ship, using two ranges from its center: 50 plus its inner
    /// radius is too close, and 140 plus its radius is far. Too close: turn away by a random angle
    /// fixed for this pass. Far: approach, and clear the angle so a new one is drawn. In between:
    /// press in while it is within 90 degrees of the nose, slowing to 35% when a torpedo can be
    /// fired; otherwise turn away using the stored angle, with the afterburner at medium or high
    /// skill.
    /// </summary>
    protected void SteerToAttackCapitalShip()
    {
        if (this.currentTargetShip == null)
        {
            return;
        }

        Vector3 shipCenter = this.cachedPos;
        Vector3 shipFwd = this.cachedFwd;
        Vector3 enemyFwd = this.currentTargetShip.CachedTransform.forward;
        Vector3 enemyCenter = this.currentTargetShip.CenterPosition;
        float distanceToEnemy = (enemyCenter - shipCenter).magnitude;

        float angle = AIUtils.GetAngle(this.ship.CachedTransform, enemyCenter);
        float dotAngle = MathUtils.SignedAngle(new Vector2(shipFwd.x, shipFwd.z), new Vector2(enemyFwd.x, enemyFwd.z));

        float spd = this.ship.SpeedMax;
        if (this.skill == AiSkill.high) {
            spd = this.ship.SpeedMax * 0.7f;
        }

        float targetAngle = 0;
        float targetSpeed = spd;

        float shipNotSlowRange = 50 + currentTargetShip.InnerBoundingRadius;
        float shipNotAngryRange = 140 + currentTargetShip.InnerBoundingRadius;

        this.debugText = "ATTACKING CAP SHIP\nDist: " + distanceToEnemy;
        if (distanceToEnemy < shipNotSlowRange)
        {
            if (!capShipFlyAwayAngleSet)
            {
                capShipFlyAwayAngleSet = true;
                // Random.Range with int arguments yields 110 to 179 degrees, and the side is
                // flipped half the time. Example: a bearing of 30 plus 150 is 180, which is kept;
                // a bearing of 60 plus 150 is 210, which wraps to −150.
                capShipFlyAwayAngle = (UnityEngine.Random.Range(110, 180));
                if (UnityEngine.Random.value > 0.5f)
                {
                    capShipFlyAwayAngle *= -1;
                }
            }
            targetAngle = angle + capShipFlyAwayAngle;

            if (targetAngle > 180)
            {
                targetAngle -= 360;
            }

            if (targetAngle < -180)
            {
                targetAngle += 360;
            }

            // Slows to 40% while the capital ship is still within 100 degrees of the nose, and
            // flies at full speed once it is further behind.
            if (Mathf.Abs(angle) < 100)
            {
                targetSpeed = .4f * this.ship.SpeedMax;
            }
            else
            {
                targetSpeed = 1f * this.ship.SpeedMax;
            }

        }
        else if(distanceToEnemy > shipNotAngryRange)
        {
            capShipFlyAwayAngleSet = false; 
            targetAngle = angle;

            if (Mathf.Abs(angle) > 45)
            {
                targetSpeed = 1f * this.ship.SpeedMax;
            }
            else
            {
                targetSpeed = spd;
            }

            if (angle < 10 && distanceToEnemy > 180 + currentTargetShip.InnerBoundingRadius)
            {
                UseAfterburnerIfNotBlockedAndSafe();
            }
        }
        else if (Mathf.Abs(angle) < 90)
        {
            if (this.currentTargetShip is CapitalShip && this.ship.NumRockets != 0 && this.ship.RocketPrefabType is Torpedo && this.ship.CanFireRocket())
            {
                spd *= 0.35f;
            }
            targetSpeed = spd;
            targetAngle = angle;
        }
        else
        {
            //we're getting hit
            targetAngle = angle + capShipFlyAwayAngle;

            if (targetAngle > 180)
            {
                targetAngle -= 360;
            }

            if (targetAngle < -180)
            {
                targetAngle += 360;
            }

            if (this.skill >= AiSkill.medium)
            {
                BaseFighter fighter = this.ship as BaseFighter;
                if (fighter != null && fighter.AfterburnerReady() && this.IsAfterburnerSafe())
                {
                    fighter.StartAfterburner();
                }
            }
        }

        float angleSteeringSlowdownRange = 10f;
        float t = MathUtils.RangeToRange(Mathf.Abs(targetAngle), 0f, angleSteeringSlowdownRange, 0f, 1f, true);
        if (targetAngle > 0)
        {
            this.ship.TurnVelocityTarget = this.ship.TurnMaxSpeed * t;
        }
        else if (targetAngle < 0)
        {
            this.ship.TurnVelocityTarget = -this.ship.TurnMaxSpeed * t;
        }
        else
        {
            this.ship.TurnVelocityTarget = 0f;
        }
        this.ship.SpeedTarget = targetSpeed;
    }

    /// <summary>
    /// Same as SteerToAvoidCollisionsExceptWith with no exclusions.
    /// </summary>
    protected void SteerToAvoidCollisions()
    {
        this.SteerToAvoidCollisionsExceptWith();
    }

    /// <summary>
    /// Re-queries the most likely collision, with the same exclusions the caller used when it found
    /// a HIGH rating. It turns toward GetDirectionToAvoidObject's escape vector at 50% speed for
    /// HIGH and 20% for CERTAIN, but at full speed once the heading is within 10 degrees of that
    /// vector. When the escape vector equals the forward vector the turn is zeroed; if the estimate
    /// has dropped below HIGH, the ship flies straight at 80%.
    /// </summary>
    protected void SteerToAvoidCollisionsExceptWith(List<ICollidable> objectsToExclude = null)
    {
        this.debugText = "Steer to avoid collisions\n";

        float turnAwayCorrection = 0.8f * ship.SpeedMax;
        float turnAwaySpeed = 0.5f * ship.SpeedMax;
        float turnAwaySpeedCertain = 0.2f * ship.SpeedMax;

        CollisionProbability likelihood = this.GetMostLikelyCollision(objectsToExclude);
        AIProbability probability = likelihood.probability;
        ICollidable collidable = likelihood.collidable;

        this.debugText += "collidable: " + collidable.ActiveObj.gameObject.name + "\n";
        this.debugText += "prob: " + probability.ToString() + "\n";

        if( probability >= AIProbability.HIGH )
        {
            Vector3 hypotheticalPotentialCollisionPoint = this.GetDirectionToAvoidObject(collidable);
            gizmos.Add(new GizmoObject(collidable.ActiveObj.CachedTransform.position, 3f, Color.red));
            gizmos.Add(new GizmoObject(cachedPos + (hypotheticalPotentialCollisionPoint), 2f, Color.green));

            if (hypotheticalPotentialCollisionPoint == this.cachedFwd)
            {
                this.ship.TurnVelocityTarget = 0f;
            }
            else
            {
                AIUtils.TurnToDirection(this.ship, hypotheticalPotentialCollisionPoint, true);

                this.ship.SpeedTarget = turnAwaySpeed;
                if( probability == AIProbability.CERTAIN )
                {
                    this.ship.SpeedTarget = turnAwaySpeedCertain;
                }
            }


            if (Vector3.Angle(hypotheticalPotentialCollisionPoint, this.cachedFwd) < 10)
            {
                this.ship.SpeedTarget = this.ship.SpeedMax;
            }
        }
        else
        {
            this.ship.TurnVelocityTarget = 0f;
            this.ship.SpeedTarget = turnAwayCorrection;
        }
    }

    /// <summary>
    /// Editor drawing of the spheres recorded during the last Update.
    /// </summary>
    private void OnDrawGizmos()
    {
        foreach(GizmoObject x in this.gizmos) {
            Gizmos.color = x.color;
            Gizmos.DrawWireSphere(x.pos, x.size);
        }
    }

}
