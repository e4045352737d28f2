/*
 * Runs a carrier-defence mission in waves. Shortly after launch, queued messages activate wave 1.
 * Destroying group "1" brings wave 2 plus a 45-second timer for wave 3. Once groups "2" and "3"
 * are both cleared, the landing point opens and the mission is marked complete. Destruction of the
 * inherited carrier fails the mission. Each frame, Update recomputes the carrier's blast-shield,
 * regular-shield and armour ratios and compares them with the previous frame's values, so each
 * warning fires on the frame a threshold is crossed.
 */
using UnityEngine;
using System;
using PS.Utils;

public class Mission14 : BaseMission
{
	public GameObject wave1, wave2, wave3;
	public GameObject waypointCarrier;
	
	/// <summary>
	/// Guards ActivateWave3. It can be reached from the 45-second timer and from group "2" being
	/// destroyed, so wave 3 is announced and activated only once.
	/// </summary>
	private bool wave3Activated;
	
	// shields: notify player when they go down
	private float carrierPhaseShieldStrength;
	/// <summary>
	/// True while any single regular shield reads 0.1 or less; recomputed every frame.
	/// </summary>
	private bool carrierRegularShieldsDown;
	/// <summary>
	/// Limits the shields-down message to one showing, even if the shields recover and fail again.
	/// </summary>
	private bool notifiedPlayerOfShieldsDown;
	private float carrierArmorStrength;
	
	protected override void Start()
	{
		base.Start();
		
		MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.Beat);
		
		// Seeds the previous-frame ratios, so the first Update compares against the carrier's
		// starting state rather than zero.
		UpdateCarrierShieldStrengths();
		
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Discordia";
		inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed"))
			as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		inGameGUI.ProgressBar.BlinkModeThreshold = .25f;
	}
	
	public override string PathToLaunchSequence {
		get { return "FX/LaunchSequence/LaunchSequenceDefendDiscordia"; }
	}
	
	public override void OnPlayerLaunched ()
	{
		base.OnPlayerLaunched ();
		GlobalTime.Invoke(gameObject, "InitialCommMessages", 2);
	}
	
	private void InitialCommMessages()
	{
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ffffff]Wing Gamma[-] is airborne!\nBeta wing back for refuelling.");
		
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Remember: take out those\n[ffffff]torpedo boats[-] first. Hit ze \n[ffffff]turbo[-] to reach them faster. You \ncan see Discordia's [ffffff]damage[-]\nat ze [ffffff]top of your screen[-].");
		
		// This message's showing callback starts wave 1, so the enemies appear together with the
		// warning.
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, @"Long-range sensors are picking 
up [ffffff]enemy vessels[-]!", Color.red, messageShowingCallback: ActivateWave1);
	}
	
	private void ActivateWave1()
	{
		wave1.SetActiveRecursively(true);
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
	}
	
	public override void OnCombatantDestroyed (Combatant comb)
	{
		base.OnCombatantDestroyed (comb);
		
		// you lose if aircraft carrier is destroyed
		if(comb == carrier) OnMissionFailed("Take the torpedo boats out, before\nthey can take down Discordia's\nblast shields!");
	}
	
	public override void OnGroupDestroyed (string groupID)
	{
		base.OnGroupDestroyed (groupID);
		
		// Groups destroyed after a win or loss are ignored.
		if(gameOver) return;
		
		if(groupID == "1") {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ffffff]Great shot[-], wing Gamma!");
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]More torpedo boats\ncoming in![-]", messageShowingCallback: ActivateWave2);
			// Wave 3 arrives after 45 seconds even if wave 2 is still alive; destroying group "2"
			// first brings it forward.
			GlobalTime.Invoke(this.gameObject, "ActivateWave3", 45);
			
		} else if(groupID == "2") {
			// Landing needs both groups "2" and "3" to be empty. Whichever of them is destroyed
			// last finds the other's member count at zero and schedules EnableLanding.
			if(!wave3Activated) {
				ActivateWave3();
			} else if(WingGroupManager.Instance.GetMembers("3").Count == 0) {
				GlobalTime.Invoke(this.gameObject, "EnableLanding", 5);
			}
			
		} else if(groupID == "3") {
			PS.Utils.Logger.Log("Group 3 destroyed!");
			
			if(WingGroupManager.Instance.GetMembers("2").Count == 0) {
				GlobalTime.Invoke(this.gameObject, "EnableLanding", 5);
			}
		}
	}
	
	private void ActivateWave2()
	{
		wave2.SetActiveRecursively(true);
	}
	
	private void ActivateWave3()
	{
		if(!wave3Activated) {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Another wave just jumped in![-]");
			wave3.SetActiveRecursively(true);
			wave3Activated = true;
		}
	}
	
	private void EnableLanding()
	{
		// Re-checked because five seconds pass between scheduling and this call, and the carrier
		// may be lost in between.
		if(gameOver) return;
		
		MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);
		
		waypointCarrier.SetActiveRecursively(true);
		
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ffffff]All quiet[-] on the long range \nsensors! We think that was the\n[ffffff]last wave[-], wing Gamma!");

		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Outstanding work, Ace Ferrara!\n[ffffff]Double-Doctor Proton[-] wants\nto see you in his [ffffff]office[-]!");
		
		// An empty message queued after the two above acts only as a hook: its showing callback
		// runs EnableLandingPoint.
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, string.Empty, messageShowingCallback: EnableLandingPoint);
	}
	
	private void EnableLandingPoint()
	{
		// Clears the queue first. The bonus check below compares absolute blast-shield strength
		// with half the maximum; for example, a maximum of 800 needs 400 or more.
		inGameGUI.ClearMessageQueue();
		
		// bonus for keeping the blast shields at half strength or more
		if(carrier.phaseShieldStrength >= carrier.phaseShieldStrengthMax * .5f) {
			AchievementsWrapper.ReportProgress("YOUR_ACHIEVEMENT_ID", 100);
		}
		
		missionComplete = true;
		// The landing point's collider is enabled only here, after missionComplete is set.
		carrier.GetComponentInChildren<LandingPoint>().GetComponent<Collider>().enabled = true;
	}
	
	private void UpdateCarrierShieldStrengths()
	{
		// Blast shields and armour are stored as current/maximum ratios. The regular shields count
		// as down as soon as one of them is at or below 0.1, without averaging.
		carrierPhaseShieldStrength = carrier.phaseShieldStrength / carrier.phaseShieldStrengthMax;
		
		carrierRegularShieldsDown = false;
		for(int i = 0; i < carrier.Shields.NumShields; i++) {
			if(carrier.Shields.GetShield(i) <= .1) {
				carrierRegularShieldsDown = true;
				break;
			}
		}
		
		carrierArmorStrength = carrier.Armor / carrier.MaxArmor;
	}
	
	private void Update()
	{
		// The previous frame's ratios are captured before recomputing, so each check below fires
		// only on the crossing frame. For example, blast shields dropping from 0.52 to 0.49 shows
		// the 50% message once, and staying at 0.49 shows nothing more.
		float phase = carrierPhaseShieldStrength;
		float armor = carrierArmorStrength;
		
		UpdateCarrierShieldStrengths();
		if(phase > .5f && carrierPhaseShieldStrength <= .5f) {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Blast shields at [ffffff]50%[-]!");
		}
		// This check needs the ratio to reach exactly 0, so a value left slightly above zero never
		// triggers it.
		if(phase > 0 && carrierPhaseShieldStrength == 0) {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Blast shields are[-] [ffffff]down![-]\n[ff0000]All craft please assist NOW![-]");
		}
		
		if(!notifiedPlayerOfShieldsDown && carrierRegularShieldsDown) {
			notifiedPlayerOfShieldsDown = true;
			
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Our shields are[-] [ffffff]down![-]\n[ff0000]We can not take much more![-]");
		}
		
		// The armour warnings at 50% and 15% work the same way. A single frame dropping from above
		// 0.5 to below 0.15 shows both.
		if(armor > .5f && carrierArmorStrength <= .5f) {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Armor starting to[-] [ffffff]fail![-]\n[ff0000]We're about to blow![-]");
		}
		if(armor > .15f && carrierArmorStrength <= .15f) {
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]All personnel... Abandon ship! \nRepeat: [-][ffffff]Abandon ship![-]");
		}
		
		// update progress bars
		if (inGameGUI.ProgressBarActive && carrier != null)
			inGameGUI.ProgressBar.Value = GameUtils.GetHealth(carrier);
		
	}
	
	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment =  Environment.System1;
	}
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "4, Sparrow";
		GameStateManager.Instance.currentMissionReport.report = "Discordia was under attack by dinosaur" +
			" torpedo ships!\nSneaky Jacques and I fought off three waves!";
		GameStateManager.Instance.currentMissionReport.lesson = "Double-Doctor Proton wants to see me! In person!!";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
