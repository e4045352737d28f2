/*
 * AI that ignores collisions, incoming fire and state changes, never flees and stays in waypoint
 * navigation. Awake warns when any of three hints was unset, then forces all of them.
 */
using UnityEngine;

public class FreighterController : BaseShipAIController {

	protected override void Awake() {
		base.Awake();
		if(!hintDontAvoidCollisions || !hintDontEvadeFire || !hintDontChangeState) {
			PS.Utils.Logger.LogWarning("FreighterController: Incorrect AI hints! Overriding!");
		}
		hintDontAvoidCollisions 	= true;
		hintDontEvadeFire 			= true;
		hintNeverFlee				= true;
		hintDontChangeState			= true;
		agitationThreshold 			= 100000;
		
		aiState_					= AIState.navigateToWaypoint;
	}
}
