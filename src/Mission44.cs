/*
 * Runs a mission script. Waypoint 1 spawns a cruiser and freighter that start partly damaged.
 * After group "Cruiser1" dies, waypoint 2 opens and two more damaged cruisers appear on the
 * player; after group "Cruiser2" dies, the jump is enabled. The hyperjump swaps in a damaged
 * carrier with a dreadnought beside it and marks the mission complete. A dialogue callback then
 * starts a countdown that Update runs down, and the mission fails unless the player lands first.
 */
using UnityEngine;
using System.Linq;
using System;

public class Mission44 : BaseMission
{
	/// <summary>
	/// Countdown length in seconds, and the divisor for the progress bar fraction, so it must stay
	/// nonzero.
	/// </summary>
	private float jumpOutCounterDuration = 28;
	public GameObject waypoint1;
	public GameObject waypoint2;
	public GameObject wave1Medium;
	public GameObject cruiser1Parent;
	public EnemyCruiser cruiser1;
	public EnemyFreighter freighter1;
	public GameObject cruiser2Parent;
	public EnemyCruiser cruiser2a;
	public EnemyCruiser cruiser2b;
	public BaseFighter wingman;
	
	/// <summary>
	/// Zero means no countdown is running. ActivateJumpOut sets it to the full duration, and Update
	/// only counts down while it is nonzero.
	/// </summary>
	float jumpOutCounter = 0;
	
	public GameObject shipWreckField;
	
	
	public FriendlyCarrier carrierDamaged;
	public GameObject dreadnought;
	
	
	protected override void Start()
	{
		base.Start();
		
		shipWreckField.GetComponent<DebrisField>().onDebrisFieldActivated += OnDebrisFieldActivated;
		
		// more fighters if HARD
		if(GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
		{
			// The check is any difficulty other than Normal, not one named level. The true
			// argument also finds leaders on inactive objects, so the change takes effect before
			// Waypoint2 activates cruiser2Parent.
			EnemyFighterSwarmVirtualLeader[] swarmLeaders = cruiser2Parent.GetComponentsInChildren<EnemyFighterSwarmVirtualLeader>(true);
			foreach(EnemyFighterSwarmVirtualLeader leader in swarmLeaders)
			{
				leader.numAgents = 5; // 1 extra fighter if HARD
			}
		}
	}
	
	public override string PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceMedium"; }
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Makes the music switch only on the first debris field activation.
	/// </summary>
	private bool debrisCommented = false;
	void OnDebrisFieldActivated(DebrisField field)
	{
		if(!debrisCommented)
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			debrisCommented = true;
		}
	}
	
	
	
	
	
	
	protected override void InitializeEnvironment ()
	{
		MainGame.Instance.Environment = Environment.SystemStormInner;
	}
	
	
	
	
	
	
	private void Update()
	{
		// Comparing a float with 0 is reliable here because Mathf.Max below clamps the counter to
		// exactly 0.
		if (jumpOutCounter != 0) {
			jumpOutCounter -= GlobalTime.smoothDeltaTime;
			jumpOutCounter = Mathf.Max(jumpOutCounter, 0);
			// Example: 14 s into a 28 s count gives 14 / 28 = 0.5, the threshold at which
			// ActivateJumpOut makes the bar start blinking.
			inGameGUI.ProgressBar.Value = jumpOutCounter / jumpOutCounterDuration;
			
			// Once the counter reaches 0 it stays there, so the jump-out and the failure happen
			// only once.
			if (jumpOutCounter == 0) {
				carrier.HyperjumpOut();
				OnMissionFailed("Your carrier jumped away\nwithout you!");
			}
		}
	}
	
	
	public override void OnHyperjump ()
	{
		base.OnHyperjump();
		
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		
		// position and orient wingman
		wingman.transform.position = player.transform.position + player.transform.forward * 20 + player.transform.right * -30;
		// The wingman goes 20 units ahead of the player and 30 to the left, facing the same way as
		// the player.
		wingman.transform.localEulerAngles = player.transform.localEulerAngles;
		
		// launch wingman
		wingman.HyperjumpIn();
		
		// From here on the shared carrier reference points at the damaged carrier, so landing and
		// the jump-out in Update use it.
		this.carrier = this.carrierDamaged;
		
		// position carrier
		this.carrier.transform.position = player.transform.position + player.transform.forward * 600 + player.transform.right * 50;
		// RotationY and the transform both get the same heading, 160 degrees past the player's, so
		// the two stay consistent.
		this.carrier.RotationY = this.player.RotationY + 160;
		carrier.transform.localEulerAngles = new Vector3(0, 160+this.player.RotationY, 0);
		
		
		// The carrier is left at 20% of its maximum armor.
		this.carrier.Armor = this.carrier.MaxArmor * 0.2f;
		this.carrier.gameObject.SetActiveRecursively(true);
		
		// destroy carrier's shields
		this.carrier.Shields.SetShield(0, 0);
		// Only shield indices 0 and 1 are zeroed, and the phase shield is cleared as well.
		this.carrier.Shields.SetShield(1, 0);
		this.carrier.phaseShieldStrength = 0;
		
		// position dreadnought beside the carrier and prepare it for this mission
		dreadnought.SetActiveRecursively(true);
		// The dreadnought sits 350 units to the player's right of the carrier.
		dreadnought.transform.position = carrier.transform.position + player.transform.right * 350;
		dreadnought.GetComponent<EnemyDreadnought>().PrepareForM44();
		
		// The mission counts as complete as soon as the jump lands, so OnPlayerEntersLandingPoint
		// lets the player land while the countdown runs.
		missionComplete = true;
		
		inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "What in the void is [ffffff]that thing[-]?", false, false, null);
		// The countdown is not started here. It is passed as this message's callback,
		// ActivateJumpOut.
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Proton Riders! We've taken \n[ffffff]heavy damage[-]! Land \n[ffffff]immediately[-]! We're jumping \nout of the system!", Color.red, false, false, (InGameGUI.MessageShowingDelegate)ActivateJumpOut, false, false);
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "You heard her, Ace!" + "\nEmergency landing! [ffffff]NOW![-]", false, false, null);
	}
	
	private void ActivateJumpOut()
	{
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Jump Count-Down";
		// Each call loads the gradient and instantiates a new copy for the bar.
		inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		inGameGUI.ProgressBar.BlinkModeThreshold = 0.5f;
		
		// Making the counter nonzero is what makes Update begin ticking it down.
		this.jumpOutCounter = this.jumpOutCounterDuration;
	}
	
	
	
	
	
	
	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed(groupID);
		
		// Group "1" only changes the music. Waypoint 2 is opened later, by the Cruiser1 branch.
		if (groupID == "1") {
			// continue on to WP2 and destroy Cruiser
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
		if (groupID == "Cruiser1") {
			// comment
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Pretty!", false, false, null);
			// ActivateWP2 runs through this message's callback.
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Ready for Waypoint Beta?", false, false, (InGameGUI.MessageShowingDelegate)ActivateWP2);
			
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
		
		if (groupID == "Cruiser2") {
			// comment
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "That's all of them.", false, false, null);
			// EnableJump is attached to the last message, so jumping unlocks through the dialogue.
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Let's [ffffff]jump home[-].\nThat was fun!", false, false, (InGameGUI.MessageShowingDelegate)EnableJump);
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		}
		
	}
	
	
	void ActivateWP2()
	{
		waypoint2.SetActiveRecursively(true);
		// The offset is in world axes and ignores the player's heading: 800 units along x and -450
		// along z.
		Vector3 wp2Offset = new Vector3(800, 0, -450);
		waypoint2.transform.position = player.transform.position + wp2Offset;
	}
	
	
	
	
	
	
	public override void OnEventTriggered (IEventTrigger trigger)
	{
		// Triggers are matched by GameObject name, so a renamed trigger object stops matching.
		switch(trigger.gameObject.name)
		{
			case "EnemyTriggerMedium":
				wave1Medium.SetActiveRecursively(true);
				
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Tackycephalos fighters!", Color.red, false, false, null, false, false);
				MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
				break;
		}
	}
	
	
	
	
	
	
	
	public override void OnWaypointReached (Waypoint waypoint)
	{
		// Waypoints are matched by name string, unlike Mission51, which compares references.
		if(waypoint.name == "Waypoint1")
		{
			// disable carrier
			carrier.gameObject.SetActive(false);
			
			
			MainGame.Instance.inGameGUI.ShowMessage("[ff0000]Enemy cruiser in range![-]");
			
			cruiser1Parent.SetActiveRecursively(true);
			
			// set health
			cruiser1.phaseShieldStrength = 0;
			cruiser1.Shields.SetShield(0, cruiser1.Shields.GetShieldMax(0) * 0.4f);
			cruiser1.Shields.SetShield(1, cruiser1.Shields.GetShieldMax(1) * 0.7f);
			cruiser1.Shields.SetShield(2, cruiser1.Shields.GetShieldMax(2) * 0.1f);
			cruiser1.Shields.SetShield(3, cruiser1.Shields.GetShieldMax(3) * 0.6f);
			cruiser1.Armor = cruiser1.MaxArmor * 0.6f;
			
			freighter1.Shields.SetShield(0, freighter1.Shields.GetShieldMax(0) * 0.8f);
			freighter1.Shields.SetShield(1, freighter1.Shields.GetShieldMax(1) * 0.4f);
			freighter1.Shields.SetShield(2, freighter1.Shields.GetShieldMax(2) * 0.7f);
			freighter1.Shields.SetShield(3, freighter1.Shields.GetShieldMax(3) * 0.7f);
			freighter1.Armor = freighter1.MaxArmor * 0.8f;
			
			
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
		
		if(waypoint.name == "Waypoint2")
		{
			MainGame.Instance.inGameGUI.ShowMessage("[ff0000]Enemies in range![-]");
			
			cruiser2Parent.SetActiveRecursively(true);
			// The whole second group is moved onto the player, so the fight starts immediately.
			cruiser2Parent.transform.position = player.transform.position;
			
			// set health
			cruiser2a.phaseShieldStrength = 0;
			cruiser2a.Shields.SetShield(0, cruiser2a.Shields.GetShieldMax(0) * 0.5f);
			cruiser2a.Shields.SetShield(1, cruiser2a.Shields.GetShieldMax(1) * 0.3f);
			cruiser2a.Shields.SetShield(2, cruiser2a.Shields.GetShieldMax(2) * 0.2f);
			cruiser2a.Shields.SetShield(3, cruiser2a.Shields.GetShieldMax(3) * 0.25f);
			cruiser2a.Armor = cruiser2a.MaxArmor * 0.4f;
			
			cruiser2b.phaseShieldStrength = 0;
			cruiser2b.Shields.SetShield(0, cruiser2b.Shields.GetShieldMax(0) * 0.8f);
			cruiser2b.Shields.SetShield(1, cruiser2b.Shields.GetShieldMax(1) * 0.1f);
			cruiser2b.Shields.SetShield(2, cruiser2b.Shields.GetShieldMax(2) * 0.25f);
			cruiser2b.Shields.SetShield(3, cruiser2b.Shields.GetShieldMax(3) * 0.1f);
			cruiser2b.Armor = cruiser2b.MaxArmor * 0.3f;
			
			
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
	}
	
	
	
	
	
	
	
	public override void OnPlayerEntersLandingPoint ()
	{
		// Before completion the carrier only refuses the landing.
		if(MissionComplete)
		{
			// land
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Clear to land!\nGo, go, GO!", Color.green, false, false, null, false, false);
				GlobalTime.Invoke(this.gameObject, "CommenceLanding", 0.5f, false); // wait a moment before telling the player to land
				waitingForLanding = true;
			}
		}
		else
		{
			// show comment
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Still not talking to you,\nyou brute.", Color.red, false, true, null, false, false);
		}
	}
	
	
	
	
	
	
	public override void  CreateMissionReport()
	{
		base.CreateMissionReport();
		
		// Fills the report that the base method created with this mission's fixed texts and a
		// three-star rating.
		GameStateManager.Instance.currentMissionReport.mission = "16, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "Coming home from our strike mission, we found that \nDiscordia was under attack by a huge dinosaur \nvessel! We performed emergency landings.";
		GameStateManager.Instance.currentMissionReport.lesson = "Whatever just hit us, it hit us hard.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
