/*
 * Scripts a convoy mission as a chain of timed callbacks. Start holds the freighter still and
 * schedules BeginMission. Reaching the civet waypoint sets the freighter moving and schedules
 * EnableEnemies. Destroying the "Enemies" group marks the mission complete and, through message
 * callbacks, shows the home waypoint. After the last of those messages, Update checks each frame
 * whether the player keeps moving away from the carrier. Landing is only accepted once the mission
 * is complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission11Tutorial : BaseMission {
	DialogueCharacter instructor;
	public Waypoint waypointCivet;
	public Waypoint waypointHome;
	public GameObject freighter;
	public List<BaseFighter> enemyShips;
	public BaseFighter duck;
	DialogueCharacter discordiaComm;
	
	// Variables used while checking if the player is headed home at the end of the mission.
	float headHomeCounter = 0;
	float headHomeLastDistance = 0;
	bool waitingForHeadHome = false;
	
	public override string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceM11"; }}
	
	protected override void Start() {
		base.Start();
		
		// Rockets are zeroed and the rocket and comm HUD elements are hidden for the whole
		// mission.
		player.NumRockets = 0;
		
		instructor = DialogueCharacter.RUTH;
		discordiaComm = DialogueCharacter.RUTH;
		GlobalTime.Invoke(this.gameObject, "BeginMission", 8.0f);
		
		inGameGUI.RocketsEnabled = false;
		inGameGUI.CommEnabled = false;
		
		// The freighter is active from the start but has its controller off and zero target speed;
		// OnWaypointReached turns the controller on at the civet waypoint.
		freighter.gameObject.SetActiveRecursively(true);
		freighter.GetComponent<FreighterController>().enabled = false;
		freighter.GetComponent<BaseShip>().SpeedTarget = 0;
	}
	
	public override void OnPlayerEntersLandingPoint() {
		if (MissionComplete) {
			// waitingForLanding keeps repeated entries into the landing point from scheduling
			// CommenceLanding more than once.
			if (!waitingForLanding) {
				MainGame.Instance.inGameGUI.ShowMessage(discordiaComm, "You are cleared to land!\nWelcome home!", Color.green);
				GlobalTime.Invoke(this.gameObject, "CommenceLanding", 5.0f);
				waitingForLanding = true;
			}
			
		} else {
			MainGame.Instance.inGameGUI.ShowMessage(discordiaComm, "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true);
		}
	}
	
	public override void OnGroupDestroyed(string groupID) {
		base.OnGroupDestroyed(groupID);
		if (groupID == "Enemies") {
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			missionComplete = true;
			inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "Raaaahh--", false, true);
			// EnableHomeWP is passed as the callback of an empty message, so the next step is
			// chained onto the message queue.
			inGameGUI.ShowMessage(discordiaComm, "", false, false, EnableHomeWP);
		}
	}
	
	void EnableHomeWP() {
		inGameGUI.ClearMessageQueue();
		GlobalTime.Invoke(this.gameObject, "EnableHomeWPCB", 1.5f);
	}
	
	void EnableHomeWPCB() {
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "What the--");
		inGameGUI.ShowMessage(discordiaComm, "[ffffff]Nice shooting[-], interns!");
		// StartWaitingForHeadHome is chained onto this last message, so the reminders in
		// WaitForHeadHome only begin after the player has been told to return.
		inGameGUI.ShowMessage(discordiaComm, "We're sending out a\npatrol of rocketeers to take\nit from here! [ffffff]Return[-] to the\n[ffffff]Discordia[-] for debriefing!", false, false, StartWaitingForHeadHome);
		
		waypointHome.gameObject.SetActiveRecursively(true);
	}
	
	public override void OnEventTriggered(IEventTrigger trigger) {
		// Shows the name of whichever trigger object fired.
		inGameGUI.ShowMessage("Triggered. " + trigger.gameObject.name);
	}
	
	public override void OnWaypointReached(Waypoint waypoint) {
		if (waypoint == waypointCivet) {
			PS.Utils.Logger.Log("Reached civet point");
			inGameGUI.ClearMessageQueue();
			inGameGUI.ShowSingleLineMessage("Waypoint reached!", Color.green);
			
			freighter.GetComponent<FreighterController>().enabled = true;
			// The controller is switched to waypoint navigation as soon as it is enabled, so the
			// freighter starts moving.
			freighter.GetComponent<FreighterController>().aiState = BaseShipAIController.AIState.navigateToWaypoint;
			
			inGameGUI.ShowMessage(DialogueCharacter.FREIGHTER_CIVET, "We appreciate the [ffffff]company[-], sir!");
			
			GlobalTime.Invoke(this.gameObject, "EnableEnemies", 14.0f);
		}
	}
	
	void EnableEnemies() {
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		
		inGameGUI.ShowMessage(discordiaComm, "Attention, all craft: We have\n[ffffff]enemy contacts![-] Engage \nenemy rocket ships!", Color.red);
		
		inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "Bwa-ha-ha! I will [ffffff]hatch your \neggs[-] and [ffffff]eat your young[-]!");
		
		foreach (BaseFighter go in enemyShips) {
			go.gameObject.SetActiveRecursively(true);
		}
	}
	
	void BeginMission() {
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Ba-hahaha, a [ffffff]coffee-freighter[-]. \nYou should have seen your \n[ffffff]face[-], man!");
		inGameGUI.ShowMessage(DialogueCharacter.HERBERT_INTERN, "Come on, let's get this over \nwith. You have the [ffffff]waypoint[-] on \nyour screen, right?");
	}
	
	void StartWaitingForHeadHome() {
		waitingForHeadHome = true;
	}
	
	void WaitForHeadHome() {
		if (waitingForHeadHome && !gameOver) {
			float dist = Vector3.Distance(MainGame.Instance.Player.transform.position, MainGame.Instance.Carrier.transform.position);
			
			// Counts each further 30-unit move away from the carrier. Example: with a last
			// distance of 100, a distance of 131 makes the count 1 and the last distance 131.
			// Moving back within 30 of the last distance keeps both values unchanged. Closing in
			// by more than 30, or coming within 50 of the carrier, resets the count.
			if (dist > headHomeLastDistance + 30) {
				headHomeCounter += 1;
				headHomeLastDistance = dist;
				
			} else if (dist < headHomeLastDistance - 30 || dist < 50) {
				headHomeCounter = 0;
				headHomeLastDistance = dist;
			}
			
			// After seven outward steps with no reset, one of two reminders is shown and counting
			// starts over.
			if (headHomeCounter > 6) {
				// The integer overload excludes its upper bound, so this yields only 0 or 1.
				switch (Random.Range(0, 2)) {
					case 0:
						inGameGUI.ShowMessage(discordiaComm, "[ffffff]Return[-] to [ffffff]base[-], intern!", false, true);
						break;
					case 1:
						inGameGUI.ShowMessage(discordiaComm, "You did good work, intern!\n[ffffff]Head back[-] to the [ffffff]Discordia[-]!", false, true);
						break;
				}
				headHomeCounter = 0;
			}
		}
	}
	
	void Update() {
		// Skips the check until a player exists.
		if (player == null) {
			return;
		}
		
		WaitForHeadHome();
	}
	
	public override void CreateMissionReport() {
		base.CreateMissionReport();
		GameStateManager.Instance.currentMissionReport.mission = "1, Sparrow";
		GameStateManager.Instance.currentMissionReport.report = "We fought dinosaurs! Herbert and I took out a\nwave of scouts that were attacking our freighter.\nThe coffee is safe and secure.";
		GameStateManager.Instance.currentMissionReport.lesson = "Always pack an extra pair of space underpants!";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}

}
