/*
 * Runs a scripted tutorial mission as a chain of stages, each switched on by a bool flag and
 * polled every frame from Update. Events from other components (the companion AI's roll event,
 * object inspection, waypoints, event triggers and destroyed groups) and the callbacks passed to
 * ShowMessage set the next stage's flag. The per-frame Wait and Check methods add
 * GlobalTime.smoothDeltaTime to their counters and either repeat a hint or move on. The order is:
 * barrel roll, continuous roll, flight to the waypoint, satellite inspection, ion-trail following,
 * fleet appearance and jump, two fighter waves, and the return to the carrier. Several steps are
 * delayed calls that name their method as a string, so renaming those methods breaks the chain.
 */
using System;
using UnityEngine;

public class Mission12 : BaseMission
{
    #region Serializable fields

    /// <summary>
    /// Companion AI. Its onBarrelRollsComplete event ends the roll demonstration, and its
    /// OverrideState is read to tell whether it is still moving in front of the player.
    /// </summary>
    public DuckController duckAI;

    /// <summary>
    /// The satellite. Its inspection event starts the trail stage, its position marks the trail
    /// start, and it is destroyed when the fleet appears.
    /// </summary>
    public GameObject buoyToInspect;

    public GameObject waypointParent;
    /// <summary>
    /// Compared in OnWaypointReached to start the fly-by stage. Its distance also decides when the
    /// carrier is hidden.
    /// </summary>
    public Waypoint waypointBuoy;

    /// <summary>
    /// Only this field changes the camera when activated. It is switched off once the satellite has
    /// been inspected.
    /// </summary>
    public DebrisField asteroidField;
    public DebrisField asteroidField2;
    /// <summary>
    /// Makes the asteroid music and warning play only on the first activation.
    /// </summary>
    private bool asteroidsCommented = false;

    public GameObject trailGO;
    /// <summary>
    /// Supplies the trail point closest to the player and the polyline used to measure progress
    /// along the trail.
    /// </summary>
    public ParticleTrail trail;

    /// <summary>
    /// Enabled after the inspection. OnEventTriggered compares incoming triggers against this one.
    /// </summary>
    public EventTrigger enemyFleetTrigger;
    public GameObject enemyFleetParent;
    /// <summary>
    /// First fighter wave, activated at the player's position when the fleet jump timer runs out.
    /// </summary>
    public GameObject enemyFighterParent;
    /// <summary>
    /// Second fighter wave, activated when group "1" is destroyed.
    /// </summary>
    public GameObject enemyFighterParent2;

    /// <summary>
    /// Hidden on the way to the satellite and reactivated at a new position after the last enemy.
    /// </summary>
    public GameObject carrierParent;


    #endregion

    #region Private member variables

    /// <summary>
    /// Each waiting or check flag switches on one per-frame stage. The paired counters hold
    /// seconds. Setting a counter below zero after a hint lengthens the gap before the next hint.
    /// </summary>
    private bool checkIfPlayerIsRollingAtBeginning = false;

	private bool waitForHoldStill = false;
	private float waitForHoldStillCounter = 0.0f;

	private bool waitingForRoll = false;
	private bool waitingForMultiroll = false;
	private float rollTimer = 0.0f;
	/// <summary>
	/// Seconds of unbroken rolling. It is reset on any frame without a roll.
	/// </summary>
	private float multiRollCounter = 0.0f;

	private bool waitingForWaypoint = false;

	private bool waitingForFlyBy = false;
	private float waitForFlyByCounter = 0.0f;

	private bool waitingForFollowTrail = false;
	private float followTrailCounter = 0.0f;
	private float notFollowingTrailCounter = 0.0f;
	/// <summary>
	/// Shared by WaitForFollowTrail and WaitForReachTrailEnd. It holds the player's previous
	/// progress distance along the trail polyline.
	/// </summary>
	private float lastDistanceOnLine = 0.0f;
    private bool showTrailStartIndicator = false;
    /// <summary>
    /// Counts rounds of trail hints. The fourth round shows the pausing hint window instead of a
    /// spoken hint.
    /// </summary>
    private int numTrailHints = 0;

	private bool waitingForReachTrailEnd = false;
	private bool trailCommentMade = false;
	private float lostTrailCounter = 0.0f;

    private bool enemyFleetTriggered = false;

	private bool waitingForJump = false;
	private float waitingForJumpCounter = 0.0f;
	
	private bool checkForGoingHome = false;
	private float checkForGoingHomeCounter = 0.0f;

    /// <summary>
    /// Beyond this distance from the nearest trail point the player counts as off the trail. It is
    /// halved to 60 while the game waits for the player to start following.
    /// </summary>
    private const float trailVisibilityDistance = 120.0f;

    #endregion

    #region Initialization

		protected override void InitializeEnvironment( )
		{
			MainGame.Instance.Environment = Environment.System1;
		}

		public override string PathToLaunchSequence
		{
			get { return "FX/LaunchSequence/LaunchSequenceM12"; }
		}
	
		/// <summary>
		/// Subscribes to the events that drive the stages and turns off rockets and comms for the
		/// tutorial. It schedules the greeting for 8 seconds later and arms the early-roll check,
		/// so a player who rolls before being asked skips the demonstration.
		/// </summary>
		protected override void Start( )
		{
			base.Start();
			
			player.NumRockets = 0;

            if (buoyToInspect != null)
            {
                buoyToInspect.GetComponent<Inspectable>().onObjectInspected += OnObjectInspected;
            }

			duckAI.onBarrelRollsComplete += OnBarrelRollsComplete;
			
			// Cancelled in CheckIfPlayerIsRollingAtBeginning if the player rolls first.
			GlobalTime.Invoke(gameObject, "BeginTutorial", 8.0f);
			
			asteroidField.onDebrisFieldActivated += OnDebrisFieldActivated;
			
			inGameGUI.RocketsEnabled = false;
			inGameGUI.CommEnabled = false;
			
			checkIfPlayerIsRollingAtBeginning = true;
		}
		
		/// <summary>
		/// The camera targets change only for the first field. The music and warning depend on
		/// asteroidsCommented, not on which field fired.
		/// </summary>
		private void OnDebrisFieldActivated( DebrisField field )
		{
			if (field == asteroidField)
			{
				MainGame.Instance.MainCameraBehaviour.RotationXTarget = 11.0f;
				MainGame.Instance.MainCameraBehaviour.OffsetTarget = 2.0f;
			}
			if (!asteroidsCommented)
			{
				MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]Asteroids[-]-- Careful, Ace!", false);
            
				asteroidsCommented = true;
			}
		}

	#endregion

	#region Barrell roll tutorial / introduction
	
	/// <summary>
	/// While armed, watches for the first frame in which the player is barrel rolling. On that
	/// frame it clears queued dialogue and disarms the single-roll and hold-still stages. It
	/// cancels the pending greeting, releases the companion AI override, and goes straight to the
	/// continuous-roll explanation through the StartMultiroll callback.
	/// </summary>
	private void CheckIfPlayerIsRollingAtBeginning()
	{
		if (!checkIfPlayerIsRollingAtBeginning) 
			return;
		
		// The negated IsNotBarrelRolling is true while the player is rolling.
		if ( !player.IsNotBarrelRolling( ) )
		{
			inGameGUI.ClearMessageQueue();
			
			checkIfPlayerIsRollingAtBeginning = false;
			waitingForRoll = false;
			waitForHoldStill = false;
						
            if (!InputManager.Instance.JoystickConnected)
            {
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Hey, looks like you [ffffff]already know[-] \nhow to [ffffff]barrel roll[-]! Remember: \nuse your [ffffff]right thumb[-] to [ffffff]roll[-] \nso you can steer with your left!", false, false, StartMultiroll);
            }
            else
            {
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Hey, looks like you [ffffff]already \nknow[-] how to [ffffff]barrel roll[-]!", false, false, StartMultiroll);
            }
			
			// Without this cancel, the greeting would still fire at 8 seconds and re-arm the
			// hold-still stage.
			GlobalTime.CancelInvoke(gameObject, "BeginTutorial");
			
			// Puts the companion AI back to noOverride, so it no longer follows a scripted
			// override.
			duckAI.OverrideState = DuckController.AIOverrideState.noOverride;
		}
	}
	
	private void BeginTutorial()
	{
        inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Hey, Ace! [ffffff]Wait up[-]!\nI want to [ffffff]show[-] you something!");
		
		waitForHoldStill = true;
	}
	
	/// <summary>
	/// Ends as soon as the companion AI is no longer in goToFrontOfPlayer, and also disarms the
	/// early-roll check at that point. Until then it repeats the hold-still hint. Once the counter
	/// passes 15 it resets to 0, so hints come roughly every 15 seconds.
	/// </summary>
	private void WaitForHoldStill()
	{
		if (!waitForHoldStill)
			return;
		
		if (duckAI.OverrideState != DuckController.AIOverrideState.goToFrontOfPlayer)
		{
			waitForHoldStill = false;
			checkIfPlayerIsRollingAtBeginning = false;
			return;
		}
		
		waitForHoldStillCounter += GlobalTime.smoothDeltaTime;
		if (waitForHoldStillCounter > 15.0f)
		{
			waitForHoldStillCounter = 0.0f;
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Hey, [ffffff]hold still[-] for a second!\nLet me get [ffffff]in front[-] of you!", false);
		}
	}
	
	/// <summary>
	/// Handler for the companion AI's event. It stops the early stages and plays the explanation
	/// 0.5 seconds later.
	/// </summary>
	private void OnBarrelRollsComplete()
	{
		waitForHoldStill = false;
		checkIfPlayerIsRollingAtBeginning = false;
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
		GlobalTime.Invoke(gameObject, "OnBarrelRollsCompleteCB", 0.5f);
	}
	
	/// <summary>
	/// The roll stage is armed through the callback of the final instruction, not directly here.
	/// </summary>
	private void OnBarrelRollsCompleteCB()
	{
        inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Is that neat or what?");
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "It's called a [ffffff]barrel roll[-]! \nCommander Specter taught me!");
		if (!InputManager.Instance.JoystickConnected)
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "You [ffffff]swipe[-] your right thumb \n[ffffff]sideways[-] across the screen to\nroll left or right. [ffffff]Try it[-], Ace!", 
                                  false, false, StartWaitingForRoll);
        }
        else
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Just press the [ffffff]left or right\nshoulder button[-] to roll in [ffffff]either\ndirection[-]. [ffffff]Try it[-], Ace!",
                                  false, false, StartWaitingForRoll);
        }
	}

	private void StartWaitingForRoll()
	{
		waitingForRoll = true;
	}

	/// <summary>
	/// Handles two sub-stages that share rollTimer, and each repeats a hint every 12 seconds. In
	/// the single-roll stage, one frame of rolling is enough. In the continuous-roll stage, rolling
	/// must last more than 1.5 unbroken seconds. rollTimer is not reset when a single roll
	/// succeeds; StartMultirollCB resets it before the second stage starts.
	/// </summary>
	private void WaitForRoll()
	{
		if (waitingForRoll)
		{	
			rollTimer += GlobalTime.smoothDeltaTime;
			if (rollTimer > 12.0f)
			{
                if (!InputManager.Instance.JoystickConnected)
                {
                    // Random.Range with int arguments excludes the maximum, so 0 to 2 matches the
                    // three cases.
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case (0):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Swipe [ffffff]horizontally across the\nscreen[-] to do a barrel roll!", false, true);
                            break;
                        case (1):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]Swipe your right thumb \nsideways[-] across the screen \nto do a barrel roll!", false, true);
                            break;
                        case (2):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]Do a barrel roll![-] Swipe your \nright thumb horizontally!", false, true);
                            break;
                    }							
                }
                else
                {
                    // Gives 0 or 1, one value for each joystick hint.
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case (0):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Press a [ffffff]shoulder button[-] \nto do a barrel roll!", false, true);
                            break;
                        case (1):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Press either [ffffff]shoulder button[-]\nto [ffffff]roll left or right[-]!", false, true);
                            break;
                    }
                }

				rollTimer = 0.0f;
			}

			// A single frame of rolling completes this stage.
			if ( !player.IsNotBarrelRolling( ) )
			{
				inGameGUI.ClearMessageQueue();
				waitingForRoll = false;
				SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
				GlobalTime.Invoke(gameObject, "SinglerollCB", 0.5f);
			}
		}

		if (waitingForMultiroll)
		{	
			rollTimer += GlobalTime.smoothDeltaTime;
			if (rollTimer > 12.0f)
			{
                if (!InputManager.Instance.JoystickConnected)
                {
                    switch (UnityEngine.Random.Range(0, 3))
                    {
                        case (0):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Swipe to do a barrel roll, but\n[ffffff]keep your finger on the screen[-]\nto continue rolling!", false, true);
                            break;
                        case (1):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Think of the screen as a [ffffff]second\njoypad[-]! Do a [ffffff]continuous roll[-]\nby swiping and holding your\nfinger down.", false, true);
                            break;
                        case (2):
                            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Swipe across the screen and\n[ffffff]hold at the end[-] of the swipe\nto continue rolling!", false, true);
                            break;
                    }
                }
                else
                {
                    inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]Keep holding[-] either shoulder\nbutton to [ffffff]continue rolling[-]!", false, true);
                }

				rollTimer = 0.0f;
			}

			// For example, 1.6 seconds of unbroken rolling passes 1.5 and completes the stage. If
			// the roll stops at 1.0 seconds, the count starts again from 0.
			if ( !player.IsNotBarrelRolling( ) )
			{
				multiRollCounter += GlobalTime.smoothDeltaTime;
				if (multiRollCounter > 1.5f)
				{
					waitingForMultiroll = false;
					
					inGameGUI.ClearMessageQueue();
					
					SoundManager.Instance.PlaySound( SoundManager.Instance.SFX_Thing_Done_Right, false);
					GlobalTime.Invoke(gameObject, "MultirollCB", 0.5f);
				}
			}
			else
			{
				multiRollCounter = 0.0f;	
			}
		}
	}
	
	private void SinglerollCB( )
	{
        inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]Awesome![-] Already rolling\nlike a pro, Ace!", false, false, StartMultiroll);
	}
	
	/// <summary>
	/// Reached after a successful single roll or from the early-roll check. The callback on the
	/// last message arms the continuous-roll stage.
	/// </summary>
	private void StartMultiroll()
	{
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Barrel rolls are really useful in\u007F\n[ffffff]dog fights[-]! They make it [ffffff]harder \nto hit[-] you, and they let you \n[ffffff]strafe[-] around your target!");

        if (!InputManager.Instance.JoystickConnected)
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "If you don't lift your finger\nafter you swipe, you can even\n[ffffff]continue rolling![-] Give it a [ffffff]try![-]", false, false, StartMultirollCB);        
        }
        else
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "If you [ffffff]keep holding[-] down the \n[ffffff]shoulder button[-], you can even\n[ffffff]continue rolling![-] Give it a [ffffff]try![-]", false, false, StartMultirollCB);        
        }
	}
	
	private void StartMultirollCB()
	{
		waitingForMultiroll = true;
		rollTimer = 0.0f;
	}
	
	/// <summary>
	/// Sets waitingForWaypoint at once. The waypoint itself is activated later, by the message
	/// callback.
	/// </summary>
	private void MultirollCB( )
	{
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "[ffffff]You got it, man![-]");
			
        inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Let's go get that [ffffff]data-tape[-]\nnow, eh? I'm activating \n[ffffff]Waypoint XS-1[-]!", false, false, ActivateSatelliteWaypoint);
		
		waitingForWaypoint = true;
	}
		
	#endregion
	
	#region Flying to the satellite
	
	/// <summary>
	/// Does nothing until a player exists. It then polls the tutorial stages, the carrier hiding,
	/// the trail stages, and finally the fleet and return stages, in that order.
	/// </summary>
	private void Update()
	{
		if (player == null) 
			return;
		
		CheckIfPlayerIsRollingAtBeginning( );
		WaitForHoldStill( );
		WaitForRoll( );
		
		if (waitingForWaypoint) 
		{
			Vector3 vectorToCarrier = MainGame.Instance.Carrier.transform.position - player.transform.position;
			// Hides the carrier once, when the player is within 300 units of the buoy waypoint and
			// faces more than 90 degrees away from the carrier, meaning the carrier is behind
			// them.
			if (Vector3.Angle( vectorToCarrier, player.transform.forward ) > 90.0f && 
			    Vector3.Distance(player.transform.position, waypointBuoy.transform.position) < 300.0f && 
			    carrierParent.active)
			{
				carrierParent.SetActive( false );
			}
		}
				
		WaitForFlyBy( );
		UpdateTrailStartIndicator( );
		WaitForFollowTrail( );
		ProcessTrailCamera( );
		WaitForReachTrailEnd( );
		
		WaitForJump( );
		CheckForGoingHome( );
	}
	
	/// <summary>
	/// Places the waypoint layout at the player's position, turned about Y by the signed angle
	/// between world forward and the direction from the carrier to the player. The layout is
	/// therefore aimed relative to where the player left the carrier. It also hides the trail so it
	/// does not show before the inspection.
	/// </summary>
	private void ActivateSatelliteWaypoint()
	{
		waypointParent.SetActiveRecursively(true);
		
		Vector3 ownPosition = player.transform.position;
		// Despite its name, this vector points from the carrier to the player.
		Vector3 vectorToWaypoint = ownPosition - MainGame.Instance.Carrier.transform.position;
		vectorToWaypoint.Normalize();
		// Only yaw is set, which keeps the layout level.
		Vector3 waypointRotation = new Vector3(0.0f, MathUtils.SignedAngle(vectorToWaypoint, Vector3.forward), 0.0f);
		
		waypointParent.transform.position = ownPosition;
		waypointParent.transform.localEulerAngles = waypointRotation;
		
		trailGO.SetActive(false);
	}
	
	/// <summary>
	/// Clears queued messages for any waypoint. Only the buoy waypoint starts the fly-by stage.
	/// </summary>
	public override void OnWaypointReached( Waypoint waypoint )
	{
		inGameGUI.ClearMessageQueue();
		
		if (waypoint == waypointBuoy)
		{
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			
			waitingForWaypoint = false;
			PS.Utils.Logger.Log("Reached buoy point", "default");
						
			MainGame.Instance.MainCameraBehaviour.SetDefaultRotationXTarget();
			MainGame.Instance.MainCameraBehaviour.OffsetTarget = 1.0f;
			// Reset to false once the satellite has been inspected.
			inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
			
			inGameGUI.ShowMessage( DialogueCharacter.HERBERT_INTERN, "There's the [ffffff]satellite[-]! Let's do\na fly-by and [ffffff]inspect[-] it!");
			
			waitingForFlyBy = true;
		}
	}
	
	/// <summary>
	/// Acts every 15 seconds. If there is no current waypoint and the player is out of range, it
	/// spawns a marker at the satellite and sets the counter to -8, so the next hint comes after 23
	/// seconds. Otherwise it gives a spoken hint, and the next one comes after another 15 seconds.
	/// </summary>
	private void WaitForFlyBy()
	{
		if (!waitingForFlyBy)
			return;
		
		waitForFlyByCounter += GlobalTime.smoothDeltaTime;
		if (waitForFlyByCounter > 15.0f)
		{
			waitForFlyByCounter = 0.0f;
			// Three divided by furlongs per unit is three furlongs expressed in units, assuming
			// the conversion is linear.
			if (CurrentWaypoint == null && Vector3.Distance(player.transform.position, buoyToInspect.transform.position) > 3.0f / Utils.UnitsToFurlongs(1.0f))
			{
				GameObject visualWaypoint = Instantiate(Resources.Load("MissionFramework/Waypoint/Waypoint")) as GameObject;
				visualWaypoint.GetComponent<Waypoint>().showDistance = false;
				// The spawned marker hides its distance readout and has a 50-unit trigger radius.
				visualWaypoint.GetComponent<SphereCollider>().radius = 50.0f;
                visualWaypoint.transform.position = buoyToInspect.transform.position;
				
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Let me [ffffff]help you find[-] the \n[ffffff]satellite[-], Ace... I'm re-activating\nthe [ffffff]waypoint[-]. Go there and \n[ffffff]stay close[-] to the satellite to \n[ffffff]inspect[-] it!", false, false); 
				
				waitForFlyByCounter = -8.0f;
			}
			else
			{
				inGameGUI.ShowMessage( DialogueCharacter.HERBERT_INTERN, 
				                      "You need to fly up close to the \n[ffffff]satellite[-] to [ffffff]inspect[-] it, Ace! It's\none of the [ffffff]green blips[-] on \n[ffffff]your radar[-]!" );            
			}
		}
	}
	
	/// <summary>
	/// Only the satellite counts. This ends the fly-by, ends the below-progress-bar placement of
	/// speech bubbles, removes the first asteroid field, shows the trail and enables the fleet
	/// trigger. StartTrail runs as the callback of the second message.
	/// </summary>
	public void OnObjectInspected( ActiveObject obj )
	{
		if (obj.gameObject == buoyToInspect)
		{
            // Analytics event name using the mission number plus one.
            FlurryAgent.Instance.logEvent("Mission-" + (GameStateManager.Instance.CurrentState.missionNumber + 1) + "-Satellite-Inspected");
			waitingForFlyBy = false;
			
			MainGame.Instance.inGameGUI.ClearMessageQueue( );
			
			inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;
			
			MainGame.Instance.inGameGUI.ShowSingleLineMessage( "Satellite inspected!", Color.green );
			inGameGUI.ShowMessage( DialogueCharacter.HERBERT_INTERN, "That's [ffffff]strange[-]! The cassette\nis [ffffff]missing[-]..." );
			inGameGUI.ShowMessage( DialogueCharacter.HERBERT_INTERN, "My sensors are picking up a\n[ffffff]trail[-] of beta-plus ions at the \n[ffffff]satellite[-]! Hey, don't [ffffff]dinosaurs[-]\nuse these for[ffffff]propulsion[-]?", false, false, StartTrail );

		    asteroidField.gameObject.SetActive(false);
			trailGO.active = true;
			enemyFleetTrigger.gameObject.SetActiveRecursively(true);
		}
	}

	private void StartTrailIndicator()
	{
        showTrailStartIndicator = true;
	}
	
	/// <summary>
	/// Shows the start indicator now and comments on the trail 5 seconds later.
	/// </summary>
	private void StartTrail()
	{
		StartTrailIndicator( );
		
		GlobalTime.Invoke(gameObject, "CommentOnTrail", 5.0f);
	}
	
	/// <summary>
	/// If the fleet triggered during those 5 seconds, the follow stage is never armed.
	/// </summary>
	private void CommentOnTrail()
	{
        if (enemyFleetTriggered)
        {
            return;
        }
        
		MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		waitingForFollowTrail = true;
        inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Oh, no, no, no, Ace! [ffffff]PLEASE[-] tell\nme you don't want to [ffffff]follow[-] \nthat ion trail!");
	}
	
	/// <summary>
	/// Shows a green "Trail start" marker at the satellite while the player is farther than the
	/// visibility distance from the trail, and clears it otherwise.
	/// </summary>
	private void UpdateTrailStartIndicator()
	{
        if (!showTrailStartIndicator)
        {
            return;
        }
		// only show the indicator if the player is far away enough
		if (Vector3.Distance( trail.ClosestPointToPlayer( ), player.transform.position ) > trailVisibilityDistance * (waitingForFollowTrail ? 0.5f : 1.0f))
		{
            inGameGUI.SetTargetRegion("Trail start", buoyToInspect.transform.position, Color.green);		
		}
		else
		{
			inGameGUI.ClearTargetRegion();
		}
	}
	
	/// <summary>
	/// A frame counts as following when the closest trail point lies further along the polyline
	/// than last frame's and the player is within 30 units of it. More than 5 seconds of such
	/// frames moves on to the reach-end stage; any other frame resets that count. The off-trail
	/// counter is not reset by frames of progress, so off-trail time adds up across stretches of
	/// following.
	/// </summary>
	private void WaitForFollowTrail()
	{
		if (!waitingForFollowTrail || !trail.Initialized)
			return;

		float distanceAlongLine = trail.PolyLine.GetDistanceAlongLine( trail.ClosestPointToPlayer( ) );
		
		if (distanceAlongLine > lastDistanceOnLine	&&
		    Vector3.Distance( trail.ClosestPointToPlayer( ), player.transform.position ) < 30.0f)  
		{
			lastDistanceOnLine = distanceAlongLine;
				
			followTrailCounter += GlobalTime.smoothDeltaTime;
			if (followTrailCounter > 5.0f)
			{
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "You [ffffff]can't let it go[-], can you?\nOkay, be [ffffff]quick[-] about it and then \nlet's report back to Discordia!");

                FlurryAgent.Instance.logEvent("Mission-" + (GameStateManager.Instance.CurrentState.missionNumber + 1) + "-Following-Trail");
				followTrailCounter = 0.0f;
				
				waitingForFollowTrail = false;
				waitingForReachTrailEnd = true;
			}
			
			inGameGUI.ClearTargetRegion();
		}
		else
		{
			// Resetting to 0 means the next frame close to the trail counts as progress from any
			// point past the start.
			lastDistanceOnLine = 0.0f;
			
			followTrailCounter = 0.0f;
			notFollowingTrailCounter += GlobalTime.smoothDeltaTime;
			if (notFollowingTrailCounter > 8.0f)
			{
				numTrailHints++;
				
				// The count keeps rising past 4, so the hint window appears only once.
				if (numTrailHints != 4)
				{
					switch (UnityEngine.Random.Range(0,3))
					{
						case (0):
							inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Look, that [ffffff]trail starts[-] at a \n[ffffff]satellite[-] with a missing \ndata-tape. Where-ever it \nleads, it's probably dangerous!");
							break;
						case (1):
							inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "That [ffffff]satellite[-] has obviously\nbeen tampered with, and you\nwant to [ffffff]follow[-] the [ffffff]trail[-] that\ngoes away from it?");
							break;
						default:
							inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "You're not seriously\nconsidering following that [ffffff]trail[-]\naway from the [ffffff]satellite[-]...");
							break;
					}

					// With -6, the next spoken hint comes after 14 seconds instead of 8.
					notFollowingTrailCounter = -6.0f;
				}
				else
				{
                    // Shows a modal hint. It turns off the UI, parents the window under the center
                    // panel with an identity transform and the device UI scale, hooks the button's
                    // press event, and pauses the game. The next hint round comes 20 seconds
                    // later.
                    inGameGUI.DeactivateUI(true);
                    
                    GameObject hintWindow = Instantiate(Resources.Load("MainGUI/Story/TrailHint")) as GameObject;

                    FlurryAgent.Instance.logEvent("Mission-" + (GameStateManager.Instance.CurrentState.missionNumber + 1) + "-Showing-Trail-Hint-Window");

                    hintWindow.transform.parent = inGameGUI.CenterPanel.transform;
                    
                    Utils.SetTransformToIdentity( hintWindow );
                    hintWindow.transform.localScale = MathUtils.ScaleVector3( DeviceSpecific.InGameUIScale );
                    
                    UIEventListener.Get( hintWindow.GetComponentInChildren<UIImageButton>().gameObject ).onPress += ConfirmTrailHint;
                    
                    MainGame.Instance.Pause();
                 
                    notFollowingTrailCounter = -12.0f;
                    
                    // Uses MonoBehaviour.Invoke, not GlobalTime.Invoke.
                    Invoke("SelectHintConfirmCB", 0.01f);
				}
			}
		}
	}
        
    private void SelectHintConfirmCB()
    {
        // Makes the hint window's button the selected UI object.
        UICamera.selectedObject = inGameGUI.CenterPanel.GetComponentInChildren<UIImageButton>().gameObject;
    }

	/// <summary>
	/// Acts only when state is false, which is when the press is released. It destroys the button's
	/// parent object after 0.01 seconds, turns the UI back on and unpauses.
	/// </summary>
	private void ConfirmTrailHint( GameObject go, bool state )
	{
        if (!state)
        {
            Destroy(go.transform.parent.gameObject, 0.01f);
            inGameGUI.ActivateUI(true);
            MainGame.Instance.Unpause();
        }
	}
	
	/// <summary>
	/// Off the trail, it adds up lost time, and after 6 seconds gives a hint. Setting the counter
	/// to -4 makes that hint repeat every 10 seconds, and it returns without updating progress. On
	/// the trail, it resets lost time and records progress. The stage has no end of its own here;
	/// OnEventTriggered clears it.
	/// </summary>
	private void WaitForReachTrailEnd()
	{
		if (!waitingForReachTrailEnd)
			return;
		
		if (Vector3.Distance( trail.ClosestPointToPlayer( ), player.transform.position ) > trailVisibilityDistance)
		{
			lostTrailCounter += GlobalTime.smoothDeltaTime;
			if (lostTrailCounter > 6.0f)
			{
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Have we [ffffff]lost[-] the [ffffff]trail[-]? \nWe can always go back to \nthe [ffffff]satellite[-] and start again. \nIt's still on the [ffffff]radar[-]!", false, true);
 				
                lostTrailCounter = -4.0f;
			}
			return;	
		}

		lostTrailCounter = 0.0f;
		
		float distanceAlongLine = trail.PolyLine.GetDistanceAlongLine( trail.ClosestPointToPlayer( ) );
		// A fixed distance, not one measured from the polyline.
		float halfTrailLength = 600.0f;
		
		// True only on the frame the player's progress first passes 600.
		if (distanceAlongLine > halfTrailLength && lastDistanceOnLine <= halfTrailLength && !trailCommentMade)
		{
			trailCommentMade = true;
		}
        
		lastDistanceOnLine = distanceAlongLine;
				
		return;
	}
	
	private void ProcessTrailCamera()
	{
		if (!waitingForFollowTrail && !waitingForReachTrailEnd || !trail.Initialized)
		{
			return;
		}
	}
	
	/// <summary>
	/// Calls the base first. For the fleet trigger, it blocks CommentOnTrail, replaces queued
	/// dialogue, ends both trail stages, and starts the fleet through the callback of the second
	/// message.
	/// </summary>
	public override void OnEventTriggered(IEventTrigger trigger)
	{
        base.OnEventTriggered(trigger);

        if (trigger == enemyFleetTrigger)
        {
            enemyFleetTriggered = true;

            inGameGUI.ClearMessageQueue();

            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Uh, Ace...");
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Does your [ffffff]radar[-] show a \n[ffffff]dinosaur fleet[-]...?", false, false, TriggerEnemyFleet);

            waitingForReachTrailEnd = false;
            waitingForFollowTrail = false;
        }
	}

	/// <summary>
	/// Removes the trail stage objects and resets the camera. It activates the fleet level at the
	/// player's position, turned 70 degrees left of the player's heading. It marks a point 80 right
	/// and 1200 ahead in the fleet's local space and starts the jump timer.
	/// </summary>
	private void TriggerEnemyFleet()
	{
        showTrailStartIndicator = false;
		MainGame.Instance.MainCameraBehaviour.SetDefaultRotationXTarget();
		MainGame.Instance.MainCameraBehaviour.OffsetTarget = 1.0f;
        
        trail.FadeOut();
        Destroy(buoyToInspect);
        
		asteroidField2.gameObject.SetActive(false);
		enemyFleetParent.SetActiveRecursively(true);
	
		Transform playerTransform = player.transform;
		Vector3 playerRotation = player.transform.eulerAngles;
		playerRotation.x = 0;
		playerRotation.z = 0;
		// For example, a player yaw of 100 degrees gives a fleet yaw of 30 degrees.
		playerRotation.y -= 70.0f;
		
		enemyFleetParent.transform.position = playerTransform.position;
		enemyFleetParent.transform.eulerAngles = playerRotation;
		
		waitingForJump = true;
		
		inGameGUI.SetTargetRegion("Enemy Fleet", enemyFleetParent.transform.TransformPoint(new Vector3(80.0f, 0.0f, 1200.0f)), Color.red);
	}
	
	/// <summary>
	/// Runs once, just over 9.5 seconds after the fleet appears. It removes the marker, brings the
	/// first fighter wave to the player's position and starts the battle music. The counter is
	/// never reset.
	/// </summary>
	private void WaitForJump()
	{
		if (!waitingForJump)
			return;
		
		waitingForJumpCounter += GlobalTime.smoothDeltaTime;
		if (waitingForJumpCounter > 9.5f)
		{
			waitingForJump = false;
			inGameGUI.ClearTargetRegion();
				
			inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "They're [ffffff]hyper-jumping[-]!");

			enemyFighterParent.SetActiveRecursively(true);
			enemyFighterParent.transform.position = player.transform.position;
			
			inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Ace, we've got incoming\n[ffffff]rocket-fighters[-]!", Color.red, false, false, null, false, false);
			
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
	}
	
	/// <summary>
	/// Group IDs are strings. Group "1" brings the second wave to the player, and the spoken count
	/// depends only on difficulty. Group "2" leads to the closing dialogue 2.5 seconds later and
	/// switches to idle music.
	/// </summary>
	public override void OnGroupDestroyed( string groupID )
	{
		base.OnGroupDestroyed( groupID );
		
		if (groupID == "1")
		{
            if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
            {
			    inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "I have [ffffff]two more[-] coming up \non my radar, Ace!");
            }
            else
            {
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "I have [ffffff]three more[-] coming up \non my radar, Ace!");
            }
			
			enemyFighterParent2.SetActiveRecursively(true);
			enemyFighterParent2.transform.position = player.transform.position;
		}
		if (groupID == "2")
		{
			GlobalTime.Invoke(gameObject, "MessageAfterLastEnemy", 2.5f);
			
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
		}
	}
	
	private void MessageAfterLastEnemy( )
	{
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "That was the [ffffff]last one[-].");
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Got any other bright ideas, or\ncan we [ffffff]go home now[-]?", false, false, StartCheckingForGoingHome );
		
		missionComplete = true;
		
		carrierParent.SetActiveRecursively(true);
		// The offset is (-810, 0, -342) in world axes, about 880 units from the player.
		carrierParent.transform.position = player.transform.position + (new Vector3(-450.0f, 0.0f, -190.0f) * 1.8f);		
	}
	
	private void StartCheckingForGoingHome()
	{
		checkForGoingHome = true;
	}
	
	/// <summary>
	/// Does nothing while the player is within 300 units of the carrier. Otherwise, if the heading
	/// stays more than 30 degrees off the carrier for more than 15 unbroken seconds, it gives one
	/// reminder and then disarms itself.
	/// </summary>
	private void CheckForGoingHome( )
	{
		if (!checkForGoingHome) 
			return;
						
		if (Vector3.Distance(player.CenterPosition, carrier.CenterPosition) < 300.0f)
			return;
		
		float angle = Vector3.Angle(player.transform.forward, carrier.CenterPosition - player.CenterPosition);
		if (angle > 30.0f)
		{
			checkForGoingHomeCounter += GlobalTime.smoothDeltaTime;
			if (checkForGoingHomeCounter > 15.0f)
			{
				checkForGoingHome = false;
                inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Can we [ffffff]go home[-], Ace?");
				checkForGoingHomeCounter = 0.0f;
			}
		}
		else
		{
			checkForGoingHomeCounter = 0.0f;
		}	
	}

	#endregion

	#region Mission report
	
	/// <summary>
	/// Calls the base first and then overwrites the report fields, including a fixed three stars.
	/// </summary>
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "2, Sparrow";

		GameStateManager.Instance.currentMissionReport.report = "A data cassette was stolen from a scientific\n" +
            "satellite! We investigated and found a dinosaur\n" +
            "battle group hiding in the asteroid belt!";
		
		GameStateManager.Instance.currentMissionReport.lesson = "Life is easier when you barrel roll!";

		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
	
	#endregion
}
