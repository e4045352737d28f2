/*
 * Runs a carrier-defence mission in which waves of torpedo ships and escorts attack the carrier,
 * whose health drives the progress bar. Group-destroyed callbacks spawn the next waves and set two
 * flags, one for torpedo waves and one for escorts. Whichever flag is set second starts a delayed
 * ending that enables the carrier's landing collider and sets missionComplete. Each frame, Update
 * compares the carrier's shield and armor ratios with the previous frame's so each warning is sent
 * once, as its threshold is crossed downward. Losing the carrier fails the mission, and a hit hook
 * on the first escort wave's aces counts player kills toward an achievement.
 */
using UnityEngine;
using System;

public class Mission53 : BaseMission {
    
    public GameObject wave1Escort;
    public GameObject wave2Escort;
    public GameObject wave3Escort;
    public GameObject wave1Torpedoships;
    public GameObject wave2Torpedoships;
    public GameObject wave3Torpedoships;
    public GameObject wave4Torpedoships;
	public GameObject waypointCarrier;
    
	GasGiant gasGiant;
    
    /// <summary>
    /// Counts kills of first-wave aces by the player. The achievement fires only when the count
    /// reaches exactly 2.
    /// </summary>
    int numAcesDestroyed;
    bool allEscortsKilled;
    bool allTorpsKilled;
    
    /// <summary>
    /// Ratios from 0 to 1, kept from the previous frame so Update can detect downward crossings.
    /// </summary>
    float carrierPhaseShieldStrength;
    bool carrierRegularShieldsDown;
    /// <summary>
    /// Latches the regular-shields warning so it shows once, even if the shields recover and fall
    /// again.
    /// </summary>
    bool notifiedPlayerOfShieldsDown;
    float carrierArmorStrength;

	public override string PathToLaunchSequence
	{
		get
		{
			return "FX/LaunchSequence/LaunchSequenceElite";
		}
	}



	protected override void Start() {
		base.Start();
		// Fills the ratios before the first Update, so its first comparison starts from the
		// carrier's real state instead of zero.
		UpdateCarrierShieldStrengths();
		
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Discordia";
		inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
		
		gasGiant.SetPositionInAtmosphere(1.0f);

		// Only aces in the first escort wave are hooked, so only they count toward the
		// achievement.
		foreach (BaseShip ship in wave1Escort.gameObject.GetComponentsInChildren<EnemyFighterMediumAce>()) {
			ship.onHitByProjectile += OnEnemyAceHit;
		}
	}


	void OnEnemyAceHit(BaseShip ship, BaseShot projectile)
	{
		// A hit that leaves the ace marked for deletion and came from the player counts as a
		// player kill.
		if (ship.ActiveObj.markedForDeletion && projectile.owner == player)
		{
			numAcesDestroyed++;

			if (numAcesDestroyed == 2)
            {
				AchievementsWrapper.ReportProgress("ACHIEVEMENT_ID_MISSION53", 100);
			}
		}
	}
		
    protected override void InitializeStartMusic()
    {
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.Beat);
    }
    
    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System5InsideGiant;
        gasGiant = MainGame.Instance.GetComponent<GasGiant>();
        
        gasGiant.SetPositionInAtmosphere(1.0f);
    }
    
    public override void OnPlayerLaunched() {
        base.OnPlayerLaunched();

		// InitialCommMessages is passed as a string, so it must keep that name. It runs 2 seconds
		// after launch.
		GlobalTime.Invoke(this.gameObject, "InitialCommMessages", 2f);
    }

	void InitialCommMessages() {

        inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "There they are, Ace, straight\nahead! Remember: [ffffff]torpedo \nships[-] are our [ffffff]priority [-]target!");
    }

    
    public override void OnCombatantDestroyed(Combatant comb) {
		base.OnCombatantDestroyed(comb);
        
        // Losing the carrier fails the mission, whatever the wave progress.
        if (comb == carrier) {
			OnMissionFailed("Take the torpedo ships out, before\nthey can take down Discordia's\nblast shields!");
        }
	}
    
    
    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);

		if (gameOver) return;

		switch (groupID)
		{
			// Torpedo waves chain from 1 to 4, and each of the first two also brings the matching
			// escort wave.
			case "Torp1":
                wave2Torpedoships.SetActiveRecursively(true);
                wave2Escort.SetActiveRecursively(true);
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "More [ffffff]torpedo ships[-]\n coming in!", Color.red);
				break;
			case "Torp2":
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "More Triferocious!", Color.red);
                wave3Torpedoships.SetActiveRecursively(true);
                wave3Escort.SetActiveRecursively(true);
				break;
			case "Torp3":

				// On Extreme, wave 3 is the last torpedo wave. Other difficulties get a fourth.
				if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Extreme)
				{
					allTorpsKilled = true;

					if (allEscortsKilled) {
						BeginEnding();
					}
				}
				else 
				{
					inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Another wave of \n[ffffff]torpedo ships[-]!", Color.red);
                	wave4Torpedoships.SetActiveRecursively(true);
				}
				break;
			case "Torp4":
				allTorpsKilled = true;
				
				// Either flag may be set second, so both this branch and CheckForEscortsKilled
				// test the other flag before starting the ending.
				if (allEscortsKilled) {
					BeginEnding();
				}
				break;

			case "Escort1":
				// Destroying an escort group also activates the next one, even if its torpedo wave
				// already did.
				wave2Escort.SetActiveRecursively(true);
				CheckForEscortsKilled();
				break;
			case "Escort2":
				wave3Escort.SetActiveRecursively(true);
				CheckForEscortsKilled();
				break;
			case "Escort3":
				CheckForEscortsKilled();
				break;
		}
    }
    
    void CheckForEscortsKilled() {
        // All three escort groups must be empty, not just the one that fell. If Escort3 is cleared
        // while Escort2 still has a member, nothing happens until Escort2 falls.
        if (WingGroupManager.Instance.GetMembers("Escort1").Count == 0
            && WingGroupManager.Instance.GetMembers("Escort2").Count == 0
            && WingGroupManager.Instance.GetMembers("Escort3").Count == 0) {
            allEscortsKilled = true;
            
            if (allTorpsKilled) {
                BeginEnding();        
            }
        }
    }

	void BeginEnding()
	{
		// EnableLanding is named as a string and runs after 2.5 seconds. It rechecks gameOver
		// because the carrier can still be lost during the wait.
		GlobalTime.Invoke(this.gameObject, "EnableLanding", 2.5f);
	}   

    void EnableLanding() {
		if (gameOver) return;

		MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);

		waypointCarrier.SetActiveRecursively(true);

        inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "What, that's it?");
        inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ffffff]Excellent work[-], Proton Riders!\nSpecter, stay in the air! Ace,\n[ffffff]land your ship[-], so we can get\u007F\nit serviced and back out there!");
        // The empty message only carries the callback, so EnableLandingPoint sits behind the two
        // lines above it in the queue.
        inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, string.Empty, false, false, EnableLandingPoint);
    }
    
    void EnableLandingPoint() {
		inGameGUI.ClearMessageQueue();
        missionComplete = true;
        // Enabling the collider is what lets OnPlayerEntersLandingPoint fire.
        carrier.GetComponentInChildren<LandingPoint>().GetComponent<Collider>().enabled = true;
    }
    
    void UpdateCarrierShieldStrengths() {
        carrierPhaseShieldStrength = carrier.phaseShieldStrength / carrier.phaseShieldStrengthMax;
        carrierRegularShieldsDown = false;
        
        for (int i = 0; i < carrier.Shields.NumShields; i++) {
            // Any single shield at or below 0.1 counts as the regular shields being down.
            if (carrier.Shields.GetShield(i) <= 0.1) {
                carrierRegularShieldsDown = true;
                break;    
            }
        }
        
        carrierArmorStrength = carrier.Armor / carrier.MaxArmor;
    }
    
    void Update() {
        
        float lastPhaseShieldStrength = carrierPhaseShieldStrength;
        float lastArmorStrength = carrierArmorStrength;
        
        UpdateCarrierShieldStrengths();
        
        // Each warning fires only on the frame its ratio crosses the threshold downward. Armor
        // going from 0.52 to 0.49 sends the 50% armor message once, and it fires again only if
        // armor first climbs back above 0.5.
        if (lastPhaseShieldStrength > 0.5f && carrierPhaseShieldStrength <= 0.5f) {
            inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Blast shields at [ffffff]50%[-]!");
        }

        // Needs the ratio to land exactly on 0.
        if (lastPhaseShieldStrength > 0.0f && carrierPhaseShieldStrength == 0.0f) {
            inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Blast shields are[-] [ffffff]down![-]\n[ff0000]All craft please assist NOW![-]");
        }

        if (!notifiedPlayerOfShieldsDown && carrierRegularShieldsDown) {
            notifiedPlayerOfShieldsDown = true;
            inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Our shields are[-] [ffffff]down![-]\n[ff0000]We can not take much more![-]");
        }

        if (lastArmorStrength > 0.5f && carrierArmorStrength <= 0.5f) {
            inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]Armor starting to[-] [ffffff]fail![-]\n[ff0000]We're about to blow![-]");
        }
		
        if (lastArmorStrength > 0.15f && carrierArmorStrength <= 0.15f) {
            inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "[ff0000]All personnel... Abandon ship! \nRepeat: [-][ffffff]Abandon ship![-]");
        }
        
        // Update has no gameOver check, so the bar keeps following carrier health while it is
        // active.
        if (inGameGUI.ProgressBarActive && carrier != null) {
            inGameGUI.ProgressBar.Value = GameUtils.GetHealth(carrier);
        }
    }
    

    public override void OnPlayerEntersLandingPoint()
    {
        if (MissionComplete)
        {
			// waitingForLanding makes repeat entries do nothing while landing is pending.
			// CommenceLanding is named as a string and runs after 0.5 seconds.
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "Clear to land!", Color.green);

				GlobalTime.Invoke(this.gameObject, "CommenceLanding", 0.5f);

				waitingForLanding = true;
			}
        }
    }

    public override void CreateMissionReport() {
        // Fields are written after the base call, so these values are what the report holds
        // afterwards.
        base.CreateMissionReport();
        
        GameStateManager.Instance.currentMissionReport.mission = "19, Junebug";
        GameStateManager.Instance.currentMissionReport.report = "Specter and I defended Discordia against several \nwaves of enemy torpedoships.";
        GameStateManager.Instance.currentMissionReport.lesson = "The Horrendous Sisters won't be bothering any \nmore Terran ships."; 
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }
}
