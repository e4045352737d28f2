/*
 * Runs a freighter-attack mission through base-class callbacks. Reaching Waypoint1 releases the
 * first wave and Waypoint2. Reaching Waypoint2 spawns the freighters and starts a 30-second
 * countdown in Update that brings enemy reinforcements. The mission is won when every Combatant in
 * the enemiesToDestroy list has been destroyed, which opens the home waypoint. Difficulties other
 * than Normal enlarge the first wave's swarms at start.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;

/// Mission with 2 freighters
public class Mission23Freighters : BaseMission
{
	public GameObject firstWave;
	public GameObject waypoint2;
	public GameObject freighterParent;
	
	public GameObject waypointHome;
	
	public GameObject reinforcementsParent;
	
	/// <summary>
	/// Combatants that must be destroyed to win. Entries are removed as they die, and the win
	/// branch runs when the count reaches zero.
	/// </summary>
	public List<Combatant> enemiesToDestroy;	
	
	protected override void Start()
	{
		base.Start();
		
		if(GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
		{		
    		// The true argument includes inactive children, since firstWave is only activated at
    		// Waypoint1.
    		foreach (EnemyFighterSwarmVirtualLeader sw in firstWave.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true))
				sw.numAgents =  6;
		}
	}
	/// Callback, called if combatant destroyed
	public override void OnCombatantDestroyed(Combatant comb)
	{		
		base.OnCombatantDestroyed(comb);	
		// Combatants outside the list get only the base handling.
		if(enemiesToDestroy.Contains(comb))
		{
			enemiesToDestroy.Remove(comb);
			if(enemiesToDestroy.Count == 0)
			{
				waypointHome.SetActiveRecursively(true);
				inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Great job, Ace!\nLet's [ffffff]return home[-].", false, false, null);
				missionComplete = true;
				MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);				
			}	
		}		
	}
	
	
	
	
	/// Path to launch sequence prefab
	override public string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceMedium"; }}
	
	/// Callback, called when a group of combatants to destroy has been destroyed
	public override void OnGroupDestroyed(string groupID)
	{
		base.OnGroupDestroyed(groupID);
		// Between-battles music plays only if the freighters have not been spawned yet; once they
		// are, the battle music stays.
		if (groupID == "Wave1" && !freighterParent.active)
		{			
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);			
		}
	}
	
	/// Callback, called when a waypoint has been reached
	///  \param waypoint the reached waypoint
	public override void OnWaypointReached(Waypoint waypoint)
	{		
		if (waypoint.name == "Waypoint1")
		{
			firstWave.SetActiveRecursively(true);
			waypoint2.SetActiveRecursively(true);
			
			MainGame.Instance.inGameGUI.ShowMessage("Waypoint reached!");
			
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
		if (waypoint.name == "Waypoint2")
		{
			MainGame.Instance.inGameGUI.ShowMessage("Enemy freighters in range!");
			inGameGUI.ShowMessage(DialogueCharacter.ENEMY_EUROPASAURUS, "[ffffff]Reinforcements[-] are less than\n" +
				"[ffffff]one minute[-] away! Keep the \nhumans away from us!", false, false);
			
			ActiveObjectAtPlayerPos(freighterParent);
			
			// Starts the reinforcement countdown; reaching Waypoint2 again restarts it from 30.
			reinforcementsCounter = 30.0f;
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
	}	
	
	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment = Environment.System2;
	}
	
	/// Activates reinforcements when timer spent
	private float reinforcementsCounter = -1;	
	/// <summary>
	/// -1 marks the timer as off. From a 30-second start at 0.02-second frames, it counts down for
	/// about 1500 frames, then snaps back to -1 so the reinforcements spawn once per start.
	/// </summary>
	void Update()
	{
		if (reinforcementsCounter != -1)
		{
			reinforcementsCounter -= GlobalTime.smoothDeltaTime;	
			if (reinforcementsCounter <= 0)
			{			
				reinforcementsCounter = -1;
				ActiveObjectAtPlayerPos(reinforcementsParent);
				inGameGUI.ShowMessage(DialogueCharacter.ENEMY_PACHYCEPHALOSAUR,
									  "Did someone call \nfor reinforcements?", false, false);	
			}
		}
	}
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "7, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "We trashed a pair of enemy freighters today!\n" +
			"Commander Specter was right, it was so much fun!";
		GameStateManager.Instance.currentMissionReport.lesson = "A group of Pterodactyls is called a \"disaster\"!";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
		
	}
}
