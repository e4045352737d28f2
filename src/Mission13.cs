/*
 * Runs an escort mission in scripted stages. Destroying group "1" leads, after a delay, to the
 * jump point, where the shuttle stops, Jacques and Duck join the player's wing group and a second
 * wave spawns around the shuttle. Destroying group "2" with the shuttle alive starts the jump
 * analysis and enables the hyperjump button. The first jump moves everyone to System2 and spawns a
 * third wave; any later jump returns to System1 beside the carrier and marks the mission complete.
 * Losing the shuttle before the first jump fails the mission, and Update drives the shuttle health
 * bar and a repeating jump reminder.
 */
using UnityEngine;
using System;
using PS.Utils;

public class Mission13 : BaseMission
{
	public EventTriggerNPC firstWaveTrigger;
	public GameObject firstWave;
	public GameObject secondWave;
	public GameObject thirdWave;
	public GameObject waypointCarrier;
	public BaseShip shuttle;
	public BaseFighter jacques, duck;
	public TutorialArrow arrowSpeedGauge, arrowComm;
	public GameObject carrierParent;

	/// <summary>
	/// Counts the hyperjumps made. OnHyperjump increments it before choosing between the outbound
	/// jump (value 1) and the return jump (any later value).
	/// </summary>
	private int currentJump;
	/// <summary>
	/// EnableJump sets this and OnHyperjump clears it. While it is set, Update accumulates
	/// waitingForJumpCounter and nags the player.
	/// </summary>
	private bool waitingForJump;
	private float waitingForJumpCounter;
	
	protected override void Start()
	{
		base.Start();
		
		// Losing the shuttle fails the mission until OnHyperjump unsubscribes this handler on the
		// first jump.
		shuttle.onObjectDestroyed += OnShuttleDestroyed;
		
		// The method is invoked by its name as a string, so renaming GreetPlayer means changing
		// this literal too; the same holds for every GlobalTime.Invoke below.
		GlobalTime.Invoke(this.gameObject, "GreetPlayer", 8);
		
		// Shuttle health bar: Update refreshes its value each frame while it is active. It is
		// turned off when the shuttle dies or when the jump-analysis message shows.
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Shuttle";
		inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed"))
			as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		inGameGUI.ProgressBar.BlinkModeThreshold = .25f;
		
		inGameGUI.CommEnabled = false;
	}

	public override string PathToLaunchSequence {
		get { return "FX/LaunchSequence/LaunchSequenceM13"; }
	}
	
	private void OnShuttleDestroyed(IDamageable obj)
	{
		inGameGUI.ProgressBarActive = false;
		OnMissionFailed("Protect the shuttle!");
	}

	private void GreetPlayer()
	{
		inGameGUI.ShowMessage(DialogueCharacter.SHUTTLE_MISSION_3, "Good to have you with us,\nsir!");
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "I suggest you [ffffff]set your speed[-]\nto [ffffff]match[-] ze shuttle's, as long \nas we don't run into trouble!", false, false, ShowSpeedBar);
	}
	
	private void ShowSpeedBar() {
	}
	
	public override void OnEventTriggered(IEventTrigger trigger)
	{
		base.OnEventTriggered(trigger);
		
		// Only the first-wave trigger is handled here; it activates firstWave and switches to
		// battle music on the beat.
		if(trigger == firstWaveTrigger) {
			firstWave.SetActiveRecursively(true);
			
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "[ff0000]We've got incoming![-]");
			inGameGUI.ShowMessage(DialogueCharacter.ENEMY_PACHYCEPHALOSAUR, "Raaaaaah!");
			
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.Beat);
		}
	}
	
	//- ArriveAtJumpPoint calls AddJacquesAsWingman
	private void ArriveAtJumpPoint() {
		// The shuttle may be gone by the end of the 8-second delay scheduled in OnGroupDestroyed;
		// the null check then skips the whole stop-and-analyse step.
		if(shuttle != null) {
			shuttle.SpeedTarget = 0;
			inGameGUI.ShowMessage(DialogueCharacter.SHUTTLE_MISSION_3, "Sir, we've [ffffff]arrived[-] at the\nbattle group's last known\nposition! Now analyzing the\n[ffffff]jump signature[-]...", false, false, AddJacquesAsWingman);
		}
	}

	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed (groupID);
		
		// Group IDs are compared as strings. "1" schedules the jump-point arrival, "2" starts the
		// analysis only if the shuttle still exists, and "3" enables the jump back.
		if(groupID == "1") {
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);

			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Good work!");

			GlobalTime.Invoke(this.gameObject, "ArriveAtJumpPoint", 8);

		} else if(groupID == "2") {
			if(shuttle != null) {
				MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
				
				GlobalTime.Invoke(this.gameObject, "JumpAnalyzed", 5);
			}
				
		} else if(groupID == "3") {
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Okay, I think that's enough.\nLet's [ffffff]jump back[-] and report\n[ffffff]to Discordia[-]!");
			
			EnableJump();
		}
	}
	
	private void AddJacquesAsWingman()
	{
		// Each fighter is unregistered before its groupID changes and then re-registered under
		// "player", so the manager drops it from its old group before listing it in the new one.
		// UpdateWingman then refreshes the GUI.
		WingGroupManager.Instance.UnregisterMember(jacques);
		var m = jacques.gameObject.GetComponent<WingGroupMember>();
		m.groupID = "player";
		WingGroupManager.Instance.RegisterMember(jacques, m.groupID);
		
		WingGroupManager.Instance.UnregisterMember(duck);
		m = duck.gameObject.GetComponent<WingGroupMember>();
		m.groupID = "player";
		WingGroupManager.Instance.RegisterMember(duck, m.groupID);
		
		inGameGUI.UpdateWingman();
		
		inGameGUI.ShowMessage(DialogueCharacter.SHUTTLE_MISSION_3, "Sirs, our long range sensors\nindicate [ff0000]more hostiles[-] heading\nfor this position!", false, false, EnableWave2);
	}
	
	private void EnableWave2()
	{
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		
		// The second wave takes the shuttle's x and z but is flattened to y = 0. For example, a
		// shuttle at (120, 35, -60) puts the wave at (120, 0, -60).
		Vector3 pos = shuttle.transform.position;
		pos.y = 0;
		secondWave.transform.position = pos;
		secondWave.SetActiveRecursively(true);
		
		GlobalTime.Invoke(this.gameObject, "ShuttleTip", 10);
	}
	
	private void ShuttleTip()
	{
	}
	
	private void ShowRadio()
	{
		arrowComm.Show(true);
	}
	
	private void JumpAnalyzed() {
		// Two queued messages: the first hides the shuttle health bar when it shows, and the
		// second enables the jump.
		inGameGUI.ShowMessage(DialogueCharacter.SHUTTLE_MISSION_3, "[ffffff]Analysis complete[-]!\nWe're transmitting the jump\ncoordinates now!", false, false, DeactivateProgressBar);
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "I say we [ffffff]jump[-] and take a peek,\nnon?", false, false, EnableJump);
	}
	
	public override void EnableJump()
	{
		MainGame.Instance.inGameGUI.bnHyperjump.gameObject.SetActive(true);
		waitingForJump = true;
	}
	
	private void DeactivateProgressBar()
	{
		inGameGUI.ProgressBarActive = false;
	}
	
	public override void OnHyperjump()
	{
		waitingForJump = false;
		
		base.OnHyperjump();
		
		currentJump++;
		
		if(currentJump == 1) {
			// The handler is removed before the shuttle is marked for deletion, so the shuttle's
			// removal no longer runs OnShuttleDestroyed and fails the mission.
			shuttle.onObjectDestroyed -= OnShuttleDestroyed;
			shuttle.ActiveObj.markedForDeletion = true;
			
			MainGame.Instance.Environment = Environment.System2;
			
			// The wingmen are hidden here. JumpInJacques brings Jacques in and schedules
			// JumpInDuck one second later.
			jacques.gameObject.SetActive(false);
			duck.gameObject.SetActive(false);
			
			carrierParent.SetActive(false);

			GlobalTime.Invoke(this.gameObject, "JumpInJacques", 4);
			GlobalTime.Invoke(this.gameObject, "JacquesArrived", 9);
			
		} else {
			MainGame.Instance.Environment = Environment.System1;
			
			jacques.gameObject.SetActive(false);
			duck.gameObject.SetActive(false);
			
			carrierParent.SetActiveRecursively(true);
			
			GlobalTime.Invoke(this.gameObject, "JumpInJacques", 3);
			
			// Places the carrier 400 units ahead of and 140 units to the left of the player, using
			// the player's orientation at the moment of the jump.
			carrierParent.transform.position = player.transform.position + player.transform.forward * 400 + player.transform.right * -140;
			
			missionComplete = true;
			waypointCarrier.SetActiveRecursively(true);
			// Puts the waypoint 150 units from the carrier along the line towards the player. With
			// the player at the origin facing +z, the carrier is at (-140, 0, 400). The direction
			// (140, 0, -400) normalizes to about (0.33, 0, -0.944), which gives roughly (-90.5, 0,
			// 258.4).
			waypointCarrier.transform.position = (player.transform.position - carrierParent.transform.position).normalized * 150 + carrierParent.transform.position;
		}
	}
	
	private void JumpInJacques() {
		jacques.gameObject.SetActive(false);
		// Jacques appears 50 units ahead of and 8 units to the left of the player; Duck follows at
		// the same distance ahead, 6 units to the right.
		jacques.transform.position = player.transform.position + player.transform.forward * 50 - player.transform.right * 8;
		jacques.HyperjumpIn();
		
		GlobalTime.Invoke(this.gameObject, "JumpInDuck", 1);
	}
	
	private void JumpInDuck() {
		duck.gameObject.SetActive(false);
		duck.transform.position = player.transform.position + player.transform.forward * 50 + player.transform.right * 6;
		duck.HyperjumpIn();
		
	}
	
	private void JacquesArrived() {
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Huh. Looks like we're in\nze [ffffff]Rigel[-] system!");
		inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "They found us!\n[ffffff]Eliminate them![-]", false, false, EnableWave3);
	}
	
	private void EnableWave3()
	{
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		Vector3 pos = player.transform.position;
		pos.y = 0;
		thirdWave.transform.position = pos;
		thirdWave.SetActiveRecursively(true);
	}
	
	private void Update()
	{
		// Once the game is over, neither the jump reminder nor the health bar is updated.
		if(gameOver) return;
		
		if(waitingForJump) {
			waitingForJumpCounter += GlobalTime.smoothDeltaTime;
			
			// Summed smoothDeltaTime makes the reminder repeat roughly every 12 seconds until
			// OnHyperjump clears waitingForJump. The counter itself is not reset there, so a later
			// wait continues from its leftover value.
			if(waitingForJumpCounter > 12) {
				inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Hit ze [ffffff]jump button[-], interns!",
				                      false, true);
				
				waitingForJumpCounter = 0;
			}
		}
		
		// update progress bars
		if (inGameGUI.ProgressBarActive && shuttle != null)
			inGameGUI.ProgressBar.Value = GameUtils.GetHealth(shuttle);
	}
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "3, Sparrow";
		GameStateManager.Instance.currentMissionReport.report = "With the help of a shuttle, " +
			"we traced the dinosaur\nbattle group's hyperjump to the Rigel system.";
		GameStateManager.Instance.currentMissionReport.lesson = "Never hyperjump on an empty stomach!";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
	}
}
