/*
 * Scripts a two-jump mission. A timed prompt offers the player the first hyperjump, after which
 * jacques jumps in and a first wave attacks. Once that group is destroyed, jacques is disabled and
 * a satellite waypoint opens. Reaching it spawns the satellite; shield damage to it or the loss of
 * any combatant under its parent brings a second wave. Destroying the satellite opens the final
 * jump point. Control moves through base-class callbacks, delayed Invoke calls and
 * dialogue-completion delegates, with currentJump and waitingForJump telling OnHyperjump and
 * Update which phase is running.
 */
using UnityEngine;
using System;
public class Mission22Satellite : BaseMission
{
	public Waypoint jumpPoint1;
	public Waypoint jumpPoint2;
	public GameObject firstWave;
	
	public GameObject waypoint2Parent;
	public GameObject waypoint3Parent;
	public GameObject satelliteParent;
	public GameObject secondWave;
	public GameObject waypointCarrier;
	
	public BaseFighter jacques;
	
	/// <summary>
	/// Counts completed hyperjumps. OnHyperjump reads it before incrementing, so 0 means the first
	/// jump is under way and 1 means the second.
	/// </summary>
	private int currentJump = 0;
	public GameObject carrierParent;
	
	
	protected override void Start()
	{
		base.Start();
		// The first jump is offered 8 seconds after start. EnableFirstJump then waits for its
		// dialogue line to show before calling EnableJump.
		Invoke("EnableFirstJump", 8.0f);				
	}
	
	/// Path to launch sequence prefab
	override public string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceMedium"; }}
	
	/// Callback, called when a combatant has been destroyd
	///  \param comb the destroyed combatant
	public override void OnCombatantDestroyed(Combatant comb)
	{		
		base.OnCombatantDestroyed(comb);		
		// Matched by GameObject name, so the satellite must keep the name EnemySatellite for the
		// jump point to appear.
		if (comb.name == "EnemySatellite")
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			ActiveObjectAtPlayerPos(waypoint3Parent);
			MainGame.Instance.inGameGUI.ShowMessage("Comm Relay Destroyed!\nGo to Jump Point!");			
		}		
	}
	/// <summary>
	/// True from EnableFirstJump until the next hyperjump, and drives the repeating reminder in
	/// Update.
	/// </summary>
	private bool waitingForJump = false;
	private void EnableFirstJump()
	{	
		waitingForJump = true;
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "After you, Mr. Ferrara!", false,
			false,
			new InGameGUI.MessageShowingDelegate(EnableJump));
	}
	private float waitingForJumpCounter = 0.0f;
	void Update()
	{
		if(waitingForJump)
		{
			waitingForJumpCounter += GlobalTime.smoothDeltaTime;
			// Whenever more than 12 seconds of smoothed game time pass without a jump, the
			// reminder repeats and the counter restarts; e.g. at 12.02 it fires and drops back to
			// 0.
			if(waitingForJumpCounter > 12)
			{
				inGameGUI.ShowMessage(DialogueCharacter.JACQUES, 
					"Go ahead and [ffffff]jump[-], Mr. Ferrara!", false,
					true, null);
				waitingForJumpCounter = 0;
			}	
		}
	}
	
	/// Callback, called when a waypoint has been reached
	///  \param waypoint the reached waypoint
	public override void OnWaypointReached(Waypoint waypoint)
	{		
		if (waypoint.name == "Waypoint2")
		{
			MainGame.Instance.inGameGUI.ShowMessage("Comm Relay in range!");
						
			Destroy(waypoint2Parent);	
			ActiveObjectAtPlayerPos(satelliteParent);
			
			// Every combatant under the satellite parent reports its destruction to
			// OnObjectDestroyed, so losing any one of them triggers the second wave.
			foreach (Combatant c in satelliteParent.GetComponentsInChildren<Combatant>())
			{
				c.onObjectDestroyed += this.OnObjectDestroyed;
			}	
		
			// GetComponentInChildren returns one EnemySatellite, and only that one is watched for
			// projectile hits.
			BaseShip sat = satelliteParent.GetComponentInChildren<EnemySatellite>();
			sat.onHitByProjectile += this.OnSatelliteHit;
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		}
		if (waypoint.name == "Waypoint3")
		{
			MainGame.Instance.inGameGUI.ShowMessage("Jump Point reached!");
			// Marks the mission complete and re-enables jumping; the next hyperjump reaches
			// OnHyperjump with currentJump at 1.
			missionComplete = true;			
			EnableJump();
		}
	}
	
	private void OnSatelliteHit(BaseShip ship, BaseShot projectile)
	{
		for (int i=0; i < ship.Shields.NumShields; i++)
		{
			// Triggers once any shield drops below 70% of its maximum; e.g. a shield with a max of
			// 200 triggers below 140. The handler then unsubscribes itself.
			if (ship.Shields.GetShield(i) < ship.Shields.GetShieldMax(i) * 0.7f)
			{
				ActivateSecondWave();
				ship.onHitByProjectile -= this.OnSatelliteHit;
			}
		}	
	}
	
	private void OnObjectDestroyed(IDamageable obj)
	{
		ActivateSecondWave();
	}
	
	private void ActivateSecondWave()
	{
		// secondWave's active flag keeps the wave and its taunt from being spawned twice,
		// whichever trigger arrives first.
		if (!secondWave.active)
		{
			ActiveObjectAtPlayerPos(secondWave);
			inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, 
				"He's going after our relay!\n[ffffff]All raptor ships, assist![-]", false, false, null);
		}	
	}	
	
	/// Called when player hyperjumped somewhere
	public override void OnHyperjump()
	{	 
		// Still 1 here because the increment comes after this block, so this branch scores the
		// second jump.
		if (currentJump == 1) // Completed second jump
		{
			UnityEngine.Object[] ships = GameObject.FindObjectsOfType(typeof(BaseShip));
			UnityEngine.Object[] turrets = GameObject.FindObjectsOfType(typeof(EnemyTurretPlatform));
			// True when exactly one BaseShip or EnemyTurretPlatform object exists in the scene.
			bool allShipsOneShot = ships.Length + turrets.Length == 1;
			if (allShipsOneShot)
			{
				AchievementsWrapper.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0);
			}
			else
			{
				bool allShipsAlmostFullHealth = true;
				foreach (UnityEngine.Object o in ships)
				{
					BaseShip s = o as BaseShip;
					// Only friendly ships count, and any one below 90% health fails the check.
					// Turrets below are checked regardless of affinity and must have full armor.
					if (s.affinity == Affinity.FRIENDLY && GameUtils.GetHealth(s) < 0.9f)	
					{
						allShipsAlmostFullHealth = false;
						break;
					}
				}	
				
				foreach (UnityEngine.Object o in turrets)
				{
					EnemyTurretPlatform s = o as EnemyTurretPlatform;
					if (s.Armor != s.MaxArmor)
					{
						allShipsAlmostFullHealth = false;
						break;
					}
				}
				
				if(allShipsAlmostFullHealth)
				{
					AchievementsWrapper.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0);	
				}	
			}
		}
		
		base.OnHyperjump();
		currentJump++;
		
		waitingForJump = false;
		// After the first jump, jacques and the carrier are hidden, and his arrival and the first
		// wave are scheduled on GlobalTime 4 and 9 seconds out. Any later jump clears the
		// satellite area and shows the carrier instead.
		if (currentJump == 1)
		{	
			jacques.gameObject.SetActive(false);
			carrierParent.SetActive(false);
			GlobalTime.Invoke(this.gameObject, "JumpInJacques", 4.0f);
			GlobalTime.Invoke(this.gameObject, "JacquesArrived", 9.0f);					
		}
		else 
		{
			secondWave.SetActive(false);
			satelliteParent.SetActive(false);
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.None);
			ActiveObjectAtPlayerPos(carrierParent);			
		}
	}
	
	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment = Environment.System2;
	}
	
	private void JumpInJacques()
	{
		jacques.gameObject.SetActive(false);
		// Places jacques 50 units ahead of the player and 8 units to the player's left before
		// HyperjumpIn.
		jacques.transform.position = player.transform.position + 
			player.transform.forward * 50 - 
			player.transform.right * 8;
		jacques.HyperjumpIn();		
	}
	
	private void JacquesArrived()
	{
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		
		ActiveObjectAtPlayerPos(firstWave);
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "[ff0000]Incoming![-]",
							  false, false, null);
	}
	
	/// Callback, called when a group of combatants to destroy has been destroyed
	public override void OnGroupDestroyed(string groupID)
	{
		base.OnGroupDestroyed(groupID);	
		if (groupID == "1")
		{
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
			// Removing the WingmanAIController and zeroing speed leaves the ship turning at 25 in
			// place, staged for the dialogue in ShutDownJacques four seconds later.
			Destroy(jacques.gameObject.GetComponent<WingmanAIController>());
			jacques.gameObject.GetComponent<BaseShip>().SpeedTarget = 0;
			jacques.gameObject.GetComponent<BaseShip>().TurnVelocityTarget = 25;
			Invoke("ShutDownJacques", 4.0f);
		}
	}
	
	private void ShutDownJacques()
	{
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
			"Stupid dinosaurs... Justice\nhas been [ffffff]hit[-]! My [ffffff]main \nthrusters[-] are [ffffff]on ze Fritz![-]", false, false, null);		
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
			"I [ffffff]can't[-] navigate a [ffffff]minefield[-]\nlike this. Mr. Ferrara, I'll have \n[ffffff]to jump back[-].", false, false, null);		
		// Only the last of the three lines carries a callback, so the satellite waypoint opens
		// once the whole exchange has shown.
		inGameGUI.ShowMessage(DialogueCharacter.JACQUES,
			"You go on without me!", false, 
			false, new InGameGUI.MessageShowingDelegate(EnableSatelliteWaypoint));		
	}	
	
	private void EnableSatelliteWaypoint()
	{
		ActiveObjectAtPlayerPos(waypoint2Parent);
		// jacques jumps out 7 seconds after the waypoint appears.
		Invoke("JumpOutJacques", 7.0f);
	}
	
	private void JumpOutJacques()
	{
		jacques.HyperjumpOut();	
	}
	
	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		
		GameStateManager.Instance.currentMissionReport.mission = "6, Leghorn";
		GameStateManager.Instance.currentMissionReport.report = "Jacques took heavy damage, so I had to take out\n" +
			"the comm relay by myself. Proton Riders always\nget the job done!";
		GameStateManager.Instance.currentMissionReport.lesson = "Proximity mines are the Worst!";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Peterbot;
		
	}
	
	
}
