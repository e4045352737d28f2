/*
 * Draws the cockpit speed meter from the player's target speed. Awake finds the bar panel, bar
 * sprite and arrow sprite under this object, Start takes the player from MainGame, and Update
 * redraws every frame. The redraw clips the bar panel to a height that matches the fraction of top
 * speed, tints the bar, and moves the arrow along a curved track beside it.
 */
using UnityEngine;

/// <summary>
/// This component will control the speed meter in the cockpit
/// </summary>
public class SpeedDisplay : MonoBehaviour
{
    private BaseFighter player;

    private UIPanel barsPanel;

    private UISprite barsSprite;

    private UISprite arrowSprite; 


    /// <summary>
    /// Replaces the fighter being shown; later redraws read the new ship. Start still overwrites
    /// this with MainGame's player when it runs.
    /// </summary>
    public void ChangeShip(BaseFighter newShip)
    {
        player = newShip;
    }

    void Awake()
    {
        barsPanel = transform.Find("BarsPanel").GetComponent<UIPanel>();
        barsSprite = transform.Find("BarsPanel/Bars").GetComponent<UISprite>();
        arrowSprite = transform.Find("SpeedbarArrow").GetComponent<UISprite>();
    }

    void Start()
    {
        player = MainGame.Instance.Player;

        UpdateSpeed();
    }

    public void UpdateSpeed()
    {
        // With no fighter, the meter keeps whatever it last drew.
        if (player == null) return;
        // The ratio is clamped to at least 0.01, so a zero or negative target speed still leaves a
        // sliver of bar and reaches the lowest arrow branch below.
        float percent = Mathf.Clamp(player.SpeedTarget / player.SpeedMax, 0.01f, 1.0f);

        float fullHeight = 105;
        float barWidth = 100;

        // Example: target 50 of max 100 gives 0.5, a height of 52.5 and a clip centre at 26.25.
        // The clip's bottom edge therefore stays at zero and the bar grows upward.
        float height = fullHeight * percent;

        barsPanel.clipRange = new Vector4(0, height / 2.0f, barWidth, height);
        barsPanel.UpdateDrawcalls();

        //color
        Color32 minColor = Constants.SPEED_MIN_COLOR;
        Color32 maxColor = Constants.SPEED_MAX_COLOR;
        Color32 speedColor = Color32.Lerp(minColor, maxColor, percent);
        // At full target speed the bar turns white instead of the end colour of the gradient.
        if (percent == 1.0f) speedColor = Color.white;
        barsSprite.color = speedColor;

        Vector3 arrowPosition = new Vector3();

        // The 0.01 floor from the clamp lands here, so the arrow is parked and tinted at the
        // bottom of its track.
        if (percent <= 0.010f)
        {
            arrowSprite.color = new Color32(255, 165, 31, 255);
            arrowPosition = new Vector3(-153f, -70f, 0f);
        }
        else if (percent == 1.0f)
        {
            arrowSprite.color = Color.white;
            arrowPosition = new Vector3(-118f, 66f, 0f);
        }
        else
        {
            arrowSprite.color = Color.white;

            // The 1.2 stretch and the 0.05 shift spread the arrow over its track. Example: 0.5
            // gives 0.55, so y = -45 + 89 × 0.55 ≈ 3.95.
            float arrowPercent = Mathf.Clamp01((percent * 1.2f) - 0.05f);

            arrowPosition.y = Mathf.Lerp(-45f, 44.0f, arrowPercent);
            // The x offset follows a square-root curve on the lower half and a square curve on the
            // upper half, bending the path to follow the meter's arc.
            if (percent < 0.5f)
            {
                arrowPosition.x = Mathf.Lerp(-136.5f, -140f, Mathf.Pow(arrowPercent * 2f, 0.5f));
            }
            else
            {
                // Example continued: (0.55 − 0.5) × 2 = 0.1, which squared is 0.01, so x ≈ −140 +
                // 27 × 0.01 = −139.73.
                arrowPosition.x = Mathf.Lerp(-140f, -113f, Mathf.Pow((arrowPercent - 0.5f) * 2f, 2f));
            }

        }

        arrowSprite.transform.localPosition = arrowPosition;
    }

    void Update()
    {
        UpdateSpeed();
    }
}
