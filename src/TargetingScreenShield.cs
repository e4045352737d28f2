/*
 * Colours one shield segment of a target model from that segment's charge ratio.
 */
using UnityEngine;

public class TargetingScreenShield : MonoBehaviour
{
    /// <summary>
    /// Indexes the ship's shields; TargetingScreenModel skips this segment when the index is past
    /// the ship's shield count.
    /// </summary>
    public int shieldIndex = -1;
    public float strengthMax = 1;
    public float strengthOffset = 0;

    private Material shieldMaterial;
    private UISprite shieldSprite;

    void Awake()
    {
        if (renderer != null)
        {
            shieldMaterial = renderer.material;
        }
        else
        {
            shieldSprite = GetComponent<UISprite>();
        }
    }

    public void UpdateDisplay(float strength)
    {
        // Offset and max remap the ratio, so several segments can split one range. Example: offset
        // 0.5 and max 0.5 turn a ratio of 0.75 into 0.5, which gives colour index 2.
        float percent = (strength - strengthOffset) / strengthMax;
        percent = Mathf.Clamp01(percent);

        Color color;
        // Clamped values up to 0.1 show as empty, exactly 1 shows as full, and other values get
        // floor(p × 2) + 1.
        if (percent <= 0.1f)
        {
            color = Constants.SHIELD_COLORS[0];
        }
        else if (percent == 1)
        {
            color = Constants.SHIELD_COLORS[3];
        }
        else
        {
            color = Constants.SHIELD_COLORS[Mathf.FloorToInt(percent * 2) + 1];
        }

        if (shieldSprite == null) shieldMaterial.color = color;
        else shieldSprite.color = color;
    }
}
