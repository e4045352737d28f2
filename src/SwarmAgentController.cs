/*
 * Swarm drone that steers by averaging weighted direction wishes each frame. It follows the
 * leader's heading inside a distance band and is pulled back or pushed away outside it. It also
 * moves away from crowding agents, sidesteps agents dead ahead, and flees when an enemy threatens
 * a medium hit chance. It registers with the leader in Start, unregisters on destroy, and reads
 * the leader's distance fields each frame.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SwarmAgentController : BaseShipAIController {
	
	public SwarmLeaderController 	leader; 
	
	protected override void Awake() {
		base.Awake();
		courage			= AiCourage.aggressive;
	}
	
	void Start() {
		leader.RegisterAgent(this);
	}
	
	protected override void Update() {
		gizmos.Clear();
		
		Vector3 	forward				= transform.forward;
		// The tiny forward term and its weight of 0.01 keep the final division defined when
		// nothing else contributes.
		Vector3 	velocTarget			= forward * 0.01f;
		float		numVelocTargets		= 0.01f;
		Vector3 	leaderPos			= leader.Ship.CachedTransform.position;
		Vector3 	leaderForward		= leader.Ship.CachedTransform.forward;
		float		maxDistFromLeader	= leader.maxDistanceFromLeader;
		float		minDistFromleader	= leader.minDistanceBetweenAgents;
		
		Vector3 position = transform.position;
		
		float		distToLeader	= (leaderPos - position).magnitude;
		bool		tooCloseToLeader= false;
		
		float		remoteness		= 0.0f;
		Vector3		pull			= (leaderPos - position).normalized;
		// Inside the minimum distance the agent is pushed from the leader with weight 10.
		if(distToLeader < leader.minDistanceFromLeader) {
			remoteness					= 10;
			pull						*= -remoteness;
		} else if(distToLeader > leader.maxDistanceFromLeader) {
			// Beyond the maximum, the pull weight grows with distance. For example, 40 units
			// against a maximum of 20 gives a weight of 10.
			remoteness					= 5 * distToLeader / leader.maxDistanceFromLeader;
			pull						*= remoteness;
		} else {
			remoteness					= 0;
			pull						*= remoteness;
			
			// Inside the band there is no pull, and the leader's heading is added with weight 5.
			// The result is forward times 0.01 plus the leader's forward times 5, divided by 5.01.
			velocTarget					+= leaderForward * 5;
			numVelocTargets				+= 5;
		}
		
		numVelocTargets					+= remoteness;
		velocTarget						+= pull;
		
		List<SwarmAgentController> otherDrones = leader.RegisteredAgents;
		
		foreach(SwarmAgentController a in otherDrones) {
			if(a == this) { continue; }
			
			pull						= a.Ship.CachedTransform.position - position;
			float distance				= pull.magnitude;
			
			float angle					= Vector3.Angle(pull, forward);
			// An agent closer than the spacing and within 80 degrees of the nose pushes this agent
			// away with weight 7. It also sets tooCloseToLeader, which later caps the speed.
			if(distance < leader.minDistanceBetweenAgents && angle < 80) {
				tooCloseToLeader 			= true;
				numVelocTargets				+= 7;
				pull.Normalize();
				velocTarget					-= pull * 7;
			} else if(distance < 40 && angle < 10) {
				Vector3 normal				= transform.right;
				
				if(Vector3.Angle(normal, pull) < 90) {
					normal *= -1;
				}
				
				velocTarget					+= normal * 5;
				numVelocTargets				+= 5;
			}
		}
		
		// Avoid enemies, unless you're driven by a death wish 
		
		List<BaseShip> 		enemies 				= GetNonCapShipEnemies();
		AIProbability 		someEnemyHits			= AIProbability.LOW;
		BaseShip 			nearestEnemyThatCanHit	= null;
		
		foreach (BaseShip enemy in enemies) {
			List<BaseShip> drones = new List<BaseShip>();
			drones.Add(enemy);
			// Each enemy is scored alone by wrapping it in a one-element list.
			AIProbability enemyHits			= GetProbabilityOfHittingShip(drones);
			
			// The comparison is strict, so only enemies above LOW count, and the first one with
			// the highest probability wins.
			if(enemyHits > someEnemyHits) {
				someEnemyHits 				= enemyHits;
				nearestEnemyThatCanHit		= enemy;
			}
		}
		
		// The escape point comes from the first weapon mount against the threatening enemy. Its
		// weight of 50 dominates the other terms.
		if(someEnemyHits >= AIProbability.MEDIUM) {
			Vector3 escapePoint 			= AIUtils.GetPointToHitTarget(ship, ship.WeaponMounts[0].weapon, nearestEnemyThatCanHit, 1.0f);

			escapePoint						-= position;
			escapePoint.Normalize();

			velocTarget						+= escapePoint * 50;
			numVelocTargets					+= 50;
		}
		
		// Dividing by the summed weights turns the sum into a weighted average direction.
		velocTarget			/= numVelocTargets;
		AIUtils.TurnToDirection(ship, velocTarget);

		if(tooCloseToLeader) {
			// A crowded agent keeps the leader's speed target but at most a third of its own
			// maximum.
			ship.SpeedTarget = Mathf.Min(leader.Ship.SpeedTarget, ship.SpeedMax / 3);
		} else if(distToLeader > leader.minDistanceFromLeader && distToLeader < leader.maxDistanceFromLeader) {
			ship.SpeedTarget = leader.Ship.SpeedTarget;
		} else {
			ship.SpeedTarget = ship.SpeedMax;
		}

		FireIfGoodPosition();
	}
	
	protected override void SteerForPosition (UnityEngine.Vector3 target)
	{
		// Collision avoidance takes priority. Otherwise the ship turns to the point at full speed
		// and afterburns if the point lies within 10 degrees ahead and more than 60 units away.
		CollisionProbability collisionThreat = GetMostLikelyCollision();
		
		if (collisionThreat.probability >= AIProbability.MEDIUM) {
			SteerToAvoidCollisions();
			return;
		}
		ship.TurnVelocityTarget = 0;
		ship.SpeedTarget = ship.SpeedMax;
		
		AIUtils.TurnToPoint(ship, target);

		Vector3 position = transform.position;
		
		Vector3 targetPos 	= target;
		Vector3 shipToTarget= targetPos - position;
		
		float distToTarget	= Vector3.Distance(position, targetPos);
		
		Vector3 forward		= transform.forward;
		
		float	angleSToT 	= MathUtils.SignedAngle(new Vector2(forward.x, forward.z), new Vector2(shipToTarget.x, shipToTarget.z));
		
		// The signed angle is made absolute here, so only a target roughly ahead passes the
		// under-10 test.
		if(Mathf.Abs(angleSToT) < 10.0f && distToTarget > 60.0f) {
			BaseFighter fighter	= ship as BaseFighter;
			if(fighter != null && IsAfterburnerSafe()) {
				fighter.StartAfterburner();
			}
		}
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();
		// Unregistering stops the leader from listening to this ship's hits. It also lets the
		// leader clean up once the last agent is gone.
		leader.UnregisterAgent(this);
	}
}
