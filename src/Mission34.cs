/*
 * Runs a two-stage escort mission, and each stage is driven by delayed calls and dialogue
 * callbacks rather than by polling. Reaching the first waypoint brings in three shuttles and a
 * wave of enemies. Inspecting a shuttle sends it away, and the second waypoint appears only once
 * all three shuttles are done and group "1" is destroyed, whichever happens last. The second
 * waypoint brings in a freighter; inspecting it starts a second wave, and a progress bar tracks
 * the freighter's health. Clearing group "2" makes the freighter leave and then enables the home
 * waypoint and mission completion. Losing any shuttle or the freighter fails the mission.
 */
using UnityEngine;

public class Mission34 : BaseMission
{
    public GameObject waypoint1 = null;
    public GameObject waypoint2 = null;
    public GameObject waypointHome = null;

    public GameObject freighter1Parent = null;
    public BaseShip freighter1 = null;

    public GameObject shuttleParent = null;
    public BaseShip shuttle1 = null;
    public BaseShip shuttle2 = null;
    public BaseShip shuttle3 = null;

    public GameObject wave1Parent = null;
    public GameObject wave2Parent = null;

    public BaseShip genghis = null;

    /// <summary>
    /// Counts shuttle inspections; CheckForWP1Complete needs it to reach exactly 3.
    /// </summary>
    int numShuttlesCompleted;
    /// <summary>
    /// Set when group "1" is destroyed; the other condition CheckForWP1Complete needs for the
    /// second waypoint.
    /// </summary>
    bool wave1Destroyed = false;
    /// <summary>
    /// Lets Update copy the freighter's health into the progress bar only after ActivateWave2 has
    /// run.
    /// </summary>
    bool wave2Active = false;
    
    bool lastWave1HitByGenghis = true;
    
    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System3;
    }

    public override string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceLightMK2"; } }

    protected override void Start()
    {
        base.Start();
        // The opening dialogue is held back 6 seconds so it starts after the launch sequence
        // rather than on the first frame.
        GlobalTime.Invoke(this.gameObject, "Started", 6.0f);
    }

    public override void OnPlayerEntersLandingPoint()
    {
        if (MissionComplete)
        {
            // waitingForLanding is set right after CommenceLanding is scheduled, so flying through
            // the landing point again does not queue the message or the landing a second time.
            if (!waitingForLanding)
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Brother! Did you [ffffff]watch out[-] for\nhim? If [ffffff]any harm[-] came to him--", Color.green, false, false);
                GlobalTime.Invoke(this.gameObject, "CommenceLanding", 5.0f);
                waitingForLanding = true;
            }
        }
        else MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red);
    }

    void Started()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Alright, beta-dog, let's set\nsome [ffffff]ground rules[-]...");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Rule number one: If you get \nyourself blown up, I'm [ffffff]not \nstaying there[-] to wait \nfor [ffffff]Search and Rescue[-].");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Rule number two: If you keep \n[ffffff]breathing into my ear[-], I swear \nI will [ffffff]shoot[-] you out of the sky. \nGot it? Hands off the comm!");
    }

    void DeactivateProgressBar()
    {
        inGameGUI.ProgressBarActive = false;
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
        base.OnWaypointReached(waypoint);

        // Once the mission has failed, reaching a waypoint no longer schedules any arrivals.
        if (gameOver) return;

        if (waypoint.name == "Waypoint1")
        {
            GlobalTime.Invoke(this.gameObject, "JumpInShuttles", 5.0f);
        }
        if (waypoint.name == "Waypoint2")
        {
            GlobalTime.Invoke(this.gameObject, "JumpInFreighter1", 4.0f);
        }
    }
    
    /// <summary>
    /// Records whether the latest hit on a wave-1 ship came from genghis or from the player; hits
    /// from any other owner leave the flag as it was.
    /// </summary>
    void OnWave1HitByProjectile(BaseShip ship, BaseShot projectile)
    {
        if (projectile.owner == genghis) lastWave1HitByGenghis = true;
        else if (projectile.owner == player) lastWave1HitByGenghis = false;
    }
    
    void JumpInFreighter1()
    {
        freighter1Parent.SetActiveRecursively(true);
        // The parent is placed 450 units ahead of the player, with the player's rotation, before
        // the freighter is detached, so the freighter starts from that pose.
        freighter1Parent.transform.position = player.transform.position + player.transform.forward * 450.0f;
        freighter1Parent.transform.localEulerAngles = player.transform.localEulerAngles;
        freighter1.transform.parent = null;
        freighter1.HyperjumpIn();
        freighter1.onObjectDestroyed += OnFreighterDestroyed;
        // Zero speed and turn targets hold the freighter in place for the defence.
        freighter1.SpeedTarget = 0.0f;
        freighter1.TurnVelocityTarget = 0.0f;
        GlobalTime.Invoke(this.gameObject, "JumpInMSGFreighter1", 1.0f);
        // Inspecting the freighter is the step that starts wave 2, through the dialogue chain in
        // OnFreighterInspected.
        freighter1.GetComponent<Inspectable>().onObjectInspected += OnFreighterInspected;
    }

    void Update()
    {
        if (gameOver) return;
        // The bar is refreshed every frame, but only while wave 2 runs and the bar is shown; the
        // group-"2" and failure handlers switch it off.
        if (wave2Active && inGameGUI.ProgressBarActive)
        {
            inGameGUI.ProgressBar.Value = GameUtils.GetHealth(freighter1);
        }
    }

    void ActivateWave2()
    {
        if (gameOver) return;

        MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
        wave2Active = true;
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Freighter";
        inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
        inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
        // With BlinkBelowThreshold, the bar blinks once the freighter's health value falls below
        // 0.25.
        inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
        wave2Parent.SetActiveRecursively(true);
        // Wave 2 is placed on the freighter rather than on the player, so the enemies arrive where
        // the target is.
        wave2Parent.transform.position = freighter1Parent.transform.position;
    }

    void JumpInMSGFreighter1()
    {
        if (gameOver) return;
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M34_FREIGHTER_3, "Ready to receive \nyour [ffffff]orders[-], sir!");
    }

    void OnFreighterInspected(ActiveObject obj)
    {
        MainGame.Instance.inGameGUI.ShowMessage("Orders received!", Color.green, false, false);
        inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M34_FREIGHTER_3, "Sir, we're having [ffffff]problems[-]\nwith our [ffffff]Lorentz transformer[-]...\nPlease stand by...", Color.red, false, false);
        // ActivateWave2 is the callback of this last queued message, so the attack begins only
        // after the dialogue has played.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M34_FREIGHTER_3, "Dinosaurs!", Color.red, false, false, ActivateWave2, false, false);
    }

    void EnableWPHome()
    {
        if (gameOver) return;

        waypointHome.SetActiveRecursively(true);
        // missionComplete is what later lets OnPlayerEntersLandingPoint accept the landing.
        missionComplete = true;
    }

    void JumpInShuttles()
    {
        // The shuttle group appears at the player's position and rotation.
        shuttleParent.transform.position = player.transform.position;
        shuttleParent.transform.localEulerAngles = player.transform.localEulerAngles;

        // Each shuttle is detached before shuttleParent is destroyed at the end; in Unity,
        // destroying a parent also destroys its children.
        shuttle1.transform.parent = null;
        shuttle2.transform.parent = null;
        shuttle3.transform.parent = null;
        shuttle1.onObjectDestroyed += OnShuttleDestroyed;
        shuttle2.onObjectDestroyed += OnShuttleDestroyed;
        shuttle3.onObjectDestroyed += OnShuttleDestroyed;
        shuttle1.GetComponent<Inspectable>().onObjectInspected += OnShuttleInspected;
        shuttle2.GetComponent<Inspectable>().onObjectInspected += OnShuttleInspected;
        shuttle3.GetComponent<Inspectable>().onObjectInspected += OnShuttleInspected;

        inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;

        shuttle1.gameObject.SetActiveRecursively(true);
        shuttle1.HyperjumpIn();
        // The arrivals are staggered: shuttle 1 now, shuttle 2 at 0.7 s, shuttle 3 at 1.0 s, their
        // message at 1.3 s and the enemy wave at 5.1 s.
        GlobalTime.Invoke(this.gameObject, "JumpInShuttle2", 0.7f);
        GlobalTime.Invoke(this.gameObject, "JumpInShuttle3", 1.0f);
        GlobalTime.Invoke(this.gameObject, "JumpInMSGShuttles", 1.3f);

        GlobalTime.Invoke(this.gameObject, "ActivateShuttleWave", 5.1f);

        Destroy(shuttleParent);
    }

    void OnShuttleInspected(ActiveObject obj)
    {
        // The inspected shuttle jumps out one second later, through its own HyperjumpOut.
        GlobalTime.Invoke(obj.mainBehaviour.gameObject, "HyperjumpOut", 1.0f);
        numShuttlesCompleted++;
        // For example, the first two inspections show "1 of 3" and "2 of 3"; the third one instead
        // checks whether wave 1 is also gone.
        if (numShuttlesCompleted < 3) MainGame.Instance.inGameGUI.ShowMessage("Shuttle " + numShuttlesCompleted + " of 3 jumping out!", Color.green, false, false);
        else
        {
            inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;
            
            // If wave 1 is still alive, nothing more happens here, and OnGroupDestroyed opens the
            // waypoint later.
            if (CheckForWP1Complete())
            {
                MainGame.Instance.inGameGUI.ClearMessageQueue();
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Ugh, finally! Come on! \n[ffffff]Waypoint Gamma![-] Chop chop!");
            }
        }
    }

    void JumpInShuttle2()
    {
        if (gameOver) return;
        shuttle2.gameObject.SetActiveRecursively(true);
        shuttle2.HyperjumpIn();
    }
    void JumpInShuttle3()
    {
        if (gameOver) return;
        shuttle3.gameObject.SetActiveRecursively(true);
        shuttle3.HyperjumpIn();
    }

    bool CheckForWP1Complete()
    {
        // Both triggers call this check, so the waypoint opens from whichever one happens last.
        if (numShuttlesCompleted == 3 && wave1Destroyed)
        {
            waypoint2.SetActiveRecursively(true);
            return true;
        }
        return false;
    }

    void ActivateShuttleWave()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Hark! [ffffff]Dinosaurs[-]!");
        MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
        wave1Parent.SetActiveRecursively(true);
        // Wave 1 spawns on the player's current centre, five seconds after the shuttles arrive.
        wave1Parent.transform.position = player.CenterPosition;
    }

    void JumpInMSGShuttles()
    {
        if (gameOver) return;
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M34_FREIGHTER_2, "Ready to [ffffff]jump back out[-] as soon\nas you [ffffff]transmit our orders[-], sir!");
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);

        if (gameOver) return;

        if (groupID == "1")
        {
            MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
            wave1Destroyed = true;
            // The two branches differ in their follow-up line; the second one tells the player
            // that shuttles are still waiting for their orders.
            if (CheckForWP1Complete())
            {
                MainGame.Instance.inGameGUI.ClearMessageQueue();
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Bwahaha, one for the claw god!");
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Come on! [ffffff]Waypoint Gamma![-]\nChop chop!");
            }
            else
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Bwahaha, one for the claw god!");
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Wait, you still haven't \ntransmitted the [ffffff]shuttles' orders[-]?\nCome on. It's a simple [ffffff]close \nfly-by[-]. Neena's pooch could do it!");
            }
        }
        if (groupID == "2")
        {
            // Clearing wave 2 hides the freighter bar, and the freighter leaves after a 3-second
            // pause.
            inGameGUI.ProgressBarActive = false;
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
            GlobalTime.Invoke(this.gameObject, "AfterWave2", 3.0f);
        }
    }

    void AfterWave2()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M34_FREIGHTER_3, "Lorentz transformer working!\nWe're [ffffff]jumping out[-]. Thanks\nfor the assistance!");
        GlobalTime.Invoke(freighter1.gameObject, "HyperjumpOut", 1.0f);

        // EnableWPHome runs as the callback of this message, so completion waits for the line to
        // finish.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "I don't know about you,\nbut I'm [ffffff]going home[-].", false, false, EnableWPHome);
    }

    void OnShuttleDestroyed(IDamageable obj)
    {
        // The bar is hidden before the failure is reported, so it does not stay on screen after
        // the mission ends.
        inGameGUI.ProgressBarActive = false;
        OnMissionFailed("Protect the shuttles!");
    }

    void OnFreighterDestroyed(IDamageable obj)
    {
        inGameGUI.ProgressBarActive = false;
        OnMissionFailed("Protect the freighter!");
    }

    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
		
        // Fills the end-of-mission summary shown after a successful landing.
        GameStateManager.Instance.currentMissionReport.mission = "12, Sparrow MK2";
        GameStateManager.Instance.currentMissionReport.report = "We transmitted secret battle orders to several \nterran craft.";
        GameStateManager.Instance.currentMissionReport.lesson = "I'm not sure flying together did anything to \nimprove my relationship with Genghis, the cat.";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
    }
}
