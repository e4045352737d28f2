/*
 * Runs a three-stage escort mission inside a gas giant, driven by group-destroyed, waypoint and
 * event-trigger callbacks from the base mission. Clearing group 1 places a second waypoint.
 * Reaching it spawns a stopped freighter whose health feeds the progress bar, and groups 2 and 2b
 * must fall before the freighter moves on toward a carrier placed ahead of it. A trigger between
 * the two launches wave 3, and its defeat queues closing dialogue that finally sets
 * missionComplete. Each frame, Update uses the state field to tie the atmosphere depth to
 * distance: first to the first waypoint, later between the carrier and the nearer of player and
 * freighter.
 */
using UnityEngine;
using System;

public class Mission52 : BaseMission
{

    GasGiant gasGiant;
    
    public Waypoint waypoint1;
    public Waypoint waypoint2;

    public GameObject wave1;
    public GameObject freighterParent;
    public FriendlyFreighter freighter;
    public GameObject wave2b;

    public GameObject wave3;
    public GameObject carrierParent;

    public Transform freighterWaypointHome;
    public EventTriggerNPC triggerFreighterWave3;

    public override string PathToLaunchSequence
    {
        get
        {
            return "FX/LaunchSequence/LaunchSequenceM52";
        }
    }

    /// <summary>
    /// Selects the Update branch. MovedOut has no case there, so the waypoint height and atmosphere
    /// stop changing once the first waypoint is reached.
    /// </summary>
    MissionState state;
    enum MissionState
    {
        MovingToWP1,
        MovedOut,
        MovingIn
    }

    /// <summary>
    /// How far the carrier is still sunk, from 1 (300 units below) to 0. Update only ever lowers
    /// it, so the carrier rises once and never sinks back.
    /// </summary>
    float currentDepth = 1.0f;

    protected override void Start()
    {
        base.Start();

        // Needs gasGiant, which only InitializeEnvironment assigns, to be set by this point.
        gasGiant.SetPositionInAtmosphere(1.0f);

        state = MissionState.MovingToWP1;

        // Carrier ships must be free to leave y = 0 because Update moves the carrier group
        // vertically.
        foreach (BaseShip ship in carrierParent.GetComponentsInChildren<BaseShip>())
        {
            ship.restrictGlobalYToZero = false;
        }

        freighter.onObjectDestroyed += OnFreighterDestroyed;

        // On any difficulty but Normal, wave 3 swarms get 4 agents. The true argument includes
        // inactive children, which matters because wave3 stays inactive until its trigger fires.
        if (GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
        {
            foreach (EnemyFighterSwarmVirtualLeader vl in wave3.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true))
            {
                vl.numAgents = 4;
            }
        }
    }

    void OnFreighterDestroyed(IDamageable obj)
    {
		if (gameOver) return;

		OnMissionFailed("Protect the freighter!");
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);

		if (gameOver) return;

        // Groups chain: 1 reveals waypoint 2, 2 activates wave 2b, 2b sends the freighter home,
        // and 3 ends the fight.
        if (groupID == "1")
        {
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);

            ActivateWP2();
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Enemies destroyed!\nProceed to the [ffffff]freighter[-]!", Color.green);
        }
		if (groupID == "2")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M52_FREIGHTER, "We have [ffffff]another wave[-] coming \nin! Please intercept them!", Color.red);
			wave2b.SetActiveRecursively(true);
		}
		if (groupID == "2b")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M52_FREIGHTER, "Thanks! We're setting course\n for [ffffff]Discordia[-] now!");

			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);

			ActivateWPHome();
		}
        if (groupID == "3")
        {
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);

            inGameGUI.ProgressBarActive = false;
            // FinalApproach is passed as a string after a 2.5 second delay, so it must keep that
            // name.
            GlobalTime.Invoke(this.gameObject, "FinalApproach", 2.5f);

			// The achievement needs the freighter undamaged at the moment group 3 falls.
			if (freighter.Armor == freighter.MaxArmor)
			{
				AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_MISSION52", 100);
			}
        }
    }

    void FinalApproach() {
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M52_FREIGHTER, "Discordia, this is the Morning \nStar on [ffffff]final approach[-]!");
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M52_FREIGHTER, "You Proton Riders have some\n[ffffff]darn fine[-] pilots!");
		// Only this last message carries a callback, so missionComplete is set through it rather
		// than when the lines are queued.
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "Understood, Morning Star!\nAce, you can [ffffff]land[-]. Our defense\npatrol will take it from here!", false, false, EnableMissionComplete);
    }
    void EnableMissionComplete() {
		missionComplete = true;
    }

    void ActivateWPHome()
    {
		if (gameOver) return;

        state = MissionState.MovingIn;
        carrierParent.SetActiveRecursively(true);
        // The carrier appears 1100 units along the freighter's facing, beyond the 1000-unit end of
        // Update's range, and currentDepth is still 1, so the carrier starts fully sunk.
        carrierParent.transform.position = freighter.transform.position + freighter.transform.forward * 1100f;

		// Re-enables the controller turned off at waypoint 2, letting the freighter move again.
		freighter.GetComponent<FreighterController>().enabled = true;

        triggerFreighterWave3.gameObject.SetActiveRecursively(true);
        // The trigger sits 60% of the way from freighter to carrier. With the carrier 1100 units
        // ahead, that is 660 units ahead, so wave 3 launches partway through the trip.
        triggerFreighterWave3.transform.position = freighter.transform.position + (carrierParent.transform.position - freighter.transform.position) * 0.6f;
    }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System5InsideGiant;
        gasGiant = MainGame.Instance.GetComponent<GasGiant>();
    }

	void Update()
	{
		if (gameOver) return;

		if (inGameGUI.ProgressBarActive && freighter != null)
		{
			inGameGUI.ProgressBar.Value = GameUtils.GetHealth(freighter);
		}

		// Distance range mapped onto 0–1 for the atmosphere. MovingIn raises start to 700.
		float start = 200f;
		float end = 1000f;

		switch (state)
		{
			case MissionState.MovingToWP1:


				// A nearer waypoint gives a lower offset. The waypoint's y is offset times 200, so
				// 0.5 puts it at y 100, and the same value sets the atmosphere, so both sink as
				// the player closes in.
				float dist = Vector3.Distance(waypoint1.transform.position, player.transform.position);
				float gasOffset = MathUtils.RangeToRange(dist, start, end, 0f, 1f);

				Vector3 wpPos = waypoint1.transform.position;
				wpPos.y = gasOffset * 200f;
				waypoint1.transform.position = wpPos;

				gasGiant.SetPositionInAtmosphere(gasOffset);
            
				break;

			case MissionState.MovingIn:

				Vector3 newCarrierPos = carrierParent.transform.position;

				newCarrierPos.y = 0f;

				// Heights are flattened so only horizontal distance counts, since this case
				// changes the carrier's y. The nearer of player and freighter decides.
				Vector3 playerPosXZ = player.transform.position;
				playerPosXZ.y = 0f;

				Vector3 freighterPosXZ = freighter.transform.position;
				freighterPosXZ.y = 0f;
				
				// dist and gasOffset were declared in the first case. Both cases share the
				// switch's scope, so they are reassigned here.
				dist = Mathf.Min(Vector3.Distance(newCarrierPos, playerPosXZ), Vector3.Distance(newCarrierPos, freighterPosXZ));

				start = 700f;
				gasOffset = MathUtils.RangeToRange(dist, start, end, 0f, 1f);


				// currentDepth follows gasOffset downward by at most 0.1 per second and ignores
				// rises, so going from 1 to 0 takes at least 10 seconds.
				if (gasOffset < currentDepth)
				{
					currentDepth = Mathf.Max(gasOffset, currentDepth - GlobalTime.smoothDeltaTime * 0.1f);
					gasOffset = currentDepth;
				}
				else
				{
					gasOffset = currentDepth;
				}
				
				newCarrierPos = carrierParent.transform.position;

				// Depth 1 puts the carrier at y -300 and depth 0 at y 0. The atmosphere value is
				// the inverse, going from 0 to 1 as the carrier rises.
				newCarrierPos.y = gasOffset * -300f;
				carrierParent.transform.position = newCarrierPos;
            
				gasGiant.SetPositionInAtmosphere(1.0f - gasOffset);
            
				break;


		}
	}

    public override void OnEventTriggered(IEventTrigger trigger)
    {
		if (gameOver) return;

        base.OnEventTriggered(trigger);

        if (trigger.gameObject.name == "EventTriggerRemoveDiscordia") {
            carrierParent.gameObject.SetActive(false);
        }

        if (trigger == triggerFreighterWave3)
        {
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_PTERODACTYL, "[ffffff]Terrordactyl squadron[-], attack\n that freighter!");

            // Wave 3 spawns on the freighter, wherever it is when it reaches the trigger.
            wave3.transform.position = freighter.transform.position;
            wave3.SetActiveRecursively(true);

			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
		if (gameOver) return;

        if (waypoint == waypoint1)
        {
			wave1.SetActiveRecursively(true);

			state = MissionState.MovedOut;

			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_TREX, "Time to face the\n [ffffff]ultimate defeat[-], human!");
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
        if (waypoint == waypoint2)
        {
            freighterParent.SetActiveRecursively(true);
            // The freighter and wave 2b appear at the player's position. The disabled controller
            // and zero speed hold the freighter still until ActivateWPHome.
            freighterParent.transform.position = player.transform.position;
            wave2b.transform.position = player.transform.position;

			freighter.GetComponent<FreighterController>().enabled = false;

			freighter.SpeedTarget = 0f;

			inGameGUI.ProgressBarActive = true;
			inGameGUI.ProgressBar.LabelText = "Freighter";
			inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
			inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
			// The bar blinks once freighter health drops below 25%.
			inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
			
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M52_FREIGHTER, "We are [ffffff]under attack[-]! All \n terran craft, [ffffff]please assist[-]!", Color.red);

			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
    }
    void ActivateWP2() {
		if (gameOver) return;

		waypoint2.gameObject.SetActiveRecursively(true);
		// Waypoint 2 is placed relative to the player when group 1 falls: 200 units along -x and
		// 400 along -z.
		waypoint2.transform.position = player.transform.position + new Vector3(-200f, 0f, -400f);
    }


    public override void CreateMissionReport()
    {
        // Fields are written after the base call, so these values are what the report holds
        // afterwards.
        base.CreateMissionReport();

        GameStateManager.Instance.currentMissionReport.mission = "18, Junebug";
        GameStateManager.Instance.currentMissionReport.report = "I escorted a supply freighter to Discordia's hiding \nplace in the atmosphere. On the way to the Morning \nStar, I engaged and destroyed a Tyrannofortress.";
        GameStateManager.Instance.currentMissionReport.lesson = "T-Rex' vision may be based on motion, but they \nuse computers to compensate.";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }
}
