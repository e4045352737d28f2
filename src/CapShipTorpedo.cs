/*
 * A torpedo that destroys the first non-friendly Combatant it touches, then explodes. A capital
 * ship with phase shields up loses those shields instead of taking damage, and anything else takes
 * 100000 damage. Other contacts go to CollisionMGR as usual. Its speed and armor depend on
 * difficulty, it reports no barrel roll and no ready afterburner, and each frame it sinks toward Y
 * = 0.
 */
using UnityEngine;

public class CapShipTorpedo : BaseFighter, ITriggerReceiver
{
	void ITriggerReceiver.OnTriggerReceiverEnter(Collider self, Collider other) {
		MonoBehaviour obj = CollisionMGR.Instance.ActiveObjectForCollider(other).mainBehaviour;
		if (obj is Combatant && (obj as Combatant).affinity != Affinity.FRIENDLY) {            
		    CapitalShip c = obj as CapitalShip;
            if (c != null)
            {
                // CapitalShip ignores AddDamage while its phase shield is above 0, so a hit on a
                // shielded capital ship only strips that shield, and a further torpedo is needed
                // to deal damage.
                if (c.PhaseShieldsUp)
                {
                    c.phaseShieldStrength = 0;
                }
                else
                {
                    c.AddDamage(100000, Vector3.zero);
                }
            }
            else
            {
                (obj as Combatant).AddDamage(100000, Vector3.zero);
            }
            ExplodeShip();
		}
        else
        {
		    CollisionMGR.Instance.AddCollision(self, other);
        }
	}

	void ITriggerReceiver.OnTriggerReceiverExit(Collider self, Collider other) {

	}

	void ITriggerReceiver.OnTriggerReceiverStay(Collider self, Collider other) {
		CollisionMGR.Instance.AddCollision(self, other);
	}

	protected override void Awake() {
		
		base.Awake();

        if (objectName == "DEFAULT")
        {
            objectName = "TALON";
        }
        if (objectType == "DEFAULT")
        {
            objectType = "TORPEDO";
        }
		
		turnAcceleration = 400f;
		turnMaxSpeed = 50f;
		speedAcceleration = 8f;
		// Normal gives speed 18 and armor 20; Hard gives 21 and 28; any other difficulty gives 21
		// and 35.
		if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal) {
			speedMax = 18f;
			maxArmor = 20;
		}
		else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard) {
			speedMax = 21f;
			maxArmor = 28;
		}
		else {
			speedMax = 21f;
			maxArmor = 35;
		}

		armor = maxArmor;
		
		afterburnerSpeedMax = 60f;
		bankMax = 1f;
		pitchMax = 0f;
		
		speedTarget = speedMax;
		restrictGlobalYToZero = false;
	}

	public override float Mass {
		get { return 20; }
	}
	
	private void EnableColliders() {
		Collider[] cols = transform.GetComponentsInChildren<Collider>();
		foreach (Collider col in cols) {
			col.enabled = true;
		}
	}
	
	public override bool AfterburnerReady() { return false; }
	
	protected override void CreateShields() {
		// A single 0.1 shield, so nearly all damage reaches armor.
		shields = new Shields(1, transform);
        shields.SetAllShieldsAndMaxStrengths(0.1f);
	}
	
	
	public override float LaunchFromTube() {
		afterburnerBurstCounter = 2.2f;
		PS.Utils.Logger.Log("Launching Torp");
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Turbo, false);
		
		return 2.5f;
	}
	
	#region Barrel Roll Code
	
	public override bool IsNotBarrelRolling() {
		return false;
	}
	
	public override void InitiateBarrelRoll(bool toTheRight) {
		//  Do nothing. missiles don't barrel roll.
	}
	
	#endregion
	
	protected override void Update() {
		base.Update();
		
		Vector3 pPos = transform.position;
		// Moves Y toward 0 by 2 units per second without crossing it: Y 3 with a 0.02 s frame
		// becomes 2.96, and Y -0.01 becomes 0.
		pPos.y = Mathf.Max(Mathf.Abs(pPos.y) - GlobalTime.smoothDeltaTime * 2, 0) * Mathf.Sign(pPos.y);
		transform.position = pPos;
	}
}
