/*
 * An evasive maneuver that reverses heading: a turn of just over 180 degrees in a random direction
 * at 30 to 60% of maximum speed. It then flies straight at full speed for 0.3 seconds, trying the
 * afterburner each frame. It also reports completion at once if the target is gone.
 */
using UnityEngine;

public class EMUTurn : EvasiveManeuver {
	float 	rotationSign		= 0.0f;
	
	float 	moveCounter			= 0.0f;
	float 	moveDuration		= 0.3f;
	
	float 	speedWhileTurning	= 0.0f;
	
	bool 	turning				= false;
	
	Vector3 forwardAtTurnStart;
	float 	targetAngle;
	
	public EMUTurn(BaseShip myShip, BaseShipAIController myAI, BaseShip evadeTarget){
		ship 			= myShip;
		target			= evadeTarget;
		aiController	= myAI;
		
		rotationSign	= UnityEngine.Random.value < 0.5f ? -1 : 1;
		targetAngle		= 180;
		
		forwardAtTurnStart = ship.CachedTransform.forward;
		
		turning			= true;
		
		// The speed fraction is drawn once per maneuver.
		speedWhileTurning = UnityEngine.Random.Range(0.3f, 0.6f);
	}
	
	public override void Update () {
		if(target == null) { OnManeuverComplete(); return; }
		
		if(turning){
			float angleSoFar 			= Vector3.Angle(forwardAtTurnStart, ship.CachedTransform.forward);
			
			// Vector3.Angle cannot exceed 180, so the reference is rebased past 90 degrees. At 95
			// the target becomes 90 and progress 5. At the next rebase the target becomes 0 and
			// the turn ends.
			if(angleSoFar > 90) {
				forwardAtTurnStart	= ship.CachedTransform.forward;
				targetAngle			-= 90;
				angleSoFar			-= 90;
			}
			
			if(angleSoFar > targetAngle) { turning = false; }
			
			ship.TurnVelocityTarget 	= ship.TurnMaxSpeed * rotationSign;
			
			// The ship goes full speed in the last 45 degrees or within 25 units of the target.
			if(angleSoFar > targetAngle - 45 || (ship.CachedTransform.position - target.CachedTransform.position).magnitude < 25) {
				ship.SpeedTarget = ship.SpeedMax;	
			} else {
				ship.SpeedTarget = ship.SpeedMax * speedWhileTurning;
			}
			
		} else {
			ship.SpeedTarget	= ship.SpeedMax;
			ship.TurnVelocityTarget		= 0;
			
			moveCounter += GlobalTime.smoothDeltaTime;
			
			BaseFighter fighter	= ship as BaseFighter;
			// The afterburner is tried each frame of the run when skill is above low and
			// IsAfterburnerSafe agrees.
			if(fighter != null && fighter.AfterburnerReady() 
				&& aiController.skill > BaseShipAIController.AiSkill.low 
				&& aiController.IsAfterburnerSafe()) {
				fighter.StartAfterburner();
			}
			
				
			if(moveCounter > moveDuration) {
				OnManeuverComplete();
			}
		}
	}
}
