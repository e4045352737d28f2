/*
 * Runs the final dreadnought battle, with a chase in the middle. Start subscribes to the
 * dreadnought's cannon-destroyed, shields-destroyed and destroyed events. Reaching the waypoint
 * hides the carrier and activates the dreadnought. Destroying the cannon queues dialogue that
 * hyperjumps the dreadnought away and, 1.5 s later, enables the player's jump. The first player
 * jump moves the scene to Earth orbit and places the dreadnought ahead again. Losing its shields
 * shows an armor bar that Update keeps current. Destroying it schedules music at 2.5 s and the
 * ending at 5.5 s, whose last callback brings in the carrier and wingmen and marks the mission
 * complete.
 */
using PS.Utils;
using UnityEngine;

public class Mission63 : BaseMission
{
    // Unity editor
    public GameObject carrierParent;
    public GameObject earth;
    public EnemyDreadnought dreadnought;
    public GameObject wingmen;
    public EventTrigger testTrigger;

    // Vars
    private int jumpCount = 0;

    public override string PathToLaunchSequence
    {
        get { return "FX/LaunchSequence/LaunchSequenceElite"; }
    }


    public override void OnHyperjump()
    {
        base.OnHyperjump();
        jumpCount++;

        if (jumpCount == 1)
        {
            // Move Earth in
            MainGame.Instance.Environment = Environment.SystemSolEarthOrbit;
            earth.SetActiveRecursively(true);
            earth.transform.localPosition = new Vector3(0, -350, 0);
            // Earth starts at local y = -350 and eases out to y = -190 over 100 s with a cubic
            // ease-out, so it rises quickly and then settles.
            iTween.MoveTo(earth, iTween.Hash("position", new Vector3(0, -190, 0), "time", 100, "islocal", true, "easetype",iTween.EaseType.easeOutCubic));

            // Player
            float playerRotationY = 165f;
            player.RotationY = playerRotationY;
            player.transform.localEulerAngles = new Vector3(0, playerRotationY, 0);

            // Camera
            MainGame.Instance.MainCameraBehaviour.JumpToTarget();
            MainGame.Instance.MainCameraBehaviour.RotationY = playerRotationY;

            // Dreadnought
            dreadnought.transform.position = player.transform.position + (player.transform.forward * 700f);
            dreadnought.gameObject.SetActiveRecursively(true);
            dreadnought.PrepareAfterHyperjump();
         
            // Carrier
            carrier.gameObject.SetActive(false);

            // Messages
            GlobalTime.Invoke(this.gameObject, "AfterJumpTaunt", 0.5f);
        }
    }

    void AfterJumpTaunt()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "You're [ffffff]too late[-], human!\nSay [ffffff]goodbye[-] to [ffffff]Earth[-]\nas you know it!");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, the dreadnought's [ffffff]blast\nshields[-] are fed by [ffffff]three shield\ngenerators[-]! Take them out!");
    }

    protected override void Start()
    {
        base.Start();
        dreadnought.onCannonDestroyed += OnCannonDestroyed;
        dreadnought.onShieldsDestroyed += OnShieldsDestroyed;
        dreadnought.onObjectDestroyed += OnDreadnoughtDestroyed;
        GlobalTime.Invoke(this.gameObject, "TauntPlayerOnArrival", 5f);
    }

    void OnDreadnoughtDestroyed(IDamageable s)
    {
        Logger.Log("DN destroyed!");
        // Hiding the bar stops Update from writing to it after destruction.
        inGameGUI.ProgressBarActive = false;
        MainGame.Instance.inGameGUI.ClearMessageQueue();
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Graaaah--!!");
        // The two delays are measured from the same moment: music starts at 2.5 s and the dialogue
        // at 5.5 s.
        GlobalTime.Invoke(this.gameObject, "StartEndMusic", 2.5f);
        GlobalTime.Invoke(this.gameObject, "StartEnding", 5.5f);
    }

    void StartEndMusic()
    {
        MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);
    }

    void StartEnding()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace? We've registered a [ffffff]big\nexplosion[-]! Is everything [ffffff]alright[-]?");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "[ffffff]Stand by[-], Proton Riders -- we\nare ready to [ffffff]jump into orbit[-].");
        // The empty message carries only the JumpInDiscordia callback, so it runs after the two
        // messages queued before it.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, string.Empty, false, false, JumpInDiscordia);
    }

    void JumpInDiscordia()
    {
        // The queue is cleared here, and the carrier arrives 1.5 s later through
        // JumpInDiscordiaCB.
        MainGame.Instance.inGameGUI.ClearMessageQueue();
        GlobalTime.Invoke(this.gameObject, "JumpInDiscordiaCB", 1.5f);

        // The first achievement is reported when the game is on Normal or the state has the
        // normalDifficultyUsed flag. Any other case reports the second.
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal ||
            GameStateManager.Instance.CurrentStateHasFlag("normalDifficultyUsed"))
        {
            AchievementsWrapper.ReportProgress("<ACHIEVEMENT_ID_1>", 100.0);
        }
        else
        {
            AchievementsWrapper.ReportProgress("<ACHIEVEMENT_ID_2>", 100.0);
        }
    }

    void JumpInDiscordiaCB()
    {
        carrier.gameObject.SetActiveRecursively(true);
        // The carrier is placed 600 units ahead, turned 180 degrees so it faces the player.
        // RotationY and the transform are both set so they agree.
        carrier.transform.position = player.transform.position + (player.transform.forward * 600f);
        carrier.RotationY = player.RotationY + 180f;
        carrier.transform.localEulerAngles = player.transform.localEulerAngles + new Vector3(0, 180, 0);
        carrier.HyperjumpIn();

        // Activated first, because GetComponentsInChildren without includeInactive skips inactive
        // objects.
        wingmen.SetActiveRecursively(true);
        int i = 1;
        foreach (BaseShip ship in wingmen.GetComponentsInChildren<BaseShip>())
        {
            // Each ship sits 200 units ahead of the carrier. The lateral factor i goes 1, -1, -3
            // and so on, giving offsets of +100, -100, -300 units along the carrier's right
            // vector.
            ship.transform.position = carrier.transform.position + carrier.transform.forward * 200f + carrier.transform.right * 100f * i;
            ship.RotationY = carrier.RotationY;
            ship.transform.localEulerAngles = carrier.transform.localEulerAngles;
            ship.HyperjumpIn();
            i -= 2;
        }
        missionComplete = true;
    }

    void Update()
    {
        if (inGameGUI.ProgressBarActive)
        {
            // The bar shows the remaining armor fraction, for example 300 of 1200 gives 0.25. It
            // is active only between shield loss and destruction.
            inGameGUI.ProgressBar.Value = dreadnought.Armor / dreadnought.MaxArmor;
        }
    }

    void TauntPlayerOnArrival()
    {

    }

    void OnShieldsDestroyed()
    {
        Logger.Log("Shields destroyed!");
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Dreadnought";
        // The bar starts full because it is shown at the moment the blast shields go down.
        inGameGUI.ProgressBar.Value = 1f;
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Okay, that's enough! Desastor, \n[ffffff]open our asteroid bay![-]");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCE, "O-Opening asteroid bay, sis!");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, their blast shields are \ndown! [ffffff]Keep firing at them![-]");
    }

    void OnCannonDestroyed()
    {
        // Cleared so the cannon dialogue plays at once instead of waiting behind earlier messages.
        MainGame.Instance.inGameGUI.ClearMessageQueue();
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Good work, Ace! We're \n[ffffff]launching bombers[-] to finish \nher. They should be with \nyou in [ffffff]a few minutes[-].");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Oh, this is [ffffff]awkward[-], but I'm \nafraid we [ffffff]already have\nplans[-] for the [ffffff]next few minutes[-].\nLater, Proton Chumps!");
        // The empty message exists only to run JumpDreadnought after the two messages before it.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, string.Empty, false, false, JumpDreadnought);
    }

    private void JumpDreadnought()
    {
        inGameGUI.ClearMessageQueue();
        dreadnought.HyperjumpOut();
        // The follow-up dialogue waits 1.5 s, and its last message re-enables the player's jump.
        GlobalTime.Invoke(this.gameObject, "JumpDreadnoughtCB", 1.5f);
    }

    private void JumpDreadnoughtCB()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Dagnabbit! They jumped!");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DRDR, "Guys, a vessel this big leaves a\nmassive [ffffff]space-time distortion[-]! \nIf you make a [ffffff]blind jump[-] now,\nyou should end up near them!");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "His science is [ffffff]solid[-], Ace[p0.3], but\nthere's [ffffff]no time[-] to [ffffff]wait[-] for our \n[ffffff]bombers[-]! You need to \n[ffffff]jump right now[-]!", false, false, EnableJump);
    }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.SystemSolEarthOuter;
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
        base.OnEventTriggered(trigger);
        // Triggers are identified by their GameObject name; any other name gets only the base
        // handling.
        if (trigger.gameObject.name == "EventTriggerWeakpoints")
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, we've identified three\n[ffffff]weak spots[-] in their [ffffff]armor[-].\nYou need to [ffffff]destroy all three[-]!");
        }
    }

    /// <summary>
    /// Runs for any waypoint, because no name is checked.
    /// </summary>
    public override void OnWaypointReached(Waypoint waypoint)
    {
        // Move bombers away
        carrier.gameObject.SetActive(false);

        // Enemies
        dreadnought.gameObject.SetActiveRecursively(true);

        MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Bwa-haha, back for more,\nlittle human?");
    }

    void ActivateWPHome()
    {
    }

    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
        GameStateManager.Instance.currentMissionReport.mission = "23, Junebug";
        GameStateManager.Instance.currentMissionReport.report = "I report: one dinosaur dreadnought down!";
        GameStateManager.Instance.currentMissionReport.lesson = "Earth is safe... but for how long?";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }

    public override void OnMissionFailed(string reason)
    {
        string desc = "This is your chance to save Earth!\nMake sure you listen to Herbert's\ncomm messages!";
        // The incoming reason is ignored and replaced by a fixed hint.
        base.OnMissionFailed(desc);
    }
}
