/*
 * Runs the simulator variant of the mission scene on top of MainGame's setup. It swaps in
 * simulator explosion prefabs and ignores Environment assignments, so the simulator environment
 * set in Start stays. It also uses a LaunchWithoutSequence object in place of the mission's launch
 * sequence.
 */
using UnityEngine;
using PS.Utils;

public class MainGameSimulator : MainGame {

	public override Environment Environment {
		get { return environment; }
		set { }
	}
	
	protected override void Awake() {
		base.Awake();
		
		// These replace the prefabs after base.Awake, so the warm-up instantiation in base.Awake
		// used the regular ones.
		explosionPrefabSmall = Resources.Load("FX/Explosion/ExplosionSmallSim") as GameObject;
		explosionPrefabMedium = Resources.Load("FX/Explosion/ExplosionMediumSim") as GameObject;
		explosionPrefabCapital = Resources.Load("FX/Explosion/ExplosionCapitalSim") as GameObject;

	}
	
	/// <summary>
	/// Does not call base.Start: it pauses on its own and never loads the mission's launch
	/// sequence.
	/// </summary>
	protected override void Start() {
		
		GlobalTime.FFWD = false;
		Pause();
		
		// use launch sequence for simulator
		launchSequence = new GameObject("LaunchSequence");
	    launchSequence.AddComponent<LaunchWithoutSequence>();
		launchSequence.transform.parent = transform;
		
		environment = global::Environment.Simulator;
		environment.Apply();

		// hack to make GUI visible
		Invoke("_ActivateGUI", 0.001f);
		
		// high quality graphics for simulator
		GraphicsSettings.CurrentFXLevel = FXLevel.High;

		// load simulator sounds
		SoundManager.Instance.CurrentSet = SoundManager.SFXSet.Simulator;
		
	}
	
	void OnDestroy() {
	}
	
	void _ActivateGUI() {
		inGameGUI.ActivateUI(false);
	}
	
}
