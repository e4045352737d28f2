/*
 * An evasive maneuver of 90-degree turns, each in a random direction, separated by straight
 * full-speed runs of 0.4 to 0.7 seconds. Ships of medium skill or higher try the afterburner
 * during runs. Each turn is measured from the forward at its start. Completion is reported after
 * the counted runs, or at once if the target is gone.
 */
using UnityEngine;

public class EMRightAngleTurns : EvasiveManeuver {
	float rotationSign 	= 0.0f;
	float moveCounter 	= 0.0f;
	float moveDuration	= 0.7f;
	
	int   numTurns		= 0;
	int   cTurn			= 0;
	
	bool turning		= false;
	
	Vector3 	forwardAtTurnStart;
	
	
	public EMRightAngleTurns(BaseShip myShip, BaseShipAIController myAI, BaseShip evadeTarget){
		ship 			= myShip;
		target			= evadeTarget;
		aiController	= myAI;
		
		// The integer Range excludes 4, giving 2 or 3.
		numTurns		= UnityEngine.Random.Range(2, 4);
		
		StartRotation();
	}
	public override void Update () {
		if(target == null) { OnManeuverComplete(); return; }
		
		
		if(turning){
			ship.TurnVelocityTarget 		= ship.TurnMaxSpeed * rotationSign;
			
			float angleSoFar 				= Vector3.Angle(forwardAtTurnStart, ship.CachedTransform.forward);
			// During the first 45 degrees the ship slows to 40%, unless it is within 25 units of
			// the target.
			if(angleSoFar < 45 && (ship.CachedTransform.position - target.CachedTransform.position).magnitude > 25) {
				ship.SpeedTarget = ship.SpeedMax * 0.4f;
			} else {
				ship.SpeedTarget = ship.SpeedMax * 1.0f;
			}
			// On reaching 90 degrees a new random run length is drawn and its timer is reset.
			if(angleSoFar >= 90) { 
				turning		= false;
				moveCounter = 0.0f;
				moveDuration= UnityEngine.Random.Range(0.4f, 0.7f);
			} 
		} else {
			moveCounter						+= GlobalTime.smoothDeltaTime;
			ship.SpeedTarget				= ship.SpeedMax * 1.0f;
			ship.TurnVelocityTarget			= 0;
			if(aiController.skill >= BaseShipAIController.AiSkill.medium) {
				BaseFighter fighter		= ship as BaseFighter;
				if(!aiController.DebrisNear() && fighter != null && fighter.AfterburnerReady()) { 
					aiController.UseAfterburnerIfNotBlockedAndSafe();
				}
			}
			if(moveCounter > moveDuration) {
				// StartRotation runs before the count check, so on the last run a new turn is set
				// up in the same frame that completion is reported.
				StartRotation();
				cTurn++;
				
				if(cTurn >= numTurns) { OnManeuverComplete(); }
			}
		}
	}
	
	void StartRotation() {
		rotationSign 			= UnityEngine.Random.value < 0.5f ? -1 : 1;
		forwardAtTurnStart		= ship.CachedTransform.forward;
		turning					= true;
	}
}
