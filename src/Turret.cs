/*
 * Turns a cannon around its local Y axis at a speed limited by acceleration. Callers set
 * TurnVelocityTarget, and each Update eases the actual turn velocity toward it, integrates the
 * angle, clamps it to the limits and applies it to the cannon.
 */
using UnityEngine;

public class Turret : Combatant {
	public Transform cannon;
	private float	rotationY;
	private float	turnVelocity;
	
	private float	turnVelocityTarget;
	private float	turnAcceleration		= 500;
	private float	turnMaxSpeed			= 90;
	
	public float	angleLimitMax			= 45;
	public float	angleLimitMin			= -45;
	
	public override void AddDamage (float amount, Vector3 fromDirection)
	{
	}
	
	public float RotationY {
		get { return rotationY; }
	}
	
	public float TurnMaxSpeed {
		get { return turnMaxSpeed; }
	}
	
	public float TurnVelocityTarget {
		get { return turnVelocityTarget; }
		// Clamped to the range from -turnMaxSpeed to +turnMaxSpeed.
		set {
			turnVelocityTarget = value;
			if (turnVelocityTarget > turnMaxSpeed)
				turnVelocityTarget = turnMaxSpeed;
			if (turnVelocityTarget < -turnMaxSpeed)
				turnVelocityTarget = -turnMaxSpeed;
		}
	}
	
	protected override void Awake() {
		restrictGlobalYToZero = false;
		base.Awake();
		TurnVelocityTarget = 0;
	}
	
	protected override void Update() {
		base.Update();
		
		// Velocity moves toward the target at turnAcceleration per second and snaps to the target
		// on overshoot. At 500 with a 0.02 s step it changes by 10 per frame, reaching 90 from
		// rest in 9 frames. A zero difference takes the else branch and is snapped straight back.
		float turnDif = turnVelocityTarget - turnVelocity;
		float turnAccelerationTowardsTarget = Mathf.Sign(turnDif) * turnAcceleration;
		
		if (turnDif < 0) {
			turnVelocity += turnAccelerationTowardsTarget * GlobalTime.smoothDeltaTime;
			if (turnVelocity < turnVelocityTarget)
				turnVelocity = turnVelocityTarget;
		} else {
			turnVelocity += turnAccelerationTowardsTarget * GlobalTime.smoothDeltaTime;
			if (turnVelocity > turnVelocityTarget)
				turnVelocity = turnVelocityTarget;
		}
		
		if (turnVelocity > turnMaxSpeed)
			turnVelocity = turnMaxSpeed;
		if (turnVelocity < -turnMaxSpeed)
			turnVelocity = -turnMaxSpeed;
			
		rotationY += turnVelocity * GlobalTime.smoothDeltaTime;

		// Limits apply only when both are non-zero, and hitting a limit also zeroes the velocity.
		if (angleLimitMin != 0 && angleLimitMax != 0) {
			if (rotationY < angleLimitMin) {
				rotationY = angleLimitMin;
				turnVelocity = 0;
			}
			if (rotationY > angleLimitMax) {
				rotationY = angleLimitMax;
				turnVelocity = 0;
			}
		}
		
		// The cannon's local yaw is the negated rotationY.
		cannon.localEulerAngles = new Vector3(0, -rotationY, 0);
		
	}
	
}
