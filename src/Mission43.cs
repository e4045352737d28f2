/*
 * Scripts a defence mission in which the player protects the carrier from two enemy cruisers'
 * torpedo salvos and fighter waves. Losing the first enemy group starts the first cruiser's timed
 * salvo schedule. Losing the second group jumps in the second cruiser with its own schedule, which
 * ends with friendly bombers arriving. Each step is scheduled by method name through
 * GlobalTime.Invoke and rechecks gameOver when it runs, because the mission may be lost in the
 * meantime. Each frame, Update pulls the camera offset toward the nearest torpedo, and once no
 * hostile combatant remains the mission opens the carrier's landing point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mission43 : BaseMission
{
	public EnemyCruiser cruiser1, cruiser2;
	public GameObject wave2, wave3;
	public GameObject bombers;
	public GameObject waypointHome;
	/// <summary>
	/// Latch so the shield warning is queued once, although Update checks the shields every frame.
	/// </summary>
	private bool capShieldsDown;
	/// <summary>
	/// Number of salvos fired by each cruiser; the count picks the warning message.
	/// </summary>
	private int c2Salvo, c1Salvo;

	protected override void Start()
	{
		base.Start();
	}

	void Update()
	{
		if (carrier != null && !carrier.PhaseShieldsUp)
		{
			if (!capShieldsDown) inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]Our blast shields are down! \n[-][ffffff]We can't take another hit![-]");
			capShieldsDown = true;
		}

		if (player == null) return;
		// Starts at float.MaxValue so any torpedo found is nearer; with no torpedo present it
		// stays huge even after the square root.
		float distSqr = float.MaxValue;
		List<ActiveObject> objs = MainGame.Instance.ActiveObjects;
		Vector3 playerPos = player.CenterPosition;
		foreach (ActiveObject obj in objs)
		{
			if (obj.mainBehaviour is CapShipTorpedo)
			{
				// Squared distances are compared to avoid a square root per torpedo; only the
				// minimum is rooted.
				float tempDistSqr = Vector3.SqrMagnitude(obj.transform.position - playerPos);
				distSqr = Mathf.Min(distSqr, tempDistSqr);
			}
		}
		// From here distSqr holds the plain distance to the nearest torpedo, despite its name.
		distSqr = Mathf.Sqrt(distSqr);
		// The mapped value is cubed, doubled and raised by 1, so a mapped 0 gives an offset of 1,
		// 0.5 gives 1.25 and 1 gives 3.
		MainGame.Instance.MainCameraBehaviour.OffsetTarget = Mathf.Pow(MathUtils.RangeToRange(distSqr, 30, 60, 1, 0, true), 3) * 2 + 1;
	}

	public override string PathToLaunchSequence
	{
		get { return "FX/LaunchSequence/LaunchSequenceLight1"; }
	}

	protected override void InitializeStartMusic ()
	{
		// Both clips are started without beat alignment at mission start.
		MusicManager.Instance.PlayClip("Idle", MusicManager.Alignment.None);
		MusicManager.Instance.PlayClip("Battle", MusicManager.Alignment.None);
	}

	public override void OnCombatantDestroyed (Combatant comb)
	{
		if (gameOver) return;

		base.OnCombatantDestroyed(comb);

		// Losing the carrier fails the mission, but the rest of this call still runs.
		if (comb == carrier)
		{
			OnMissionFailed("It only takes two torpedoes \nto destroy Discordia. Shoot them \nall down!");
		}

		// The scan stops at the first hostile combatant; only when none remain is the finish
		// scheduled.
		bool allEnemiesDestroyed = true;
		foreach (ActiveObject obj in MainGame.Instance.ActiveObjects)
		{
			if (obj.mainBehaviour is Combatant && (obj.mainBehaviour as Combatant).affinity == Affinity.HOSTILE)
			{
				allEnemiesDestroyed = false;
				break;
			}
		}
		if (comb == cruiser1)
		{
			inGameGUI.ShowMessage(DialogueCharacter.JACQUES, "Payback time.");
		}
		// FinishGame runs 3 s later and rechecks gameOver, so a failure in between cancels it.
		if (allEnemiesDestroyed) GlobalTime.Invoke(gameObject, "FinishGame", 3f);
	}

	void FinishGame()
	{
		if (gameOver) return;

		MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.FourBeats);
		waypointHome.SetActiveRecursively(true);
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "A-All craft, [ffffff]return home[-]!\nAnd-- good work!");
		// An empty message that only carries EnableLandingPoint as its callback, so landing opens
		// after the previous line.
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, string.Empty, false, false, EnableLandingPoint);
	}

	void EnableLandingPoint()
	{
		if (gameOver) return;

		// The queue is cleared before landing is unlocked; enabling the collider is what lets the
		// player reach the landing handler.
		inGameGUI.ClearMessageQueue();
		missionComplete = true;
		// The carrier needs a LandingPoint child with a Collider, or this line throws.
		carrier.GetComponentInChildren<LandingPoint>().GetComponent<Collider>().enabled = true;
	}

	protected override void InitializeEnvironment()
	{
		MainGame.Instance.Environment = Environment.SystemStormInner;
	}

	public override void OnPlayerLaunched()
	{
		base.OnPlayerLaunched();
		GlobalTime.Invoke(gameObject, "InitialCommMessages", 2f);
	}

	public override void OnPlayerEntersLandingPoint()
	{
		if (MissionComplete)
		{
			if (!waitingForLanding)
			{
				MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "You are cleared to land!\nWelcome home!", Color.green);
				GlobalTime.Invoke(gameObject, "CommenceLanding", 5f);
				// waitingForLanding stops repeated entries from scheduling CommenceLanding more
				// than once.
				waitingForLanding = true;
			}
		}
		else
		{
			MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "Mission incomplete!\nDo [ffffff]not[-] land!", Color.red, false, true);
		}
	}

	void InitialCommMessages()
	{
		inGameGUI.ShowMessage(DialogueCharacter.ENEMY_RAPTOR, "Ba-hahaha! A [ffffff]single Sparrow![-]\nThis is going to be great!");
	}

	void LaunchWave2()
	{
		if (gameOver) return;
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]They're launching [-][ffffff]Raptors, Ace![-]");
		wave2.SetActiveRecursively(true);
		// Fighters are collected after activation because GetComponentsInChildren skips inactive
		// objects by default.
		BaseFighter[] fighters = wave2.GetComponentsInChildren<BaseFighter>();
		foreach (BaseFighter fighter in fighters)
		{
			fighter.LaunchFromTube();
		}
	}

	void LaunchWave3()
	{
		if (gameOver) return;
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]Raptors![-]");
		wave3.SetActiveRecursively(true);
		BaseFighter[] fighters = wave3.GetComponentsInChildren<BaseFighter>();
		foreach (BaseFighter fighter in fighters)
		{
			fighter.LaunchFromTube();
		}
	}

	void OpenCruiser2Door()
	{
		if (gameOver) return;
		cruiser2.OpenLeftDoor();
	}

	void LaunchCruiser2SalvoFromOpenDoor()
	{
		if (gameOver) return;
		// A salvo fires three torpedoes, at 0.01, 2.5 and 5 s, and closes the door at 10 s; the
		// shown schedules open the door 5 to 10 s before this runs.
		GlobalTime.Invoke(cruiser2.gameObject, "FireLeftTorpedo", 0.01f);
		GlobalTime.Invoke(cruiser2.gameObject, "FireLeftTorpedo", 2.5f);
		GlobalTime.Invoke(cruiser2.gameObject, "FireLeftTorpedo", 5f);
		GlobalTime.Invoke(cruiser2.gameObject, "CloseLeftDoor", 10f);
		c2Salvo++;
		// Only the first two salvos from the second cruiser get a warning; later ones fire without
		// a message.
		switch (c2Salvo)
		{
			case 1:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]The second cruiser\n [-][ffffff]launched torpedoes![-]");
				break;
			case 2:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ffffff]More [-][ff0000]incoming torpedoes!\n Second cruiser![-]");
				break;
		}
	}

	void OpenCruiser1Door()
	{
		if (gameOver) return;
		cruiser1.OpenRightDoor();
	}

	void LaunchCruiser1SalvoFromOpenDoor()
	{
		if (gameOver) return;
		GlobalTime.Invoke(cruiser1.gameObject, "FireRightTorpedo", 0.01f);
		GlobalTime.Invoke(cruiser1.gameObject, "FireRightTorpedo", 2.5f);
		GlobalTime.Invoke(cruiser1.gameObject, "FireRightTorpedo", 5f);
		GlobalTime.Invoke(cruiser1.gameObject, "CloseRightDoor", 10f);
		c1Salvo++;
		// With the shown schedules, salvos 1 to 3 come from the Enemies1 timeline and the fourth
		// from JumpInCruiser2, which fits the first-cruiser wording of case 4.
		switch (c1Salvo)
		{
			case 1:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]They're [-][ffffff]firing torpedoes![-]");
				break;
			case 2:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ffffff]More [-][ff0000]incoming torpedoes![-]");
				break;
			case 3:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ffffff]Another [-][ff0000]salvo of torpedoes![-]");
				break;
			case 4:
				inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]The first cruiser is\nlaunching torpedoes![-]");
				break;
		}
	}

	public override void OnGroupDestroyed(string groupID)
	{
		if (gameOver) return;
		
		base.OnGroupDestroyed(groupID);

		if (groupID == "Enemies1")
		{
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ff0000]They're opening their [-][ffffff]torpedo\nbay[-][ff0000]! Get ready to [-][ffffff]shoot down[-][ff0000] \nany torpedos they launch![-]");
			// Timeline from here: door now, salvo at 10 s, door at 37 s, salvo at 40 s, Raptor
			// wave 2 at 57 s, door at 67 s, salvo at 70 s.
			OpenCruiser1Door();
			GlobalTime.Invoke(gameObject, "LaunchCruiser1SalvoFromOpenDoor", 10f);
			GlobalTime.Invoke(gameObject, "OpenCruiser1Door", 37f);
			GlobalTime.Invoke(gameObject, "LaunchCruiser1SalvoFromOpenDoor", 40f);
			GlobalTime.Invoke(gameObject, "LaunchWave2", 57f);
			GlobalTime.Invoke(gameObject, "OpenCruiser1Door", 67f);
			GlobalTime.Invoke(gameObject, "LaunchCruiser1SalvoFromOpenDoor", 70f);
		}
		if (groupID == "Enemies2")
		{
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "Ace, keep them at bay for\n[ffffff]a few more minutes[-]! We have\na wave of [ffffff]our bombers \nreturning[-] home soon!");
			// JumpInCruiser2 runs as the callback of this second message.
			inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "Oh my days! [ffffff]Another cruiser[-]!\n[ffffff]Watch [-]for launching [ffffff]torpedoes![-]", Color.red, false, false, JumpInCruiser2);
		}
	}

	void JumpInCruiser2()
	{
		if (gameOver) return;
		cruiser2.gameObject.SetActiveRecursively(true);
		cruiser2.HyperjumpIn();
		// Delays count from the cruiser's arrival: its door opens at 5 s and its salvo fires at 15
		// s, the first cruiser's door opens at 30 s and its salvo fires at 35 s, and wave 3
		// launches at 45 s.
		GlobalTime.Invoke(gameObject, "OpenCruiser2Door", 5f);
		GlobalTime.Invoke(gameObject, "LaunchCruiser2SalvoFromOpenDoor", 15f);
		GlobalTime.Invoke(gameObject, "OpenCruiser1Door", 30f);
		GlobalTime.Invoke(gameObject, "LaunchCruiser1SalvoFromOpenDoor", 35f);
		GlobalTime.Invoke(gameObject, "LaunchWave3", 45f);
		// On any difficulty other than Normal, the second cruiser fires a second salvo at 55 s and
		// the bombers arrive at 60 s instead of 55 s.
		if (GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
		{
			GlobalTime.Invoke(gameObject, "OpenCruiser2Door", 50f);
			GlobalTime.Invoke(gameObject, "LaunchCruiser2SalvoFromOpenDoor", 55f);
			GlobalTime.Invoke(gameObject, "JumpInBombers", 60f);
		}
		else
		{
			GlobalTime.Invoke(gameObject, "JumpInBombers", 55f);
		}
	}

    public override void OnEventTriggered(IEventTrigger trigger)
    {
		if (gameOver) return;
		// Triggers are matched by GameObject name; other names are ignored.
		switch (trigger.gameObject.name)
        {
            case "EnemyTriggerDart":
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Two enemies approaching rapidly!", Color.red);
                break;
            case "EnemyTriggerTestShip":
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Two enemy fighters approaching!", Color.red);
                break;
        }
    }

	void JumpInBombers()
	{
		if (gameOver) return;
		inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA_RUTH, "[ffffff]Bombers are here![-]");
		bombers.SetActiveRecursively(true);
		// Collected after activation for the same reason as the Raptor waves, then each bomber
		// runs HyperjumpIn.
		BaseFighter[] fighters = bombers.GetComponentsInChildren<BaseFighter>();
		foreach (BaseFighter fighter in fighters)
		{
			fighter.HyperjumpIn();
		}
	}

	public override void CreateMissionReport()
	{
		base.CreateMissionReport();
		// Fixed text and rating written over the report that the base method created.
		GameStateManager.Instance.currentMissionReport.mission = "15, Sparrow";
		GameStateManager.Instance.currentMissionReport.report = "Two Thagomizer cruisers attacked Discordia. I held \nthem off until our reinforcements came home.";
		GameStateManager.Instance.currentMissionReport.lesson = "Did I just save everybody's rumps?";
		GameStateManager.Instance.currentMissionReport.stars = 3;
		GameStateManager.Instance.currentMissionReport.signature = MissionEndSummary.Signature.Ruth;
	}
}
