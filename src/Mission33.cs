/*
 * Runs an escort in which the player guards a shuttle through a mine field and then holds off
 * raptors until it hyperjumps out. The shuttle waits at speed zero until Waypoint1, whose message
 * delegate StartShuttle enables its FreighterController. Triggers named ShuttleWP1 to ShuttleWP3
 * along its route activate the turrets, reset the shield warnings and mark the jump point, after
 * which a message delegate activates the raptors. Destroying group "Raptors" leads through two
 * delayed steps to ShuttleJump, which sets missionComplete and enables the player's jump.
 * OnHyperjump then moves the player near the carrier and removes the mines. Each frame, Update
 * switches mines on or off by their distance to the player or shuttle, updates the shuttle's bar
 * and issues the shield warnings.
 */
using UnityEngine;

public class Mission33 : BaseMission
{
    public GameObject waypoint1;            // the first waypoint where the shuttle begins to move and the player automatically locks on
    public GameObject waypointHome;         // the waypoint where the player will land

    public BaseShip shuttle;                // the ship that needs to be escorted
    public GameObject mines1;               // the mines in the path of the shuttle
    /// <summary>
    /// Filled from mines1 in Start and replaced with an empty array in OnHyperjump. Update loops
    /// over it every frame.
    /// </summary>
    private Mine[] mines1List;              // the mines in the path of the shuttle

    public GameObject raptors;              // a pack of evil raptors that tries to attack the shuttle (after is has reached the jump point)
    public GameObject turrets;              // a pair of turrets near the end of the mines
    /// <summary>
    /// Set at ShuttleWP3 and read by OnShuttleDestroyed to choose the failure text.
    /// </summary>
    private bool jumpPointReached;          // has the shuttle already reached the jump point
    /// <summary>
    /// Each warning is shown a single time until ShuttleWP2 clears both flags, which lets them fire
    /// again near the turrets.
    /// </summary>
    private bool warnedAboutShieldsLow;     // displays a warning when the shields are low
    private bool warnedAboutShieldsDown;    // displays a warning when the shields are down

    #region BaseMission implementation
    
    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System3;
    }
    public override void OnPlayerEntersLandingPoint()
    {
        if (MissionComplete)
        {
            if (!waitingForLanding)
            {
                MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
                                                "Oh, thank the [ffffff]claw god[-]!\nI was [ffffff]so worried[-]!", Color.green, false, false);
                // CommenceLanding runs by name after 5 seconds. waitingForLanding keeps repeated
                // entries from scheduling it twice.
                GlobalTime.Invoke(gameObject, "CommenceLanding", 5.0f, false);
                waitingForLanding = true;
            }
        }
        else
        {
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
                                            "Mission incomplete!\nDo [ffffff]not[-] land, dear!", Color.red, false, true);
        }
    }

    public override string  PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceM33"; }
	}
    #endregion

    public override void OnHyperjump()
    {
        base.OnHyperjump();
        // Places the player 160 units along negative x and 240 along negative z from the carrier.
        // The player faces -40 degrees about y, and RotationY is set to the same -40 as the
        // transform.
        player.transform.position = carrier.transform.position - new Vector3(160, 0, 240);
        player.transform.localEulerAngles = new Vector3(0,-40,0);
        player.RotationY = -40;
        MainGame.Instance.MainCameraBehaviour.JumpToTarget();

        // The parent and its mines are destroyed, and the empty array leaves Update's mine loop
        // nothing to check.
        Destroy(mines1);
        mines1List = new Mine[0];
    }

    #region MonoDevelop Implementation
    
    protected override void Start()
    {
        base.Start();
        // A zero speed target keeps the shuttle in place until StartShuttle enables its
        // FreighterController.
        shuttle.SpeedTarget = 0f;
        // sign up for shuttle destruction notification
        shuttle.onObjectDestroyed += OnShuttleDestroyed;

        // activate the progress bar for the shuttle
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Shuttle";
        inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
        inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
        inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
        
        // pick out the first mines for activation (proximity based)
        mines1List = mines1.GetComponentsInChildren<Mine>();
        // Every mine starts stopped and inactive. From here on, Update alone decides which mines
        // are active, based on proximity.
        foreach (Mine m in mines1List)
        {
            m.Velocity = Vector3.zero;
            m.gameObject.SetActive(false);
        }

        // Started is invoked by name 6 seconds after Start, so renaming it breaks the opening
        // dialogue.
        GlobalTime.Invoke(gameObject, "Started", 6f, false);
    }

    private void Started()
    {
        inGameGUI.ShowMessage (DialogueCharacter.HERBERT,
            "Ace, psst! The [ffffff]mission[-] you're\nflying was supposed to be[ffffff]for \nGenghis[-]! It's really [ffffff]important[-]!");
        inGameGUI.ShowMessage (DialogueCharacter.HERBERT,
            "That [ffffff]shuttle[-] is going to [ffffff]contact \nour fleet[-] so we can intercept\nRex at [ffffff]Tau Ceti[-]!");

        // The speed-control hint matches the input: vertical swipes when no joystick is connected,
        // the stick otherwise.
        if (!InputManager.Instance.JoystickConnected)
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT,
                            "[ffffff]Stay close[-], [ffffff]watch[-] where the \nshuttle's going and [ffffff]shoot[-] any \n[ffffff]mines[-] in its [ffffff]path[-]! You'll need to \n[ffffff]fly slowly[-]! Remember: [ffffff]vertical \nswipes[-] to adjust your speed. ");
        }
        else
        {
            inGameGUI.ShowMessage(DialogueCharacter.HERBERT,
                            "[ffffff]Stay close[-], [ffffff]watch[-] where the \nshuttle's going and [ffffff]shoot[-] any \n[ffffff]mines[-] in its [ffffff]path[-]! You'll need to \n[ffffff]fly slowly[-]! Remember: [ffffff]joystick\nup or down[-] adjusts your speed. ");
        }
    }

    private void DeactivateProgressBar()
    {
        inGameGUI.ProgressBarActive = false;
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
        base.OnEventTriggered(trigger);
        // Each trigger is matched by its object name, so renaming a ShuttleWP object silently
        // skips its step.
        if (trigger.gameObject.name == "ShuttleWP1")
        {
            inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                            "Turning [ffffff]90 degrees[-] to the \n[ffffff]right[-] in 3... 2... 1...");
            // The turrets are switched on at the first turn, before the ShuttleWP2 message warns
            // about them.
            turrets.SetActiveRecursively(true);
        }

        if (trigger.gameObject.name == "ShuttleWP2")
        {

            inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                            "Sir, there's a pair of enemy\n[ffffff]turrets[-] at the [ffffff]edge[-] of the\n[ffffff]mine field[-]!", Color.red, false, false);
            // Clearing both flags lets either shield warning be shown once more after this point.
            warnedAboutShieldsLow = false;
            warnedAboutShieldsDown = false;
        }

        if (trigger.gameObject.name == "ShuttleWP3")
        {
            // From here on, losing the shuttle gives the "Protect the shuttle!" failure text
            // instead of the mine text.
            jumpPointReached = true;
            // Progress is reported only if GetHealth returns exactly 1 here, the same value that
            // feeds the progress bar.
            if(GameUtils.GetHealth(shuttle) == 1)
            {
                AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100.0);
            }

            // JumpPointReached is invoked by name 2 seconds after the trigger.
            GlobalTime.Invoke(gameObject, "JumpPointReached", 2.0f, false);
        }
    }

    private void JumpPointReached()
    {
        inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                        "We have [ffffff]reached[-] the [ffffff]jump \npoint[-]. [ffffff]Stand by[-] while\nwe prepare to hyperjump!");
        // ActivateRaptors is passed as the delegate of this message, so the raptors' arrival is
        // tied to this message rather than to a timer.
        inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                        "Sir, we have incoming [ffffff]raptors[-] \non our radar. Please [ffffff]intercept[-] \nthem before they can reach us!",false,false, new InGameGUI.MessageShowingDelegate(ActivateRaptors));

    }

    private void ActivateRaptors()
    {
        MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
        // SetActiveRecursively switches on the whole raptor pack, children included.
        raptors.SetActiveRecursively(true);
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
        if (gameOver)
        {
            return;
        }
        // Only Waypoint1 has handling here. Other waypoints are ignored.
        if (waypoint.name == "Waypoint1")
        {
            MainGame.Instance.inGameGUI.ShowMessage("Waypoint reached!", false, true);
            // StartShuttle is passed as this message's delegate, so the shuttle starts moving in
            // step with it.
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                            "Glad to have you with us!\nWe're [ffffff]starting[-] our [ffffff]engines[-].",false,false, new InGameGUI.MessageShowingDelegate(StartShuttle));
        }
    }

    private void StartShuttle()
    {
        MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
        // Enabling the controller releases the shuttle, which was held at speed zero since Start.
        shuttle.GetComponent<FreighterController>().enabled = true;
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);

        if (gameOver)
        {
            return;
        }

        if (groupID == "Raptors")
        {
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
            // ShuttleReadyForJump is invoked by name 4 seconds after group "Raptors" is destroyed.
            GlobalTime.Invoke(gameObject, "ShuttleReadyForJump", 4, false);
        }
    }

    private void ShuttleReadyForJump()
    {
        inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                        "We're ready to jump!\nThanks for your assistance!");
        // The second message carries the ShuttleJump delegate and is queued after the thanks line.
        inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                        string.Empty, false, false, new InGameGUI.MessageShowingDelegate(ShuttleJump));
    }

    private void ShuttleJump()
    {
        // The queue is cleared first, then the bar is hidden so that Update stops writing shuttle
        // health. After that, the mission is marked complete and the player's jump is enabled.
        inGameGUI.ClearMessageQueue();
        shuttle.HyperjumpOut();
        DeactivateProgressBar();
        missionComplete = true;
        EnableJump();
    }

    private void Update()
    {
        // activate mines based on proximity to either player or shuttle
        Vector3 playerPosition = Vector3.zero;
        if (player != null)
        {
            playerPosition = player.CenterPosition;    
        }
        Vector3 shuttlePosition = Vector3.zero;
        if(shuttle != null)
        {
            shuttlePosition = shuttle.CenterPosition;
        }
        // Squared distances are compared against 200² = 40000, which avoids square roots.
        float sqrActivationRadius = Mathf.Pow(200, 2);
        
        foreach(Mine m in mines1List)
        {
            // Entries can be null, and these are skipped without action.
            if(m == null)
            {
                continue;
            }
            
            float distance = 0; 
            
            if(shuttle != null && player != null)
            {
                // When both ships exist, the nearer of the two decides the mine's state.
                distance = Mathf.Min(Vector3.SqrMagnitude(playerPosition - m.CenterPosition),Vector3.SqrMagnitude(shuttlePosition - m.CenterPosition));
            }
            else if(shuttle != null)
            {
                distance = Vector3.SqrMagnitude(shuttlePosition - m.CenterPosition);    
            }
            else if(player != null)
            {
                distance = Vector3.SqrMagnitude(playerPosition - m.CenterPosition);
            }
            else
            {
                // With neither ship present, the mine keeps whatever state it had.
                continue;
            }
            
            // Example: a mine 150 units from the shuttle and 300 from the player gives min(22500,
            // 90000) = 22500 < 40000, so it is switched on. Once both ships are more than 200
            // units away, it is switched off again.
            if(distance < sqrActivationRadius)
            {
                // The active checks keep each mine from being switched on or off again every
                // frame.
                if(!m.gameObject.active)
                {
                    m.gameObject.SetActiveRecursively(true);
                }
            }
            else
            {
                if(m.gameObject.active)
                {
                    m.gameObject.SetActive(false);
                }
            }
        }
        
        // The bar and warnings are updated only while the bar is shown and the shuttle still
        // exists.
        if (inGameGUI.ProgressBarActive && shuttle != null)
        {
            inGameGUI.ProgressBar.Value = GameUtils.GetHealth(shuttle);
            // Armor below 95% of MaxArmor counts as shields down. With MaxArmor 100, armor 94
            // triggers it. Setting warnedAboutShieldsLow as well suppresses the milder warning
            // afterwards.
            if (shuttle.Armor < shuttle.MaxArmor * 0.95f && !warnedAboutShieldsDown)
            {
                MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                                                "Sir, our shields are down!\nWe need help!", Color.red, false, false);
                warnedAboutShieldsLow = true;
                warnedAboutShieldsDown = true;
            }
            else
            {
                // Otherwise, the first shield found below 30% of its own maximum triggers the low
                // warning once, and the loop stops there.
                for (int i = 0; i < shuttle.Shields.NumShields; i++)
                {
                    if (shuttle.Shields.GetShield(i) < shuttle.Shields.GetShieldMax(i) * 0.3f && !warnedAboutShieldsLow)
                    {
                        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.SHUTTLE_MISSION_3,
                                                        "Sir, our shields are getting low!\nPlease assist!", Color.red, false, false);
                        warnedAboutShieldsLow = true;
                        break;
                    }
                }
            }
        }
    }
    #endregion

    #region shuttle stuff
    #region shuttle handling

    private void OnShuttleDestroyed(IDamageable obj)
    {
        inGameGUI.ProgressBarActive = false;
        // jumpPointReached separates a loss in the mine field from a loss during the raptor
        // attack.
        if (!jumpPointReached)
        {
            OnMissionFailed("Clear the mines in\nfront of the shuttle!");
        }
        else
        {
            OnMissionFailed("Protect the shuttle!");
        }
    }
    #endregion
    #endregion

	public override void CreateMissionReport()
	{
		// The base report is built first, then this mission's fields overwrite it.
		base.CreateMissionReport();

		GameStateManager.Instance.currentMissionReport.mission = "11, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "I made sure the Stella Maris made it through the \nmine field alive.";
		GameStateManager.Instance.currentMissionReport.lesson = "I think I've seen enough proximity mines for \na life-time.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
