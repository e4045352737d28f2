/*
 * Adds number-key debug commands: keys 1 to 3 toggle static flags, keys 4 to 6 destroy, damage or
 * hyperjump the ship on the targeting screen, 7 calls HyperjumpPlayer.Get, and 8, 9 and 0 pick who
 * steers the player ship. Each command reports through ShowMessage, which logs the text and shows
 * it in mid-screen for 1.5 seconds.
 */
using UnityEngine;
using PS.Utils;

public class DebugUtils: MonoBehaviour
{
	private void Start ()
	{
	}
	
	private void Update ()
	{
		// Read every frame, so each command acts on whatever is targeted when the key goes down.
		Combatant currentTarget = MainGame.Instance.InGameGUI.targetingScreen.Target;
        if(Input.GetKeyDown(KeyCode.Alpha1)) {
            // toggle god mode
			Invincible = !Invincible;
			
			ShowMessage("Debug: " + (Invincible ? "Invincible ON" : "Invincible OFF"));
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            // toggle no weapons damage
			NoShotDamage = !NoShotDamage;
			
			ShowMessage("Debug: " + (NoShotDamage ? "No Shot Damage ON" : "No Shot Damage OFF"));
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            // quarter speed
			QuarterSpeed = !QuarterSpeed;
			
			ShowMessage("Debug: " + (QuarterSpeed ? "Quarter Speed ON" : "Quarter Speed OFF"));
        }
        if (Input.GetKeyDown(KeyCode.Alpha4)) {
            // Destroy targeted object
			ShowMessage("Debug: Destroying target");
			if(currentTarget != null) {
                // The damage is large enough to exceed any normal armor and shields.
                currentTarget.AddDamage(100000000f, Vector3.forward);
			}
        }
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			// damage shields by 10% and armor by 10%
			ShowMessage("Debug: Damaging target 10%");
			float dp = 0.1f;
			if(currentTarget != null && currentTarget is BaseShip) {
				BaseShip bs = currentTarget as BaseShip;
				for(int i=0; i<bs.Shields.NumShields; ++i) {
					// Each shield loses 10% of its own maximum, clamped at zero: with a maximum of
					// 100, 30 becomes 20 and 5 becomes 0.
					bs.Shields.SetShieldAndMaxStrength(i, Mathf.Max(bs.Shields.GetShield(i) - (bs.Shields.GetShieldMax(i) * dp), 0));
				}
				// Armor loses 10% of MaxArmor with no clamp here.
				bs.Armor -= (bs.MaxArmor * dp);
			}
		}
		if (Input.GetKeyDown(KeyCode.Alpha6)) {
			// hyperjump targeted object
			
			ShowMessage("Debug: target jumps out");
			if(currentTarget != null && currentTarget is BaseShip) {
				(currentTarget as BaseShip).HyperjumpOut();
			}
		}
		if (Input.GetKeyDown(KeyCode.Alpha7)) {
			// player can hyperjump
			HyperjumpPlayer.Get();
		}
		if(Input.GetKeyDown(KeyCode.Alpha0)) {
			SwitchToAI(DebugAILevel.AIControl);
		}
		if(Input.GetKeyDown(KeyCode.Alpha9)) {
			SwitchToAI(DebugAILevel.AIPresentButPlayerControlled);
		}
		if (Input.GetKeyDown(KeyCode.Alpha8)) {
			SwitchToAI(DebugAILevel.PlayerControl);
		}
	}
	
	public static bool Invincible = false;
	public static bool NoShotDamage;
	public static bool QuarterSpeed;
	
	/// <summary>
	/// The player ship's FighterController and the InputManager are switched as a pair: 8 enables
	/// input only, 9 enables both, 0 enables the AI only.
	/// </summary>
	private void SwitchToAI(DebugAILevel level) {
		switch(level) {
		case DebugAILevel.PlayerControl:
			MainGame.Instance.Player.GetComponent<FighterController>().enabled = false;
			InputManager.Instance.enabled = true;
			break;
		case DebugAILevel.AIPresentButPlayerControlled:
			MainGame.Instance.Player.GetComponent<FighterController>().enabled = true;
			InputManager.Instance.enabled = true;
			break;
		case DebugAILevel.AIControl:
			MainGame.Instance.Player.GetComponent<FighterController>().enabled = true;
			InputManager.Instance.enabled = false;
			break;
		}
		ShowMessage("Debug: Player ship - " + level.ToString());
	}
	
	private enum DebugAILevel { PlayerControl, AIPresentButPlayerControlled, AIControl }
	
	private const float guiMsgLength = 1.5f;
	
	private float guiCounter;
	private string guiMsg = string.Empty;
	
	private void ShowMessage(string msg) {		
		Logger.Log("DEBUG: " + msg);
		// A new message replaces the current one and restarts its countdown.
		guiCounter = guiMsgLength;
		guiMsg = msg;
	}
	
	void OnGUI() {
		if(guiCounter > 0) {
			// Counts down inside OnGUI, so the message disappears without any code in Update.
			guiCounter -= Time.smoothDeltaTime;
			GUI.color = new Color(0.5f, 1.0f, 1.0f, 1.0f);
			GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 1000, 100), guiMsg);
		}
	}
}
