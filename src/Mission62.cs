/*
 * Runs a two-jump mission against a dreadnought that the player cannot damage. Start prepares the
 * dreadnought, subscribes to its hit, cannon-fired and reload events, and enables the first jump.
 * On that jump the dreadnought appears ahead and the wingmen hyperjump in, staggered. The second
 * torpedo hit arms the cannon and aims it at genghis. Each cannon shot then disables its target
 * and moves on through jacques, specter and finally the player. The last step queues dialogue
 * whose callbacks jump the wingmen out and start a proximity scan, which Update advances;
 * finishing the scan re-enables jumping, and the second jump brings in the carrier and marks the
 * mission complete.
 */
using PS.Utils;
using UnityEngine;
using System.Collections.Generic;

public class Mission62 : BaseMission
{
    // Unity editor
    public GameObject earth;
    public EnemyDreadnought dreadnought;
    public List<BaseShip> wingmen;
    public BaseShip genghis;
    public BaseShip specter;
    public BaseShip jacques;

    // Vars
    private int jumpCount = 0;
    /// <summary>
    /// Counts dreadnought reload events; only the second one launches fighters.
    /// </summary>
    private int numReloads = 0;
    /// <summary>
    /// Counts torpedo hits only; other projectiles leave it unchanged.
    /// </summary>
    private int torpedohits = 0;
    /// <summary>
    /// Becomes true once the player is the cannon's target and false when the scan completes; while
    /// true, Update nags the player when far away and restarts the progress bar when close.
    /// </summary>
    private bool isScanning = false;
    /// <summary>
    /// Seconds accumulated within goodDist of the dreadnought; set back to 0 when the player goes
    /// beyond farDist.
    /// </summary>
    private float scanCounter = 0f;
    /// <summary>
    /// Countdown to the next "get closer" warning. Update sets it to 0 whenever the player is
    /// close, so the first warning shows as soon as the player leaves range.
    /// </summary>
    private float tooFarAwayCounter = 0f;
    /// <summary>
    /// Seconds between repeated distance warnings.
    /// </summary>
    private float tooFarMsgInterval = 12f;
    /// <summary>
    /// Makes sure the halfway message appears once. It is not cleared when the scan restarts, so it
    /// shows at most once per mission.
    /// </summary>
    private bool halfwayRemarkMade = false;

    public override string PathToLaunchSequence
    {
        get { return "FX/LaunchSequence/LaunchSequenceM62"; }
    }

    public override void OnHyperjump()
    {
        base.OnHyperjump();
        jumpCount++;

        // First jump: the battle is staged relative to the player's new position and heading.
        if (jumpCount == 1)
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
            
            // Player
            float playerRotationY = 22f;
            player.RotationY = playerRotationY;
            // The heading is written both to the ship's RotationY and to its transform so the two
            // values agree. Wingmen get the same treatment below.
            player.transform.localEulerAngles = new Vector3(0, playerRotationY, 0);

            // Camera
            MainGame.Instance.MainCameraBehaviour.JumpToTarget();
            MainGame.Instance.MainCameraBehaviour.RotationY = playerRotationY;

            // Dreadnought
            dreadnought.transform.position = player.transform.position + (player.transform.forward * 700f);
            // Placed 700 units along the player's forward vector before activation, so it appears
            // straight ahead.
            dreadnought.gameObject.SetActiveRecursively(true);

            // Wingmen
            float index = 0f;
            foreach (BaseShip ship in wingmen)
            {
                ship.transform.position = player.transform.position + (player.transform.forward * 60) + (player.transform.right * (index-1.5f) * 50);
                index++;
                if (ship is FriendlyBomber)
                {
                    // Bombers sit a further 60 units ahead, at 120 in total, in front of the
                    // fighter line.
                    ship.transform.position += player.transform.forward * 60;
                }
                ship.RotationY = playerRotationY;
                ship.transform.localEulerAngles = new Vector3(0, playerRotationY, 0);
                // Deactivated here so the ship only appears through its delayed HyperjumpIn call.
                ship.gameObject.SetActive(false);
                // index has already been incremented, so the delays are 0.5 s, 0.7 s, 0.9 s and so
                // on, one ship at a time.
                GlobalTime.Invoke(ship.gameObject, "HyperjumpIn", index*0.2f + 0.3f, true);
            }

            // Carrier
            carrier.gameObject.SetActive(false);

            // Messages
            GlobalTime.Invoke(this.gameObject, "AfterJumpRemark", 1.2f);
        }

        // Second jump, after the scan: both the dreadnought and its fighters are hidden, the
        // carrier is placed 800 units ahead, and the mission is marked complete.
        if (jumpCount == 2)
        {
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
            dreadnought.enemyFightersParent.SetActive(false);
            dreadnought.gameObject.SetActive(false);

            // carrier
            carrier.transform.position = player.transform.position + (player.transform.forward * 800);
            carrier.gameObject.SetActiveRecursively(true);
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "We need that [ffffff]data[-] from your \nflight recorder as fast as \npossible! [ffffff]Land your ship![-]");

            missionComplete = true;
        }
    }

    void AfterJumpRemark()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCE, "Oh no, oh no, oh no, oh no!\nWe [ffffff]surrender![-] Okay? [ffffff]White\nflag[-] coming up! [ffffff]Surrendering![-]");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Are you [ffffff]nuts[-]? We're doing [ffffff]no\nsuch thing![-] Bring it on,\nProton Riders!");
    }

    protected override void Start()
    {
        base.Start();
        // Must run before the event subscriptions and the first jump, so the dreadnought is in
        // this mission's state when events start arriving.
        dreadnought.PrepareForM62();
        dreadnought.onHitByProjectile += OnDreadnoughtHit;
        dreadnought.onCannonFireEnded += OnCannonFired;
        // Enables the first hyperjump immediately; the next EnableJump comes from OnScanComplete.
        EnableJump();
        dreadnought.onCannonReloads += OnCannonReloads;
    }

    void OnCannonReloads()
    {
        numReloads++;
        // Fighters launch only on the second reload; every other reload only increments the count.
        if (numReloads == 2)
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "They're [ffffff]launching fighters[-]!", Color.red, false, false, null, false, false);
            dreadnought.LaunchRaptors();
        }
    }

    void OnDreadnoughtHit(BaseShip ship, BaseShot projectile)
    {
        // Only Torpedo projectiles advance the dialogue; after the second torpedo hit, further
        // hits change nothing but the count.
        if (projectile is Torpedo)
        {
            torpedohits++;
            if (torpedohits == 1)
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Direct torpedo hit. [ffffff]No effect![-]");
            }
            if (torpedohits == 2)
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "This is [ffffff]pointless[-]!");
                // ActivateCannonInM62 is passed as this message's callback, so the cannon is armed
                // through the dialogue system and not at this line.
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "Why [ffffff]yes, it is![-] Let's see if we\ncan't find a [ffffff]more interesting[-]\nway to [ffffff]pass the time[-]!", false, false, dreadnought.ActivateCannonInM62);
                // Sets the first target. OnCannonFired moves the target along genghis, jacques,
                // specter and then the player.
                dreadnought.targetShip = genghis;
            }
        }
    }

    void OnCannonFired()
    {
        // The disabling applies to wingmen only. Once the player is the target, shots fall through
        // every branch below and this block is skipped.
        if (dreadnought.targetShip != null && dreadnought.targetShip != player)
        {
            BaseShip ship = dreadnought.targetShip;
            GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
            explosion.transform.position = ship.transform.position;

            for (int i = 0; i < ship.Shields.NumShields; i++)
            {
                // Every shield slot is emptied and recharge is stopped, so the ship stays without
                // shields.
                ship.Shields.SetShield(i, 0f);
            }           
            ship.shieldRechargeRate = 0f;
            // Armor is left at 95 percent of maximum, for example 190 of 200, so the hit looks
            // heavy but the ship survives.
            ship.Armor = ship.MaxArmor * 0.95f;
            // Removing the controller stops the ship's AI from flying it. Together with zero speed
            // and a 90 turn rate, the ship spins in place.
            Destroy(ship.gameObject.GetComponent<FighterController>());
            ship.SpeedTarget = 0;
            ship.TurnVelocityTarget = 90f;
            // Keeps the disabled wingman from being destroyed for the rest of the mission.
            ship.invincible = true;
        }
        
        if (dreadnought.targetShip == genghis)
        {
            // Set on the first hit and cleared in EnableTargetingPlayer, bracketing the wingman
            // part of the sequence.
            dreadnought.holdAfterReload = true;
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "What the... I've been [ffffff]hit![-]\nUnable to [ffffff]maneuver![-]");
            dreadnought.targetShip = jacques;
        }

        else if (dreadnought.targetShip == jacques)
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Pits of Procyon, my \n[ffffff]weapons are out[-]!");
            // The else-if chain advances the target by exactly one step per shot.
            dreadnought.targetShip = specter;
        }

        else if (dreadnought.targetShip == specter)
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "I'm out, too! Direct engine hit!");
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Nothing we can do here.\nJump [ffffff]back home![-]");

            // JumpOutWingmen runs as this message's callback, once the dialogue reaches this
            // message.
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, wait! You notice how \nthat ray gun [ffffff]powers up \nbefore it shoots[-]? I bet you \ncan [ffffff]figure out[-] when to \nsteer away and [ffffff]evade[-] it!", false, false, JumpOutWingmen);

            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Look, we can't attack this thing \nwithout [ffffff]more data[-]. Can you\n[ffffff]stay close[-] to the dreadnought \nfor a [ffffff]few minutes[-]? We really \nneed a [ffffff]thorough scan[-]!");

            // The scan starts only through this callback, after the preceding messages. targetShip
            // is switched to the player right away, on the next line.
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DINO_PRINCESS, "You're still around? \nOkay, here comes round two!", false, false, EnableTargetingPlayer);
            dreadnought.targetShip = player;
        }
    }

    void EnableTargetingPlayer()
    {
        
        // Enables the distance checks in Update; the progress bar itself is shown by
        // StartScanning.
        isScanning = true;

        
        StartScanning();
        // Releases the hold set when genghis was hit, so the cannon resumes its cycle against the
        // player.
        dreadnought.holdAfterReload = false;
    }

    private void StartScanning()
    {
        inGameGUI.ProgressBarActive = true;
        inGameGUI.ProgressBar.LabelText = "Scanning...";
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }

        // Within 300 units the scan advances. Beyond 450 it resets. In between, an active scan
        // simply pauses.
        float goodDist = 300f;
        float farDist = 450f;
        float dist = Vector3.Distance(player.transform.position, dreadnought.transform.position);
        if (isScanning)
        {
            if (dist > goodDist)
            {
                // smoothDeltaTime is the game's scaled frame time, so the warning interval follows
                // game time.
                tooFarAwayCounter -= GlobalTime.smoothDeltaTime;
                if (tooFarAwayCounter <= 0)
                {
                    MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "You need to get [ffffff]closer[-] to\nthe [ffffff]dreadnought[-] to [ffffff]scan[-] it!", Color.red, false, false, null, false, false);
                    tooFarAwayCounter = tooFarMsgInterval;
                }
            }
            else
            {
                // If the player comes back within range after the bar was hidden, stale messages
                // are cleared and the scan restarts from scanCounter, which a reset left at 0.
                if (!inGameGUI.ProgressBarActive)
                {
                    inGameGUI.ClearMessageQueue();
                    StartScanning();
                }
            }
        }

        if (inGameGUI.ProgressBarActive)
        {
            float scanDuration = 105f;
            // Hard and any higher difficulty need 120 s of scanning instead of 105 s.
            if (GameStateManager.Instance.CurrentState.difficulty >= GameDifficulty.Hard)
            {
                scanDuration = 120f;
            }

            if (player != null)
            {               
                if (dist < goodDist)
                {
                    scanCounter += GlobalTime.smoothDeltaTime;
                    // Being in range sets the warning countdown to 0, so leaving range produces a
                    // warning on the next frame.
                    tooFarAwayCounter = 0f;
                }
                else if (dist > farDist)
                {
                    inGameGUI.ProgressBarActive = false;
                    // The reset message appears only if progress was actually lost. Leaving range
                    // before any progress just hides the bar. Setting tooFarAwayCounter here
                    // delays the next nag by 12 s.
                    if (scanCounter != 0f)
                    {
                        scanCounter = 0f;
                        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Ace, you're [ffffff]too far away[-],\nwe need to [ffffff]start over![-]", Color.red, false, false, null, false, false);
                        tooFarAwayCounter = tooFarMsgInterval;
                    }
                }
            }

            // For example, 52.5 s of 105 s gives 0.5.
            inGameGUI.ProgressBar.Value = scanCounter / scanDuration;
            // Fires once the counter passes 52.5 s, or 60 s on Hard.
            if (scanCounter > scanDuration / 2f && !halfwayRemarkMade)
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "You're [ffffff]halfway there[-], Ace! \nKeep it up!");
                halfwayRemarkMade = true;
            }

            // Hiding the bar first stops this block from running again on the next frame, before
            // OnScanComplete clears isScanning.
            if (scanCounter > scanDuration)
            {
                inGameGUI.ProgressBarActive = false;
                OnScanComplete();
            }
        }
    }

    void OnScanComplete()
    {
        isScanning = false;
        // Set to true in JumpOutWingmen for the scan phase, and reset to false here.
        inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;
        MainGame.Instance.inGameGUI.ClearMessageQueue();
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Scan complete!", Color.green, false, false, null, false, false);
        // Jumping is re-enabled only through this message's callback; the next jump then runs the
        // second branch of OnHyperjump.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT, "Great job, Ace! \nQuick now, [ffffff]jump home[-]!", false, false, EnableJump);
        MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
    }

    void JumpOutWingmen()
    {
        genghis.HyperjumpOut();
        specter.HyperjumpOut();
        jacques.HyperjumpOut();
        // Speech bubbles are kept below the progress bar's area from this point until the scan
        // completes.
        inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
    }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.SystemSolMars;
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
        base.OnEventTriggered(trigger);
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {      
    }

    void ActivateWPHome()
    {
    }

    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
        GameStateManager.Instance.currentMissionReport.mission = "22, Junebug";
        // base.CreateMissionReport runs first, and its report object then gets these
        // mission-specific fields.
        GameStateManager.Instance.currentMissionReport.report = "Our attack on the dinosaur dreadnought failed, and \nall my wingmen had to jump out. I took a deep scan \nof the vessel. Perhaps intel can find a weak spot.";
        GameStateManager.Instance.currentMissionReport.lesson = "No time for comments, I need to get back to my \nrocketship!";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }

    public override void OnMissionFailed(string reason)
    {
        string desc = "Watch the dreadnought's\ndeath ray! It powers up\nin predictable patterns!";
        // The incoming reason is ignored; a fixed hint about the ray's power-up is passed on
        // instead.
        base.OnMissionFailed(desc);
    }
}
