/*
 * Colours the target model on the targeting screen to show the target's state. Awake gathers the
 * child shield and phase-shield displays and picks either the renderer's material or a child
 * sprite as the hull surface. TargetingScreen calls UpdateShieldDisplay, which gives each shield
 * segment its charge ratio, tints the hull from armour, and passes the phase-shield fraction of
 * capital ships.
 */
using UnityEngine;

public class TargetingScreenModel : MonoBehaviour
{
    private TargetingScreenShield[] shieldDisplays; 
    private TargetingScreenPhaseShield phaseShieldDisplay;

    private Material modelMaterial;
    private UISprite modelSprite;

    void Awake()
    {
        phaseShieldDisplay = GetComponentInChildren<TargetingScreenPhaseShield>();
        shieldDisplays = GetComponentsInChildren<TargetingScreenShield>();

        // A mesh model is tinted through its renderer's material; models without a renderer use
        // the ShieldScreenShip sprite instead.
        if (renderer != null)
        {
            modelMaterial = renderer.material;
        }
        else
        {
            modelSprite = transform.Find("ShieldScreenShip").GetComponent<UISprite>();
        }
    }

    public void UpdateShieldDisplay(Combatant target)
    {
        if (target is BaseShip)
        {
            Shields shields = (target as BaseShip).Shields;

            foreach (TargetingScreenShield shieldDisplay in shieldDisplays)
            {
                // Segments whose index lies beyond the ship's shield count are left unchanged.
                if (shieldDisplay.shieldIndex >= shields.NumShields)
                {
                    continue;
                }

                shieldDisplay.UpdateDisplay(shields.GetShield(shieldDisplay.shieldIndex) / shields.GetShieldMax(shieldDisplay.shieldIndex));
            }

            // Armour maps onto four colours: 0 gives index 0 and 1 gives index 3. Other values
            // give floor(p × 2) + 1, so 0.3 maps to 1 and 0.7 maps to 2.
            float armorPercent = Mathf.Clamp01((target as BaseShip).Armor / (target as BaseShip).MaxArmor);

            Color color;
            if (armorPercent == 0)
            {
                color = Constants.SHIELD_COLORS[0];
            }
            else if (armorPercent == 1)
            {
                color = Constants.SHIELD_COLORS[3];
            }
            else
            {
                color = Constants.SHIELD_COLORS[Mathf.FloorToInt(armorPercent * 2) + 1];
            }

            if (modelSprite == null) modelMaterial.color = color;
            else modelSprite.color = color;
        }
        
        // Turret platforms and dreadnought weak points use the same four-colour armour scale, read
        // from their own Armor and MaxArmor.
        if (target is EnemyTurretPlatform || target is DreadnoughtArmorWeakpoint || target is DreadnoughtGunWeakpoint)
        {
            float armorPercent = 1;

            if (target is EnemyTurretPlatform)
            {
                // Clamped below, so armour outside its range still maps into the colour table.
                armorPercent = (target as EnemyTurretPlatform).Armor / (target as EnemyTurretPlatform).MaxArmor;
            }
            else if (target is DreadnoughtArmorWeakpoint)
            {
                armorPercent = (target as DreadnoughtArmorWeakpoint).Armor / (target as DreadnoughtArmorWeakpoint).MaxArmor;
            }
            else if (target is DreadnoughtGunWeakpoint)
            {
                armorPercent = (target as DreadnoughtGunWeakpoint).Armor / (target as DreadnoughtGunWeakpoint).MaxArmor;
            }
            armorPercent = Mathf.Clamp01(armorPercent);
            Color color;
            if (armorPercent == 0)
            {
                color = Constants.SHIELD_COLORS[0];
            }
            else if (armorPercent == 1)
            {
                color = Constants.SHIELD_COLORS[3];
            }
            else
            {
                color = Constants.SHIELD_COLORS[Mathf.FloorToInt(armorPercent * 2) + 1];
            }

            if (modelSprite == null) modelMaterial.color = color;
            else modelSprite.color = color;
        }

        // Only capital ships drive the phase-shield display, and only when the model has one.
        if (target is CapitalShip && phaseShieldDisplay != null)
        {
            float percent = (target as CapitalShip).phaseShieldStrength / (target as CapitalShip).phaseShieldStrengthMax;
            phaseShieldDisplay.UpdateDisplayPercent(percent);
        }

        // Redraws the model's own UIPanel, if it has one, so the new sprite colours show.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
            panel.UpdateDrawcalls();
    }
}
