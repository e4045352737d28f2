/*
 * Runs a patrol in which the player keeps the ship held in `neena` alive through three enemy
 * waves, then returns to land. Reaching Waypoint1 activates wave 1 and Waypoint2, and reaching
 * Waypoint2 activates wave 2. Whichever of wave 2's groups, "2a" or "2b", is destroyed first
 * brings in wave 3. OnGroupDestroyed sets the flags destroyed2a, destroyed2b and destroyed3, and
 * CheckIfAllDestroyed reads them, sets missionComplete and reveals the home waypoint once all
 * three are true. Update mirrors the ship's health in the progress bar every frame, and losing the
 * ship fails the mission.
 */
using UnityEngine;

public class Mission31 : BaseMission
{
    public GameObject waypoint1;            // the first waypoint (spawns the first enemies)
    public GameObject waypoint2;            // the second waypoint (spawns the second enemies)
    public GameObject waypointHome;         // the waypoint where the player will land

    public BaseShip neena;                  // Neena - the player needs to protect her
    public GameObject wave1Parent;          // the first wave of enemies
    public GameObject wave2Parent;          // the second wave of enemies
    public GameObject wave3Parent;          // the third wave of enemies

    /// <summary>
    /// Set only by OnGroupDestroyed and never cleared. Together with destroyed2b and destroyed3 it
    /// forms the win condition read by CheckIfAllDestroyed.
    /// </summary>
    private bool destroyed2a;               // is the first group of enemies in wave 2 destroyed ?
    private bool destroyed2b;               // is the second group in wave 2 destroyed ?
    private bool destroyed3;                // is the group in wave 3 destroyed ?
    #region BaseMission implementation

    public override string  PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceRanger"; }
	}
    
    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System3;
    }
    #endregion


    #region MonoDevelop Implementation
    protected override void Start()
    {
        base.Start();
        ActivateNeenaBar();
        // With this subscription, losing the ship at any point of the mission goes through
        // OnNeenaDestroyed to OnMissionFailed.
        neena.onObjectDestroyed += OnNeenaDestroyed;

        // Started is invoked by method name, so renaming it breaks this call. The opening dialogue
        // begins 6 seconds after Start.
        GlobalTime.Invoke(gameObject, "Started", 6f, false);

        if (GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
        {
            // above the easiest difficulty the swarm gets more agents
            EnemyFighterSwarmVirtualLeader[] members = wave2Parent.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true);
            // The true argument includes inactive children, so the leaders are found while
            // wave2Parent is still switched off. Because of the break, only the first leader
            // returned gets numAgents set to 4.
            foreach (EnemyFighterSwarmVirtualLeader member in members)
            {
                member.numAgents = 4;
                break;
            }
            
        }
    }

    private void Started()
    {
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                        "Sure is [ffffff]hot[-] here, huh, Ace?", false, false);

        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                        "Must be from all the [ffffff]molecules\ncolliding[-]!", false, false);
    }

    #endregion

    #region In Game Progress bar
    private void ActivateNeenaBar()
    {
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Neena";
        inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
        inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
        // With BlinkBelowThreshold, the bar blinks once the value that Update writes into it drops
        // below 0.25.
        inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
    }
    private void DeactivateProgressBar()
    {
        inGameGUI.ProgressBarActive = false;
    }
    #endregion


    #region Mission Logic
    public override void OnPlayerEntersLandingPoint()
    {
        // mission pass?
        if (MissionComplete)
        {
            // has the player not reached the landing point before?
            if (!waitingForLanding)
            {
                MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
                                                "Good! You're back!\nYou're [ffffff]cleared to land[-]!", Color.green, false, false);

                // CommenceLanding is invoked by name after 5 seconds. Setting waitingForLanding
                // right away stops later entries from repeating the greeting and scheduling a
                // second landing.
                GlobalTime.Invoke (gameObject, "CommenceLanding", 5.0f, false);
                waitingForLanding = true;
            }
        }
        // mission fail
        else
        {
            // This branch has no guard, so the warning is shown again every time the player enters
            // the landing point before the mission is complete.
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
                                            "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true);
        }
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
        // clean up if waypoints reached
        if ( waypoint.name == "Waypoint1" ||  waypoint.name == "Waypoint2")
        {
            // Queued dialogue left over from the previous leg is dropped before this waypoint's
            // lines are added.
            inGameGUI.ClearMessageQueue();
        }

        // evaluate waypoints
        base.OnWaypointReached(waypoint);
        // gameOver is checked only after the base handling, so a finished mission activates no
        // wave and queues no message.
        if (gameOver)
        {
            return;
        }

        if ( waypoint.name == "Waypoint1")
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);

            // Waypoint2 is switched on only here, which makes Waypoint1 the required first stop.
            wave1Parent.SetActive(true);
            waypoint2.SetActive(true);
            
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.ENEMY_RAPTOR,
                                            "[ffffff]Puny humans![-] You're going to \nbe my [ffffff]lunch[-] today!");                
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                            "Oh yeah? Well you're just\na [ffffff]big meanie[-]!");
        }
        if ( waypoint.name == "Waypoint2")
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);

            wave2Parent.SetActive(true);
                        
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                            "Terrordactyls!\n[ffffff]Get them, Ranger![-]", Color.red, false, false);
        }
    }

    /// <summary>
    /// Invoked by name two seconds after group "1" is destroyed. It only queues dialogue and
    /// changes no state.
    /// </summary>
    private void NeenaToRanger()
    {
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                "What's that? You wanna [ffffff]try \nflying[-] for a little while, [ffffff]Ranger[-]?");
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.RANGER,
                "...");
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                "Come on, boy! It's [ffffff]easy[-]!\nJust take the helm!");
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.RANGER,
                "Rrafff!");
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
        if (gameOver)
        {
            return;
        }

        // Group "1" is not part of the win condition. Destroying it only changes the music and
        // schedules NeenaToRanger.
        if (groupID == "1")// wave 1: Neena asks you to fly
        {
            MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
            GlobalTime.Invoke(gameObject, "NeenaToRanger", 2.0f, false);
        }
        if (groupID == "2a") // wave 2 comes in two groups (2a, 2b); the first one down brings in wave 3
        {
            destroyed2a = true;
            // Example: "2a" is destroyed while destroyed2b is still false, so wave 3 is activated.
            // When "2b" falls later, it finds destroyed2a true and skips ActivateWave3, so wave 3
            // comes in a single time.
            if (!destroyed2b)
            {
                ActivateWave3();
            }
            CheckIfAllDestroyed();
        }
        if (groupID == "2b") // cont.
        {
            destroyed2b = true;
            if (!destroyed2a)
            {
                ActivateWave3();
            }
            CheckIfAllDestroyed();
        }
        if (groupID == "3") // wave 3
        {
            destroyed3 = true;
            // Every one of the three groups calls the check, so completion happens on whichever of
            // 2a, 2b and 3 is destroyed last.
            CheckIfAllDestroyed();
        }
    }

    private void ActivateWave3()
    {
        // SetActiveRecursively switches on the whole wave 3 hierarchy, children included.
        wave3Parent.SetActiveRecursively(true);
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                        "Even [ffffff]more[-] Terrordactyls\n coming in, Ace!", Color.red, false, false);
    }

    // win condition: all destroyed
    private void CheckIfAllDestroyed()
    {
        if (destroyed2a && destroyed3 && destroyed2b)
        {
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                            "All enemies [ffffff]destroyed[-], Ace! \nI think... we can [ffffff]go home[-] now!");
            waypointHome.SetActiveRecursively(true);
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
            // Within this class, only this method sets missionComplete.
            missionComplete = true;
        }
    }

    private void Update()
    {
        // The bar is switched off when the ship is destroyed, so from then on its health is no
        // longer read.
        if (inGameGUI.ProgressBarActive)
        {
            inGameGUI.ProgressBar.Value = GameUtils.GetHealth(neena);
        }
    }
    #endregion

   #region Neena handling
    private void OnNeenaDestroyed(IDamageable obj)
    {
        // The bar is hidden before the failure so that Update stops reading the destroyed ship's
        // health.
        inGameGUI.ProgressBarActive = false;
        OnMissionFailed("Protect Neena!");
    }
    #endregion

	public override void CreateMissionReport()
	{
		// The base report is built first. This mission's text, star count and signature then
		// overwrite the fields of the shared currentMissionReport.
		base.CreateMissionReport();

		GameStateManager.Instance.currentMissionReport.mission = "9, Sparrow MK2";
		GameStateManager.Instance.currentMissionReport.report = "Went on a two point patrol near the red giant.\nI managed to keep Neena out of major trouble.";
		GameStateManager.Instance.currentMissionReport.lesson = "I'm not comfortable with Neena's dog flying a \nrocketship.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}


}
