/*
 * Runs a mission built around three hyperjumps, with jumpCount choosing the environment and events
 * for each one. On each jump the wingman is placed beside the player and jumps in too. The second
 * jump leads to the first waypoint and wave 1, and clearing group "1" opens the second waypoint
 * with wave 2. Destroying either wave-2 group brings in wave 3 once. When groups 2a, 2b and 3 are
 * all empty, jumping home is allowed, or the cruiser is set as the last target if it still exists.
 * The third jump brings back the carrier and marks the mission complete.
 */
using UnityEngine;

public class Mission41 : BaseMission
{
    public GameObject wave1Parent = null;
    public GameObject waypoint1 = null;
    public GameObject waypoint2 = null;
    public BaseShip wingman;

    public BaseShip cruiser = null;
    public GameObject wave2Parent = null;
    public GameObject wave3Parent = null;

    int jumpCount = 0;

    bool wave3Activated = false;

	protected override void Start () {

        base.Start();
        // The first jump is allowed at once; each later one is unlocked by a dialogue callback.
        EnableJump();
        
        // On any difficulty other than Normal, every wave-2 swarm leader gets 5 agents and the
        // first wave-3 leader gets 6; passing true also finds leaders on objects that are still
        // inactive.
        if (GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
        {
            foreach (EnemyFighterSwarmVirtualLeader leader in wave2Parent.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true))
            {
                leader.numAgents = 5;
            }
            wave3Parent.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true)[0].numAgents = 6;
        }
    }

    void LPCallback()
    {
        // Runs 5 seconds after the landing is accepted; until then, entering the landing point
        // again repeats the message and schedules the landing again.
        waitingForLanding = true;
    }

    public override void OnPlayerEntersLandingPoint()
    {
        if (MissionComplete)
        {
            if (!waitingForLanding)
            {
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Specter, please tell your \n[ffffff]wingman[-], he is [ffffff]cleared\nto land[-] but can [ffffff]just as well[-] \n[ffffff]stay out there[-] for all I care!", Color.green, false, false);
                GlobalTime.Invoke(this.gameObject, "CommenceLanding", 10.0f);
                GlobalTime.Invoke(this.gameObject, "LPCallback", 5.0f);
            }
        }
        else MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nGo [ffffff]away[-]!", Color.red);
    }

    public override string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceBomber"; } }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.SystemStormFar;
    }

    public override void OnHyperjump()
    {
        base.OnHyperjump();

        // jumpCount picks the stage: 1 is the storm edge, 2 is the inner storm, and 3 brings the
        // carrier back and completes the mission.
        jumpCount++;

        if (jumpCount == 1)
        {
            MainGame.Instance.Environment = Environment.SystemStormClose;
            GlobalTime.Invoke(this.gameObject, "Jump1Comment", 2.0f);
            // The carrier is hidden for the trip and comes back only on the third jump.
            carrier.gameObject.SetActive(false);

            // The offsets follow the player's own axes: 40 units ahead and 25 to the left, so the
            // wingman arrives in view.
            wingman.transform.position = player.transform.position + player.transform.forward * 40.0f + player.transform.right * -25.0f;
            wingman.HyperjumpIn();
           
        }
        else if (jumpCount == 2)
        {
            MainGame.Instance.Environment = Environment.SystemStormInner;

            wingman.transform.position = player.transform.position + player.transform.forward * 45.0f + player.transform.right * -20.0f;
            wingman.HyperjumpIn();

            GlobalTime.Invoke(this.gameObject, "ActivateWP1", 3.0f);
        }
        else if (jumpCount == 3) {
            MainGame.Instance.Environment = Environment.SystemStormClose;

            wingman.transform.position = player.transform.position + player.transform.forward * 45.0f + player.transform.right * -20.0f;
            wingman.HyperjumpIn();

            // The carrier appears 500 units ahead of the player, where the landing point can be
            // reached.
            carrier.transform.position = player.transform.position + player.transform.forward * 500.0f;
            carrier.gameObject.SetActiveRecursively(true);

            missionComplete = true;
        }
    }

    void ActivateWP1()
    {
        // This offset is in world axes, not relative to the player: 400 units along negative x and
        // 500 along z from where the player is.
        waypoint1.transform.position = player.transform.position + new Vector3(-400, 0, 500);
        waypoint1.SetActiveRecursively(true);
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "I have the [ffffff]rendezvous point[-] on \nmy screen. Ready to go?");
    }

    void Jump1Comment()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "This is [ffffff]lovely[-][p0.4]! \nLet's go [ffffff]inside[-]!");
        // The empty message is queued only to carry EnableJump2, so the next jump opens after the
        // previous line has been shown.
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "", false, false, EnableJump2);
    }

    void EnableJump2()
    {
        // The queue is cleared before the jump is unlocked, so no leftover lines remain when the
        // jump happens.
        inGameGUI.ClearMessageQueue();
        EnableJump();
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
       
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
        base.OnWaypointReached(waypoint);
        if (waypoint.name == "Waypoint1")
        {
            // Wave 1 spawns only after this warning, because ActivateWave1 is its callback.
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Ace, this isn't our escort!\n[ffffff]Two wings[-] of [ffffff]Tackycephalos[-]!", Color.red, false, false, ActivateWave1);
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
        }
        if(waypoint.name == "Waypoint2")
        {
            MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "[ffffff]Terrordactyls[p0.3].[-] Okay. Not ideal[p0.3]. \nStay [ffffff]outside the pack[-] if you can. \nDon't let them [ffffff]surround [-]you.");
            // Wave 2 is placed on the player before it is activated.
            wave2Parent.transform.position = player.transform.position;
            wave2Parent.SetActiveRecursively(true);
        }
    }

    void ActivateWave1()
    {
        wave1Parent.SetActiveRecursively(true);
        wave1Parent.transform.position = player.transform.position;
    }

    void ActivateWP2()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "I don't think our [ffffff]escort[-] is \n[ffffff]coming.[-] Wouldn't be the military \nif you could [ffffff]rely [-]on them.");
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "You know what[p0.3]? We'll take \nthat cruiser [ffffff]alone[-]! No escort!\n It'll be an [ffffff]adventure[-]!", false, false, ActivateWP2CB);
    }

    void ActivateWP2CB()
    {
        // Like the first waypoint, this one is offset in world axes: 600 along x and 200 along z.
        waypoint2.transform.position = player.transform.position + new Vector3(600, 0, 200);
        waypoint2.SetActiveRecursively(true);
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
        if (groupID == "1")
        {
            GlobalTime.Invoke(this.gameObject, "ActivateWP2", 4.0f);
            MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
        }
        // wave3Activated makes sure only the first destroyed group, 2a or 2b, spawns wave 3.
        if (!wave3Activated)
        {
            if (groupID == "2a" || groupID == "2b")
            {
                wave3Activated = true;
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "More [ffffff]Terrordactyls[-], Ace!");
                wave3Parent.transform.position = player.transform.position;
                wave3Parent.SetActiveRecursively(true);
            }
        }
        if (groupID == "2a" || groupID == "2b" || groupID == "3")
        {
            // All three fighter groups must be empty before the fight moves on.
            if ( WingGroupManager.Instance.GetMembers("2a").Count == 0 && 
                WingGroupManager.Instance.GetMembers("2b").Count == 0 &&
                WingGroupManager.Instance.GetMembers("3").Count == 0)
            {
                // Unity reports a destroyed object as equal to null, so this tells whether the
                // cruiser is still alive.
                if (cruiser != null)
                {
                    MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Very nice[p0.4]! Tell you what: why\ndon't you go ahead and [ffffff]waste\nthe big bird[-]? Take your time.\nYou earned it.");
                    MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_STEGOSAURUS, "What is [ffffff]wrong with you[-], lady?");
                    MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "You know how this works, \nright? Get into [ffffff]missile range[-] \nand [ffffff]face the cruiser[-] until \nyou get a [ffffff]torpedo-lock[-]!");
                }
                else
                {
                    MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Good! Let's jump home!", false, false, EnableJump);
                    MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
                }
            }
        }
        // If the cruiser dies last, after the fighters are gone, the jump home is unlocked here.
        if (groupID == "Cruiser" && WingGroupManager.Instance.GetMembers("2a").Count == 0 && WingGroupManager.Instance.GetMembers("2b").Count == 0 && WingGroupManager.Instance.GetMembers("3").Count == 0)
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Bang!");
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Let's jump home!", false, false, EnableJump);
            MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
        }
    }

    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
        // Fills the summary shown after the mission ends.
        GameStateManager.Instance.currentMissionReport.mission = "13, Tucan";
        GameStateManager.Instance.currentMissionReport.report = "Specter and I jumped into Tau's nebula, expecting \nto meet a military escort, which never came. We \nwent ahead and iced the cruiser anyway.";
        GameStateManager.Instance.currentMissionReport.lesson = "If you're going to shoot at Pterodactyls, don't do \nit in a bomber.";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }
}
