/*
 * Runs a three-waypoint patrol in System2 where the player must scan ships before destroying them.
 * Reaching each waypoint activates the next: Waypoint1 also launches wave 1, and Waypoint3 queues
 * a briefing that ends by spawning wave 3 on the player. A trigger named "EnemyTrigger2" launches
 * wave 2. Start filters the ships to inspect by difficulty and subscribes to their inspection
 * event. Inspecting a ship removes it from the list and from Jacques's do-not-harm set, while
 * destroying a ship still in the list fails the mission. Clearing group "3" reveals the home
 * waypoint and completes the mission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PS.Utils;

public class Mission21 : BaseMission
{
	public GameObject wave1Parent,wave2Parent,wave3Parent;
	public TutorialArrow arrowFWD;
	public GameObject waypoint2, waypoint3, waypointHome;
	
	public DebrisField asteroids;
	
	public List<Inspectable> shipsToInspect;
	public BaseShipAIController jacquesAI;
	
	/// <summary>
	/// Fixed in Start as the filtered list's size. shipsToInspect itself shrinks as ships are
	/// inspected, so the progress messages use this count instead.
	/// </summary>
	private int numShipsToInspect;
	private int numInspected;
	
	/// <summary>
	/// Set when the asteroid field activates. Update restores the camera and clears the flag once
	/// the player is far enough out.
	/// </summary>
	private bool checkingAsteroidDistance;
	
	private bool jacquesExplainedInspection;
	
	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment = Environment.System2;
	}
	
	public override string PathToLaunchSequence {
		get { return "FX/LaunchSequence/LaunchSequenceSys2"; }
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		asteroids.onDebrisFieldActivated += OnAsteroidsActivated;
		
		// When difficulty is Normal, ships whose WingGroupMember is not marked for Normal are
		// removed without a subscription. The i-- keeps the index on the element that slid into
		// the removed slot.
		for(int i = 0; i < shipsToInspect.Count; i++) {
			Inspectable ship = shipsToInspect[i];
			
			// if on easy mode, don't inspect the ships that are not used on easy mode!
			if((GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
				&& (ship.GetComponent<WingGroupMember>().useAtDifficulty != GameDifficulty.Normal)){
				
				shipsToInspect.RemoveAt(i);
				i--;
			} else {
				ship.onObjectInspected += OnObjectInspected;
			}
		}
		numShipsToInspect = shipsToInspect.Count;
		numInspected = 0;
	}

	public void OnObjectInspected(ActiveObject obj)
	{
		Inspectable inspectedObj = obj.GetComponent<Inspectable>();
		
		// With five ships to inspect, the second inspection shows "Enemy 2 of 5 inspected!", and
		// the fifth shows the all-inspected message instead.
		numInspected++;
		// Removing the ship here is what stops OnCombatantDestroyed from failing the mission when
		// it is destroyed.
		shipsToInspect.Remove(inspectedObj);

		if(numInspected < numShipsToInspect) {
			MainGame.Instance.inGameGUI.ShowSingleLineMessage("Enemy " + numInspected + " of " + numShipsToInspect
			                                + " inspected!", Color.green);
		} else {			
			MainGame.Instance.inGameGUI.ShowSingleLineMessage("All enemies inspected!", Color.green);
		}
		
		// Drops the inspected ship from the AI's specificsToNotHarm collection, matching the
		// Waypoint3 briefing that Jacques attacks only inspected fighters.
		jacquesAI.specificsToNotHarm.Remove(inspectedObj.GetComponent<BaseShip>());
	}
	
	public override void OnCombatantDestroyed (Combatant comb)
	{
		base.OnCombatantDestroyed (comb);
		
		Inspectable inspect = comb.GetComponent<Inspectable>();
		// Only ships still in the list count. Inspected ones were removed, and ships filtered out
		// by difficulty were never added.
		if(inspect != null && shipsToInspect.Contains(inspect)) {
			PS.Utils.Logger.Log("Destroyed Ship Before Inspecting!");
			OnMissionFailed("Scan the Tackycephalos\nbefore destroying them!");
		}
	}
	
	private void OnAsteroidsActivated(DebrisField field)
	{
		checkingAsteroidDistance = true;
		// Tilts the camera and pulls it out while the player is inside the field; Update later
		// restores the defaults.
		MainGame.Instance.MainCameraBehaviour.RotationXTarget = 11;
		MainGame.Instance.MainCameraBehaviour.OffsetTarget = 2;
	}
	
	private void ShowFWD()
	{
		arrowFWD.Show(true);
	}
	
	public override void OnPlayerLaunched ()
	{
		base.OnPlayerLaunched();
		
		GlobalTime.Invoke(this.gameObject, "Intro", 5);
	}
	
	private void Update()
	{
		if(checkingAsteroidDistance && player != null) {
			float dist = Vector3.Distance(asteroids.transform.position, player.transform.position);
			
			// The camera resets only once the player is more than 1.4 times the field's radius
			// from its centre, for example 700 units for a radius of 500, so it does not switch
			// back right at the edge.
			if(dist > asteroids.radius * 1.4f) {
				checkingAsteroidDistance = false;
				MainGame.Instance.MainCameraBehaviour.SetDefaultRotationXTarget();
				MainGame.Instance.MainCameraBehaviour.OffsetTarget = 1;
			}
		}
	}
	
	private void ActivateWave3()
	{
		wave3Parent.SetActiveRecursively(true);
		
		// Wave 3 is activated and then moved to the player's position.
		wave3Parent.transform.position = player.transform.position;
		
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
	}
	
	private void Intro()
	{
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Aah, ze [ffffff]smell[-] of a [ffffff]new \nrocketship[-]! I think I will name\nthis one..[p0.7]. \"Justice\"!");
		
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "The [ffffff]Leghorn[-] is a lot [ffffff]slower[-] \nthan ze [ffffff]Sparrow[-]. I suggest you \nuse the [ffffff]Fast-Forward[-] button to\nreach ze [ffffff]waypoint [-]faster.", false, false, ShowFWD);
	}
	
	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed (groupID);
		
		if(groupID == "2") {
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
		if(groupID == "1") {
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Not too shabby!");
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
		// The gameOver check keeps a loss from being followed by completion when group 3 is
		// cleared afterwards.
		if(groupID == "3" && !gameOver) {
			if(waypoint3 != null) waypoint3.SetActive(false);
			
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "[ffffff]Excellent![-] All [ffffff]scanned[-] and\n[ffffff]terminated![-] ");
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Hopefully this will help Intel \n[ffffff]pinpoint[-] ze [ffffff]location[-] of \ntheir [ffffff]battle group[-]. \nLet's [ffffff]head home![-]");
			
			waypointHome.SetActiveRecursively(true);
			
			missionComplete = true;
		}
	}
	
	public override void OnEventTriggered(IEventTrigger trigger)
	{
		// Triggers are distinguished by their GameObject name, so renaming them in the scene
		// breaks the match; only "EnemyTrigger2" does anything.
		switch(trigger.gameObject.name) {
		
		case "EnemyTrigger3":
			break;
		
		case "EnemyTrigger2":
			wave2Parent.SetActiveRecursively(true);
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			break;
			
		case "EnemyTrigger1":
			break;
			
		}
	}
	
	public override void OnWaypointReached (Waypoint waypoint)
	{
		base.OnWaypointReached (waypoint);
		
		// Waypoints are matched by name and each activates the next one. Waypoint3's last message
		// starts wave 3 through its callback.
		if(waypoint.name == "Waypoint1") {
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "[ff0000]Sensors show [-][ffffff]six Raptors[-]\n[ff0000]coming in![-]");
			wave1Parent.SetActiveRecursively(true);
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.Beat);
			waypoint2.SetActiveRecursively(true);
		}
		
		if(waypoint.name == "Waypoint2") {
			waypoint3.SetActiveRecursively(true);
		}
		
		if(waypoint.name == "Waypoint3") {
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Alright, Mr. Ferrara. Here's\n[ffffff]how[-] we're going to take \nthose [ffffff]Tackycephalos fighters[-]...");
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "I will [ffffff]only attack[-] fighters \nthat you have [ffffff]inspected[-]! \nI [ffffff]suggest[-] you keep your own\n[ffffff]weapons offline[-] until all\nenemy craft are scanned.");
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Remember, to [ffffff]inspect[-] an \nenemy, stay [ffffff]close[-] to it for \na [ffffff]few seconds[-]. Check your\n[ffffff]target screen[-] to see if an \nenemy has been scanned!");
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "[ff0000]There they are![-]", false, false, ActivateWave3);
		}
	}
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "5, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "Standard three point patrol, no big deal for a \nProton Rider. We scanned some Tackycephalos to \nhelp intel track the enemy battle group!";
		GameStateManager.Instance.currentMissionReport.lesson = "Dinosaurs don't seem to like asteroid fields.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
