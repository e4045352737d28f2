/*
 * Scripts a mission as a chain of stages, each one starting the next. The first trigger opens a
 * second waypoint and a wreck field. Reaching that waypoint brings torpedo boats, and destroying
 * them brings an allied military wing and a third waypoint. Reaching the third waypoint spawns
 * freighters, and destroying those enables the hyperjump home. Delayed steps are scheduled by
 * method name through GlobalTime.Invoke, and others are chained as message callbacks, so those
 * methods must keep the names the strings use. Spawned groups and waypoints are placed relative to
 * the player's position at the moment they appear.
 */
using System;
using UnityEngine;

public class Mission42 : BaseMission
{
	public GameObject waypoint1;
	public GameObject waypoint2;
	public GameObject waypoint3;
	public GameObject shipWreckField;
	public GameObject torpedoboatsParent, freightersParent;
	public GameObject wingman, militaryParent;
	/// <summary>
	/// Set on the first debris field activation, so the remark is queued only once however often
	/// the event fires.
	/// </summary>
	private bool debrisCommented;

	protected override void Start()
	{
		// Subscribes before base.Start, so the handler is in place before the base setup runs;
		// this class never unsubscribes.
		shipWreckField.GetComponent<DebrisField>().onDebrisFieldActivated += OnDebrisFieldActivated;
		base.Start();
	}

	protected override void InitializeEnvironment ()
	{
		MainGame.Instance.Environment = Environment.SystemStormInner;
	}

	public override string PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceM42"; }
	}

	public override void OnGroupDestroyed(string groupID)
	{
		// Group losses after the game has ended are ignored, so no further stage starts.
		if (gameOver) return;

		base.OnGroupDestroyed(groupID);

		// Torpedo boats cleared: the military wing appears 2.5 s later, and the third waypoint is
		// placed at once.
		if (groupID == "Torpedoboats")
		{
			GlobalTime.Invoke(gameObject, "ActivateMilitary", 2.5f);
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			ActivateWP3();
		}
		if (groupID == "Freighter")
		{
			// Freighters cleared: ActivateJump enables the hyperjump 2 s later.
			GlobalTime.Invoke(gameObject, "ActivateJump", 2f);
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
		}
	}
	
	void ActivateJump()
	{
		EnableJump();
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Very impressive. All craft:\nlet's [ffffff]hyperjump[-] home!");
	}

	public override void OnHyperjump()
	{
		base.OnHyperjump();

		// Counts every jumping ship, military children first and the wingman last, and sets both
		// its jump delay and its sideways slot.
		int counter = 0;
		foreach (Transform child in militaryParent.transform)
		{
			child.gameObject.SetActive(false);
			// Each ship is hidden first and then scheduled to run HyperjumpIn, 0.8 s after the
			// jump plus 0.3 s per earlier ship.
			GlobalTime.Invoke(child.gameObject, "HyperjumpIn", counter * 0.3f + 0.8f, true);
			counter++;
			// counter is already incremented here, so three children get offsets of -50, 0 and +50
			// units to the player's right, 130 units ahead, with delays of 0.8, 1.1 and 1.4 s.
			child.position = player.transform.position + player.transform.forward * 130 + player.transform.right * (counter - 2) * 50;
			child.localEulerAngles = player.transform.localEulerAngles;
		}

		wingman.SetActive(false);
		// Continues the same sequence after the loop: with three military children, the wingman
		// jumps in at 1.7 s, 100 units to the right.
		GlobalTime.Invoke(wingman, "HyperjumpIn", counter * 0.3f + 0.8f, true);
		counter++;
		wingman.transform.position = player.transform.position + player.transform.forward * 130 + player.transform.right * (counter - 2) * 50;
		wingman.transform.localEulerAngles = player.transform.localEulerAngles;

		// The carrier hidden at the first trigger is reactivated 600 units ahead, turned 50
		// degrees off the player's heading.
		carrier.transform.position = player.transform.position + player.transform.forward * 600;
		carrier.RotationY = player.RotationY + 50;
		carrier.gameObject.SetActiveRecursively(true);

		// Completion is set only here, which makes the landing point accept the player.
		missionComplete = true;
	}

	void ActivateMilitary()
	{
		// The wing is activated on the player's current position, and its three dialogue lines are
		// queued in order.
		militaryParent.SetActiveRecursively(true);
		militaryParent.transform.position = player.transform.position;
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M42_MILITARY_1, "Terran ships, this is [ffffff]Delta Wing[-].\nRequesting [ffffff]identification code![-]");
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "[ffffff]Delta wing[-], this is Theta. You're \nlate. Make yourselves useful \nand get into [ffffff]formation,[-] we're \nheading for [ffffff]Waypoint Beta[-]!");
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.M42_MILITARY_1, "Honored to be flying with \nyou, ma'am!");
	}

	public override void OnEventTriggered(IEventTrigger trigger)
	{
        switch (trigger.gameObject.name)
        {
			case "WP1Trigger":
				// Hides the carrier for the middle of the mission; OnHyperjump brings it back.
				carrier.gameObject.SetActive(false);
				MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Wing Theta, our long range\nsensors have detected \n[ffffff]incoming torpedo ships[-]! We \nneed you to [ffffff]change course[-] and\n[ffffff]intercept them![-]", Color.red);
				// ActivateWP2 is passed as this message's callback, so the next waypoint opens
				// from the message sequence and not directly from the trigger.
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Your screen should show \ntheir location as a [ffffff]new \nwaypoint[-] now. Wing Delta \nwill [ffffff]catch up with you there[-]!", false, false, ActivateWP2);
				break;
		}
	}

	private void ActivateWP3()
	{
		waypoint3.SetActiveRecursively(true);
		// Fixed world-axis offset, independent of the player's heading.
		Vector3 offset = new Vector3(-1300, 0, 450);
		waypoint3.transform.position = player.transform.position + offset;
	}

	private void ActivateWP2()
	{
		waypoint1.SetActive(false);
		waypoint2.SetActiveRecursively(true);
		Vector3 offset = new Vector3(-1900, 0, 1200);
		waypoint2.transform.position = player.transform.position + offset;
		// The wreck field sits 60% of the way toward waypoint 2, at offset (-1140, 0, 720).
		shipWreckField.transform.position = player.transform.position + offset * 0.6f;
		shipWreckField.SetActiveRecursively(true);
	}

	public override void OnWaypointReached(Waypoint waypoint)
	{
		// Waypoints are told apart by GameObject name.
		if (waypoint.name == "Waypoint2")
		{
			inGameGUI.ShowSingleLineMessage("Waypoint reached!", Color.green);
			GlobalTime.Invoke(gameObject, "WP2Reached", 2.5f);
		}
		if (waypoint.name == "Waypoint3")
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			freightersParent.SetActiveRecursively(true);
			freightersParent.transform.position = player.transform.position;
			MainGame.Instance.inGameGUI.ShowMessage("[ff0000]Enemy freighters in range![-]");
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "[ffffff]Delta Wing[-], engage those\n[ffffff]freighters.[-] We're taking care\nof the [ffffff]escort![-]");
		}
	}

	void WP2Reached()
	{
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Those Triferocious torpedo ships \nshould be here [ffffff]any minute[-].");
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Ever been [ffffff]attacked by[-] a \n[ffffff]Triferocious[-], Ace[p0.3]? Icky \n[ffffff]front-facing[-] lasers, but \nthey're [ffffff]slow turners[-]. Get \n[ffffff]behind[-] them if you can!");
		// Only this last line carries a callback, so the torpedo boats spawn after "Showtime!".
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Showtime!", Color.red, false, false, ActivateTorpedoBoats);
	}

	private void ActivateTorpedoBoats()
	{
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		torpedoboatsParent.SetActiveRecursively(true);
		torpedoboatsParent.transform.position = player.transform.position;
	}

	void OnDebrisFieldActivated(DebrisField field)
	{
		if (!debrisCommented)
		{
			inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Will you look at that!");
			debrisCommented = true;
		}
	}

	public override void OnPlayerEntersLandingPoint()
	{
		if (MissionComplete)
		{
			// waitingForLanding stops repeated entries from scheduling CommenceLanding more than
			// once.
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "...", Color.green);
				GlobalTime.Invoke(gameObject, "CommenceLanding", 5f);
				waitingForLanding = true;
			}
		}
		else
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true);
		}
	}

	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		// Fixed text and rating written over the report that the base method created.
		GameStateManager.Instance.currentMissionReport.mission = "14, Sparrow MK2";
		GameStateManager.Instance.currentMissionReport.report = "Specter and I intercepted two wings of Triferocious, \nthen escorted a wing of experimental fighters \nagainst a convoy of dinosaur freighters.";
		GameStateManager.Instance.currentMissionReport.lesson = "What's with the Proton Riders' disdain for the \nmilitary, anyway?";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
	}
}
