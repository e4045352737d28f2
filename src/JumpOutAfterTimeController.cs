/*
 * Holds the ship still. Once accumulated time exceeds jumpOutAfterTime it triggers one hyperjump,
 * after which the jumped flag makes every later Update return at once.
 */
using UnityEngine;

public class JumpOutAfterTimeController : FreighterController {
	public float 	jumpOutAfterTime = 10.0f;
	
	private bool jumped = false;
	private float	jumpCounter = 0.0f;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void Update() {
		if(jumped) { return; }
		
		ship.SpeedTarget 		= 0;
		ship.TurnVelocityTarget	= 0;
		
		jumpCounter += GlobalTime.smoothDeltaTime;
		if(jumpCounter > jumpOutAfterTime) {
			jumped = true;
			ship.HyperjumpOut();
		}
	}
}
