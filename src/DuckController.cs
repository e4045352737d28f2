/*
 * A wingman that first flies to a slot ahead and to the right of the player, then performs a
 * five-roll barrel-roll display, then falls back to ordinary wingman behaviour. Update dispatches
 * on overrideState. SteerForAheadOfPlayer switches to the display once the ship holds the slot
 * after more than 12 seconds of accumulated time. The roll branch raises onBarrelRollsComplete
 * when it finishes.
 */
using PS.Utils;
using UnityEngine;

public class DuckController	: WingmanAIController {

	public enum AIOverrideState {
		noOverride,
		goToFrontOfPlayer,
		showBarrelRoll
	}
	
	public delegate void BarrelRollsComplete();
	public event BarrelRollsComplete onBarrelRollsComplete;
	
	private int 			numShowRolls		= 0;
	
	private float 			missionCounter 		= 0;
	
	/// <summary>
	/// The initial state makes the ship head for the slot first. The property lets outside code
	/// skip or restart any phase.
	/// </summary>
	private AIOverrideState overrideState 		= AIOverrideState.goToFrontOfPlayer;
	
	public AIOverrideState OverrideState {
		get { return overrideState; }
		set { overrideState = value; }
	}
	
	protected override void Update() {
		// The counter runs in every state, so the 12-second check measures time since this
		// component started updating.
		missionCounter += GlobalTime.smoothDeltaTime;
		gizmos.Clear();
		
		switch(overrideState) {
		case AIOverrideState.goToFrontOfPlayer:
			SteerForAheadOfPlayer();
			break;
		case AIOverrideState.showBarrelRoll:
			// New rolls start only between rolls. Meanwhile turning is stopped and speed matches
			// the player's speed target.
			if((ship as BaseFighter).IsNotBarrelRolling()) {
				BaseShip player = MainGame.Instance.Player;
				
				ship.TurnVelocityTarget		= 0;
				ship.SpeedTarget			= player.SpeedTarget;
				
				// numShowRolls % 4 >= 2 yields false, false, true, true, false for rolls 0 to 4.
				// After the fifth roll ends, the state drops to noOverride and the event fires
				// once.
				if(numShowRolls < 5) {
					(ship as BaseFighter).InitiateBarrelRoll(numShowRolls % 4 >= 2);	
					numShowRolls++;
				} else {
					overrideState = AIOverrideState.noOverride;
					
					if(onBarrelRollsComplete != null) {
						onBarrelRollsComplete();	
					}
				}
			}
			break;
		case AIOverrideState.noOverride:
			base.Update();
			
			break;
		}
	}
	
	protected void SteerForAheadOfPlayer() {
		CollisionProbability 	collisionThreat		= GetMostLikelyCollision();
		
		if(collisionThreat.probability >= AIProbability.MEDIUM) {
			SteerToAvoidCollisions();
			return;
		}
		
		BaseShip 	player		= MainGame.Instance.Player;
		
		Vector3 	forward		= transform.forward;
		Vector3 	position	= transform.position;	
		
		// The slot is 40 units along the player's forward and 15 along the player's right.
		Vector3 	targetPos 	= player.CachedTransform.position + player.CachedTransform.forward * 40.0f + player.CachedTransform.right * 15.0f;
		Vector3 	shipToTarget= targetPos - position;
		Vector3 	playerDir	= player.CachedTransform.forward;
		
		float 	playerSpeedTarget= player.SpeedTarget;
		
		
		float 	shipToTAngle 	= MathUtils.SignedAngle(new Vector2(forward.x, forward.z), new Vector2(shipToTarget.x, shipToTarget.z));
		float 	playerToTAngle 	= MathUtils.SignedAngle(new Vector2(forward.x, forward.z), new Vector2(playerDir.x, playerDir.z));
	
		float 	distToTarget	= shipToTarget.magnitude;
		
		float	rangeCloseToPlayer	= 10.0f;
		// The speed ratio is inverted and cubed. A stopped player gives 1, which triples the close
		// range to 30. Full speed gives 0 and leaves 10. Half speed gives 0.125, for 12.5.
		float	playerNormalSpeed	= Mathf.Clamp01(playerSpeedTarget / player.SpeedMax);
				playerNormalSpeed	= Mathf.Pow(1.0f - playerNormalSpeed, 3.0f); 
		
		rangeCloseToPlayer			*= playerNormalSpeed * 2.0f + 1.0f;
		
		float playerToTAngleTolerable = 45.0f;
		// The same factor shrinks the tolerated heading error from 45 degrees at full player speed
		// to 30 when the player is stopped.
		playerToTAngleTolerable		/= playerNormalSpeed * 0.5f + 1.0f;
		
		gizmos.Add(new GizmoObject(targetPos, 1.0f, Color.yellow));
		
		float 	angleSToT;
		float	speedTarget;
	
		// Once close enough and facing the slot, the ship copies the player's heading and speed
		// instead of aiming at the point.
		if(distToTarget < rangeCloseToPlayer && Mathf.Abs(shipToTAngle) < playerToTAngleTolerable) {
			angleSToT		= playerToTAngle;
			speedTarget		= playerSpeedTarget;

			gizmos.Add(new GizmoObject(targetPos, 7.0f, Color.white));
			
			if(missionCounter > 12.0f) {
				overrideState	= AIOverrideState.showBarrelRoll;
			}
			
		} else { 
			angleSToT = shipToTAngle;
			// When the slot lies more than 90 degrees off the nose, the ship stops and turns in
			// place.
			if(Mathf.Abs(shipToTAngle) > 90) {
				speedTarget = 0;
				
				gizmos.Add(new GizmoObject(targetPos, 7.0f, Color.blue));
			} else {
				
				Vector3 toPlayer 	= position - targetPos;	
				// An angle under 90 between the player's forward and the slot-to-ship vector means
				// the ship is past the slot along the player's heading, so it flies at half speed.
				bool	playerBehind= Vector3.Angle(playerDir, toPlayer) < 90;
				if(playerBehind) {
					speedTarget = ship.SpeedMax * 0.5f;
					gizmos.Add(new GizmoObject(targetPos, 2.0f, Color.yellow));
				} else {
					speedTarget = ship.SpeedMax;	
					gizmos.Add(new GizmoObject(targetPos, 2.0f, Color.green));
					if(shipToTAngle < 10.0f && distToTarget > 60.0f) {
						BaseFighter fighter	= ship as BaseFighter;
						if(fighter != null && IsAfterburnerSafe()) {
							fighter.StartAfterburner();
						}
					}
				}
			}
		}
		
		
		float angleToTreatAsMax = 30.0f;
		// The heading error over 0 to 30 degrees is mapped by RangeToRange to a 0 to 1 factor on
		// TurnMaxSpeed. The sign of the angle picks the turn direction, and exactly 0 stops the
		// turn.
		float dutchService		= MathUtils.RangeToRange(Mathf.Abs(angleSToT), 0, angleToTreatAsMax, 0.0f , 1.0f);
		
		if(angleSToT > 0) {
			ship.TurnVelocityTarget = ship.TurnMaxSpeed * dutchService;
		} else if(angleSToT < 0) {
			ship.TurnVelocityTarget = -ship.TurnMaxSpeed * dutchService;
		} else {
			ship.TurnVelocityTarget	= 0;
		}
		ship.SpeedTarget	= speedTarget;
	}
}
