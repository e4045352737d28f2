/*
 * Drives a chase camera around a target ship using three transforms: this object holds the world
 * position, camOrigin holds pitch and yaw, and cam sits at a scaled local offset with no rotation
 * of its own. Update runs a small state machine. Intro places the camera 20 units ahead of the
 * target with the target's yaw. Main eases pitch, yaw, field of view and position toward the
 * target, with speeds that grow with the remaining gap. GameOver lets the rig drift backward while
 * slowing. In every state Update then eases the offset scale, writes the transforms and adds
 * decaying random shake; other code steers it through the public targets, Kickback, Shake and the
 * state-change methods.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour {
	public BaseShip target;
    public GameObject camOrigin;
    public Camera cam;

    /// <summary>
    /// Skips the easing in Update: the offset scale and pitch snap to their targets, so the next
    /// frame shows the final offset and tilt at once.
    /// </summary>
    public void JumpToTargetOffsetAndRotation()
    {
        offsetCurrent = offsetTarget;
        rotationXCurrent = rotationXCurrentTarget;
    }

    //To apply a small effect when a gun is fired
    public void Kickback()
    {
        // In Main state the camera is pushed back by kickbackCounter / kickbackDuration *
        // kickbackStrength while the counter counts down to zero, so restarting the counter here
        // restarts the push at full size.
        kickbackCounter = kickbackDuration;
    }

    //Flags
    //Are we in intro state?
    private enum CameraState { Intro, Main, GameOver };
    /// <summary>
    /// Only ExitIntroState and EnterGameOverState change this, and nothing here returns the camera
    /// to Intro.
    /// </summary>
    private CameraState cameraState = CameraState.Intro;

	/// <summary>
	/// Yaw in degrees applied to camOrigin; Main keeps it near 0-360 but may hold a value shifted
	/// by 360 so it can turn the short way.
	/// </summary>
	private float rotation;
    /// <summary>
    /// World-unit radius of the random jitter added to the transform; Shake raises it and Update
    /// lowers it by 2 per second.
    /// </summary>
    private float shakeIntensity;
    /// <summary>
    /// Pitch in degrees currently applied to camOrigin, eased toward rotationXCurrentTarget in Main
    /// state.
    /// </summary>
    private float rotationXCurrent;

	//Camera behavior.
	private float angleLimitMinRotationSpeed = 1.0f; //Below this angle, camera starts to start to gain speed.
    private float angleLimitMaxRotationSpeed = 40.0f; //Above this angle, starts to lose speed.
    /// <summary>
    /// Yaw speed range in degrees per second; Main maps the yaw error between the two angle limits
    /// onto this range through a power curve with exponent minMaxSpeedCurve.
    /// </summary>
    private float minRotationSpeed = 30.0f;
    private float maxRotationSpeed = 400.0f;
    private float minMaxSpeedCurve = 2.0f;

    /// <summary>
    /// Same scheme for position: gaps between these distance limits map onto minSpeed..maxSpeed
    /// units per second, squared so small gaps close slowly.
    /// </summary>
    private float distanceLimitMinSpeed = 1.0f;
    private float distanceLimitMaxSpeed = 50.0f;
    private float minSpeed = 5.0f;
    private float maxSpeed = 1000.0f;

    /// <summary>
    /// Pitch the camera eases toward; Awake and SetDefaultRotationXTarget reset it to
    /// rotationXAtMainState.
    /// </summary>
    private float rotationXCurrentTarget = 9.0f;
    private float rotationXAtMainState = 9.0f;
    private float kickbackCounter;
    private float kickbackDuration;
    private float kickbackStrength;

    /// <summary>
    /// Scales both the field-of-view rate (10 degrees per second at 1.0) and the offset-scale rate
    /// (0.8 per second at 1.0).
    /// </summary>
    public float zoomSpeedScale = 1.0f;
    public const float defaultTargetFOV = 75.0f;

    /// <summary>
    /// Writing this sets the yaw directly; in Main state it is then eased back toward the target's
    /// heading.
    /// </summary>
    public float RotationY
    {
        get
        {
            return rotation;
        }
        set
        {
            rotation = value;
        }
    }

    public float DefaultRotationX
    {
        get
        {
            return rotationXAtMainState;
        }
    }

    public float RotationXTarget
    {
        get
        {
            return rotationXCurrentTarget;
        }
        set
        {
            rotationXCurrentTarget = value;
        }
    }

    public void SetDefaultRotationXTarget()
    {
        rotationXCurrentTarget = rotationXAtMainState;
    }

	//Normal offset.
	private Vector3 cameraOffset = new Vector3(0.0f, 8.0f, -15.7f);
    /// <summary>
    /// Multiplies cameraOffset to give cam's local position, so a scale of 2 gives (0, 16, -31.4);
    /// it moves toward offsetTarget at 0.8 * zoomSpeedScale per second in every state.
    /// </summary>
    private float offsetCurrent = 1.0f;
    private float offsetTarget = 1.0f;
    public float OffsetTarget
    {
        get
        {
            return offsetTarget;
        }
        set
        {
            offsetTarget = value;
        }
    }

    /// <summary>
    /// Applied only in Main state. Start sets the real field of view to 100, so entering Main zooms
    /// down to 75 at 10 degrees per second, about 2.5 seconds at zoomSpeedScale 1.
    /// </summary>
    private float targetFOV = defaultTargetFOV;
    public float TargetFOV
    {
        get
        {
            return targetFOV;
        }
        set
        {
            targetFOV = value;
        }
    }

	// Position
    private Vector3 position;
    /// <summary>
    /// Setting it also moves the transform at once, without shake; Update rewrites the transform
    /// from this value every frame.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return position;
        }
        set
        {
            position = value;
            transform.position = position;
        }
    }

    /// <summary>
    /// Blend factor that scales every Main-state speed and limit; it starts at 0.5 and rises by 2
    /// per second, so full speed is reached about a quarter second after entering Main.
    /// </summary>
    private float introToMainCounter = 0.5f;

    /// <summary>
    /// Multiplier for the GameOver backward drift; it falls by 0.1 per second, so the drift fades
    /// to nothing over ten seconds.
    /// </summary>
    private float gameOverCameraStopCounter = 1.0f;

    void Awake()
    {
        // Sets the pitch target before the first Update reads it.
        SetDefaultRotationXTarget();
    }

	void Start ()
    {
        if (target == null)
        {
            // Falls back to the player ship when no target was assigned.
            target = MainGame.Instance.Player;
        }
		position = transform.position;
        // Starts wide at 100 degrees so the Main state's zoom eases it down to targetFOV.
        cam.fieldOfView = 100.0f;
	}
    
    public void ExitIntroState()
    {
        // Main continues from the current blend factor, so speeds ramp up from half rather than
        // jumping to full.
        cameraState = CameraState.Main;
    }

    public void EnterGameOverState()
    {
        cameraState = CameraState.GameOver;
    }

	public void Update()
    {
        //Special case if we are in intro.
        switch (cameraState)
        {
            case CameraState.Intro:
                {
                    if (target == null)
                    {
                        return;
                    }
                    // Puts the rig 20 units ahead of the ship, then subtracts cam's local offset
                    // turned into world space by camOrigin, so cam itself rather than the rig
                    // origin lands on that point.
                    position = target.CachedTransform.position + target.CachedTransform.forward * 20.0f;
                    position -= camOrigin.transform.TransformDirection(cam.transform.localPosition);
                    // Adding 360 before the modulo keeps the yaw within 0-360 for inputs down to
                    // -360, since C#'s % keeps the sign of the dividend.
                    float targetAngle = (target.CachedTransform.localEulerAngles.y + 360.0f) % 360;
                    rotation = targetAngle;
                }
                break;
            case CameraState.Main:
                {
                    //Main state.
                    if (target == null)
                    {
                        return;
                    }
                    introToMainCounter += GlobalTime.smoothDeltaTime * 2.0f;
                    if (introToMainCounter > 1.0f)
                    {
                        introToMainCounter = 1.0f;
                    }
                    // All limits and speeds are scaled by the blend factor; at 0.5 the position
                    // speed range is 2.5..500 units and the yaw range 15..200 degrees per second.
                    float cAngleLimitMinRotationSpeed = angleLimitMinRotationSpeed * introToMainCounter;
                    float cAngleLimitMaxRotationSpeed = angleLimitMaxRotationSpeed * introToMainCounter;
                    float maxRotationSpeed = this.maxRotationSpeed * introToMainCounter;
                    float minRotationSpeed = this.minRotationSpeed * introToMainCounter;
                    
                    float cMaxSpeed = maxSpeed * introToMainCounter;
                    float cMinSpeed = minSpeed * introToMainCounter;

                    //Handle rotationXCurrent if necessary.
                    if (rotationXCurrent < rotationXCurrentTarget)
                    {
                        // Pitch moves at 5 * |error|^0.4 degrees per second, so large gaps close
                        // fast and small ones slowly: a 32-degree gap moves at 20 degrees per
                        // second, a 1-degree gap at 5. The clamp below stops overshoot.
                        rotationXCurrent += GlobalTime.smoothDeltaTime * 5.0f *
                            Mathf.Pow(Mathf.Abs(rotationXCurrent - rotationXCurrentTarget), 0.4f);
                        if (rotationXCurrent > rotationXCurrentTarget)
                        {
                            rotationXCurrent = rotationXCurrentTarget;
                        }
                    }
                    else if (rotationXCurrent > rotationXCurrentTarget)
                    {
                        rotationXCurrent -= GlobalTime.smoothDeltaTime * 5.0f * 
                            Mathf.Pow(Mathf.Abs(rotationXCurrent - rotationXCurrentTarget), 0.4f);
                        if (rotationXCurrent < rotationXCurrentTarget)
                        {
                            rotationXCurrent = rotationXCurrentTarget;
                        }
                    }

                    //Handle zoom.
                    float targetFOV = this.targetFOV;
                    // Field of view moves linearly at 10 * zoomSpeedScale degrees per second and
                    // is clamped so it lands exactly on the target.
                    if (cam.fieldOfView != targetFOV)
                    {
                        float zoomSpeed = 10.0f * zoomSpeedScale;
                        if (cam.fieldOfView > targetFOV)
                        {
                            cam.fieldOfView -= zoomSpeed * GlobalTime.smoothDeltaTime;
                            if (cam.fieldOfView < targetFOV)
                            {
                                cam.fieldOfView = targetFOV;
                            }
                        }
                        else
                        {
                            cam.fieldOfView += zoomSpeed * GlobalTime.smoothDeltaTime;
                            if (cam.fieldOfView > targetFOV)
                            {
                                cam.fieldOfView = targetFOV;
                            }
                        }
                    }

                    //Calculate target angle.
                    float targetAngle = target.CachedTransform.localEulerAngles.y;
                    targetAngle = (targetAngle + 360.0f) % 360;
                    //Normalize current angle to 0-360.
                    rotation = (rotation + 360.0f) % 360;
                    //Calculate rotation speed.
                    if (rotation != targetAngle)
                    {
                        //Calculate angle between the two angles
                        float angle = Mathf.Abs(targetAngle - rotation);

                        // Compares the plain difference with the differences after shifting the
                        // current yaw by +360 and -360 and keeps the shortest. From 350 to a
                        // target of 10 the yaw becomes -10 and turns 20 degrees forward instead of
                        // 340 back.
                        float testAngle = Mathf.Abs(targetAngle - (rotation + 360.0f));
                        if (testAngle < angle)
                        {
                            rotation += 360.0f;
                            angle = testAngle;
                        }
                        testAngle = Mathf.Abs(targetAngle - (rotation - 360.0f));
                        if (testAngle < angle)
                        {
                            rotation -= 360.0f;
                            angle = testAngle;
                        }

                        float dir = targetAngle - rotation;
                        dir = Mathf.Sign(dir);
                        // Maps the yaw error into 0..1 between the scaled angle limits, then
                        // squares it. At full blend a 20.5-degree error gives 0.5, squared 0.25,
                        // so the speed is 30 + 0.25 * 370 = 122.5 degrees per second.
                        float rotationSpeed = (angle - cAngleLimitMinRotationSpeed) / (cAngleLimitMaxRotationSpeed - cAngleLimitMinRotationSpeed);
                        rotationSpeed = Mathf.Pow(Mathf.Clamp01(rotationSpeed), minMaxSpeedCurve);
                        /* Lerping the speed. */
                        rotationSpeed = (maxRotationSpeed - minRotationSpeed) * rotationSpeed + minRotationSpeed;

                        dir *= rotationSpeed * GlobalTime.smoothDeltaTime;

                        // The step is applied only if it does not cross the target; a step that
                        // would pass it snaps the yaw onto the target instead.
                        if ((rotation <= targetAngle && rotation + dir <= targetAngle) ||
                            (rotation >= targetAngle && rotation + dir >= targetAngle))
                        {
                            rotation += dir;
                        }
                        else
                        {
                            rotation = targetAngle;
                        }
                    }

                    //Calculate speed.
                    Vector3 toTargetPos = GetTargetPos();
                    Vector3 currentPos = position;
                    // targetPos starts as the full gap; the speed curve below may shorten it to
                    // one frame's travel, otherwise the whole gap closes this frame.
                    Vector3 targetPos = toTargetPos - currentPos;
                    float dist = targetPos.magnitude;
                    // The distance maps to 0..1 between 1 and 50 units and is squared; at full
                    // blend a 25.5-unit gap gives 0.25, so the speed is 5 + 0.25 * 995 = 253.75
                    // units per second.
                    float speedFactor = (dist - distanceLimitMinSpeed) / (distanceLimitMaxSpeed - distanceLimitMinSpeed);
                    speedFactor = Mathf.Clamp01(speedFactor);
                    speedFactor = Mathf.Pow(speedFactor, 2.0f);
                    float speed = (cMaxSpeed - cMinSpeed) * speedFactor + cMinSpeed;
                    if (dist > speed * GlobalTime.smoothDeltaTime)
                    {
                        targetPos.Normalize();
                        targetPos *= speed * GlobalTime.smoothDeltaTime;
                    }


                    /* Kickback */
                    if (kickbackCounter != 0.0f)
                    {
                        // The push is proportional to the remaining counter, so it shrinks
                        // linearly to zero. It is taken off the stored position itself, and the
                        // follow step in later frames brings the camera back.
                        float kickbackDist = kickbackCounter / kickbackDuration * kickbackStrength;
                        position -= camOrigin.transform.forward * kickbackDist;
                        kickbackCounter -= GlobalTime.smoothDeltaTime;
                        if (kickbackCounter < 0.0f)
                        {
                            kickbackCounter = 0.0f;
                        }
                    }

                    position += targetPos;
                }
                break;
            case CameraState.GameOver:
                {
                    gameOverCameraStopCounter -= Time.smoothDeltaTime * 0.1f;
                    if (gameOverCameraStopCounter < 0.0f)
                    {
                        gameOverCameraStopCounter = 0.0f;
                    }
                    // Drifts backward along camOrigin's forward at 15 units per second times the
                    // fading multiplier; this state does not read the target.
                    position -= camOrigin.transform.forward * 15.0f * Time.smoothDeltaTime * 
                        gameOverCameraStopCounter;
                }
                break;
        }

        if (offsetCurrent < offsetTarget)
        {
            offsetCurrent += 0.8f * GlobalTime.smoothDeltaTime * 
                zoomSpeedScale;
            if (offsetCurrent > offsetTarget)
            {
                offsetCurrent = offsetTarget;
            }
        }
        else if (offsetCurrent > offsetTarget)
        {
            offsetCurrent -= 0.8f * GlobalTime.smoothDeltaTime * 
                zoomSpeedScale;
            if (offsetCurrent < offsetTarget)
            {
                offsetCurrent = offsetTarget;
            }
        }

        //Move.
        cam.transform.localPosition = offsetCurrent * cameraOffset;
        //Rotate.
        camOrigin.transform.localEulerAngles = new Vector3(
            rotationXCurrent,
            rotation,
            0.0f);
		// cam keeps no rotation of its own, so all pitch and yaw come from camOrigin.
		cam.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);

        //Handle shake.
        shakeIntensity = Mathf.Max(shakeIntensity - GlobalTime.smoothDeltaTime * 2.0f, 0.0f);
        // Shake goes only into the transform, not into position, so it never builds up in the
        // stored position.
        transform.position = position + shakeIntensity * MathUtils.RandomVector3(-1.0f, 1.0f);
    }

	public Vector3 GetTargetPos()
    {
		// Aims at the target's ground point (y = 0) and moves the aim point back along the ship's
		// forward axis as it slows: 7 units back at rest, none at SpeedMax.
		Vector3 pos = new Vector3(target.transform.position.x, 0.0f, target.transform.position.z);
		float stick = Mathf.Clamp01(1.0f - target.Speed / target.SpeedMax);
		pos -= target.transform.forward * stick * 7.0f;
        return pos;
    }

    public void Shake(float intensity)
    {
        // Keeps the stronger of the current and new shake, so a weak shake never cuts short a
        // strong one.
        shakeIntensity = Mathf.Max(shakeIntensity, intensity);
    }

    public void JumpToTarget()
    {
        // Snaps yaw and position to the target at once, bypassing the easing; pitch keeps its
        // current value.
        rotation = target.transform.localEulerAngles.y;
        rotation = (rotation + 360.0f) % 360;
        camOrigin.transform.localEulerAngles = new Vector3(rotationXCurrent, rotation, 0.0f);
        transform.position = position = GetTargetPos();
    }
}
