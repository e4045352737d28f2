/*
 * Shows a capital ship's phase-shield fraction as one of four colours on the renderer's shared
 * material.
 */
using UnityEngine;

public class TargetingScreenPhaseShield : MonoBehaviour
{
    private Material mat;

    void Awake()
    {
        // Writes go to the shared material, so every renderer using that material changes colour
        // together.
        mat = renderer.sharedMaterial;
    }

    public void UpdateDisplayPercent(float percent)
    {
        //matches the armor display
        float tempPercent = percent;

        Color color;
        // Unlike the armour scale, anything up to 0.1 already counts as empty. Example: 0.6 gives
        // floor(1.2) + 1 = 2.
        if (tempPercent <= 0.1f)
        {
            color = Constants.SHIELD_COLORS[0];
        }
        else if (tempPercent == 1)
        {
            color = Constants.SHIELD_COLORS[3];
        }
        else
        {
            color = Constants.SHIELD_COLORS[Mathf.FloorToInt(tempPercent * 2) + 1];
        }
        mat.color = color;
    }
}
