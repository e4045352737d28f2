/*
 * Points the tractor beam at the nearest registered target within 60 units while turnedOn is set.
 * The beam keeps its current target unless another one is strictly closer. It drives
 * TraktorBeamFX.targetReachPercentage, pulling the beam back to 0 before switching targets and
 * extending it to 1 while locked on.
 */
using UnityEngine;
using System.Collections.Generic;

public class TraktorBeam : MonoBehaviour {
	
	public TraktorBeamFX traktorBeamFX;

	// private
	private TraktorBeamPotentialTarget currentTarget;
	private TraktorBeamPotentialTarget nextTarget;
	/// <summary>
	/// Targets add themselves in their own Start, through RegisterTarget.
	/// </summary>
	private List<TraktorBeamPotentialTarget> potentialTargets = new List<TraktorBeamPotentialTarget>();
	
	public bool turnedOn;
	
	private void Start () {
		if (traktorBeamFX == null)
			PS.Utils.Logger.LogError("traktorBeamFX == null - assign in editor!");
	}
	
	public void RegisterTarget (TraktorBeamPotentialTarget target) {
		potentialTargets.Add(target);
	}
	
	public void UnregisterTarget(TraktorBeamPotentialTarget target) {
		// Clearing the current target makes the beam retract on the next Update.
		if (currentTarget == target)
			currentTarget = null;
		potentialTargets.Remove(target);
	}
	
	private void Update () {
		
		// variables for behaviour
		float beamSpeed = 1.6f;
		float targetMaxRange = 60.0f;
		
		Transform probeT = transform;
		
		float prevTargetDistance = float.PositiveInfinity;
		
		// By default the current target is kept.
		nextTarget = currentTarget;
		
		// the probe needs to be turned on
		if (turnedOn == false) {
			nextTarget = null;
		} else {
		
			// A current target out of range is dropped. One in range sets the distance that any
			// other candidate must strictly beat.
			if (currentTarget != null) {
				float d = Vector3.Distance(probeT.position, currentTarget.transform.position);
				if (d < targetMaxRange) 
					prevTargetDistance = d;
				else
					nextTarget = null;
			}
		
			foreach ( TraktorBeamPotentialTarget pot in potentialTargets ) {
				
				if ( pot == currentTarget)
					continue;
				
				float d = Vector3.Distance(probeT.position, pot.transform.position);
				
				if (d >= targetMaxRange)
					continue;
				
				if ( d < prevTargetDistance ) {
					prevTargetDistance = d;
					nextTarget = pot;
				}
			}
		}
		
		// The beam only switches targets once it has fully retracted. At beamSpeed 1.6, going from
		// 1 down to 0 takes about 0.625 s. With no target at all, the reach simply stays at 0.
		if (nextTarget != currentTarget || currentTarget == null) {
			traktorBeamFX.targetReachPercentage -= GlobalTime.smoothDeltaTime * beamSpeed;
			if (traktorBeamFX.targetReachPercentage < 0) {
				traktorBeamFX.targetReachPercentage = 0.0f;
				currentTarget = nextTarget;
			}
		} else {
			traktorBeamFX.targetReachPercentage += GlobalTime.smoothDeltaTime * beamSpeed;
			if (traktorBeamFX.targetReachPercentage > 1.0f)
				traktorBeamFX.targetReachPercentage = 1.0f;
		}
	
		
		
		
		// The FX follows currentTarget, not nextTarget, so the visuals change only after a switch.
		if (currentTarget != null) {
			traktorBeamFX.target = currentTarget.transform;
		} else {
			traktorBeamFX.target = null;
		}
		
		
		
	}
}
