/*
 * Runs a scripted flight tutorial as a chain of steps. Most steps do one of three things: queue
 * instructor messages whose callback starts the next step, schedule the next step with a timed
 * invoke, or raise a flag that a per-frame check in Update polls until the player does what was
 * asked. The order runs from the intro caption and the engine stop, through turning to face a
 * waypoint, setting speed and reaching the waypoint, to locking and destroying three buoys,
 * landing hits on the herbert ship, heading for the carrier and landing. The boolean fields are
 * the shared state: a check does nothing until its flag is set, and it clears the flag when its
 * goal is met, while float counters time how long the player has been stuck before a hint repeats.
 * GUI controls start disabled in Start and are switched on step by step, while LateUpdate keeps
 * the crosshairs hidden and notifications blank until the script releases them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission10 : BaseMission 
{
	/// <summary>
	/// Speaker passed to ShowMessage for every instructor line; assigned in Start.
	/// </summary>
	private DialogueCharacter			instructor;
	
	/// <summary>
	/// Practice targets activated when the waypoint is reached and searched by WatchForOutOfRange,
	/// whose null check skips destroyed entries.
	/// </summary>
	public List<Buoy>					buoys					= new List<Buoy>();
	/// <summary>
	/// Moved onto the waypoint in ActivateTargetWaypoint, so whatever sits under it ends up around
	/// the waypoint.
	/// </summary>
	public Transform					buoysParent;
	public Waypoint						waypointBuoy;
	public Waypoint						waypointHome;
	/// <summary>
	/// Made hostile in StartHerbertTargetMode and turned friendly again once the progress bar
	/// fills.
	/// </summary>
	public BaseFighter					herbert;
	public TutorialArrow				arrowFWD;
	public TutorialArrow				arrowJoypad;
	public TutorialArrow				arrowSpeedGauge;
	public TutorialArrow				arrowTargetScreen;
	public TutorialArrow				arrowTurbo;
	public TutorialArrow				arrowGuns;
	public TutorialArrow				arrowRadar;
	public SpeechBubble					introSpeechBubble;
	DialogueCharacter discordiaComm;
	/// <summary>
	/// Set on the first Update that has a player, so the camera snap there runs once.
	/// </summary>
	private bool						firstFrameDone_							= false;
	UITexture vignette;
	/// <summary>
	/// True until StopEngine; while it is true, Update leaves the camera pitch alone, so the intro
	/// camera settings from Start stay in effect.
	/// </summary>
	bool introState							= true;
	/// <summary>
	/// While true, LateUpdate blanks the notification text every frame; StartWaitingForFullSpeed
	/// clears it.
	/// </summary>
	bool overrideNotifications			= true;
	/// <summary>
	/// Starts below zero, so the first fire-button hint in WaitForLaser comes after 18 seconds
	/// (from -6 to past 12) rather than 12. WatchForOutOfRange holds it at 0 while targets are out
	/// of range.
	/// </summary>
	float laserTimer							= -6f;
	private bool showCrosshairs;
	/// <summary>
	/// True from ActivateTargetWaypoint until the player holds the waypoint within 13 degrees of
	/// the nose for 1.5 seconds.
	/// </summary>
	private bool waitingForRightDirection;
	/// <summary>
	/// Stuck score for WaitForHeadHome. It rises by 1 for each 30-unit step away from the carrier
	/// and by 0.7 per second while stopped; a reminder shows once it passes 6.
	/// </summary>
	private float headHomeCounter;
	/// <summary>
	/// Mark that the 30-unit steps are measured from; starts at 0.
	/// </summary>
	private float headHomeLastDistance;
	private bool waitingForHeadHome;
	/// <summary>
	/// Seconds spent pointing more than 13 degrees off the waypoint. CheckForRightDirection and
	/// CheckForNotFlyingTowardsWaypoint share it; their flags are set one after the other.
	/// </summary>
	private float wrongDirectionCounter;
	private float rightDirectionCounter;
	/// <summary>
	/// Set 6 seconds after the joypad appears; until then, time spent off course is not counted.
	/// </summary>
	bool showDirectionHint;
	bool waitForHerbertShot;
	bool checkHerbertBehindPlayer;
	float herbertBehindPlayerCounter;
	bool waitingForFullSpeed;
	float fullSpeedTimer;
	bool checkForNotFlyingTowardsWaypoint;
	/// <summary>
	/// Shared by the waypoint check and the head-home check, so the slow-speed remark appears at
	/// most once across both.
	/// </summary>
	bool madeSpeedRemark;
	bool waitingForLockScreen;
	float lockScreenTimer;
	bool waitingForLaser;
	
	bool msgTakeOutTargetShown;
	bool waitingForLastTargets;
	/// <summary>
	/// Each destroyed combatant sets this back to -10, so the "more targets" hint waits 22 seconds
	/// (from -10 to past 12) after the latest kill.
	/// </summary>
	float waitingForLastTargetsCounter 			= -15f;
	bool watchingForOutOfRange;
	float watchForOutOfRangeCounter;
	/// <summary>
	/// Buoys still standing; OnCombatantDestroyed counts it down and picks a remark for 2, 1 and 0.
	/// </summary>
	int buoysToKill = 3;
	
	
	protected override void Start()
	{
		// The base Start runs before any player or GUI field is touched here.
		base.Start();
		
		// Rockets are emptied and disabled for the whole tutorial.
		player.NumRockets = 0;
	
		instructor = DialogueCharacter.HERBERT_INTERN;
		discordiaComm = DialogueCharacter.TUTORIAL_COMM;
	
		// The joypad, fire and afterburner buttons start hidden. StartShowingJoypad,
		// WaitForWaypoint and ExplainWeapons bring them back in that order.
		inGameGUI.joypad.gameObject.SetActiveRecursively(false);
		inGameGUI.bnFire.gameObject.SetActiveRecursively(false);
		inGameGUI.bnAfterburner.gameObject.SetActiveRecursively(false);
		// Nulled so the GUI holds no afterburner button until WaitForWaypoint looks it up again by
		// its hierarchy path.
		inGameGUI.bnAfterburner = null;
		
		inGameGUI.RocketsEnabled = false;
		inGameGUI.CommEnabled = false;
		inGameGUI.ChangeSpeedEnabled = false;
		inGameGUI.TurboEnabled = false;
		inGameGUI.GunsEnabled = false;
		
		
		
		
		inGameGUI.DeactivateUI(false);
		
		
		// The camera leaves its intro mode and is set to a fixed side view, which
		// JumpToTargetOffsetAndRotation applies at once instead of easing toward it.
		MainGame.Instance.MainCameraBehaviour.ExitIntroState();
		
		
		
		MainGame.Instance.MainCameraBehaviour.RotationY = 66.5f;
		MainGame.Instance.MainCameraBehaviour.OffsetTarget = 9f;
		MainGame.Instance.MainCameraBehaviour.RotationXTarget = -15;
		
		MainGame.Instance.MainCameraBehaviour.JumpToTargetOffsetAndRotation();
		
		inGameGUI.shipControlsEnabled = false;
		
		vignette = inGameGUI.vignette;
		// The screen starts black. The tween drives UpdateVignette from 0 to 1 over 2 seconds, the
		// same delay used before the intro caption.
		vignette.color = Color.black;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 2f, "onupdate", "UpdateVignette"));
		
		// Marks whichever control scheme is in use as taught, based on whether a joystick is
		// connected at start.
		if(InputManager.Instance.JoystickConnected)
		{
			InputManager.Instance.PlayerHasBeenTaughtJoypadControls = true;
		}
		else
		{
			InputManager.Instance.PlayerHasBeenTaughtTouchControls = true;
		}
		
		inGameGUI.TargetScreenActive = false;
		
		FlurryAgent.Instance.logEvent("Tutorial-1-Started");
		
		// After 2 seconds the intro caption appears; the rest of the flow starts from its
		// completion event.
		Invoke("StartIntroBubble", 2);
	}
	
	/// <summary>
	/// Overridden with an empty body, so this call does nothing for this mission.
	/// </summary>
	protected override void SetDifficultyFlag ()
	{
	}
	
	/// <summary>
	/// Squares the tween value, so the fade-in stays dark longer and brightens toward the end: 0.5
	/// gives a grey of 0.25, and 0.9 gives 0.81.
	/// </summary>
	void UpdateVignette(float value)
	{
		value = Mathf.Pow(value, 2);
		vignette.color = new Color(value, value, value, 1);
	}
	
	void StartIntroBubble()
	{
		introSpeechBubble.gameObject.SetActiveRecursively(true);
		// Scales the caption for screen density, with an extra doubling on large retina screens. A
		// density factor of 1.5 on such a screen gives three times the authored size.
		introSpeechBubble.transform.localScale *= DeviceSpecific.ScaleFactorForDPI;
		if(DeviceSpecific.HasLargeRetinaScreen)
		{
			introSpeechBubble.transform.localScale *= 2;
		}
		introSpeechBubble.SetText(DialogueCharacter.NONE, "[a0a0a0]Top secret star system [-][ffffff]New\nGalapagos[-][a0a0a0][p0.4]. On approach \nto rocketship [-][ffffff]Discordia[-][a0a0a0]...[-]", DialogueCharacter.NONE.textColor);
		// Completion of the caption continues the flow, and quick taps are routed to the bubble so
		// they can advance it.
		introSpeechBubble.onMessageComplete += OnAfterIntroBubble;
		inGameGUI.onQuickTap += OnQuickTap;
	}
	
	void OnAfterIntroBubble(SpeechBubble msg)
	{
		// Unsubscribes first, so a later completion of the same bubble does not schedule these
		// steps again.
		introSpeechBubble.onMessageComplete -= OnAfterIntroBubble;
		// Zoom runs four times faster until BeginTutorial sets the scale back to 1.
		MainGame.Instance.MainCameraBehaviour.zoomSpeedScale = 4;
		// The UI returns at 1.7 seconds and the instructor starts at 4 seconds.
		GlobalTime.Invoke(gameObject, "ActivateUI", 1.7f);
		GlobalTime.Invoke(gameObject, "BeginTutorial", 4);
	}
	
	/// <summary>
	/// Brings back the GUI but keeps the crosshair beam and crosshairs hidden. ActivateJoypad shows
	/// the beam later, and LateUpdate keeps the crosshairs hidden until showCrosshairs is set.
	/// </summary>
	void ActivateUI()
	{
		inGameGUI.ActivateUI();
		MainGame.Instance.MainCameraBehaviour.SetDefaultRotationXTarget();
		inGameGUI.CrosshairBeam.SetActiveRecursively(false);
		inGameGUI.crosshairs1.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Forwards taps to the intro caption while it is active; Update also calls this with a null
	/// touch for the skip key. Once the bubble is inactive or destroyed, taps do nothing here.
	/// </summary>
	void OnQuickTap (GUITouch touch)
	{
		if(introSpeechBubble != null)
		{
			if(introSpeechBubble.gameObject.activeSelf)
			{
				introSpeechBubble.OnPress(true);
			}
		}
	}

	override public void OnPlayerEntersLandingPoint() 
	{
		// Until the final herbert hit sets missionComplete, entering the landing zone only draws a
		// warning.
		if(MissionComplete)
		{
			// waitingForLanding makes the clearance message, the delayed landing and the armor
			// check happen only on the first entry.
			if(!waitingForLanding)
			{
				FlurryAgent.Instance.logEvent("Tutorial-9-Landing");
				MainGame.Instance.inGameGUI.ShowMessage(discordiaComm, "Interns: You are cleared to land!\nWelcome to [ffffff]Discordia[-]!", Color.green);
				GlobalTime.Invoke(gameObject, "CommenceLanding", 5);
				waitingForLanding = true;
				// Landing with armor below one third of the maximum reports an achievement.
				if(player.Armor / player.MaxArmor < 1f/3f)
				{
					AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100);
				}
			}
		}
		else
		{
			MainGame.Instance.inGameGUI.ShowMessage(instructor, "Hey, don't land! We're\nnot done yet!", Color.red, false, true);
		}
	}
	
	override public void CommenceLanding()
	{
		// Does nothing if the mission has already failed. Otherwise it logs which attempt this was
		// and leaves for the main menu.
		if(!gameOver)
		{
			PS.Utils.Logger.Log("Commence landing");
			
			// The restart count picks the event name: 1, 2 and 3 each have their own, and anything
			// else, including 0, falls to the default. The mission is reported as its number plus
			// one.
			switch(GameStateManager.Instance.CurrentState.numRestartsInCurrentMission)
			{
			case 1:
				FlurryAgent.Instance.logEvent("Mission-End-First", "Mission", "" + (GameStateManager.Instance.CurrentState.missionNumber+1));
				break;
				
			case 2:
				FlurryAgent.Instance.logEvent("Mission-End-Second", "Mission", "" + (GameStateManager.Instance.CurrentState.missionNumber+1));
				break;
				
			case 3:
				FlurryAgent.Instance.logEvent("Mission-End-Third", "Mission", "" + (GameStateManager.Instance.CurrentState.missionNumber+1));
				break;
				
			default:
				FlurryAgent.Instance.logEvent("Mission-End-Four-Or-More", "Mission", "" + (GameStateManager.Instance.CurrentState.missionNumber+1));
				break;
			}
			
			
			// Game state is advanced before the menu loads.
			GameStateManager.Instance.SetupStateForNextMission();
			MainGame.Instance.GoToMainMenu();
		}
		else
		{
			PS.Utils.Logger.Log("Can't land, because player has failed.");
		}
	}
	
	#region TUTORIAL SCRIPTED EVENTS
	
	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed (groupID);
	}
	
	/// <summary>
	/// Shows the trigger's object name as an on-screen message; the base handling is not called.
	/// </summary>
	public override void OnEventTriggered (IEventTrigger trigger)
	{
		inGameGUI.ShowMessage("Triggered. " + trigger.gameObject.name);
	}
	
	/// <summary>
	/// Only the practice-target waypoint is handled; reaching any other waypoint, including the
	/// home one, does nothing here.
	/// </summary>
	public override void OnWaypointReached (Waypoint waypoint)
	{
		if(waypoint == waypointBuoy)
		{
			PS.Utils.Logger.Log("Reached buoy point");
			TargetWaypointReached();
		}
	}
	
	/// <summary>
	/// Resets the zoom speed and queues three instructor lines. The last line carries StopEngine as
	/// its callback, so the engine stop follows the lines.
	/// </summary>
	void BeginTutorial()
	{
		MainGame.Instance.MainCameraBehaviour.zoomSpeedScale = 1f;
		inGameGUI.ShowMessage(instructor, "That's just [ffffff]grand[-], Ace[p0.4]. Top of\nour class and you have\n[ffffff]no idea how to fly stick[-].");
		inGameGUI.ShowMessage(instructor, "You think the [ffffff]Proton Riders[-] are \nall on the observation deck, \n[ffffff]watching their new interns[-]? \n'Cause the way you're flying, I \ndon't think they'll let us land.");
		inGameGUI.ShowMessage(instructor, "Okay, that's it! [ffffff]Shut down your \nengines[-]... I'll walk you through \nthe [ffffff]basics[-] of flying a Sparrow.", null, false, false, StopEngine);
	}
	
	void StopEngine()
	{
		// Clearing introState lets Update start tilting the camera while messages are up.
		introState = false;
		
		// Target speed 0 stops the ship before the flight lessons; FaceWaypointCB later checks
		// whether the player has raised it again.
		player.SpeedTarget = 0;
		
		player.GetComponent<DrunkenAceController>().FadeOut();
		
		// The line about holding the device is only shown for touch controls.
		if(!InputManager.Instance.JoystickConnected)
		{
			inGameGUI.ShowMessage(instructor, "First things first: hold the device\nwith [ffffff]both hands[-]. You'll [ffffff]use your \nthumbs[-] to operate your ship!", false, false);
		}
		
		// The callbacks place the waypoint once the first line is done and move on to the joypad
		// after the second.
		inGameGUI.ShowMessage(instructor, "Now, let's see... There should \nbe some [ffffff]practice targets[-] near\n [ffffff]Waypoint Alpha[-]. Let's go \nshoot at them!", false, false, ActivateTargetWaypoint);
		inGameGUI.ShowMessage(instructor, "[ffffff]Waypoints[-] are marked by [ffffff]blue \narrows[-] in space. Your [ffffff]radar[-] will \nalso show you the current \nwaypoint, as a[ffffff]white +[-].", false, false, ExplainJoypad);
	}
	
	/// <summary>
	/// Hands steering to the player. It enables ship controls and the joypad, and sets
	/// showCrosshairs so LateUpdate stops hiding the crosshairs.
	/// </summary>
	void ActivateJoypad()
	{
		showCrosshairs = true;
		
		inGameGUI.CrosshairBeam.SetActiveRecursively(true);
		inGameGUI.shipControlsEnabled = true;
		inGameGUI.joypad.gameObject.SetActiveRecursively(true);
		arrowJoypad.arrowInner.gameObject.SetActive(false);
	}
	
	void StartShowingJoypad()
	{
		FlurryAgent.Instance.logEvent("Tutorial-2-Showing-Joypad");
		ActivateJoypad();
		arrowJoypad.Show(false);
		// Direction hints stay off for 6 seconds, giving the player time to try turning first.
		GlobalTime.Invoke(gameObject, "StartShowingDirectionHint", 6f);
	}
	
	void ExplainJoypad()
	{
		ShowRadar();
		if(!InputManager.Instance.JoystickConnected)
		{
			inGameGUI.ShowMessage(instructor, "See the [ffffff]joypad[-] to your lower \nleft? Use it to [ffffff]turn[-] so that \nthe waypoint is [ffffff]straight ahead![-]", false, false, StartShowingJoypad);
		}
		else
		{
			inGameGUI.ShowMessage(instructor, "Use your [ffffff]joystick[-] to [ffffff]turn[-] so that \nthe waypoint is [ffffff]straight ahead![-]", false, false, StartShowingJoypad);
		}
	}
	
	void ShowRadar()
	{
		arrowRadar.Show(true);
	}
	
	void ActivateTargetWaypoint()
	{
		// Places the waypoint 1400 units away along forward*1.4 + right, normalized. That is about
		// 35.5 degrees right of the nose (atan of 1/1.4), past the 13-degree tolerance in
		// CheckForRightDirection, so the player has to turn.
		waypointBuoy.transform.position = player.transform.position + (Vector3.Normalize((player.transform.forward * 1.4f + player.transform.right)) * 1400);
		// The buoy parent follows, so the targets sit at the waypoint.
		buoysParent.position = waypointBuoy.transform.position;
		waypointBuoy.gameObject.SetActiveRecursively(true);
		waitingForRightDirection = true;
	}
	
	void StartWaitingForHeadHome()
	{
		// Starts the head-home check and schedules a one-off remark 8 seconds later.
		waitingForHeadHome = true;
		
		GlobalTime.Invoke(gameObject, "RemarkNeverStopStory", 8f);
	}
	
	void WaitForHeadHome()
	{
		if(waitingForHeadHome)
		{
			if(!gameOver)
			{
				// One-time reminder when the target speed is under 80% of the maximum and no
				// bubble is showing. The flag is shared with CheckForNotFlyingTowardsWaypoint, so
				// this never fires if that check already did.
				if(player.SpeedTarget < player.SpeedMax * 0.8f && inGameGUI.CurrentMessageBubble == null && !madeSpeedRemark)
				{
					inGameGUI.ShowMessage(instructor, "You're going [ffffff]very slow[-], Ace! \nMake an upward swipe to\n[ffffff]increase your speed[-]!", false, true);
					madeSpeedRemark = true;
				}
				
				// Distance is compared with a stored mark rather than the previous frame, so slow
				// drift adds up. Because the mark starts at 0, the first frame counts once
				// whenever the carrier is more than 30 units away.
				float distanceToDiscordia = Vector3.Distance(MainGame.Instance.Player.transform.position, MainGame.Instance.Carrier.transform.position);

				// Each time the player gets more than 30 units farther than the mark, the counter
				// rises by 1 and the mark moves out. Seven such steps, more than 210 units in all,
				// trigger the reminder.
				if(distanceToDiscordia > headHomeLastDistance + 30)
				{
					headHomeCounter ++;
					headHomeLastDistance = distanceToDiscordia;
				}
				else if( player.SpeedTarget <= 0.02f)
				{
					headHomeCounter += GlobalTime.smoothDeltaTime * 0.7f;
				}
				else if(distanceToDiscordia < headHomeLastDistance - 30 
					|| distanceToDiscordia < 50)
				{
					headHomeCounter = 0;
					headHomeLastDistance = distanceToDiscordia;
				}
				
				// Past 6, one of two reminders is picked at random and the counter starts over.
				if(headHomeCounter > 6)
				{
					switch (Random.Range(0, 2))
					{
					case 0:
					inGameGUI.ShowMessage(instructor, "Let's [ffffff]head for Discordia[-], Ace!", false, true);
					break;
					case 1:
					inGameGUI.ShowMessage(instructor, "I think we've covered the basics,\nAce. [ffffff]Head for Discordia![-]", false, true);
					break;
					}
					headHomeCounter = 0;
				}
			}
		}
	}
	
	void StartShowingDirectionHint()
	{
		showDirectionHint = true;
	}
	
	void CheckForRightDirection()
	{
		if(waitingForRightDirection)
		{
			// The absolute value is used, so turning too far either way counts as off course.
			float angle = AIUtils.GetAngle(player.transform, waypointBuoy.transform.position);
			
			if(Mathf.Abs(angle) > 13)
			{
				// Any frame off course restarts the 1.5-second on-target hold.
				rightDirectionCounter = 0;
				if(showDirectionHint)
				{
					wrongDirectionCounter += GlobalTime.smoothDeltaTime;
					// After 15 seconds off course, counted only once the hint delay has passed, a
					// random hint for the active control scheme appears, both arrows are shown
					// again and the count restarts.
					if(wrongDirectionCounter > 15)
					{
						if(!InputManager.Instance.JoystickConnected)
						{
							switch (Random.Range(0, 2))
							{
							case 0:
							inGameGUI.ShowMessage(instructor, "Head for [ffffff]Waypoint Alpha[-]!\nUse your [ffffff]on-screen joypad[-] \nto[ffffff]turn[-] so that the [ffffff]white +[-] is at\nthe [ffffff]top[-] of your [ffffff]radar screen[-]!", false, true);
							break;
							case 1:
							inGameGUI.ShowMessage(instructor, "Head for [ffffff]Waypoint Alpha[-]!\nUse your [ffffff]on-screen joypad[-] \nto[ffffff]turn[-] so that the [ffffff]white +[-] is at\n[ffffff]12 o'clock[-] on your [ffffff]radar screen[-]!", false, true);
							break;
							}
						}
						else
						{
							switch (Random.Range(0, 2))
							{
							case 0:
							inGameGUI.ShowMessage(instructor, "Head for [ffffff]Waypoint Alpha[-]!\n[ffffff]Turn[-] so that the [ffffff]white +[-] is at\nthe [ffffff]top[-] of your [ffffff]radar screen[-]!", false, true);
							break;
							case 1:
							inGameGUI.ShowMessage(instructor, "Head for [ffffff]Waypoint Alpha[-]!\n[ffffff]Turn[-] so that the [ffffff]white +[-] is at\n[ffffff]12 o'clock[-] on your [ffffff]radar screen[-]!", false, true);
							break;
							}
						}
						wrongDirectionCounter = 0;
						arrowJoypad.Show(true);
						arrowRadar.Show(true);
					}
				}
			}
			else
			{
				wrongDirectionCounter = 0;
				rightDirectionCounter += GlobalTime.smoothDeltaTime;
				// Held within 13 degrees for more than 1.5 seconds in a row, the step completes,
				// and the speed lesson follows half a second later.
				if(rightDirectionCounter > 1.5f)
				{
					waitingForRightDirection = false;
					SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
					FlurryAgent.Instance.logEvent("Tutorial-3-Facing-Waypoint");
					arrowJoypad.Hide();
					GlobalTime.Invoke(gameObject, "FaceWaypointCB", 0.5f);
				}
			}
		}
	}
	
	/// <summary>
	/// Turns herbert into an enemy whose AI targets only the player, shows a progress bar for the
	/// hits and listens for projectile hits. Update refills its shields every frame while
	/// waitForHerbertShot is set.
	/// </summary>
	void StartHerbertTargetMode()
	{
		herbert.GetComponent<BaseShip>().affinity = Affinity.HOSTILE;
		inGameGUI.UpdateTargetIndicatorForObject(herbert);
		BaseShipAIController ai = herbert.GetComponent<BaseShipAIController>();
		
		List<BaseShip> list = new List<BaseShip>();
		list.Add(player);
		
		
		ai.specificsToDestroy = list;
		
		inGameGUI.radar.UpdateColorForObject(herbert);
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.Value = 0;
		inGameGUI.ProgressBar.LabelText = "Shoot at Chen!";
		waitForHerbertShot = true;
		herbert.GetComponent<BaseShip>().onHitByProjectile += OnHerbertHitByProjectile;
		checkHerbertBehindPlayer = true;
	}
	
	/// <summary>
	/// Counts the time herbert spends more than 30 degrees off the player's nose. After 8 seconds
	/// it points the player to the radar and restarts the count; facing within 30 degrees resets
	/// it.
	/// </summary>
	void CheckForHerbertBehindPlayer()
	{
		if(checkHerbertBehindPlayer)
		{
			Vector3 forward = player.transform.forward;
			Vector3 dirToEnemy = herbert.transform.position - player.transform.position;
			float angle = Vector3.Angle(forward, dirToEnemy);
			if(angle > 30)
			{
				herbertBehindPlayerCounter += GlobalTime.smoothDeltaTime;
				if(herbertBehindPlayerCounter > 8)
				{
					herbertBehindPlayerCounter = 0;
					inGameGUI.ShowMessage(instructor, "Having trouble finding me? I'm \nthe [ffffff]red triangle[-] on your [ffffff]radar[-]!", false, true);
				}
			}
			else
			{
				herbertBehindPlayerCounter = 0;
			}
		}
	}
	
	void OnHerbertHitByProjectile(BaseShip ship, BaseShot projectile)
	{
		if(waitForHerbertShot)
		{
			// Each hit adds 0.05 to the bar, so filling it takes about twenty hits.
			inGameGUI.ProgressBar.Value += 0.05f;
			if(inGameGUI.ProgressBar.Value >= 1)
			{
				// At full, herbert becomes friendly again, the lock is dropped, the hit handler is
				// removed and its AI gets an empty target list. Setting missionComplete and
				// showing the home waypoint lets OnPlayerEntersLandingPoint clear the landing.
				checkHerbertBehindPlayer = false;
				inGameGUI.ProgressBarActive = false;
				herbert.GetComponent<BaseShip>().affinity = Affinity.FRIENDLY;
				inGameGUI.targetingScreen.TargetLocked = false;
				inGameGUI.UpdateTargetIndicatorForObject(herbert);
				inGameGUI.radar.UpdateColorForObject(herbert);
				herbert.GetComponent<BaseShip>().onHitByProjectile -= OnHerbertHitByProjectile;
				herbert.GetComponent<BaseShipAIController>().specificsToDestroy = new List<BaseShip>();
				SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
				inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;
				// Queued hints are dropped, so the closing lines play next.
				inGameGUI.ClearMessageQueue();
				inGameGUI.ShowMessage(instructor, "Alright, alright, [ffffff]I yield![-]\nSave the rest for a pack\nof [ffffff]velociraptors[-], superstar!", false, false);
				inGameGUI.ShowMessage(instructor, "I say we're ready to [ffffff]approach\nDiscordia[-]. Her [ffffff]waypoint[-] should\nbe on your screen now!", false, false, StartWaitingForHeadHome);
				FlurryAgent.Instance.logEvent("Tutorial-8-Herbert-Shot");
				MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats); 
				missionComplete = true;
				waypointHome.gameObject.SetActiveRecursively(true);
			}
		}
	}
	
	void RemarkNeverStopStory()
	{
		inGameGUI.ShowMessage(instructor, "You do realize I'll [ffffff]tell everyone\nat the Academy[-] that I taught\n[ffffff]basic flight[-] to Ace Ferrara!", false, false);
	}
	
	/// <summary>
	/// Enables speed control. If the player is already at 98% of the maximum, the speed lesson is
	/// skipped and the flow goes straight to WaitForWaypoint.
	/// </summary>
	void FaceWaypointCB()
	{
		inGameGUI.ClearMessageQueue();
		inGameGUI.ChangeSpeedEnabled = true;
		
		if(player.SpeedTarget < player.SpeedMax * 0.98f)
		{
			if(!InputManager.Instance.JoystickConnected)
			{
				inGameGUI.ShowMessage(instructor, "Alright, Ace, that's a start. We're\n[ffffff]facing the waypoint[-] now! Let's \nbring your [ffffff]engines[-] back up.", false, false);
				inGameGUI.ShowMessage(instructor, "Set your speed by making a \n[ffffff]slow, vertical swipe[-] with your \n[ffffff]right thumb[-]! As you swipe \n[ffffff]upward[-], a [ffffff]display[-] will pop up \nand show [ffffff]how fast[-] you're going.", false, false, ShowSpeedBar);
			}
			else
			{
				inGameGUI.ShowMessage(instructor, "Alright, Ace, that's a start. We're\n[ffffff]facing the waypoint[-]! Now \nmove the [ffffff]joystick forward[-] to\nbring your [ffffff]engines[-] back up!", false, false, ShowSpeedBar);
			}
		}
		else
		{
			inGameGUI.ShowMessage(instructor, "Alright, Ace, that's a start. We're\n[ffffff]facing the waypoint[-] now!", false, false);
			inGameGUI.ShowMessage(instructor, "Looks like you already figured\nout how to set your [ffffff]speed[-], too!", false, false, WaitForWaypoint);
		}
	}
	
	void ShowSpeedBar()
	{
		// Barrel rolls stay off while the speed lesson waits; WaitForFullSpeed turns them back on
		// once it passes.
		inGameGUI.BarrelRollEnabled = false;
		
		StartWaitingForFullSpeed();
	}
	
	void StartWaitingForFullSpeed()
	{
		waitingForFullSpeed = true;
		// Also stops LateUpdate from blanking notifications from here on.
		overrideNotifications = false;
	}
	
	void WaitForFullSpeed()
	{
		if(waitingForFullSpeed)
		{
			fullSpeedTimer += GlobalTime.smoothDeltaTime;
			
			// A hint for the active control scheme repeats every 12 seconds while the player
			// waits.
			if(fullSpeedTimer > 12)
			{
				if(!InputManager.Instance.JoystickConnected)
				{
					switch (Random.Range(0, 2))
					{
					case 0:
					inGameGUI.ShowMessage(instructor, "Make an [ffffff]upward swipe[-] with \nyour [ffffff]right thumb[-] to set your \n[ffffff]speed[-]. A display will pop up \nand show you how fast you're \ngoing. Go to [ffffff]full speed[-] now!", false, true);
					break;
					case 1:
					inGameGUI.ShowMessage(instructor, "[ffffff]Swipe vertically across the\nscreen[-] to go to [ffffff]full speed[-]! \nUse your [ffffff]right thumb[-] to do so.", false, true);
					break;
					}
				}
				else
				{
					inGameGUI.ShowMessage(instructor, "Tilt your [ffffff]joystick up or down[-] to \nset your [ffffff]speed[-]. Go to \n[ffffff]full speed[-] now!", false, true);
				}
				fullSpeedTimer = 0;
			}
			
			
			// The step passes once the target speed reaches a tenth of the maximum. It then clears
			// queued hints and schedules WaitForWaypoint half a second later.
			if(player.SpeedTarget >= player.SpeedMax * 0.1f)
			{
				waitingForFullSpeed = false;
				
				inGameGUI.ClearMessageQueue();
				
				SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
				inGameGUI.BarrelRollEnabled = true;
				inGameGUI.ShowMessage(instructor, "Alright, we're [ffffff]approaching[-]\nWaypoint Alpha! There are [ffffff]two\nways[-] to get there [ffffff]faster[-]:", false, false);
				GlobalTime.Invoke(gameObject, "WaitForWaypoint", 0.5f);
			}
		}
	}
	
	void WaitForWaypoint()
	{
		FlurryAgent.Instance.logEvent("Tutorial-4-Approaching-Waypoint");
		// The afterburner button nulled in Start is found again by its path under the GUI and
		// shown, so this path must match the GUI hierarchy.
		GameObject bnAfterburner = inGameGUI.transform.FindChild("Camera/BottomRightAnchor/Panel/BnAfterburner").gameObject;
		inGameGUI.bnAfterburner = bnAfterburner.GetComponent<UIImageButton>();
		inGameGUI.bnAfterburner.gameObject.SetActiveRecursively(true);
		inGameGUI.TurboEnabled = true;
		
		PS.Utils.Logger.Log("Distance to waypoint: " + Vector3.Distance(waypointBuoy.transform.position, player.transform.position));
		// Turbo and fast-forward are explained only if the waypoint is still more than 400 units
		// away.
		if(Vector3.Distance(waypointBuoy.transform.position, player.transform.position) > 400)
		{
			if(!InputManager.Instance.JoystickConnected)
			{
				inGameGUI.ShowMessage(instructor, "You can use the [ffffff]turbo[-] button \non the bottom right of the \nscreen. This will give you \na quick [ffffff]burst of extra speed[-]...", false, false, ShowTurbo);
				inGameGUI.ShowMessage(instructor, "Or just make [ffffff]everything[-] go \n[ffffff]faster[-]: Use the[ffffff]fast-forward[-]\nbutton [ffffff]above the joypad[-]\nto speed up [ffffff]time[-].", false, false, ShowFWD);
			}
			else
			{
				inGameGUI.ShowMessage(instructor, "You can use your [ffffff]turbo[-] for quick\n[ffffff]bursts of extra speed[-]! Press [ffffff]$[-]!", false, false, ShowTurbo);
				inGameGUI.ShowMessage(instructor, "Or just [ffffff]fast-forward[-] time! Hold \n[ffffff]}[-] to make everything go faster.", false, false, ShowFWD);
			}
		}
		
		// From here on, CheckForNotFlyingTowardsWaypoint runs every frame until
		// TargetWaypointReached clears the flag.
		checkForNotFlyingTowardsWaypoint = true;
	}
	
	void CheckForNotFlyingTowardsWaypoint()
	{
		if(!checkForNotFlyingTowardsWaypoint)
			return;
		
		if(player.SpeedTarget < player.SpeedMax * 0.8f && inGameGUI.CurrentMessageBubble == null && !madeSpeedRemark)
		{
			if(!InputManager.Instance.JoystickConnected)
			{
				inGameGUI.ShowMessage(instructor, "You're going [ffffff]very slow[-], Ace! \nMake an upward swipe to\n[ffffff]increase your speed[-]!", false, true);
			}
			else
			{
				inGameGUI.ShowMessage(instructor, "You're going [ffffff]very slow[-], Ace! \nTilt the [ffffff]joystick forward[-] to\n[ffffff]increase your speed[-]!", false, true);
				
			}
			madeSpeedRemark = true;
		}
		
		float angle = AIUtils.GetAngle(player.transform, waypointBuoy.transform.position);
		
		// Flying more than 13 degrees off course for 8 seconds brings a turn-back hint. The
		// counter restarts after each hint or when the player is back on course.
		if(Mathf.Abs(angle) > 13)
		{
			wrongDirectionCounter += GlobalTime.smoothDeltaTime;
			if(wrongDirectionCounter > 8)
			{
				inGameGUI.ShowMessage(instructor, "You're not flying towards the\n[ffffff]waypoint[-] anymore! Turn toward\nthe [ffffff]blue arrow[-]!", false, true);
				wrongDirectionCounter = 0;
			}
		}
		else
		{
			wrongDirectionCounter = 0;
		}
	}

	void ShowTurbo()
	{
		arrowTurbo.Show(true);
	}
	
	void ShowFWD()
	{
		arrowFWD.Show(true);
	}
	
	void TargetWaypointReached()
	{
		// Stops the course check, switches on the target screen, activates the buoys and queues
		// the explanation that leads into StartWaitingForLockScreen.
		checkForNotFlyingTowardsWaypoint = false;
		MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats); 
		
		inGameGUI.ClearMessageQueue();
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
		
		inGameGUI.TargetScreenActive = true;
		FlurryAgent.Instance.logEvent("Tutorial-5-Waypoint-Reached");
		inGameGUI.ShowSingleLineMessage("Waypoint reached!", Color.green);
		inGameGUI.ShowMessage(instructor, "Great job! You now see [ffffff]three \npractice targets[-] on your radar.\n[ffffff]Red triangles[-] mean they're your \nenemies! Don't worry, though, \nthese [ffffff]won't shoot[-] back!", false, false, ShowRadar);
		inGameGUI.ShowMessage(instructor, "Let's take a look at your [ffffff]target \nscreen[-]. That's the one on your\n[ffffff] " + (DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.SmallTablet ? "upper " : string.Empty) + "right[-]. When an enemy is\n[ffffff]in front of you[-], the target screen\nwill display its [ffffff]damage[-].", false, false, StartWaitingForLockScreen);
		
		foreach(Buoy buoy in buoys)
		{
			buoy.gameObject.SetActiveRecursively(true);
		}
	}
	
	void StartWaitingForLockScreen()
	{
		ShowTargetScreen();
		arrowTargetScreen.Show(false);
		waitingForLockScreen = true;
		// Picks the R2 wording by ExtendedJoystickConnected, unlike the other joystick checks
		// here, which use JoystickConnected.
		if(!InputManager.Instance.ExtendedJoystickConnected)
		{
			inGameGUI.ShowMessage(instructor, "[ffffff]Tap the target screen[-], when it\ndisplays a practice target. It will \n[ffffff]lock[-]up, so you can [ffffff]track your \nenemy[-], even when it's \nbehind you.", false, false, ShowTargetScreen);
		}
		else
		{
			inGameGUI.ShowMessage(instructor, "When the [ffffff]target screen[-] displays \na practice target, [ffffff]press R2[-]. \nThe target screen will \n[ffffff]lock[-]up, so you can [ffffff]track your \nenemy[-], even if it's behind you.", false, false, ShowTargetScreen);
		}
		inGameGUI.ShowMessage(instructor, "Lock a [ffffff]practice target[-] on your\ntarget screen now!", false, false, ShowTargetScreen);
	}
	
	void ShowTargetScreen()
	{
	}
	
	void ExplainWeapons()
	{
		// Guns and the fire button are enabled in every case, but the laser wait is skipped if
		// every buoy is already destroyed. If the player is already firing, the queued lines are
		// cleared.
		inGameGUI.GunsEnabled = true;
		inGameGUI.bnFire.gameObject.SetActiveRecursively(true);
		if(buoysToKill == 0)
			return;
		if(inGameGUI.Firing)
			inGameGUI.ClearMessageQueue();
		StartWaitingForLaser();
	}
	
	void WaitForLockScreenCB()
	{
		PS.Utils.Logger.Log("WaitForLockScreenCB!");
		arrowTargetScreen.Hide();
		FlurryAgent.Instance.logEvent("Tutorial-6-Target-Locked");
		inGameGUI.ClearMessageQueue();
		inGameGUI.ShowMessage(instructor, "Good, very good! [ffffff]Target \nlocked[-], let's bring your [ffffff]ray guns[-] \nback online and take her out!", false, false);
		if(!InputManager.Instance.JoystickConnected)
		{		
			inGameGUI.ShowMessage(instructor, "Tap your [ffffff]ray gun button[-] once\nto turn on [ffffff]auto-fire[-]! Your\nweapons will fire [ffffff]until[-] you\nturn them off again.", false, false, ExplainWeapons);
		}
		else
		{
			inGameGUI.ShowMessage(instructor, "You can now [ffffff]use §[-] to [ffffff]fire[-]! \nGo ahead and [ffffff]take out[-] those \n[ffffff]practice targets[-]!", false, false, ExplainWeapons);
		}
	}
	
	void WaitForLockScreen()
	{
		// Each frame has three outcomes. A locked buoy ends the step and calls WaitForLockScreenCB
		// after 0.5 seconds. A lock on anything else shows the wrong-target message, on every
		// frame that lock stays. No lock counts toward a random hint every 12 seconds.
		if(waitingForLockScreen)
		{
			if(inGameGUI.targetingScreen.TargetLocked && inGameGUI.targetingScreen.Target is Buoy)
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
				GlobalTime.Invoke(gameObject, "WaitForLockScreenCB", 0.5f);
				waitingForLockScreen = false;
			}
			else if(inGameGUI.targetingScreen.TargetLocked)
			{
				if(!InputManager.Instance.ExtendedJoystickConnected)
				{
					inGameGUI.ShowMessage(instructor, "You've got the [ffffff]wrong target![-]\nTap the target screen again\nto unlock!", false, true, ShowTargetScreen);
				}
				else
				{
					inGameGUI.ShowMessage(instructor, "You've got the [ffffff]wrong target![-]\nPress [ffffff]R2[-] again to [ffffff]unlock[-]!", false, true, ShowTargetScreen);
				}
			}
			else
			{
				lockScreenTimer += GlobalTime.smoothDeltaTime;
				
				if(lockScreenTimer > 12)
				{
					if(!InputManager.Instance.ExtendedJoystickConnected)
					{
						switch (Random.Range(0, 3))
						{
						case 0:
						inGameGUI.ShowMessage(instructor, "Get a [ffffff]practice target[-] in your\ncross-hairs to get a fix on her,\nthen tap your [ffffff]target screen[-]\nto [ffffff]lock[-]!", false, true, ShowTargetScreen);
						break;
						case 1:
						inGameGUI.ShowMessage(instructor, "[ffffff]Turn[-] to face one of the [ffffff]red\nblips[-] on your radar. When it\ncomes up on your [ffffff]target screen[-],\ntap the target screen to [ffffff]lock it[-]!", false, true, ShowTargetScreen);
						break;
						case 2:
						inGameGUI.ShowMessage(instructor, "Use the [ffffff]radar[-], if you have \nproblems finding a target. \nOnce you have one on your \n[ffffff]target screen[-], tap the target \nscreen to [ffffff]lock it[-]!", false, true, ShowTargetScreen);
						break;
						}
					}
					else
					{
						switch (Random.Range(0, 3))
						{
						case 0:
						inGameGUI.ShowMessage(instructor, "Get a [ffffff]practice target[-] in your\ncross-hairs to get a fix on her,\nthen [ffffff]press R2[-] to [ffffff]lock[-]!", false, true, ShowTargetScreen);
						break;
						case 1:
						inGameGUI.ShowMessage(instructor, "[ffffff]Turn[-] to face one of the [ffffff]red\nblips[-] on your radar. When it\ncomes up on your [ffffff]target screen[-],\n[ffffff]press R2[-] to [ffffff]lock it[-]!", false, true, ShowTargetScreen);
						break;
						case 2:
						inGameGUI.ShowMessage(instructor, "Use the [ffffff]radar[-], if you have \nproblems finding a target. \nOnce you have one on your \n[ffffff]target screen[-], press \n[ffffff]R2[-] to [ffffff]lock it[-]!", false, true, ShowTargetScreen);
						break;
						}
					}
					lockScreenTimer = 0;
				}
			}
		}
	}
	
	void ShowGuns()
	{
		arrowGuns.Show(true);
	}
	
	void StartWaitingForLaser()
	{
		ShowGuns();
		waitingForLaser = true;
	}
	
	void WaitForLaser()
	{
		// Hints every 12 seconds only while no buoy has been destroyed. It also switches on
		// WatchForOutOfRange, and OnCombatantDestroyed ends this wait on the first destruction.
		if(waitingForLaser)
		{
			laserTimer += GlobalTime.smoothDeltaTime;
			if(laserTimer > 12 && buoysToKill >= 3)
			{
				if(!InputManager.Instance.JoystickConnected)
				{
					inGameGUI.ShowMessage(instructor, "[ffffff]Tap the weapons button[-] to turn\non your ray guns! Then [ffffff]destroy[-] \nthe [ffffff]practice targets[-]!", false, true, ShowGuns);
				}
				else
				{
					inGameGUI.ShowMessage(instructor, "[ffffff]Hold §[-] to fire and [ffffff]destroy[-] \nthe [ffffff]practice targets[-]!", false, true, ShowGuns); 
				}
				laserTimer = 0;
			}
			watchingForOutOfRange = true;
		}
	}
	
	void WaitForLastTargets()
	{
		// Active after the first buoy falls. A "more targets" hint appears each time the counter
		// passes 12.
		if(waitingForLastTargets)
		{
			waitingForLastTargetsCounter += GlobalTime.smoothDeltaTime;
			if(waitingForLastTargetsCounter > 12)
			{
				inGameGUI.ShowMessage(instructor, "There are [ffffff]more targets[-] left!\nFind a [ffffff]red triangle[-] on your \n[ffffff]radar[-], fly towards it and [ffffff]shoot[-] \nit down with your [ffffff]ray guns[-]!", false, true, ShowGuns);
				waitingForLastTargetsCounter = 0;
			}
		}
	}
	
	void WatchForOutOfRange()
	{
		if(!watchingForOutOfRange)
			return;
		
		if(player == null)
			return;
		
		// Large start value, so any buoy found replaces it. If none is left, the distance stays at
		// 100000 and counts as out of range.
		float shortestDistance = 100000;
		Vector3 playerPos = player.transform.position;
		
		
		// A locked buoy is measured directly; otherwise the nearest remaining buoy is used.
		if(inGameGUI.targetingScreen.TargetLocked && inGameGUI.targetingScreen.Target != null && inGameGUI.targetingScreen.Target is Buoy)
		{
			shortestDistance = Vector3.Distance(playerPos, inGameGUI.targetingScreen.Target.transform.position);
		}
		else
		{
			foreach(Buoy buoy in buoys)
			{
				if(buoy != null)
				{
					float distance = Vector3.Distance(buoy.transform.position, playerPos);
					if(distance < shortestDistance)
					{
						shortestDistance = distance;
					}
				}
			}
		}
		
		// Range is 90% of the first weapon mount's shot range, so a range of 500 gives 450.
		// WeaponMounts must have an entry at index 0.
		float range = player.WeaponMounts[0].weapon.ShotPrefab.Range * 0.9f;
		if(shortestDistance > range)
		{
			watchForOutOfRangeCounter += GlobalTime.smoothDeltaTime;
			// While out of range, the fire-button hint timer is held at 0, so the player gets the
			// "too far" message after 12 seconds instead.
			laserTimer = 0;
			if(watchForOutOfRangeCounter > 12)
			{
				inGameGUI.ShowMessage(instructor, "Your target is [ffffff]too far away[-] for\nyour ray guns!\u007F Get a bit [ffffff]closer[-]!", false, false);
				watchForOutOfRangeCounter = 0;
			}
		}
		else
		{
			watchForOutOfRangeCounter = 0;
		}
	}
	
	override public void OnCombatantDestroyed(Combatant comb)
	{
		// Any destroyed combatant ends the laser wait and resets the last-targets timer; only
		// buoys count down buoysToKill.
		base.OnCombatantDestroyed(comb);
		
		waitingForLaser = false;
		waitingForLastTargetsCounter = -10;
		if(comb is Buoy)
		{
			buoysToKill --;
			switch(buoysToKill)
			{
			case 2:
				waitingForLastTargets = true;
				inGameGUI.ShowMessage(instructor, "Awesome! [ffffff]One down![-]", false, true);
				break;
			case 1:
				inGameGUI.ShowMessage(instructor, "[ffffff]Two ex-targets[-]-- one to go!", false, true);
				break;
			case 0:
				// With the last buoy gone, the last-target and range checks stop and the herbert
				// phase is queued.
				waitingForLastTargets = false;
				msgTakeOutTargetShown = true;
				SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Thing_Done_Right, false);
				inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
				FlurryAgent.Instance.logEvent("Tutorial-7-Targets-Destroyed");
				inGameGUI.ShowMessage(instructor, "Good shooting, Ace! Now\nlet's see you deal with a\n[ffffff]moving target[-]-- Me!", false, false);
				inGameGUI.ShowMessage(instructor, "See if you can [ffffff]land a few hits[-]\non me. Don't worry, our \nweapons are programmed [ffffff]not\nto damage friendlies[-]!", false, false, StartHerbertTargetMode);
				watchingForOutOfRange = false;
				break;
			}
		}
	}
	
	void EndTutorial()
	{
	}
	
	void ShowTurboAndFWD()
	{
		arrowTurbo.Show(true);
	}
	
	/// <summary>
	/// Runs the per-frame checks in a fixed order. Each returns at once unless its flag is set, so
	/// only the checks for the current step act.
	/// </summary>
	void Update()
	{
		// The B key or the joystick skip button acts like a quick tap and advances the intro
		// caption.
		if(Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(InputManager.JOYSTICK_SKIP_BUBBLE))
		{
			OnQuickTap(null);
		}
		
		// Nothing below runs without a player ship.
		if(player == null)
			return;
		
		if(!firstFrameDone_)
		{
			firstFrameDone_ = true;
			// On the first frame, the camera is snapped to its target field of view and position
			// before its offset target is set to 1.
			MainGame.Instance.MainCamera.fieldOfView = MainGame.Instance.MainCameraBehaviour.TargetFOV;
			MainGame.Instance.MainCameraBehaviour.Position = MainGame.Instance.MainCameraBehaviour.GetTargetPos();
			MainGame.Instance.MainCameraBehaviour.OffsetTarget = 1;
		}
		
		CheckForRightDirection();
		WaitForFullSpeed();
		CheckForNotFlyingTowardsWaypoint();
		
		WaitForLockScreen();
		WaitForLaser();
		WaitForLastTargets();
		WatchForOutOfRange();
		
		WaitForHeadHome();
		if(checkHerbertBehindPlayer)
			CheckForHerbertBehindPlayer();
		if(waitForHerbertShot)
		{
			// Herbert's shields are refilled to their maximum every frame during the hit exercise.
			for(int i=0; i<herbert.Shields.NumShields; ++i)
			{
				herbert.Shields.SetShield(i, herbert.Shields.GetShieldMax(i));
			}
		}
		
		// After the intro, the camera pitches to 6 while a message bubble is up and returns to its
		// default pitch otherwise.
		if(!introState)
		{
			if(inGameGUI.CurrentMessageBubble != null)
			{
				MainGame.Instance.MainCameraBehaviour.RotationXTarget = 6;
			}
			else
			{
				MainGame.Instance.MainCameraBehaviour.RotationXTarget = MainGame.Instance.MainCameraBehaviour.DefaultRotationX;
			}
		}
	}
	
	public override void OnMissionFailed (string reason = null)
	{
		// Reports achievement progress on any failure before the base handling runs.
		AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100);
		base.OnMissionFailed (reason);
	}
	
	/// <summary>
	/// Runs after Update each frame. The crosshairs stay forced hidden until ActivateJoypad sets
	/// showCrosshairs, and notification text is blanked until StartWaitingForFullSpeed clears
	/// overrideNotifications.
	/// </summary>
	void LateUpdate()
	{
		if(!showCrosshairs)
		{
			inGameGUI.crosshairs1.gameObject.SetActiveRecursively(false);
		}
		if(overrideNotifications)
		{
			MainGame.Instance.inGameGUI.SetNotification(string.Empty);
		}
	}
	
	public override void CreateMissionReport ()
	{
		base.CreateMissionReport ();
	}
	
	#endregion
}
