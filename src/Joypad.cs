/*
 * Turns a touch into a horizontal joystick reading. Touch start anchors the drag origin. Each
 * update converts the horizontal drag into a value in [-1, 1] that places the knob, then bends it
 * with a power curve. Release resets the reading and the knob. The player's sensitivity setting,
 * from 0 to 1, sets both the gain and the curve.
 */
using UnityEngine;


public class Joypad : TouchGUIElement
{
    private Transform joypadKnob;

    protected Vector2 originalTouchPos;

    protected bool joypadInUse = false;
    protected float currentValue;

    public float CurrentValue
    {
        get { return currentValue; }
    }

    void Awake()
    {
        joypadKnob = transform.FindChild("JoypadKnob");

        // adjust joystick size for iPad
        if (DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.SmallTablet)
        {
            GetComponent<BoxCollider>().size = new Vector3(320, 220, 1);
        }
    }

    public override void OnTouchStarted(GUITouch touch)
    {
        base.OnTouchStarted(touch);

        joypadInUse = true;
        originalTouchPos = touch.position;
        currentValue = 0;
    }

    public override void OnTouchUpdate(GUITouch touch)
    {
        base.OnTouchUpdate(touch);

        // A setting of 0 gives gain 0.7 and curve 2.0 (2.2 on small tablets). A setting of 1 gives
        // gain 1.3 and curve 1.6 (1.8 on small tablets).
        float sensitivity = MathUtils.RangeToRange(GameStateManager.Instance.JoypadSensitivity, 0.0f, 1.0f, 0.7f, 1.3f);
        float curve;
        if (DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.SmallTablet)
        {
            curve = MathUtils.RangeToRange(GameStateManager.Instance.JoypadSensitivity, 0.0f, 1.0f, 2.0f, 1.6f);
        }
        else
        {
            curve = MathUtils.RangeToRange(GameStateManager.Instance.JoypadSensitivity, 0.0f, 1.0f, 2.2f, 1.8f);
        }
        
        float valueX = ((touch.position - originalTouchPos).x) * sensitivity / DeviceSpecific.InGameUIScale;

        // After dividing by UI scale and this object's x scale, 90 units of drag is full
        // deflection. The knob then travels up to 80 units.
        currentValue = Mathf.Clamp(valueX * (1.0f / transform.localScale.x) / 90, -1, 1);
        
        joypadKnob.transform.localPosition = new Vector3(currentValue * 80, 0, 0);

        // The curve is applied after the knob is placed, so the knob follows the raw drag. The
        // sign is kept: -0.5 with curve 2 becomes -0.25.
        currentValue = Mathf.Sign(currentValue) * Mathf.Pow(Mathf.Abs(currentValue), curve);
    }

    public override void OnTouchEnded(GUITouch touch)
    {
        base.OnTouchEnded(touch);

        joypadInUse = false;
        joypadKnob.localPosition = new Vector3(0, 0, 0);
        currentValue = 0;
    }
}
