/*
 * Turns touch start and touch end into pressed and released events that carry this button's
 * GameObject. Touch updates are not forwarded.
 */
using UnityEngine;

public class UITouchButton : TouchGUIElement
{
    public delegate void OnButtonPressed(GameObject button);
    public event OnButtonPressed onButtonPressed;

    public delegate void OnButtonReleased(GameObject button);
    public event OnButtonReleased onButtonReleased;

    public override void OnTouchStarted(GUITouch touch)
    {
        base.OnTouchStarted(touch);

        // The null check means a touch with no subscribers does nothing.
        if (onButtonPressed != null)
            onButtonPressed(gameObject);
    }

    public override void OnTouchEnded(GUITouch touch)
    {
        base.OnTouchEnded(touch);

        if (onButtonReleased != null)
            onButtonReleased(gameObject);
    }
}
