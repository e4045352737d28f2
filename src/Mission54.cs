/*
 * Scripts a two-jump mission: the player climbs out of a gas giant's atmosphere, jumps out,
 * destroys a cruiser and its escort, then guards the crippled Genghis through three fighter waves
 * until a rescue group arrives, and finally jumps back to land on the carrier. Progress comes from
 * BaseMission callbacks (waypoints, destroyed groups, hyperjumps, event triggers), from callbacks
 * handed to ShowMessage that run when their line is shown, and from delayed GlobalTime.Invoke
 * calls that name their target methods by string, so those methods must keep their names.
 * jumpCount picks what each hyperjump does, and state only gates the atmosphere ramp in Update.
 * Start uses gasGiant right after base.Start, so it relies on InitializeEnvironment having set it
 * by then.
 */
using System;
using UnityEngine;


public class Mission54 : BaseMission
{
	// Enum
	private enum MissionState
	{
	    /// <summary>
	    /// While in MovingToWP1, Update moves waypoint1 and the atmosphere every frame. Jumping
	    /// stops that, which freezes both where they were.
	    /// </summary>
	    MovingToWP1,
        Jumping
	}
	
	// GameObjects
	public Waypoint waypoint1;
	public Waypoint waypoint2;
	public GameObject carrierParent;
	public GameObject cruiserParent;
	public BaseShip peter;
	public BaseShip specter;
	public BaseShip genghis;
	public GameObject wave1;
	public GameObject wave2;
	public GameObject wave3;
	public GameObject SARParent;
    
    // Member variables
    private MissionState state;
    
	// Scripts
	private GasGiant gasGiant;
    /// <summary>
    /// Counts hyperjumps. The first jump leaves the gas giant and the second returns to it for
    /// landing.
    /// </summary>
    private int jumpCount;
    
    public override string PathToLaunchSequence { get { return "FX/LaunchSequence/LaunchSequenceM54"; } }

    public override void OnHyperjump()
    {
        base.OnHyperjump();
        
        // The counter is incremented before the checks, so the first jump is seen as 1.
        jumpCount++;
        
        if (jumpCount == 1)
        {
			MainGame.Instance.Environment = Environment.System5OutsideGiant;
			// Keeping the state at Jumping stops Update from calling into gasGiant, which is
			// destroyed and set to null on the next lines.
			state = MissionState.Jumping;
			Destroy(gasGiant);
			gasGiant = null;
			// The gas giant's sphere is a child of the main camera, so it is removed separately
			// from the GasGiant component.
			Destroy(MainGame.Instance.MainCameraBehaviour.transform.FindChild("GasGiantSphere").gameObject);
			// The logical RotationY and the transform are both set to the same -31 degree yaw so
			// that they agree before the camera snaps to the ship.
			player.RotationY = -31;
			player.transform.localEulerAngles = new Vector3(0, -31, 0);
			MainGame.Instance.MainCameraBehaviour.JumpToTarget();
			// Places waypoint2 400 units along world negative X from where the player came out of
			// the jump.
			waypoint2.transform.position = player.transform.position + new Vector3(-400, 0, 0);
			waypoint2.gameObject.SetActiveRecursively(true);
        }
        else if (jumpCount == 2)
		{
			MainGame.Instance.Environment = Environment.System5InsideGiant;
            // The GasGiant component was destroyed on the first jump, so it is fetched again here.
            gasGiant = MainGame.Instance.GetComponent<GasGiant>();
			// 0 is the value Update reached when the player was within 300 units of waypoint1, so
			// the return puts the player at the same upper atmosphere level as the earlier
			// departure.
			gasGiant.SetPositionInAtmosphere(0f);
			Destroy(SARParent);
			Destroy(genghis.gameObject);
			// The carrier appears 220 units ahead of the player and 40 units to the right.
			carrierParent.transform.position = player.transform.position + (player.transform.forward * 220f) + (player.transform.right * 40f);
			carrierParent.SetActiveRecursively(true);
			// Setting this flag lets OnPlayerEntersLandingPoint begin landing instead of turning
			// the player away.
			missionComplete = true;
		}
    }
    
	// ----------------------------------------
	// Start and initialize environment
	// ---------------------------------------- 
    protected override void Start()
    {
		base.Start();
		// 1 matches the ratio Update computes when the player is 700 or more units from waypoint1,
		// so the mission starts deep in the atmosphere.
		gasGiant.SetPositionInAtmosphere(1f);
		state = MissionState.MovingToWP1;
    }
    
    protected override void InitializeEnvironment()
    {
		MainGame.Instance.Environment = Environment.System5InsideGiant;
		gasGiant = MainGame.Instance.GetComponent<GasGiant>();
    }

	// ----------------------------------------
	// Update
	// ---------------------------------------- 
	private void Update()
    {
		// The bar only becomes active in EnableWave1. The null check keeps the update from reading
		// a destroyed Genghis.
		if(inGameGUI.ProgressBarActive && genghis != null)
		{
			inGameGUI.ProgressBar.Value = GameUtils.GetHealth(genghis);	
		}
		
       switch (state)
        {
            case MissionState.MovingToWP1:

                // move waypoint closer to Lavos depending on distance
                float distance = Vector3.Distance(waypoint1.transform.position, player.transform.position);
                float distanceMax = 300;
                float distanceMin = 700;
                // RangeToRange maps distances in the 300 to 700 span onto 0 to 1. With a linear
                // map, 500 units gives 0.5, which lifts waypoint1 to y 100 and sets the atmosphere
                // position to 0.5.
                float distanceRatio = MathUtils.RangeToRange(distance, distanceMax, distanceMin, 0f, 1f, true);
                Vector3 lavosTopPos = waypoint1.transform.position;
                // Only y is replaced, not added to, so waypoint1 stays between y 0 and y 200 while
                // keeping its x and z.
                lavosTopPos.y = distanceRatio * 200f;
                waypoint1.transform.position = lavosTopPos;
                gasGiant.SetPositionInAtmosphere(distanceRatio);
                break;
            default:
                break;
        }
    }

	public override void OnEventTriggered(IEventTrigger trigger)
	{
		base.OnEventTriggered(trigger);
		
		// Remove Discordia
		if(trigger.gameObject.name == "EventTriggerRemoveDiscordia")
		{
			// Hides the carrier group when the player passes this trigger.
			carrierParent.gameObject.SetActive(false);
		}
	}
	
    // -----------------------------------
    // Waypoint Reached !
    // ---------------------------------------- 
    public override void OnWaypointReached(global::Waypoint waypoint)
    {
        base.OnWaypointReached(waypoint);

        if (waypoint == waypoint1)
        {
            // Switching to Jumping here freezes the waypoint and atmosphere ramp once waypoint1 is
            // reached.
            state = MissionState.Jumping;
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.PETERBOT, "Peterbot reporting:\n[ffffff]Ready[-] to [ffffff]jump[-]!", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Specter [ffffff]ready[-] to jump!", false, false, null);
			// Jumping is only enabled after the third queued line has been shown.
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Yeah, yeah, we [ffffff]get it[-], you \nguys are professionals. \n[ffffff]Proton Riders GO![-]", false, false, EnableJump); // enablejump is called after genghis message
        }
        if (waypoint == waypoint2)
		{
			MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.PETERBOT, "Peterbot here: [ffffff]Three \nTackycephalos[-] guarding the \ncruiser. We're [ffffff]going in[-].", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Knock yourselves out!\nI'll be [ffffff]right here[-] with \n[ffffff]Expendable What's-his-name[-].", false, false, null);
			// The cruiser and its escort become active only when the player reaches waypoint2.
			cruiserParent.SetActiveRecursively(true);
		}
    }

    private void ActivateWP2()
    {
		waypoint2.gameObject.SetActiveRecursively(true);
		waypoint2.transform.position = player.transform.position + new Vector3(-1000, 0, 300);
    }
    
    public override void OnGroupDestroyed(String groupID)
    {
        base.OnGroupDestroyed(groupID);
		
		// Peter, Specter + Genghis Message
		if(groupID == "CruiserEscort")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "That was the last one! \nThe [ffffff]big bird[-] is [ffffff]all yours[-], guys!", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Loading [ffffff]torpedoes[-]. Hey, it's [ffffff]not \nsupposed[-] to make that [ffffff]sound[-].", false, false, null);
			// The empty-text message only carries the callback, so GenghisJamComment runs after
			// the two lines above have been shown.
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, string.Empty, false, false, GenghisJamComment); // first cb then after delay comment and after that critical one
		}
		
		// The chained callbacks run in queue order: the wingmen jump out, then Genghis explodes,
		// then wave 1 spawns. The last line stays queued during the fight.
		if(groupID == "Cruiser")
		{
			MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.FourBeats);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Nice work, Ace!", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Yeah, [ffffff]good job[-] pressing that\n[ffffff]one button[-] that did the thing!\nCan we [ffffff]go home[-] now?", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.PETERBOT, "Peterbot reporting: \n[ffffff]Ready to j--[-]", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Will you [ffffff]just \njump[-] already?", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Okay. Peter gone. Specter \ngone. I go next. [ffffff]Genghis awa--[-]", false, false, JumpOutPeterSpecter);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "What the-- [ffffff]Mayday![-] Mayday!\nThat [ffffff]jammed torpedo[-] exploded!\n[ffffff]Shield generators[-] are down!", Color.red, false, false, ExplodeGenghis);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "[ffffff]Thrusters[-] out of control! \n[ffffff]Lorentz transformer[-] destroyed! \n[ffffff]Life support--[-]", Color.red);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "--well the life support is [ffffff]fine[-],\nbut [ffffff]everything else[-] is [ffffff]dead[-].", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "[ffffff]Raptors![-] Ferrara, what are you \nstill doing here? Jump home!", Color.red, false, false, EnableWave1);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Do you want to get [ffffff]both of us[-]\nkilled? There's nothing you\ncan do for me. Go home!", false, false, null);
		}
		
		// Wave 1 Message Complete
		if(groupID == "1")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "Look, who knows when [ffffff]Search \nand Rescue[-] will show up? Are \nyou planning to shoot down \nevery [ffffff]Raptor[-] that comes \nalong until then? In a bomber?", false, false, null);
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "[ffffff]More[-] of them, Ace!", Color.red, false, false, EnableWave2);
		}
		
		// Wave 2 Message Complete
		if(groupID == "2")
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "And [ffffff]another wave[-]! \nGo get them!", Color.red, false, false, EnableWave3);;
		}
		
		if(groupID == "3")
		{
			// Rescue starts 4 seconds after the last wave dies. EnableSAR is named by string.
			GlobalTime.Invoke(gameObject, "EnableSAR", 4f);
		}
		
    }
    
	// ----------------------------------------
	// Search + Rescue Messages
	// ---------------------------------------- 
    private void EnableSAR()
    {
		inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;
		// Hides the Genghis health bar now that the fighting is over.
		inGameGUI.ProgressBarActive = false;
		
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "You th-think [ffffff]that was it?[-]\nThink you actually did it?", false, false, null);
		// The empty message exists only to run EnableSARCB after the line before it has been
		// shown.
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, string.Empty, false, false, EnableSARCB);
    }
    
    private void EnableSARCB()
    {
		// Clearing the queue drops any pending lines before the 4 second pause that leads to the
		// rescue group's arrival.
		inGameGUI.ClearMessageQueue();
		
		GlobalTime.Invoke(gameObject, "EnableSARCB2", 4f);
    }
    
    private void EnableSARCB2()
    {
		SARParent.SetActiveRecursively(true);
		// The rescue group jumps in right on Genghis's current position.
		SARParent.transform.position = genghis.transform.position;
		
		// Hyperjumpin, stop
		foreach(Transform soldier in SARParent.transform)
		{
			// The result is used without a null check, so every direct child of SARParent needs a
			// BaseShip component.
			BaseShip ship = soldier.GetComponent<BaseShip>();
			ship.HyperjumpIn();
			ship.SpeedTarget = 0;
			
			if(ship.GetComponent<WingmanAIController>() != null)
			{
				// Removing the wingman AI keeps the rescue ships stopped instead of flying off
				// after their jump.
				Destroy(ship.GetComponent<WingmanAIController>());
			}
		}
		
		MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Hey, look! [ffffff]There they are![-]", false, false, null);
		// Enabling the jump here leads to the second hyperjump, which completes the mission.
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.SPECTER, "Ace! Everything alright?\nWe'll [ffffff]take care[-] of Genghis \nfrom here. You can [ffffff]jump \nhome[-] and land.", false, false, EnableJump);
    }

	// ----------------------------------------
	// Enable + Disable Fighters
	// ---------------------------------------- 
    private void EnableWave1()
    {
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.FourBeats);
		inGameGUI.ProgressBarActive = true;
		inGameGUI.ProgressBar.LabelText = "Genghis";
		// The loaded texture is instantiated, so the bar gets its own copy.
		inGameGUI.ProgressBar.colorTexture = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/GreenToRed")) as Texture2D;
		inGameGUI.ProgressBar.CurrentBlinkMode = InGameProgressBar.BlinkMode.BlinkBelowThreshold;
		// The bar blinks once Genghis's health falls below a quarter.
		inGameGUI.ProgressBar.BlinkModeThreshold = 0.25f;
		
		wave1.SetActiveRecursively(true);
		// Each wave spawns centred on the player's position at the time it is enabled.
		wave1.transform.position = player.transform.position;
    }
    
    private void EnableWave2()
    {
		wave2.SetActiveRecursively(true);
		wave2.transform.position = player.transform.position;
    }
    
    private void EnableWave3()
    {
		wave3.SetActiveRecursively(true);
		wave3.transform.position = player.transform.position;
    }
    
    private void JumpOutPeterSpecter()
    {
		peter.HyperjumpOut();
		specter.HyperjumpOut();
    }
    
    private void ExplodeGenghis()
    {
		MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.FourBeats);
		
		// Speech bubbles move below the bar before EnableWave1 turns it on.
		inGameGUI.positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = true;
		//EXPLOSION
		GameObject splode = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
		splode.transform.position = genghis.transform.position;
		//all shields down
		genghis.Shields.SetShield(0,0);
		genghis.Shields.SetShield(1,0);
		genghis.Shields.SetShield(2,0);
		genghis.Shields.SetShield(3,0);
		genghis.shieldRechargeRate = 0;
		// Armor drops to 95% of maximum, for example 95 when MaxArmor is 100.
		genghis.Armor = genghis.MaxArmor * 0.95f;
		//remove auto AI
		Destroy(genghis.gameObject.GetComponent<FighterController>());
		//turn slowly
		genghis.gameObject.GetComponent<BaseShip>().SpeedTarget = 0;
		genghis.gameObject.GetComponent<BaseShip>().TurnVelocityTarget = 90;
    }
    
    private void GenghisJamComment()
    {
		inGameGUI.ClearMessageQueue();
		GlobalTime.Invoke(gameObject, "GenghisJamCommentCB", 3);
    }
    
    private void GenghisJamCommentCB()
    {
		MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.GENGHIS, "[ffffff]Rats![-] People, it looks like I have \na [ffffff]torpedo jammed[-] in my\n[ffffff]launcher[-]. Ferrara, [ffffff]your turn[-]. Try \nnot to blow yourself up.", Color.red, false, false, null);
    }
    
    // AI DESTROY
    // ----------------------------------------
    // Combatant destroyed
    // ---------------------------------------- 
    public override void OnCombatantDestroyed(Combatant comb)
    {
        base.OnCombatantDestroyed(comb);
        if(comb == genghis)
        {
            // Losing Genghis fails the mission at any point, including during the waves.
            OnMissionFailed("Protect Genghis! Use your\n turbo to intercept enemies \nbefore they reach him!");
        }
    }
    
    public override void CreateMissionReport()
    {
        base.CreateMissionReport();
        GameStateManager.Instance.currentMissionReport.mission = "20, Tucan";
        GameStateManager.Instance.currentMissionReport.report = "On a strike mission in Halcyon 4a's orbit, Genghis' \nbomber was badly damaged. I defended him until \nSearch and Rescue arrived.";
        GameStateManager.Instance.currentMissionReport.lesson = "It's high time for the showdown at Sol!";
        GameStateManager.Instance.currentMissionReport.stars = 3;
        GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
    }
	
	/// <summary>
	/// Landing is only possible after the second jump has set missionComplete.
	/// </summary>
	public override void OnPlayerEntersLandingPoint()
	{
		if (MissionComplete)
		{
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Where is he? Is he [ffffff]alright[-]?", Color.green, false, false);
				GlobalTime.Invoke(gameObject,"CommenceLanding",5);
				// This flag keeps repeated entries from queuing the message and CommenceLanding
				// again. Landing starts 5 seconds after the first entry.
				waitingForLanding = true;
			}
		}
		else
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission incomplete!\nGo [ffffff]away[-]!", Color.red, false, true);
		}
	}
}
