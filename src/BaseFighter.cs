/*
 * Adds barrel rolls, U-turns, afterburner bursts, a fly-by sound and a visual stretch to the ship
 * behaviour of BaseShip. Each manoeuvre has its own timer, and -1 means idle; the Initiate and
 * Start methods only arm a timer, and Update advances it by GlobalTime.smoothDeltaTime each frame,
 * moves or turns the ship, and clears the timer when it runs out. Update builds a stretch vector
 * and a roll angle from whatever is active, applies them to the model and calls CacheValues last.
 * UpdateSpeed reads the afterburner timer to decide which speed limit and acceleration apply.
 */
using UnityEngine;

public class BaseFighter : BaseShip {
	public Transform stretchContainer;
    
	/// <summary>
	/// Smoothed scale for stretchContainer; it starts at Vector3.one in Awake and eases toward each
	/// frame's target stretch.
	/// </summary>
	protected Vector3 currentShipStretch;
	protected GameObject playerShieldScreenModel;

	#region Fields
	protected float stretchAtBarrelRoll = 1.3f;
	protected float stretchAtAfterburner = 1.7f;
    
	private int barrelRollDirection = 0;
	/// <summary>
	/// Seconds into the current roll, or -1 when idle. It can briefly go negative when a roll is
	/// chained onto one that is ending.
	/// </summary>
	private float barrelRollCounter = -1;
	protected float barrelRollDuration = 0.5f;
	protected float barrelRollVelocity = 35f;
	
	private int uTurnDirection = 0;
	/// <summary>
	/// Runs from 0 to uTurnDuration while turning, then on through uTurnRecoveryInterval before
	/// going back to -1.
	/// </summary>
	private float uTurnCounter = -1;
	private float uTurnDuration = 0.60f;
	private float uTurnRecoveryInterval = 0.5f;
	/// <summary>
	/// Degrees of yaw applied so far in the current U-turn.
	/// </summary>
	private float uTurnDegreeTally = 0f;
	
	protected float afterburnerBurstCounter = 0f;
	/// <summary>
	/// Starts at afterburnerRecoveryInterval when a burst ends. With the defaults, a new burst is
	/// possible 0.8 + 1 = 1.8 s after the last one began.
	/// </summary>
	protected float afterburnerRecoveryCounter = 0f;
	
	protected float afterburnerSpeedMax = 180f;
	protected float afterburnerSpeedAcceleration = 26000f;
	protected float afterburnerBurstDuration = 0.8f;
	protected float afterburnerRecoveryInterval = 1f;
	
	protected float audioFlybyCounter = 0f;
	#endregion

	#region Init
	protected override void Awake() {
		base.Awake();
        currentShipStretch = Vector3.one;
	}
	
	public GameObject PlayerShieldScreenModel {
		get { return playerShieldScreenModel; }
	}
	#endregion
	
	#region Hyperjump
	public override void HyperjumpIn() {
		base.HyperjumpIn();
		
		// Clearing both counters makes AfterburnerReady true straight after the jump.
		afterburnerRecoveryCounter = 0f;
		afterburnerBurstCounter = 0f;
	}
	#endregion

	#region Barrel Roll
    public virtual bool IsNotBarrelRolling() {
		return barrelRollCounter == -1f;
	}

	public virtual void InitiateBarrelRoll(bool toTheRight) {
		// In the last 5% of a roll, a new request of either direction chains another roll in the
		// current direction. Subtracting the duration gives, for example, 0.48 - 0.5 = -0.02, so
		// the next roll runs for slightly longer than a full roll.
		if (barrelRollCounter > 0.95f * barrelRollDuration) {
			barrelRollCounter -= barrelRollDuration;
            // audio
            SoundManager.Instance.PlaySound(cachedTransform, SoundManager.Instance.SFX_Barrel_Roll,true);
		} else if(barrelRollCounter != -1f) {
			int newDirection = toTheRight ? 1 : -1;
			if(newDirection == barrelRollDirection) {
				return;
			}
			// audio
			SoundManager.Instance.PlaySound(cachedTransform, SoundManager.Instance.SFX_Barrel_Roll, true);
			
			barrelRollCounter = barrelRollDuration - barrelRollCounter;
			
			// Brings a mirrored value from a chained, negative counter back into range. For
			// example, -0.02 gives 0.52, which wraps to 0.02.
			if(barrelRollCounter < 0) {
				barrelRollCounter += barrelRollDuration;
			} else if(barrelRollCounter > barrelRollDuration) {
				barrelRollCounter -= barrelRollDuration;
			}
			
			barrelRollDirection = newDirection;
		} else {
            // audio
            SoundManager.Instance.PlaySound(cachedTransform, SoundManager.Instance.SFX_Barrel_Roll, true);
            barrelRollCounter = 0f;
			barrelRollDirection = toTheRight ? 1 : -1;
		}
	}

    /// <summary>
    /// Sideways velocity added by the roll, or zero when idle. It does not scale with time, so the
    /// full barrel-roll velocity applies for the whole roll.
    /// </summary>
    public Vector3 GetCurrentBarrelRollVector() {
        if (barrelRollCounter == -1f) {
            return Vector3.zero;
        } else {
            return cachedTransform.right * barrelRollDirection * barrelRollVelocity;
        }
    }
	#endregion
	
	#region U-Turn
	public bool CanInitiateUTurn() {
		return uTurnCounter == -1f;
	}
	
	public void InitiateUTurn(bool toTheRight = true) {
		// Ignored while a turn or its recovery is still running, which CanInitiateUTurn also
		// reports.
		if(uTurnCounter != -1f) {
            return;
		}
		
		uTurnCounter = 0f;
		uTurnDirection = toTheRight ? 1 : -1;
		uTurnDegreeTally = 0f;
	}
    #endregion

    #region Afterburner	
	public float AfterburnerBurstDuration {
		get { return afterburnerBurstDuration; }
	}

	public float AfterburnerSpeedMax {
		get { return afterburnerSpeedMax; }
	}

	/// <summary>
	/// Starts a 1.2 s burst without checking AfterburnerReady. The turbo sound plays only for the
	/// player ship.
	/// </summary>
	public virtual float LaunchFromTube() {
		bool isPlayer = MainGame.Instance.Player == this;
		
		afterburnerBurstCounter = 1.2f;
		if(isPlayer) {
	        SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Turbo);
		}
		return 1.5f;
	}
	
	public virtual bool StartAfterburner() {
		if(!AfterburnerReady()) {
			return false;
		}
			
		afterburnerBurstCounter = afterburnerBurstDuration;
		
		// play sound
		if(this != MainGame.Instance.Player || !GlobalTime.FFWD) {
			SoundManager.Instance.PlaySound(cachedTransform, SoundManager.Instance.SFX_Turbo);
		}
		return true;
	}
	
	public virtual bool AfterburnerReady() {
		return afterburnerBurstCounter == 0f && afterburnerRecoveryCounter == 0f;
	}
	#endregion
	
	#region Fighter Update
	protected override void Update() {
		base.Update();
        
		Vector3 modelStretch = Vector3.one;
		float addedRoll = 0f;
        
		if(barrelRollCounter != -1f) {
			// Keeps counting while the counter is negative, so a chained roll carries on until the
			// counter reaches the duration.
			barrelRollCounter += GlobalTime.smoothDeltaTime;
            
			float brc = barrelRollCounter;
			Vector3 brVec = cachedTransform.right * barrelRollDirection;
			if(brc < barrelRollDuration) {
				brVec *= barrelRollVelocity;
				cachedTransform.position += brVec * GlobalTime.smoothDeltaTime;
				
				// Spins the model through one full turn over the roll; the sign follows the
				// direction.
				addedRoll = -(brc / barrelRollDuration) * 360f * barrelRollDirection;
				modelStretch.x = stretchAtBarrelRoll;
			} else {
				barrelRollCounter = -1f;
			}
		}
		
		if(uTurnCounter != -1f) {
			if(uTurnCounter < uTurnDuration) {
				uTurnCounter += GlobalTime.smoothDeltaTime;
				if(uTurnCounter > uTurnDuration) {
					uTurnCounter = uTurnDuration;
				}
				
				// Cosine ease from 0 to 1. The yaw applied this frame is the difference between
				// the eased angle now and one frame ago, so over the whole turn it adds up to 180
				// degrees.
				float f = (uTurnCounter) / uTurnDuration;
				f = .5f - Mathf.Cos(f*Mathf.PI) * .5f;
				float rotY = 180f * f;
				
				float f2 = Mathf.Clamp01((uTurnCounter - GlobalTime.smoothDeltaTime) / uTurnDuration);
				f2 = .5f - Mathf.Cos(f2 * Mathf.PI) * .5f;
				float rotY2 = 180f * f2;

				float deltaRot = rotY - rotY2;
				
				uTurnDegreeTally += deltaRot;
				if (uTurnDegreeTally > 180f) {
					deltaRot = uTurnDegreeTally - 180f;
				}
				
				rotationY += -deltaRot * uTurnDirection;
				// Banks the model in proportion to the yaw rate: degrees per second of yaw, scaled
				// by 0.1.
				addedRoll -= (deltaRot * uTurnDirection / GlobalTime.smoothDeltaTime) * .1f;
			} else {
				uTurnCounter += GlobalTime.smoothDeltaTime;
				// Recovery phase: once the turn is complete, the counter keeps running for
				// uTurnRecoveryInterval before another U-turn is allowed.
				if (uTurnCounter > uTurnDuration + uTurnRecoveryInterval) {
					uTurnCounter = -1f;
				}
			}
		}
		
		if(afterburnerBurstCounter > 0f) {
			afterburnerBurstCounter -= GlobalTime.smoothDeltaTime;
			// When the burst ends, recovery starts, so AfterburnerReady stays false until it too
			// reaches 0.
			if(afterburnerBurstCounter < 0f) {
				afterburnerBurstCounter = 0f;
				afterburnerRecoveryCounter = afterburnerRecoveryInterval;
			}
			
			modelStretch.z = stretchAtAfterburner;
		}
		
		if(afterburnerRecoveryCounter > 0f) {
			afterburnerRecoveryCounter -= GlobalTime.smoothDeltaTime;
			if(afterburnerRecoveryCounter < 0f) {
				afterburnerRecoveryCounter = 0f;
			}
		}

		if(addedRoll != 0f) {
			Vector3 angles = shipModelTransform.localEulerAngles;
			angles.z += addedRoll;
			shipModelTransform.localEulerAngles = angles;
		}
		
		// Check close flyby here for SFX
		if(this == MainGame.Instance.Player || audioFlybyCounter != 0f || MainGame.Instance.Player == null) {
			audioFlybyCounter = Mathf.Max(audioFlybyCounter - GlobalTime.smoothDeltaTime, 0f);
		} else {
			Vector3 playerForward = MainGame.Instance.Player.CachedTransform.forward;
	    	Vector3 playerPosition = MainGame.Instance.Player.CachedTransform.position;
	    	Vector3 playerVelocity = MainGame.Instance.Player.Velocity;
			Vector3 ourPosition = cachedTransform.position;
			Vector3 ourVelocity = Velocity;
			
			Vector3 dif = ourPosition - playerPosition;
			
			// Only ships within 100 units are checked. Their position relative to the player is
			// predicted 0.3 s ahead from both velocities.
			if(dif.magnitude < 100f) {
				float futureSecs = 0.3f;
				
				Vector3 futureDif = (ourPosition + ourVelocity * futureSecs) -
				(playerPosition + playerVelocity * futureSecs);

				// True when the ship moves from behind the player to in front, or the other way
				// round, within the next 0.3 s.
				if((Mathf.Abs(Vector3.Angle(dif, playerForward)) >= 90f && Mathf.Abs(Vector3.Angle(futureDif, playerForward)) < 90f) ||
					(Mathf.Abs(Vector3.Angle(dif, playerForward)) < 90f && Mathf.Abs(Vector3.Angle(futureDif, playerForward)) >= 90f)) {
					
					float collidingAngle = Vector3.Angle(ourVelocity, playerVelocity);
					
					// Requires the two velocities to be more than 100 degrees apart, so the ships
					// are passing head-on rather than flying side by side.
					if(collidingAngle > 100f) {
						AIProbability prob = AIUtils.GetCollisionProbability(MainGame.Instance.Player, this);
						if(prob < AIProbability.CERTAIN) {
							if(dif.magnitude < 20f || futureDif.magnitude < 20f) {
								SoundManager.Instance.PlaySound(cachedTransform.position, SoundManager.Instance.SFX_FlyBy);
								// Allows at most one fly-by sound per second for this ship.
								audioFlybyCounter = 1f;
							}
						}
					}
				}
			}
		}
        
		// Rescales the stretch so its length matches Vector3.one. For example, (1.3,1,1) becomes
		// about (1.17,0.90,0.90), so the model thins as it lengthens.
		modelStretch.Normalize();
		modelStretch *= Mathf.Sqrt(3f);
		// With a t of 10 × delta time, the scale covers roughly a tenth of the remaining gap per
		// frame at 100 fps.
		currentShipStretch = Vector3.Lerp(currentShipStretch, modelStretch, GlobalTime.smoothDeltaTime * 10f);
        
		if(stretchContainer != null) {
			if (GraphicsSettings.StretchShips) 
				stretchContainer.localScale = currentShipStretch;
			else 
				stretchContainer.localScale = Vector3.one;
		}
		
		CacheValues();
	}
	#endregion
	
	#region Speed
	protected override void UpdateSpeed() {
		// The afterburner is on exactly while a burst, or a tube launch, is counting down.
		bool afterburnerOn = afterburnerBurstCounter > 0f;
		
		if(!afterburnerOn) {
		    float dspeed = speedTarget - speed;
		    float ds = (Mathf.Sign(dspeed) * speedAcceleration);
		
		    // Normal case: speeding up, or at or below speedMax. Speed moves toward the target at
		    // speedAcceleration and is snapped to the target if it overshoots.
		    if(dspeed >= 0f || speed <= speedMax) {
			    speed += ds * GlobalTime.smoothDeltaTime;
			    if (dspeed < 0f && speed < speedTarget) {
				    speed = speedTarget;
			    } else if (dspeed >= 0f && speed > speedTarget) {
				    speed = speedTarget;
			    }
		    } else {
			    // After a burst, when above speedMax and slowing down, speed drops at the
			    // afterburner rate instead.
			    speed -= GlobalTime.smoothDeltaTime * afterburnerSpeedAcceleration;
			    if(speed < speedTarget) {
				    speed = speedTarget;
			    }
		    }
			
			if(speed < 0) {
				speed = 0;
			}
			
			// Clamping to speedMax here also removes any leftover burst speed on the first frame
			// after a burst.
			if(speed > speedMax) {
				speed = speedMax;
			}
        } else {
			// During a burst, speed climbs at the afterburner rate up to afterburnerSpeedMax,
			// ignoring speedTarget.
			speed += afterburnerSpeedAcceleration * GlobalTime.smoothDeltaTime;
		    if (speed > afterburnerSpeedMax) {
			    speed = afterburnerSpeedMax;
			}
		}
	}
	#endregion
}
