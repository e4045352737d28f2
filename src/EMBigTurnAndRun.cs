/*
 * An evasive maneuver that turns hard in a random direction through a random 210 to 289 degrees,
 * mostly at low speed. It then runs straight at full speed for 0.7 seconds, with afterburner when
 * conditions allow, and reports completion. It also reports completion at once if the target is
 * gone.
 */
using UnityEngine;

public class EMBigTurnAndRun : EvasiveManeuver {
	float 	rotationSign	= 0.0f;
	
	float moveCounter 	= 0.0f;
	float moveDuration	= 0.7f;
	
	bool turning		= false;
	
	Vector3 	forwardAtTurnStart;
	float 		targetAngle;
	
	public EMBigTurnAndRun(BaseShip myShip, BaseShipAIController myAI, BaseShip evadeTarget){
		ship 			= myShip;
		target			= evadeTarget;
		aiController	= myAI;
		
		rotationSign	= UnityEngine.Random.value < 0.5f ? -1 : 1;
		// The integer overload of Range excludes 290.
		targetAngle		= UnityEngine.Random.Range(210, 290);
		
		forwardAtTurnStart = ship.CachedTransform.forward;
		
		turning			= true;
	}
	
	public override void Update () {
		if(target == null) { OnManeuverComplete(); return; }
		
		if(turning){
			float angleSoFar 			= Vector3.Angle(forwardAtTurnStart, ship.CachedTransform.forward);
			
			// Vector3.Angle cannot exceed 180, so progress is rebased every 90 degrees by
			// resetting the reference and taking 90 off both values. For example, a 250 target
			// becomes 160, then 70.
			if(angleSoFar > 90) {
				forwardAtTurnStart	= ship.CachedTransform.forward;
				targetAngle			-= 90;
				angleSoFar			-= 90;
			}
			
			if(angleSoFar > targetAngle) { turning = false; }
			
			ship.TurnVelocityTarget 	= ship.TurnMaxSpeed * rotationSign;
			
			// The ship goes full speed in the last 45 degrees or within 25 units of the target,
			// and 10% otherwise.
			if(angleSoFar > targetAngle - 45 || (ship.CachedTransform.position - target.CachedTransform.position).magnitude < 25) {
				ship.SpeedTarget = ship.SpeedMax;	
			} else {
				ship.SpeedTarget = ship.SpeedMax * 0.1f;
			}
			
		} else {
			ship.SpeedTarget	= ship.SpeedMax;
			BaseFighter fighter	= ship as BaseFighter;
			if(fighter != null && fighter.AfterburnerReady() 
				&& aiController.skill > BaseShipAIController.AiSkill.low
				&& !aiController.DebrisNear()) {
				aiController.UseAfterburnerIfNotBlockedAndSafe();
			}
			ship.TurnVelocityTarget		= 0;
			
			moveCounter += GlobalTime.smoothDeltaTime;
			// moveCounter starts counting only after the turn ends.
			if(moveCounter > moveDuration) {
				OnManeuverComplete();
			}
		}
	}
}
