/*
 * Runs a mission in which the player keeps the ship in `neena` alive while destroying an enemy
 * listening post and the group guarding it, with an enemy ace present. Reaching Waypoint1
 * activates wave 1 and Waypoint2, and reaching Waypoint2 activates the guards around the post. The
 * post's destruction event sets lpDestroyed, and the group "Enemies" sets escortDestroyed. Each of
 * these calls CheckForMissionComplete, which completes the mission and reveals the home waypoint
 * once both flags are true, whatever their order. Update mirrors the protected ship's health in
 * the progress bar, and its destruction fails the mission.
 */
using UnityEngine;

public class Mission32 : BaseMission
{
    public GameObject waypoint1;            // the first waypoint (spawns the first enemies)
    public GameObject waypoint2;            // the second waypoint (spawns the second enemies)
    public GameObject waypointHome;         // the waypoint where the player will land

    public GameObject wave1Parent;          // the parent of wave 1
    public GameObject listeningPostParent;  // the dinos that will be guarding the listening post
    public Combatant listeningPost;         // the objective of this mission: take out this listening post
    public Combatant enemyAce;              // the enemy ace fighter (Odious!)
    public BaseShip neena;                  // Neena - the player needs to protect her

    /// <summary>
    /// Both flags only ever go from false to true. CheckForMissionComplete requires both of them.
    /// </summary>
    private bool lpDestroyed;               // did the player successfully destroy the listening post ?
    private bool escortDestroyed;           // did the player successfully destroy the guarding dinosaurs

    #region BaseMission implementation

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System3;
    }
    #endregion

    #region MonoDevelop implementation
    protected override void Start()
    {
        base.Start();
        ActivateNeenaBar();

        neena.onObjectDestroyed += OnNeenaDestroyed;

        // The destruction event is on Combatant, but the hit event is subscribed through a
        // BaseShip cast, so enemyAce is expected to hold a BaseShip.
        enemyAce.onObjectDestroyed += OnEnemyAceDestroyed;
        (enemyAce as BaseShip).onHitByProjectile += OnEnemyAceHit;

        // The post's destruction is tracked by its own event, not by a group ID like the guards.
        listeningPost.onObjectDestroyed += OnLPDestroyed;
    }
    #endregion
	
    public override void OnPlayerEntersLandingPoint()
    {
        if (MissionComplete)
        {
            if (!waitingForLanding)
            {
				MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
				                                "How good to see you're \n[ffffff]unharmed[-][p0.3]! You are \n[ffffff]cleared to land[-]!", Color.green, false, false);
                // CommenceLanding is invoked by name after 5 seconds. waitingForLanding keeps
                // repeated entries from scheduling it again.
                GlobalTime.Invoke(gameObject, "CommenceLanding", 5.0f, false);
                waitingForLanding = true;
            }
        }
        else
        {
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.DISCORDIA,
                                "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true);
        }
    }

    private void OnEnemyAceHit(BaseShip ship, BaseShot projectile)
    {
        // Reports progress of 100 only for a hit by the player's own shot that arrives while the
        // ace is already marked for deletion.
        if(enemyAce.ActiveObj.markedForDeletion && projectile.owner == player)
        {
            AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100.0);
        }
    }

    #region BaseMission implementation
    public override string  PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceM32"; }
	}
    #endregion

    private void OnEnemyAceDestroyed(IDamageable obj)
    {
        // Killing the ace only queues this line. The ace is not part of the win condition.
        MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.ENEMY_ODIOUS,
                                        "Noooooo--");
    }

    private void OnLPDestroyed(IDamageable obj)
    {
        // will be checked by the CheckForMissionComplete method
        lpDestroyed = true;

        // The post may be destroyed before or after the guards, so the shared check runs here as
        // well.
        CheckForMissionComplete();
    }
    
    /// <summary>
    /// Returns true only when it completes the mission, so OnGroupDestroyed can skip the prompt to
    /// attack the post. Example: guards destroyed first returns false and the prompt is shown. Post
    /// first, then guards, returns true and the prompt is skipped.
    /// </summary>
    private bool CheckForMissionComplete()
    {
        if (lpDestroyed && escortDestroyed)
        {
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                        "We did it Ace!\nLet's [ffffff]go home[-]!");

            missionComplete = true;
            // The home waypoint becomes reachable only after both objectives are done.
            waypointHome.SetActiveRecursively(true);
            return true;
        }
        return false;
    }

    #region In Game Progress bar
    private void ActivateNeenaBar()
    {
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Neena";
        inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
        inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
        inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
    }
    private void DeactivateProgressBar()
    {
        inGameGUI.ProgressBarActive = false;
    }
    #endregion

    #region Mission Logic

    public override void OnWaypointReached(Waypoint waypoint)
    {
        base.OnWaypointReached(waypoint);
        // gameOver is checked after the base handling, so a finished mission activates nothing
        // further.
        if (gameOver)
        {
            return;
        }

        if (waypoint.name == "Waypoint1")
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);

            // Waypoint2 is switched on only here, which makes Waypoint1 the required first stop.
            wave1Parent.SetActiveRecursively(true);
            waypoint2.SetActiveRecursively(true);
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                            "Dino Danger, Ace!", Color.red, false, false);
        }

        // approaching the listening post
        if (waypoint.name == "Waypoint2")
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);

            // Reaching Waypoint2 activates the guards; the post itself is tracked through
            // listeningPost.
            listeningPostParent.SetActiveRecursively(true);

            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.ENEMY_ODIOUS,
                                            "Eh-heh-heh, [ffffff]Baron Odious[-] \nstrikes again!");
        }
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
        if (gameOver)
            return;

        // Group "1" only changes the music and queues a line. It does not count toward completion.
        if (groupID == "1")
        {
            MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
            MainGame.Instance.inGameGUI.ShowMessage (DialogueCharacter.NEENA,
                                            "Ranger and I report: \n[ffffff]enemies destroyed[-]!");
        }

        if (groupID == "Enemies")
        {
            escortDestroyed = true;

            // If the post is still standing, the player is told to go after it next.
            if (!CheckForMissionComplete())
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NEENA,
                                            "All dinos down! Go get the\n [ffffff]listening post[-], Ranger!");
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RANGER,
                                            "...");
            }
        }
    }

    private void Update()
    {
        // The bar is turned off when the protected ship is destroyed, which stops further health
        // reads.
        if (inGameGUI.ProgressBarActive)
        {
            inGameGUI.ProgressBar.Value = GameUtils.GetHealth(neena);
        }
    }
    #endregion

    #region Neena handling
    private void OnNeenaDestroyed(IDamageable obj)
    {
        // The bar is hidden before the failure so that Update stops reading the destroyed ship.
        inGameGUI.ProgressBarActive = false;
        OnMissionFailed("Protect Neena!");
    }
    #endregion

	public override void CreateMissionReport()
	{
		// The base report is built first, then this mission's fields overwrite it.
		base.CreateMissionReport();

		GameStateManager.Instance.currentMissionReport.mission = "10, Sparrow MK2";
		GameStateManager.Instance.currentMissionReport.report = "While taking out an enemy listening post, we \nencountered Baron Odious. He is history.";
		GameStateManager.Instance.currentMissionReport.lesson = "Turns out, not only am I flying with a 12 year\nold and her dog, but they're also my wingleader.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
	}
}
