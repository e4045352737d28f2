/*
 * Sizes, colors and marks a horizontal HUD bar built from the child objects "DividerParent",
 * "Label", "BG" and "FG". Each frame, Update works out where the bar must end, stretches the
 * background, the full bar and the label to that point, and stores the full bar width in barMaxX.
 * UpdateBar and UpdateDividers both read barMaxX. Until the first Update it is zero, so UpdateBar
 * keeps the bar at its 0.01 minimum width. The bar color is sampled from a gradient texture at the
 * current Value and dimmed in a repeating pulse when the chosen BlinkMode applies. Dividers are
 * marker prefabs placed at fractions of the full width.
 */
using UnityEngine;

public class InGameProgressBar : MonoBehaviour
{
    /// <summary>
    /// Chooses when Update pulses the bar's brightness: never, while Value is at or above the
    /// threshold, or while it is at or below it. Both comparisons include the threshold itself.
    /// </summary>
    public enum BlinkMode
    {
        NoBlink = 0,
        BlinkAboveThreshold,
        BlinkBelowThreshold,
    };

    /// <summary>
    /// By default the bar pulses once Value drops to 0.5 or lower.
    /// </summary>
    BlinkMode currentBlinkMode = BlinkMode.BlinkBelowThreshold;
    private float blinkModeThreshold = 0.5f;

    private Transform cachedTransform;

    private Transform dividerParent;
    /// <summary>
    /// Each entry is multiplied by barMaxX to place one divider. Entry i belongs to the i-th child
    /// of dividerParent.
    /// </summary>
    private float[] dividerRanges;

    /// <summary>
    /// Only the bottom pixel row (y = 0) is sampled, from left at Value 0 to right at Value 1.
    /// </summary>
    public Texture2D colorTexture;

    private Color barColor;
    /// <summary>
    /// Pulse phase, kept in [0, 1). It advances by barColorFrequency per second, so at 1.5 one
    /// pulse lasts about 0.67 seconds.
    /// </summary>
    private float barColorCounter;
    private float barColorFrequency = 1.5f;

    private UILabel label;
    private Transform labelT;

    private UISlicedSprite bg;
    private Transform bgT;

    private UISlicedSprite fg;
    private GameObject fgO;
    private Transform fgT;

    public float BlinkModeThreshold
    {
        get { return blinkModeThreshold; }
        set { blinkModeThreshold = value; }
    }

    public BlinkMode CurrentBlinkMode
    {
        get { return currentBlinkMode; }
        set { currentBlinkMode = value; }
    }

    public float[] DividerRanges
    {
        get { return dividerRanges; }
        // Replaces every divider: the old children are destroyed, one new prefab is created per
        // entry, and all are placed at once. The value must not be null, because its Length is
        // read. It also needs dividerParent, which Awake finds.
        set
        {
            dividerRanges = value;

            // Children are destroyed at end of frame, so they are detached here to keep
            // UpdateDividers from meeting the old dividers this frame.
            foreach (Transform t in dividerParent)
            {
                Destroy(t.gameObject);
            }
            dividerParent.DetachChildren();

            // Children are added in array order, so child i lines up with dividerRanges[i] in
            // UpdateDividers.
            for (int i = 0; i < value.Length; i++)
            {
                GameObject divider = Instantiate(Resources.Load("InGameGUI/InGameProgressbar/InGameProgressBarDivider")) as GameObject;
                divider.transform.parent = dividerParent;
                divider.transform.localScale = new Vector3(6, 12, 1);
            }

            UpdateDividers();
        }
    }

    /// <summary>
    /// Places each divider child at the foreground's local x plus its fraction of barMaxX, at z -5.
    /// For example, with FG at x 10, barMaxX 200 and a range of 0.25, the divider lands at x 60.
    /// There must be no more children than entries in dividerRanges.
    /// </summary>
    private void UpdateDividers()
    {
        int index = 0;
        foreach (Transform t in dividerParent)
        {
            Transform newT = t.transform;
            Vector3 oldPos = fg.transform.localPosition;
            newT.localPosition = new Vector3(oldPos.x + dividerRanges[index] * barMaxX, 0, -5);
            index++;
        }
    }

    private string labelText;

    private float currentValue = 1.0f;
    private float barMaxX;
    /// <summary>
    /// Clamped to [0, 1], so 1.7 is stored as 1 and -0.2 as 0. The bar is resized at once instead
    /// of waiting for Update.
    /// </summary>
    public float Value
    {
        get { return currentValue; }
        set
        {
            currentValue = Mathf.Clamp01(value);
            UpdateBar();
        }
    }   

    /// <summary>
    /// The setter writes to the label found in Awake, so it can't be used before Awake has run.
    /// </summary>
    public string LabelText
    {
        get { return this.labelText; }
        set
        {
            labelText = value;
            label.text = value;
        }
    }

    /// <summary>
    /// Each child named here must exist. A missing one makes Find return null, and the GetComponent
    /// call after it fails.
    /// </summary>
    void Awake()
    {
        // find the objects we need
        dividerParent = transform.Find("DividerParent");

        label = transform.Find("Label").GetComponent<UILabel>();
        labelT = label.transform;

        bg = transform.Find("BG").GetComponent<UISlicedSprite>();
        bgT = bg.transform;

        fg = transform.Find("FG").GetComponent<UISlicedSprite>();
        fgT = fg.transform;

        fgO = fgT.gameObject;

        // set initial color
        barColor = Color.red;

        // cache transform
        cachedTransform = transform;
    }

    void Start()
    {
        // Caches the targeting screen's transform and its "Background" child, which Update reads
        // every frame to find the bar's end. The empty DividerRanges clears any dividers and
        // leaves dividerRanges non-null for UpdateDividers.
        TargetingScreen targetingScreen = MainGame.Instance.inGameGUI.targetingScreen;
        cachedTST = targetingScreen.transform;
        Transform backgroundT = cachedTST.Find("Background");
        cachedTSBGT = backgroundT;

        DividerRanges = new float[0];
    }

    private Transform cachedTST;
    private Transform cachedTSBGT;
    void Update()
    {
        // Plot where the end of the elements are
        float xEnd = cachedTransform.InverseTransformPoint(cachedTST.TransformPoint(cachedTSBGT.localScale * -0.5f + cachedTSBGT.localPosition)).x;

        
        // On small tablets the end comes instead from the screen width divided by the parent's x
        // scale, minus this bar's own local x.
        if (DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.SmallTablet)
        {
            xEnd = Screen.width * (DeviceSpecific.HasLargeRetinaScreen ? 1 : 1) / transform.parent.localScale.x - transform.localPosition.x;
        }
            
        //Adjust Background
        var frameWidthAdjustment = 10;
        Vector3 scaley = bgT.localScale; 
        scaley.x = xEnd - frameWidthAdjustment;
        bgT.localScale = scaley;

        //Adjust Bar
        scaley = fgT.localScale;
        scaley.x = xEnd - frameWidthAdjustment - 21;
        fgT.localScale = scaley;

        // barMaxX holds the full-length bar before UpdateBar, called below, scales it down by
        // Value.
        barMaxX = scaley.x;

        // move label if needed
        scaley = labelT.localPosition;
        scaley.x = xEnd - frameWidthAdjustment - 4;
        labelT.localPosition = scaley;

        // calculate color
        if (colorTexture) // sample from the texture
            barColor = colorTexture.GetPixel(Mathf.Min((int)Mathf.Round(currentValue * colorTexture.width), colorTexture.width - 1), 0);
        else  // otherwise use white
            barColor = Color.white;

        // brightness effect
        Color fadedBarColor = barColor;

        float currentBrightness = 1.0f;
        // Brightness is 1 − counter², so it falls from 1 toward 0 over each cycle and then snaps
        // back. A counter of 0.5 gives 0.75.
        barColorCounter += GlobalTime.smoothDeltaTime * barColorFrequency;
        barColorCounter %= 1.0f;

        switch (CurrentBlinkMode)
        {
            case BlinkMode.BlinkAboveThreshold:
                if (currentValue >= blinkModeThreshold)
                {
                    currentBrightness = 1.0f - Mathf.Pow(barColorCounter, 2);
                }
                break;
            case BlinkMode.BlinkBelowThreshold:
                if (currentValue <= blinkModeThreshold)
                {
                    currentBrightness = 1.0f - Mathf.Pow(barColorCounter, 2);
                }
                break;
        }
        
        // Only RGB is dimmed; the sampled alpha is kept.
        fadedBarColor.r *= currentBrightness;
        fadedBarColor.g *= currentBrightness;
        fadedBarColor.b *= currentBrightness;

        // The sprite's color is assigned only when the new color differs from the current one.
        if (fadedBarColor != fg.color)
        {
            fg.color = fadedBarColor;
        }

        // update bar
        UpdateBar();

        // update dividers
        UpdateDividers();
    }

    /// <summary>
    /// Width is barMaxX × Value, but never below 0.01, so the scale is never zero. An exact Value
    /// of 0 deactivates the FG object, and any other value activates it again.
    /// </summary>
    void UpdateBar()
    {
        Vector3 barScale = fgT.localScale;
        barScale.x = Mathf.Max(barMaxX * currentValue, 0.01f);
        fgT.localScale = barScale;

        if (currentValue == 0)
        {
            if (fgO.active)
            {
                fgO.SetActive(false);
            }
        }
        else
        {
            if (!fgO.active)
            {
                fgO.SetActive(true);
            }
        }
    }
}
