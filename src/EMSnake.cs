/*
 * An evasive maneuver that weaves: each turn covers a random 55 to 75 degrees, alternating
 * direction by turn index. Turns are separated by straight full-speed runs of 0.01 to 0.2 seconds.
 * The afterburner is tried once, when a randomly chosen turn ends. Completion is reported when the
 * turn index reaches the total, or at once if the target is gone.
 */
using UnityEngine;

public class EMSnake : EvasiveManeuver {
	float rotationSign 	= 0.0f;
	
	float moveCounter 	= 0.0f;
	float moveDuration	= 0.1f;
	
	int   numTurns		= 0;
	int   cTurn			= 0;
	
	float angleTarget	= 0.0f;
	
	bool turning		= false;
	
	int turnAtWhichAfterburnerIsEngaged;
	
	Vector3 	forwardAtTurnStart;
	
	
	public EMSnake(BaseShip myShip, BaseShipAIController myAI, BaseShip evadeTarget){
		ship 			= myShip;
		target			= evadeTarget;
		aiController	= myAI;		
		
		// A start index of 0 or 1 picks the first direction. Starting at 1 also leaves one fewer
		// turn.
		cTurn			= UnityEngine.Random.value < 0.5f ? 0 : 1;
		// The integer Range excludes 5, so this is always 4.
		numTurns		= UnityEngine.Random.Range(4, 5);
		
		// This yields 1 to 3. Since cTurn starts at 0 or 1 and only rises, these values can match
		// a turn.
		turnAtWhichAfterburnerIsEngaged = UnityEngine.Random.Range(1, numTurns);
			
		StartRotation();
	}
	public override void Update () {
		if(target == null) { OnManeuverComplete(); return; }
		
		
		if(turning){
			ship.TurnVelocityTarget 		= ship.TurnMaxSpeed * rotationSign;
			
			float angleSoFar 				= Vector3.Angle(forwardAtTurnStart, ship.CachedTransform.forward);
			if(angleSoFar < 15 || (ship.CachedTransform.position - target.CachedTransform.position).magnitude < 25) {
				ship.SpeedTarget = ship.SpeedMax * 1.0f;
			} else {
				ship.SpeedTarget = ship.SpeedMax * 1.0f;
			}
			// The afterburner is tried only when the chosen turn ends, and only for skill above
			// low when IsAfterburnerSafe agrees.
			if(angleSoFar >= angleTarget) { 
				if(cTurn == turnAtWhichAfterburnerIsEngaged) {
					BaseFighter fighter	= ship as BaseFighter;
					if(fighter != null && fighter.AfterburnerReady() 
						&& aiController.skill > BaseShipAIController.AiSkill.low 
						&& aiController.IsAfterburnerSafe()) {
						fighter.StartAfterburner();
					}
				}
				turning		= false;
				moveCounter = 0.0f;
				moveDuration= UnityEngine.Random.Range(0.01f, 0.2f);
			} 
		} else {
			moveCounter						+= GlobalTime.smoothDeltaTime;
			ship.SpeedTarget				= ship.SpeedMax * 1.0f;
			if((ship.CachedTransform.position - target.CachedTransform.position).magnitude < 25) {
				ship.SpeedTarget = ship.SpeedMax;
			}
			
			ship.TurnVelocityTarget			= 0;
			if(moveCounter > moveDuration) {
				StartRotation();
				cTurn++;
				
				if(cTurn >= numTurns) { OnManeuverComplete(); } 
			}
		}
	}
	
	void StartRotation() {
		angleTarget 			= UnityEngine.Random.Range(55.0f, 75.0f);
		// An even cTurn gives -1 and an odd cTurn gives +1, so successive turns alternate.
		rotationSign 			= ((cTurn % 2) * 2 - 1);
		PS.Utils.Logger.Log("turn! " + rotationSign + "*" + angleTarget);
		forwardAtTurnStart		= ship.CachedTransform.forward;
		turning					= true;
	}
}
