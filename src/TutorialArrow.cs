/*
 * Shows a tutorial arrow that bounces into place and then pulses in size. It can hide itself after
 * a delay.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour
{
    public GameObject arrowInner;
    public GameObject arrowSprite;

    private float pulseCounter = 0;

    void Awake()
    {
        arrowInner.SetActive(false);
    }

    /// <summary>
    /// The sprite drops in from 30 units below with a 0.5 s bounce. Unless autohide is false, Hide
    /// runs 3.5 s later.
    /// </summary>
    public void Show(bool autohide = true)
    {
        arrowInner.SetActive(true);
        arrowSprite.transform.localPosition = new Vector3(0, -30, 0);
        iTween.MoveTo(arrowSprite, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "delay", 0, "easetype", iTween.EaseType.easeOutBounce));

        if (autohide)
            Invoke("Hide", 3.5f);
    }

    public void Hide()
    {
        // Cancels any pending auto-hide, so an earlier Show cannot hide the arrow after a later
        // one.
        CancelInvoke();

        arrowInner.SetActive(false);
    }
    
    void Update()
    {
        pulseCounter += GlobalTime.smoothDeltaTime * 1.5f;

        // While an iTween runs on this object, the pulse is held at its start.
        if (GetComponent<iTween>() != null)
        {
            pulseCounter = -1;
        }

        // Wrapping from above 1 down by 2 leaves about 0.67 s in the negative range, where the
        // clamp gives 0 and the scale rests at 0.9. The counter then sweeps 0 to 1, so the scale
        // swells to 1.1 at the midpoint and returns.
        if (pulseCounter > 1)
        {
            pulseCounter -= 2;
        }

        arrowInner.transform.localScale = MathUtils.ScaleVector3(-Mathf.Cos(Mathf.Clamp01(pulseCounter) * 2 * Mathf.PI) * 0.1f + 1);
    }
}
