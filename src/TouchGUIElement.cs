/*
 * Base class for touch-driven GUI elements, exposing start, update and end handlers that do
 * nothing unless a subclass overrides them.
 */
using UnityEngine;

public class TouchGUIElement : MonoBehaviour
{
    public virtual void OnTouchStarted(GUITouch touch)
    {
    }

    public virtual void OnTouchUpdate(GUITouch touch)
    {
    }

    public virtual void OnTouchEnded(GUITouch touch)
    {
    }
}
