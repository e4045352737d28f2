/*
 * An armor weak point with its own names and armor: 20 on Normal and 30 otherwise.
 */
using UnityEngine;

public class DreadnoughtShieldGenerator : DreadnoughtArmorWeakpoint, ICollidable, IDamageable, ITriggerReceiver {
    protected override void Awake()
    {
        // Set before base.Awake, so the base's DEFAULT checks keep these names; the armor that
        // base.Awake sets is replaced below.
        if (objectName == "DEFAULT") { objectName = "SHIELD GENERATOR"; }
        if (objectType == "DEFAULT") { objectType = string.Empty; }

        base.Awake();
       
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
        {
            maxArmor = 20f;
        }
        else
        {
            maxArmor = 30f;
        }

        armor = maxArmor;
    }
}
