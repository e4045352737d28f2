/*
 * Runs a mission script that switches between being inside and outside a gas giant, driven by a
 * MissionState value and a hyperjump counter. Clearing group "1" opens waypoint 2 and puts the
 * mission in MovingOut, where Update raises the waypoint and updates the atmosphere as the player
 * nears it. The first hyperjump leaves the giant and places the waypoint 3 area. There the debris
 * field spawns wave 2, and waypoint 4 opens only once group "2" is gone and the buoy is inspected.
 * The second jump returns inside for wave 3. After group "3" dies, ActivateWPHome brings the
 * carrier in, and Update sinks it by distance during MovingIn.
 */
using UnityEngine;
using System;

public class Mission51 : BaseMission
{
	/// <summary>
	/// Update only acts in MovingOut and MovingIn; the other states leave the atmosphere and
	/// positions untouched.
	/// </summary>
	private enum MissionState { MovingToWP1, MovingOut, WP2Reached, JumpedAway, MovingIn }
	
	/// <summary>
	/// Fetched in InitializeEnvironment, destroyed and nulled on the first jump, and fetched again
	/// on the second.
	/// </summary>
	GasGiant gasGiant;
	
	public Waypoint waypoint1;
	public Waypoint waypoint2;
	public GameObject waypoint3Parent;
	public Waypoint waypoint3;
	public Waypoint waypoint4;
	public DebrisField asteroids;
	public Buoy buoy;
	
	public GameObject carrierParent;
	
	public GameObject wave1;
	public GameObject wave2;
	public GameObject wave3;
	
	private MissionState state;
	
	/// <summary>
	/// The first jump leads out of the giant; any later jump takes the inside branch.
	/// </summary>
	int jumpCount = 0;
	
	public override string PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceM51"; }
	}
	
	public override void OnHyperjump ()
	{
		base.OnHyperjump();
		
		jumpCount++;
		
		if (jumpCount == 1)
		{
			MainGame.Instance.Environment = Environment.System5OutsideGiant;
			state = MissionState.JumpedAway;
			
			Destroy(gasGiant);
			gasGiant = null;
			// The camera's child named GasGiantSphere is removed along with the component.
			Destroy(MainGame.Instance.MainCameraBehaviour.transform.FindChild("GasGiantSphere").gameObject);
			
			
			
			player.RotationY = 11;
			// The player and the camera both get heading 11, and JumpToTarget snaps the camera
			// onto the player.
			player.transform.localEulerAngles = new Vector3(0f, 11f, 0f);
			
			MainGame.Instance.MainCameraBehaviour.JumpToTarget();
			MainGame.Instance.MainCameraBehaviour.RotationY = 11;
			
			// activate next wave
			waypoint3Parent.transform.position = player.transform.position;
			waypoint3Parent.SetActiveRecursively(true);
			waypoint4.gameObject.SetActive(false);
			
			// disable wave2
			wave2.SetActive(false);
			
			CurrentWaypoint = waypoint3;
		}
		else
		{
			MainGame.Instance.Environment = Environment.System5InsideGiant;
			gasGiant = MainGame.Instance.GetComponent<GasGiant>();
			gasGiant.SetPositionInAtmosphere(0);
			
			// remove asteroids and buoy
			Destroy(asteroids.gameObject);
			
			// The buoy is flagged for deletion rather than destroyed directly.
			buoy.ActiveObj.markedForDeletion = true;
			
			
			// banter
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "Hey [ffffff]look![-] We've got one!", false, false, null);
			
			// wave 3
			wave3.SetActiveRecursively(true);
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			
			// reposition wave a little more accurately
			wave3.transform.position = player.transform.position;
		}
	}
	
	
	
	/// <summary>
	/// Makes wave 2 and the music switch happen only on the first asteroid activation.
	/// </summary>
	private bool debrisCommented = false;
	void OnDebrisFieldActivated(DebrisField field)
	{
		if(!debrisCommented)
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			debrisCommented = true;
			
			wave2.SetActiveRecursively(true);
		}
	}
	
	
	protected override void Start ()
	{
		base.Start();
		
		// gas giant in background
		gasGiant.SetPositionInAtmosphere(1);
		
		state = MissionState.MovingToWP1;
		
		// let discordia fly in area
		foreach (BaseShip ship in carrierParent.GetComponentsInChildren<BaseShip>())
		{
			// The carrier's ships must be free to leave y = 0, because Update moves carrierParent
			// vertically during MovingIn.
			ship.restrictGlobalYToZero = false;
		}
		
		asteroids.onDebrisFieldActivated += OnDebrisFieldActivated;
		
		buoy.GetComponent<Inspectable>().onObjectInspected += OnObjectInspected;
	}
	
	void OnObjectInspected (ActiveObject obj)
	{
		// When the check passes, it shows its own jump-point message instead of this one.
		if (!CheckEnemiesAndScanned())
		{
			MainGame.Instance.inGameGUI.ShowSingleLineMessage("Transmission complete!", Color.green, false);
		}
	}
	
	
	
	
	
	
	protected override void InitializeEnvironment ()
	{
		MainGame.Instance.Environment = Environment.System5InsideGiant;
		gasGiant = MainGame.Instance.GetComponent<GasGiant>();
	}
	
	
	
	
	/// <summary>
	/// Called both on inspection and when group "2" dies, so whichever of the two happens last
	/// opens waypoint 4.
	/// </summary>
	private bool CheckEnemiesAndScanned()
	{
		if (WingGroupManager.Instance.GetMembers("2").Count == 0 && buoy.GetComponent<Inspectable>().Inspected)
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Proceed to [ffffff]jump point[-]!", Color.green, false, false, null, false, false);
			waypoint4.gameObject.SetActiveRecursively(true);
			return true;
		}
		
		return false;
	}
	
	
	
	
	
	
	
	
	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed(groupID);
		
		if (groupID == "1") {
			// activate move out
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			ActivateWP2();
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Enemies destroyed!\nProceed to [ffffff]Waypoint Beta[-]!", Color.green, false, false, null, false, false);
		}
		
		if (groupID == "2") {
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			
			if (!CheckEnemiesAndScanned())
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Enemies destroyed! Fly close\n to satellite to transmit data!", Color.green, false, false, null, false, false);
			}
		}
		
		if (groupID == "3") {
			// ActivateWPHome is called by name after 4 seconds, so the method name must match.
			GlobalTime.Invoke(this.gameObject, "ActivateWPHome", 4f, false);
			
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "Raaaaah!!", false, false, null);
			
			// The achievement is reported only if the player still has full armor.
			if (player.Armor == player.MaxArmor)
			{
				AchievementsWrapper.ReportProgress("YOUR_ACHIEVEMENT_ID", 100);
			}
		}
	}
	
	
	
	
	
	private void Update()
	{
		if(gameOver)
			return;
		
		// These are defaults; MovingIn overrides startDist to -100.
		float startDist = 300;
		float endDist = 1000;
		
		
		switch(state)
		{
			case MissionState.MovingOut:
				// gasgiant
				float dist = Vector3.Distance(waypoint2.transform.position, player.transform.position);
				float posInAtmo = MathUtils.RangeToRange(dist, startDist, endDist, 0, 1, true);
				
				Vector3 wpPos = waypoint2.transform.position;
				// Example: posInAtmo 0.5 lifts waypoint 2 to y = 100; at 1 it is at y = 200.
				wpPos.y = posInAtmo * 200;
				waypoint2.transform.position = wpPos;
				
				gasGiant.SetPositionInAtmosphere(posInAtmo);
				break;
			
			case MissionState.MovingIn:
				// gasgiant
				Vector3 p1 = carrierParent.transform.position;
				// Heights are dropped so that only horizontal distance counts, since the carrier's
				// own y is changed just below.
				p1.y = 0;
				Vector3 p2 = player.transform.position;
				p2.y = 0;
				dist = Vector3.Distance(p1, p2);
				startDist = -100;
				posInAtmo = MathUtils.RangeToRange(dist, startDist, endDist, 0, 1, true);
				
				Vector3 cPos = carrierParent.transform.position;
				// posInAtmo 0 puts the carrier at y = -20 and 1 puts it at y = -320.
				cPos.y = posInAtmo * -300 - 20;
				carrierParent.transform.position = cPos;
				
				// The atmosphere value is inverted relative to MovingOut.
				gasGiant.SetPositionInAtmosphere(1 - posInAtmo);
				break;
		}
	}
	
	
	
	
	
	
	public override void OnEventTriggered (IEventTrigger trigger)
	{
		base.OnEventTriggered(trigger);
		
		// The carrier group is hidden when the trigger named EventTriggerRemoveDiscordia fires.
		if(trigger.gameObject.name == "EventTriggerRemoveDiscordia")
		{
			carrierParent.gameObject.SetActive(false);
		}
	}
	
	
	
	
	
	
	
	
	public override void OnWaypointReached(Waypoint waypoint)
	{
		if(waypoint == waypoint1)
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_PACHYCEPHALOSAUR, "Ba-hahaha! \nWe [ffffff]found them[-]!", false, false, null);
			wave1.SetActiveRecursively(true);
		}
		
		if(waypoint == waypoint2)
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Ready for hyperjump!", Color.green, false, false, null, false, false);
			state = MissionState.WP2Reached;
			EnableJump();
		}
		
		if(waypoint == waypoint3)
		{
		}
		
		if(waypoint == waypoint4)
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Ready for hyperjump!", Color.green, false, false, null, false, false);
			EnableJump();
		}
	}
	
	
	
	
	
	
	void ActivateWP2()
	{
		state = MissionState.MovingOut;
		
		waypoint2.gameObject.SetActiveRecursively(true);
		// A fixed world offset, -1000 along x and 300 along z, regardless of heading; this also
		// enters MovingOut, so Update starts tracking it.
		waypoint2.transform.position = player.transform.position + new Vector3(-1000, 0, 300);
	}
	
	
	void ActivateWPHome()
	{
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.RUTH, "Excellent work! Transmitting \nDiscordia's coordinates now... \n[ffffff]Come on home![-]", false, false, null);
		state = MissionState.MovingIn;
		
		carrierParent.SetActiveRecursively(true);
		// The carrier appears 1100 units behind the player.
		carrierParent.transform.position = player.transform.position + player.transform.forward * -1100;
		
		// Marks the mission complete, so the landing point now starts the landing.
		missionComplete = true;
	}
	
	
	
	
	
	
	public override void OnPlayerEntersLandingPoint ()
	{
		if(MissionComplete)
		{
			// land
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Hrmpf...", Color.green, false, false, null, false, false);
				GlobalTime.Invoke(this.gameObject, "CommenceLanding", 5f, false); // wait for a few seconds before telling the player to land
				// Stops re-entry from showing the message again and scheduling a second landing.
				waitingForLanding = true;
			}
		}
		else
		{
			// show comment
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nGo [ffffff]away[-]!", Color.red, false, true, null, false, false);
		}
	}
	
	
	
	
	
	
	public override void  CreateMissionReport()
	{
		base.CreateMissionReport();
		
		// Fills the base report with this mission's fixed texts and a three-star rating.
		GameStateManager.Instance.currentMissionReport.mission = "17, Junebug";
		GameStateManager.Instance.currentMissionReport.report = "I jumped to a communications satellite in Halcyon 4a's \nfar orbit and delivered a message to Terran HQ, \nasking for supplies.";
		GameStateManager.Instance.currentMissionReport.lesson = "There's something peaceful about flying inside \ngas giants.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
