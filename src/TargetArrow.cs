/*
 * Pairs an arrow transform with a text label for a target marker. It can flip to point left or
 * right, placing the label on the side away from the arrowhead, and it can tint both parts with a
 * single colour.
 */
using UnityEngine;

public class TargetArrow : MonoBehaviour
{
    public UILabel label;
    public Transform arrow;

    protected bool pointsLeft = true;

    public string Text
    {
        get {return label.text;}
        set {label.text = value;}
    }

    /// <summary>
    /// When left, the arrow stays unrotated and the left-pivoted label starts 45 units to the
    /// right. When right, the arrow turns 180 degrees and the right-pivoted label ends 45 units to
    /// the left, so the text always grows away from the arrow.
    /// </summary>
    public void SetDirection(bool left)
    {
        pointsLeft = left;

        if (left)
        {
            arrow.localEulerAngles = new Vector3(0, 0, 0);
            label.pivot = UIWidget.Pivot.Left;

            label.transform.localPosition = new Vector3(45, -0.5f, 0);
        }
        else
        {
            arrow.localEulerAngles = new Vector3(0, 0, 180);
            label.pivot = UIWidget.Pivot.Right;

            label.transform.localPosition = new Vector3(-45, -0.5f, 0);
        }
    }

    /// <summary>
    /// Write-only; it looks up the arrow's UISprite on each assignment and colours it the same as
    /// the label.
    /// </summary>
    public Color color
    {
        set
        {
            label.color = value;
            arrow.GetComponent<UISprite>().color = value;
        }
    }
}
