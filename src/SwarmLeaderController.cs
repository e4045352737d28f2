/*
 * Swarm leader that keeps the agent list, picks targets by a distance-based score and widens the
 * formation for a while after an agent is hit by a non-friendly projectile. Agents read the public
 * distance fields each frame, and Update rewrites them from the normal or agitated values. When
 * the last agent unregisters, the leader marks its own ship for deletion. Its collision queries
 * leave the agents' ships out of the collision candidates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SwarmLeaderController : BaseShipAIController {
	
	/// <summary>
	/// This list is owned here, and outside code receives only copies of it.
	/// </summary>
	private List<SwarmAgentController> registeredAgents = new List<SwarmAgentController>();
	
	private const float	minDistanceFromLeaderNormal 		= 0.0f;

	private const float maxDistanceFromLeaderNormal 		= 20.0f;

	private const float minDistanceBetweenAgentsNormal		= 10;

	private float minDistanceFromLeaderAgitated				= 0;
	public  float minDistanceFromLeader						= 0.0f;
	
	private float hitCounter								= 0;			// Counts the time from hit event
	
	private float maxDistanceFromLeaderAgitated				= 45.0f;
	private float minDistanceBetweenAgentsAgitated 			= 30;
	
	public 	float maxDistanceFromLeader 					= 20.0f;
	public 	float minDistanceBetweenAgents					= 10;
	
	public override BaseShip GetBestTarget(List<BaseShip> potentialTargets) {
		if(potentialTargets.Count == 0) 
			return null;

		float minRange 				= 80.0f;
		float maxRange 				= 250.0f;
		float minBetweenAgents 		= minDistanceBetweenAgentsNormal;

		float maxAngleFromForward	= 90;
	
		Vector3 position = ship.CachedTransform.position;
		Vector3 forward = ship.CachedTransform.forward;
		
		float bestScore		= 0;
		int 	bestIndex	= -1;
		
		for(int i = 0; i < potentialTargets.Count; i++) {
			BaseShip potentialTarget	= potentialTargets[i];

			Vector3 targetPos			= potentialTarget.CenterPosition;
			
			Vector3 shipToTarget		= targetPos - position;
			float 	distToTarget		= shipToTarget.magnitude;
			
			// RangeToRange maps distance over 80 to 250 onto 1 down to 0.0001, so nearer targets
			// score higher before the factors below apply.
			float 	score				= MathUtils.RangeToRange(distToTarget, minRange, maxRange, 1.0f, 0.0001f);
			
			if(potentialTarget == currentTargetShip) { // A bit of inertia is important, so that ships don't bounce around a lot
				score *= 1.5f;
			}
			
			if(potentialTarget is CapitalShip && (potentialTarget as CapitalShip).PhaseShieldsUp) { // If phase shields are on, ignore this target...
				if(!(ship.RocketPrefabType is Torpedo) || ship.NumRockets == 0)    // ... unless this ship has a torpedo capability
					score = 0f;
			}
			
			if(potentialTarget is CapitalShip) {
				score*=0.2f;	// Prefer to ignore main support ships
			}

			if(!potentialTarget.gameObject.active) {
				score = 0;
			}
			
			if(specificsToNotHarm.Contains(potentialTarget)) {
				score = 0;
			}
			
			if(!potentialTarget.Targetable) {							// Filter out untargetable ships
				score = 0;
			}
			
			// The comparison is strict and starts at 0, so targets scoring zero are never chosen.
			// If every score is zero the result is null.
			if(score > bestScore) {
				bestScore 	= score;
				bestIndex	= i;
			}
		}
		
		if(bestIndex == -1) {
			return null;
		}
		
		return potentialTargets[bestIndex];
	}
	
	// ------------------------- CORE -----------------------
	
	protected override void Update() {
		base.Update();
		
		// A hit sets the timer to 10 through minDistanceBetweenAgentsNormal. While it runs, the
		// agitated values apply: maximum 45 from the leader and spacing 30. When it reaches 0 the
		// normal values of 20 and 10 return.
		if(hitCounter != 0) {
			hitCounter 	-=  GlobalTime.smoothDeltaTime;
			hitCounter	=  Mathf.Max(hitCounter, 0);
			
			minDistanceFromLeader = minDistanceFromLeaderAgitated;
			maxDistanceFromLeader = maxDistanceFromLeaderAgitated;
			minDistanceBetweenAgents = minDistanceBetweenAgentsAgitated;
		} else {
			minDistanceFromLeader = minDistanceFromLeaderNormal;
			maxDistanceFromLeader = maxDistanceFromLeaderNormal;
			minDistanceBetweenAgents = minDistanceBetweenAgentsNormal;
		}
	}
	
	// ------------------------- AGENT MANAGEMENT -----------------------
	
	public List<SwarmAgentController> RegisteredAgents {
	 	// A copy is returned, so callers can iterate it while agents register or unregister.
	 	get { return new List<SwarmAgentController>(registeredAgents); } 
	}
	
	public void RegisterAgent(SwarmAgentController agent) {
		registeredAgents.Add(agent);
		// Every registration subscribes to the agent ship's hit event, and UnregisterAgent undoes
		// it.
		agent.Ship.onHitByProjectile += OnHitByProjectile;
	}
	
	public void UnregisterAgent(SwarmAgentController agent) {
		agent.Ship.onHitByProjectile -= OnHitByProjectile;
		registeredAgents.Remove(agent);
		
		// With no agents left, the leader marks its own ship for deletion and destroys it.
		if(registeredAgents.Count == 0) {
			PS.Utils.Logger.Log("SwarmLeaderController: all agents destroyed. Cleaning up. " + ship);
			
			if(ship != null) {
				ship.ActiveObj.markedForDeletion = true;
				ship.OnObjectDestroyed();
			}
		}
	}
	
	// ------------------------- CALLBACKS -----------------------

	protected override void OnHitByProjectile(BaseShip s, BaseShot projectile) {
		// Hits count only when the projectile has an owner whose affinity is not friendly.
		if(projectile.owner != null && projectile.owner.affinity != Affinity.FRIENDLY) {
			hitCounter = minDistanceBetweenAgentsNormal;
		}
	}
	
	protected override CollisionProbability GetMostLikelyCollision (List<ICollidable> objectsToExclude = null)
	{
		// The caller's list is copied before the agents' ships are taken out, so the caller's list
		// is left unchanged. A null list passes through as null.
		if(objectsToExclude != null) {
			List<ICollidable> 	newObjectsToExclude 	= new List<ICollidable>(objectsToExclude);
			foreach(SwarmAgentController drone in registeredAgents) {
				newObjectsToExclude.Remove(drone.Ship);
			}
			return base.GetMostLikelyCollision(newObjectsToExclude);
		}
		return base.GetMostLikelyCollision(null);
	}
	
	public override List<ICollidable> GetPotentialCollidables (float maxSecondsToImpact = 2)
	{
		// The agents' ships are dropped from the base collision candidates.
		List<ICollidable> collidables = base.GetPotentialCollidables(maxSecondsToImpact);
		
		foreach(SwarmAgentController drone in registeredAgents) {
			collidables.Remove(drone.Ship);
		}
		return collidables;
	}
}
