/*
 * Runs an AI-versus-AI test arena: after a half-second delay it spawns numB copies of prefabB
 * facing numA copies of prefabA, and each time a group is destroyed it logs the survivors'
 * combined fitness and spawns a fresh round. The shared target field names the one ship the camera
 * follows; SetTarget and SetTargetToAI together decide whether that ship is flown by a
 * FighterController or by the player. O and P keys cycle the camera ship and toggle its control.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class AIArena: BaseMission {
	public GameObject prefabA;
	public GameObject prefabB;
	
	public BaseFighter target;
	
	public int numA = 2;
	public int numB = 2;
	
	private bool targetIsAI = true;

	public void SetupShips() {
		if (prefabA == null || prefabB == null) {
			return;
		}
		
		ClearAllShips();
		
		for (int i=0; i<numB; i++) {
			GameObject go = Instantiate(prefabB) as GameObject;
			BaseFighter f = go.GetComponent<BaseFighter>();
			SetTarget(f);
			SetTargetToAI(true);
			// Group B ships stand 20 units apart along x at z = 200 and are turned 180 degrees, so
			// they face group A at z = 0.
			go.transform.position = new Vector3(i*20, 0, 200);
			go.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		for (int i=0; i<numA; i++) {
			GameObject go = Instantiate(prefabA) as GameObject;
			BaseFighter f = go.GetComponent<BaseFighter>();
			SetTarget(f);
			SetTargetToAI(true);
			go.transform.position = new Vector3(i*20, 0, 0);
			go.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}
	
	private void ClearAllShips() {
		BaseShip[] allShips = FindObjectsOfType(typeof(BaseShip)) as BaseShip[];
		foreach (BaseShip bs in allShips) {
			// Ships are only flagged here, so OnGroupDestroyed must skip flagged ships that still
			// exist.
			bs.ActiveObj.markedForDeletion = true;
		}
	}
	
	public override void OnMissionFailed(string reason = null) {
		
	}
	
	public override void OnGroupDestroyed(string groupID) {
		
		
		Logger.Log("Arena: Group destroyed: " + groupID);
		
		BaseShip[] allShips = FindObjectsOfType(typeof(BaseShip)) as BaseShip[];
		float groupFitness = 0;
		string remainingGroup = string.Empty;
		int remainingNum = 0;
		foreach (BaseShip s in allShips) {
			if (!s.gameObject.active || s.ActiveObj.markedForDeletion) {
				continue;
			}
			remainingNum++;
			remainingGroup = s.GetComponent<WingGroupMember>().groupID;
			// Each ship adds a value from 0 to 1, so the sum grows with both the number of
			// survivors and their health.
			groupFitness += CalculateFitness(s);
		}
		
		Logger.Log("############### remaining group: " + remainingGroup + " -- num ships: " + remainingNum + " -- fitness: " + groupFitness);
		
		
		SetupShips();
	}
	
	private float CalculateFitness(BaseShip ship) {
		Shields sh = ship.Shields;
		float tmp = 0;
		
		tmp += ship.Armor;
		
		float m = ship.MaxArmor;
		for (int i=0; i<sh.NumShields; i++) {
			tmp += sh.GetShield(i);
			m += sh.GetShieldMax(i);
		}
		
		Logger.Log("calculating " + ship.gameObject.name + ": " + tmp / m);
		
		// Armor plus all shields over their maxima; for example armor 50 of 100 and one shield 25
		// of 100 gives 75 / 200 = 0.375.
		return tmp / m;
	}
	
	protected override void Start () {
		base.Start();
		
		target = MainGame.Instance.Player;
		
		// Strips any FighterController from the player's ship and keeps it as MainGame's Player
		// until Init spawns the arena.
		SetTargetToAI(false);
		
		GlobalTime.Invoke(gameObject, "Init", 0.5f);
	}
	
	private void Init() {
		
		SetupShips();
		SetTargetToAI(true);
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.O)) {
			BaseFighter fs = MainGame.Instance.MainCameraBehaviour.target as BaseFighter;
			
			Object[] objs = FindObjectsOfType(typeof(BaseFighter));
			// IndexOf gives -1 when the camera target is not a fighter, so the increment wraps to
			// the first fighter.
			int i = new List<Object>(objs).IndexOf(fs);
			i++ ;
			if (i >= objs.Length) {
				i = 0;
			}
			Logger.Log("index " + i);
			SetTarget(objs[i] as BaseFighter);
		}
		
		if (Input.GetKeyDown(KeyCode.P)) {
			targetIsAI = !targetIsAI;
			SetTargetToAI(targetIsAI);
		}
	}
	
	private void SetTarget(BaseFighter ship) {
		
		// A player-flown ship is handed back to the AI before the camera moves, and the new ship
		// is then taken over, so the player flies only one ship at a time.
		bool ai = targetIsAI;
		if (!targetIsAI) {
			SetTargetToAI(true);
		}
		
		MainGame.Instance.MainCameraBehaviour.target = ship;
		target = ship;
		
		if (!ai) {
			SetTargetToAI(false);	
		}
	}
	
	private void SetTargetToAI(bool ai) {
		
		targetIsAI = ai;
		if (targetIsAI) {
			// The controller is added or removed only when its presence differs from the requested
			// mode, and MainGame's Player changes together with it.
			if (target != null && target.gameObject.GetComponent<FighterController>() == null) {
				target.gameObject.AddComponent<FighterController>();
				
				MainGame.Instance.Player = null;
			}
		} else {
			if (target != null && target.gameObject.GetComponent<FighterController>() != null) {
				Destroy(target.gameObject.GetComponent<FighterController>());
				
				MainGame.Instance.Player = target;
			}
		}
	}
}
