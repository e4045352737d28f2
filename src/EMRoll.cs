/*
 * An evasive maneuver of barrel rolls, all in one direction: two when within 25 units of the
 * target, otherwise three. The constructor starts the first roll. Update starts the next roll
 * whenever the ship is not rolling, and reports completion when the count reaches zero.
 */
using UnityEngine;

public class EMRoll : EvasiveManeuver {
	
	protected 	int 	numRolls;
	protected	bool	toRight;
	
	public EMRoll(BaseShip myShip, BaseShipAIController myAI, BaseShip evadeTarget){
		ship 			= myShip;
		target			= evadeTarget;
		aiController	= myAI;
		
		myShip.TurnVelocityTarget 	= 0; // Stop the turn, not good for rolling
		
		// This vector points from the target to this ship.
		Vector3 targetDirection	= myShip.CachedTransform.position - evadeTarget.CachedTransform.position;
		
		float distance 			= targetDirection.magnitude;
		
		if(distance < 25) {
			numRolls = 2;
		} else {
			numRolls = 3;
		}

		float angleRight		= MathUtils.SignedAngle(evadeTarget.CachedTransform.forward, targetDirection);
		float angleLeft			= MathUtils.SignedAngle(evadeTarget.CachedTransform.forward, targetDirection + ship.CachedTransform.right);
		
		// The direction comes from comparing the angle to the target's heading with the same angle
		// after the offset is nudged one unit along the ship's right.
		toRight					= Mathf.Abs(angleLeft) > Mathf.Abs(angleRight);
		
		(ship as BaseFighter).InitiateBarrelRoll(toRight);
	}
	public override void Update () {
		if(target == null) { OnManeuverComplete(); return; }
		
		// Each frame spent not rolling consumes one count.
		if((ship as BaseFighter).IsNotBarrelRolling()) {
			numRolls--;
			if(numRolls == 0) {
				OnManeuverComplete();	
			} else {
				(ship as BaseFighter).InitiateBarrelRoll(toRight);
			}
		}
	}
}
