/*
 * Drives the joypad cockpit's arc-shaped speed meter together with a numeric speed readout,
 * redrawing both every frame from the player's fighter. The label shows the actual velocity
 * converted to KF/F. The arc is clipped to the target-speed fraction. When the fighter goes faster
 * than its normal maximum, the arc switches to an afterburner sprite and blinks, and the text
 * turns white.
 */
using UnityEngine;

/// <summary>
/// This component will control the speed meter as well as the display
/// of the current speed in the cockpit
/// </summary>
public class SpeedDisplayJoypad : MonoBehaviour
{
    private BaseFighter player;

    private UILabel lblSpeed;

    private UIPanel speedDisplayPanel; //arc shaped
    private UISprite speedDisplaySprite;

    /// <summary>
    /// This is the blink phase in cycles; only its fractional part matters, and it is reset to zero
    /// outside afterburner.
    /// </summary>
    private float blinkCounter;

    void Awake()
    {
        speedDisplayPanel = transform.Find("SpeedDisplayOnPanel").GetComponent<UIPanel>();
        speedDisplaySprite = transform.Find("SpeedDisplayOnPanel/SpeedDisplayOn").GetComponent<UISprite>();

        lblSpeed = transform.Find("LblSpeed").GetComponent<UILabel>();

        lblSpeed.gameObject.SetActive(true);
    }

    void Start()
    {
        player = MainGame.Instance.Player;

        UpdateSpeed();
    }

    public void UpdateSpeed()
    {
        if (player == null) return;

        // Uses the real velocity magnitude, so the number reflects momentum and not the throttle
        // setting that drives the arc.
        float speed = Utils.UnitsPerSecondsToKiloFurlongsPerFortnight(player.Velocity.magnitude);

        // Example: 7.46 becomes 7.5, while 12.6 becomes 13.
        if (speed < 10)
        {
            //1 decimal place
            speed = Mathf.Round(speed * 10) / 10;
        }
        else
        {
            //no decimal place
            speed = Mathf.Round(speed);
        }
        lblSpeed.text = speed + "KF/F";

        float percent = Mathf.Clamp(player.SpeedTarget / player.SpeedMax, 0.01f, 1.0f);

        float fullHeight = 79;
        float barWidth = 36;

        // Above the normal maximum the fighter is afterburning, so the arc is forced to full
        // regardless of the target speed.
        if (player.Speed > player.SpeedMax)
        {
            percent = 1.0f;
        }

        float height = fullHeight * percent;

        Color speedColor;
        if (percent == 1.0f)
        {
            speedColor = Color.white;
        }
        else
        {
            speedColor = new Color(179f / 255f, 252f / 255f, 131f / 255f);
        }

        // The clip rectangle is centred at half its width and half its height, so its left and
        // bottom edges stay at zero and the arc fills upward.
        speedDisplayPanel.clipRange = new Vector4(barWidth / 2.0f, height / 2.0f, barWidth, height);
        speedDisplayPanel.UpdateDrawcalls();

        //text color
        Color32 minColor = Constants.SPEED_MIN_COLOR;
        Color32 maxColor = Constants.SPEED_MAX_COLOR;
        // The text colour follows the same gradient as the arc; the afterburner branch below
        // overrides it with white.
        Color32 textColor = Color32.Lerp(minColor, maxColor, percent);
        lblSpeed.color = textColor;

        string afterburnerName = "SpeedDisplayAfterburner";
        string normalName = "SpeedDisplayOn";

        if (player.Speed > player.SpeedMax)
        {
            // The sprite name and colour are assigned only on change, so an unchanged sprite is
            // not reassigned every frame.
            if (speedDisplaySprite.spriteName != afterburnerName)
            {
                speedDisplaySprite.spriteName = afterburnerName;
                speedDisplaySprite.color = Color.white;
            }

            // The counter advances 5 cycles per second, so the arc blinks five times a second
            // while afterburning.
            blinkCounter += GlobalTime.smoothDeltaTime * 5;

            //the text displaying your speed also becomes white
            lblSpeed.color = Color.white;
        }
        else
        {
            if (speedDisplaySprite.spriteName != normalName)
            {
                speedDisplaySprite.spriteName = normalName;
            }

            blinkCounter = 0;
        }

        // Wraps the counter to 0..1. The sprite is shown for the first half of each cycle and
        // hidden for the second; outside afterburner the counter stays at 0, so the sprite stays
        // visible.
        blinkCounter = blinkCounter % 1;
        if (blinkCounter < 0.5f)
        {
            if (!speedDisplaySprite.gameObject.active)
            {
                speedDisplaySprite.gameObject.SetActiveRecursively(true);
            }
        }
        else
        {
            if (speedDisplaySprite.gameObject.active)
            {
                speedDisplaySprite.gameObject.SetActive(false);
            }
        }

    }

    void Update()
    {
        UpdateSpeed();
    }
}
