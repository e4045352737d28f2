/*
 * Scripts an escort-and-attack mission around a bomber flown by a FighterController and a
 * capital-ship cruiser. Start wires the bomber's destruction to mission failure and connects the
 * cruiser's scan and the minefield's shutdown to handlers. Update feeds the bomber's health to the
 * progress bar, parks the bomber near the cruiser and watches the cruiser's phase shield. The
 * bomber attacks only after the cruiser is scanned and the Escort1 group is destroyed, in either
 * order. Destroying the cruiser then activates the minefield and the home waypoint. Delayed steps
 * run through GlobalTime.Invoke and most recheck gameOver, so a failure in between stops the
 * sequence.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;

/// Mission against cruiser
public class Mission24CapShip : BaseMission
{
	public GameObject waypoint1;
	public GameObject waypoint2;
	public GameObject waypointHome;
	public FighterController bomberAI;
	public BaseShip bomber;
	public BaseShip enemyCruiser;
	public GameObject cruiserParent;
	public GameObject wave2Parent;	
	public GameObject mineField;
	public GameObject swarm;
	
	public bool showBomberHealth = false;
	
	/// <summary>
	/// The bomber attack needs both cruiserInspected and escort1Destroyed; the blast-shield message
	/// needs both blastShieldsDown and escort2Destroyed.
	/// </summary>
	private bool cruiserInspected = false;
	private bool escort1Destroyed = false;
	private bool escort2Destroyed = false;
	private bool blastShieldsDown = false;	
	
	private bool waitForBomberInRange = false;
	/// <summary>
	/// Distance from the cruiser, in world units, at which the bomber stops while it waits.
	/// </summary>
	private float bomberParkRange = 800.0f;
	
	protected override void Start()
	{
		base.Start();
		cruiserInspected = false;
		escort1Destroyed = false;
		escort2Destroyed = false;
		blastShieldsDown = false;
		
		// The bar shows from the start; Waypoint2 hides it and SendInBomber shows it again.
		ActivateJacquesBar();
		bomber.onObjectDestroyed += this.OnBomberDestroyed;		
		enemyCruiser.GetComponent<Inspectable>().onObjectInspected += this.OnObjectInspected;
		mineField.GetComponent<DebrisField>().onDebrisFieldDeactivated += this.OnMinefieldDeactivated;
		
		if (GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
		{	
			swarm.GetComponent<EnemyFighterSwarmVirtualLeader>().numAgents = 6;	
		}
	}

	/// Path to launch sequence prefab
	override public string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceM24"; } }
	
	private void OnMinefieldDeactivated(DebrisField field)
	{
		MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);	
	}
	
	private void OnBomberDestroyed(IDamageable obj)
	{
		inGameGUI.ProgressBarActive = false;
		OnMissionFailed("Protect Jacques' bomber!");		
	}	
	
	private void ActivateJacquesBar()
	{
		showBomberHealth = true;
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Jacques";		
		// Instantiates a copy of the loaded texture and uses it as the bar's color gradient.
		inGameGUI.ProgressBar.colorTexture = UnityEngine.Object.Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		// The bar blinks once its value falls below 0.25, a quarter of the bomber's health.
		inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
	}
	
	private void DeactivateProgressBar()
	{
		inGameGUI.ProgressBarActive = false;
	}
	
	void Update()
	{
		// bomber becomes null after JumpOutJacques, and showBomberHealth is false while the bomber
		// waits; in either case the bar is not updated.
		if (inGameGUI.ProgressBarActive && bomber != null && showBomberHealth)
		{					
			inGameGUI.ProgressBar.Value = GameUtils.GetHealth(bomber);    
		}
		
		if (enemyCruiser != null)
		{
			if (enemyCruiser.gameObject.active)
			{
				CapitalShip capShip = enemyCruiser as CapitalShip;
				float shieldStrength = capShip.phaseShieldStrength;
				// Reacts once, when the phase shield reaches exactly 0. CheckShieldsDown speaks
				// only if Escort2 is also gone, and the Escort2 handler calls it too, so the line
				// appears whichever event comes last.
				if (shieldStrength == 0 && !blastShieldsDown)
				{
					blastShieldsDown = true;
					CheckShieldsDown();
				}
			}
		}
		
		if (waitForBomberInRange)
		{
			float dist = Vector3.Distance(bomber.transform.position, enemyCruiser.transform.position);
			// E.g. a bomber 790 units away stops: its AI is switched off, turn and speed targets
			// are zeroed and the check ends. SendInBomber turns the AI back on.
			if (dist < bomberParkRange)
			{
				waitForBomberInRange = false;
				bomberAI.enabled = false;
				bomber.TurnVelocityTarget = 0;
				bomber.SpeedTarget = 0;
			}
		}
	}
	
	private void CheckShieldsDown()
	{
		if (blastShieldsDown && escort2Destroyed && enemyCruiser != null)
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
				"I have taken out her [ffffff]blast\nshields[-]! Help me [ffffff]finish her[-]!", false, false);				
		}
	}
	
	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment = Environment.System2;
	}
	
	public void OnObjectInspected(ActiveObject obj)
	{
		PS.Utils.Logger.Log("Cruiser inspected", "default");
		cruiserInspected = true;
		
		// The scan and the escort's destruction can come in either order; each handler sends the
		// bomber only if the other has already happened.
		if (escort1Destroyed)
		{
			SendInBomber();	
		}
	}
	
	public override void OnGroupDestroyed(string groupID)
	{
		base.OnGroupDestroyed(groupID);	
		// Once gameOver is set, only the base handling runs.
		if(gameOver){return;}
		
		if (groupID == "Escort2")
		{
			escort2Destroyed = true;
			CheckShieldsDown();
		}


		if (groupID == "1")
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);						
		}
		
		if (groupID == "Escort1") //Completed first group
		{
			PS.Utils.Logger.Log("escort 1 taken down. activate bomber", "default");
			escort1Destroyed = true;	
			
			if (cruiserInspected)
			{
				SendInBomber();	
			}
			else
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT,
					"Psst, hey Ace! Don't forget \nto [ffffff]scan[-] the cruiser!", false, false);	
				// Starts a reminder loop: the first check comes after 15 seconds, then one every
				// 12 seconds until the cruiser is scanned.
				GlobalTime.Invoke(this.gameObject, "CheckCruiserScanned", 15.0f);
			}
		}
	}
	
	private void CheckCruiserScanned()
	{
		if (cruiserInspected)
		{
			return;	
		}		
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT,
				"[ffffff]Fly close[-] to the cruiser to\n[ffffff]scan[-] it, Ace!", false, false);
		GlobalTime.Invoke(this.gameObject, "CheckCruiserScanned", 12.0f);
	}
	
	private void SendInBomber()
	{	
		bomberAI.enabled = true;		
		// Limits the bomber AI's targets to the cruiser.
		bomberAI.specificsToDestroy = new List<BaseShip>{ enemyCruiser };
		
		ActivateJacquesBar();
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
			"Alright, I'm coming in!", false, false);
		
		// The empty message carries ActivateWave2 as its callback, which places the wave trigger
		// after the bomber's line in the message sequence.
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE,
			string.Empty, false, false, 
			new InGameGUI.MessageShowingDelegate(ActivateWave2));
		
	}
	
	private void ActivateWave2()
	{
		// Clears the queued messages, then waits 5 seconds before launching the wave.
		MainGame.Instance.inGameGUI.ClearMessageQueue();
		GlobalTime.Invoke(this.gameObject, "ActivateWave2CB", 5.0f);
	}
	
	private void ActivateWave2CB()
	{
		if(gameOver){return;}
		wave2Parent.SetActiveRecursively(true);		
		
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_STEGOSAURUS,
			"Destroy that bomber, \nyou spike-brains!", Color.red, false, false);
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
			"They launched another\nwave! [ffffff]Cover me![-]", false, false);
		
		// Each fighter in the wave is launched from its tube after the parent has been activated.
		foreach (BaseFighter f in wave2Parent.GetComponentsInChildren<BaseFighter>())
		{
			f.LaunchFromTube();
		}
	}
	
	public override void OnCombatantDestroyed(Combatant comb)
	{	
		base.OnCombatantDestroyed(comb);
		if(gameOver){return;}
		
		if (comb.name == "EnemyCruiser")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.ENEMY_STEGOSAURUS, 
				"Raaaah!!", false, false);
			
			GlobalTime.Invoke(this.gameObject, "CruiserDestroyedCB", 3.0f);	
			// The minefield is activated as soon as the cruiser dies, before the 3-second
			// follow-up.
			mineField.SetActiveRecursively(true);
		}		
	}
	
	private void CruiserDestroyedCB()
	{	
		if(gameOver){return;}
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES, 
			"Good work, kid! I'm [ffffff]jumping[-]\nout. You head on [ffffff]home[-]!\nWatch out for that [ffffff]mine field[-]!", 
			false, false);			
		// The bomber halts in place for the 7 seconds before it jumps out.
		bomberAI.enabled = false;
		bomber.TurnVelocityTarget = 0;
		bomber.SpeedTarget = 0;
		
		GlobalTime.Invoke(this.gameObject, "JumpOutJacques", 7.0f);
		
		waypointHome.SetActiveRecursively(true);
		
		// Lets OnPlayerEntersLandingPoint take its landing branch.
		missionComplete = true;
		
		DeactivateProgressBar();
		MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
	}
	
	private void JumpOutJacques()
	{
		if(gameOver){return;}
		bomber.HyperjumpOut();
		// Cleared so that Update stops reading the bomber's health.
		bomber = null;	
	}
	
	public override void OnWaypointReached(Waypoint waypoint)
	{
		base.OnWaypointReached(waypoint);
		if(gameOver){return;}
			
		if (waypoint.name == "Waypoint1")
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);			
			waypoint2.SetActiveRecursively(true);
			swarm.SetActiveRecursively(true);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Terrordactyls!", Color.red, false, false);
		}
		if (waypoint.name == "Waypoint2")
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);			
			cruiserParent.SetActiveRecursively(true);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.JACQUES, 
				"I have ze [ffffff]cruiser[-] on my [ffffff]radar[-]!\n" +
				"I will [ffffff]stay here[-] until you've\ndealt with her [ffffff]escort[-]!", 
				false, false);
			// Turns on the parking check in Update and hides the bomber's bar until SendInBomber.
			waitForBomberInRange = true;
			
			DeactivateProgressBar();
			showBomberHealth = false;
		}
	}
		
	
	
	public override void OnPlayerEntersLandingPoint()
	{
		if (MissionComplete)
		{
			// waitingForLanding keeps repeated entries from queueing the message and the 7-second
			// CommenceLanding call again.
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.HERBERT,
					"Ace! Grab your [ffffff]flight recorder[-]\nand head on up to \n[ffffff]Double-Doctor Proton's office[-]!", false, false);
				GlobalTime.Invoke(this.gameObject, "CommenceLanding", 7.0f);
				
				waitingForLanding = true;
			}
		}
		else
		{
			// Until the mission is complete, the base class decides what entering the landing
			// point does.
			base.OnPlayerEntersLandingPoint();					
		}
	}
	
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "8, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "Jacques and I went up against an enemy cruiser today!\n" +
			"At Chen's request, I scanned the cruiser before\n" +
			"we destroyed it. I wonder what that was all about.";
		GameStateManager.Instance.currentMissionReport.lesson = "Got way close to a big dinosaur today. Too\nclose for comfort.";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
		
	}
}
