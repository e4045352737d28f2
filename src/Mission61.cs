/*
 * Scripts a mission in the Sol system: a first fight near Neptune at waypoint1, one hyperjump to
 * Saturn, then a wave triggered by an event and a wave at waypoint2, after which the carrier jumps
 * in for landing. The mission moves on when groups "1", "2" and "3" are destroyed, and
 * ActivateWPHome is invoked by name 4 seconds after wave 3 dies. A debris field handler subscribed
 * in Start adds a one-time remark.
 */
using System;
using UnityEngine;


public class Mission61 : BaseMission
{
	// GameObjects
	public Waypoint waypoint1;
	public GameObject wp2Parent;
	public Waypoint waypoint2;
	public DebrisField debris;
	public GameObject carrierParent;
	
	public GameObject wave1;
	public GameObject wave2;
	public GameObject wave3;
	
    // Member variables
    private int jumpCount;
    /// <summary>
    /// The field may activate several times, so this flag limits the remark to the first time.
    /// </summary>
    private bool debrisCommented;
    
    public override string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceM61"; } }

    public override void OnHyperjump()
    {
        base.OnHyperjump();
        
        jumpCount++;
        
        if(jumpCount == 1)
        {
			MainGame.Instance.Environment = Environment.SystemSolSaturn;
			// The waypoint2 group is moved to where the player exits the jump and made the current
			// target.
			wp2Parent.gameObject.SetActiveRecursively(true);
			wp2Parent.transform.position = player.transform.position;
			CurrentWaypoint = waypoint2;
			// The same 165 degree yaw is applied to the ship's rotation value, its transform and
			// the camera so that all three face the same way after the jump.
			float angle = 165f;
			player.RotationY = angle;
			player.transform.localEulerAngles = new Vector3(0, angle, 0);
			MainGame.Instance.MainCameraBehaviour.JumpToTarget();
			MainGame.Instance.MainCameraBehaviour.RotationY = angle;
			// Waves 2 and 3 stay hidden until the EventTriggerWave2 trigger or waypoint2 activates
			// them.
			wave2.SetActive(false);
			wave3.SetActive(false);
        }
    }
    
    private void OnDebrisFieldActivated(DebrisField field)
	{
		// Ensure we only say this once
		if(!debrisCommented)
		{
			debrisCommented = true;
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Looks like they [ffffff]passed\nthrough here[-], alright!", false, false, null );
		}
	}
    
	// ----------------------------------------
	// Start and initialize environment
	// ---------------------------------------- 
    protected override void Start()
    {
		base.Start();
		// Subscribing here requires the debris field to be assigned before the mission starts.
		debris.onDebrisFieldActivated += OnDebrisFieldActivated;
    }
    
    protected override void InitializeEnvironment()
    {
		MainGame.Instance.Environment = Environment.SystemSolNeptune;
    }
    
    public override void OnGroupDestroyed(String groupID)
    {
        base.OnGroupDestroyed(groupID);
		
		// Wave 1 Message Complete
		if(groupID == "1")
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Okay, [ffffff]all clear[-]! [ffffff]Jump![-]", false, false, null);
			// Clearing wave 1 is what unlocks the jump to Saturn.
			EnableJump();
		}
		
		// Wave 2 Message Complete
		if(groupID == "2" && wave3.active == false)
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
		// Wave 3
		if(groupID == "3")
		{
			// The carrier is called in 4 seconds after the final wave. ActivateWPHome is named by
			// string.
			GlobalTime.Invoke(gameObject, "ActivateWPHome", 4);
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
		}
    }
	
	public override void OnEventTriggered(IEventTrigger trigger)
	{
		base.OnEventTriggered(trigger);
		
		// Remove Discordia
		if(trigger.gameObject.name == "EventTriggerRemoveDiscordia")
		{
			// Hides the carrier when this trigger is passed.
			carrier.gameObject.SetActive(false);
		}
		
		// TriggerWave 2
		if(trigger.gameObject.name == "EventTriggerWave2")
		{
			wave2.SetActiveRecursively(true);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "We've got company!", false, false, null);
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
	}

	
    // -----------------------------------
    // Waypoint Reached !
    // ---------------------------------------- 
    public override void OnWaypointReached(global::Waypoint waypoint)
    {
        if (waypoint == waypoint1)
        {
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "[ffffff]Tyrannofortresses![-] I'll take\nthe [ffffff]left[-] one, Ace!", false, false, null);
			wave1.SetActiveRecursively(true);
		}
		if(waypoint == waypoint2)
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_TRICERATOPS, "Triferocious-- [ffffff]CHARGE!![-]", false, false, null);
			wave3.SetActiveRecursively(true);
		}
    }
    
    private void ActivateWPHome()
    {
		carrier.gameObject.SetActiveRecursively(true);
		// The carrier appears 280 units ahead of the player and 40 units to the left.
		carrier.transform.position = player.transform.position + (player.transform.forward * 280f) + (player.transform.right * -40);
		carrier.HyperjumpIn();
		// Setting this flag marks the mission as complete now that the carrier is in place for
		// landing.
		missionComplete = true;
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Excellent work! [ffffff]Land your ships[-],\nwe are preparing our [ffffff]next jump[-]!", false, false, null );
    }
    
    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
        GameStateManager.Instance.currentMissionReport.mission = "21, Junebug";
        GameStateManager.Instance.currentMissionReport.report = "We cleared out Discordia's jump route through \nNeptune and Saturn. We took out several \nTriferocious, as well as two Tyrannofortresses!";
        GameStateManager.Instance.currentMissionReport.lesson = "Sol is teeming with dinosaur ships!";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }
}
