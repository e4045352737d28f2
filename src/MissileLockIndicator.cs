/*
 * Animates three sprites under a shared parent to show missile-lock progress from lockPercent. As
 * the lock rises, the sprites slide from y -450 to -120, the parent shrinks from scale 0.5 to
 * 0.37, and the color fades in. At full lock the scale drops to 0.28 and the sprites flicker
 * white. Color supplies the tint and the largest alpha.
 */
using UnityEngine;

public class MissileLockIndicator : MonoBehaviour
{
    private Color32 color;

    public float lockPercent = 0;
    public float visibilityCutoff = 0.2f;
    public Transform rotationParent;
    private float lockScale = 0.28f;
    private float minScale = 0.37f;
    private float maxScale = 0.5f;
    private float minY = -120;
    private float maxY = -450;

    public Transform sprite1Transform;
    public Transform sprite2Transform;
    public Transform sprite3Transform;

    public UISprite sprite1;
    public UISprite sprite2;
    public UISprite sprite3;

    private float counter;

    public Color32 Color
    {
        set { color = value; }
        get { return color; }
    }

    void Update()
    {
        counter += GlobalTime.smoothDeltaTime * 0.5f;
        counter %= 1;

        float scaleValue;
        float yValue;

        Color32 localColor = color;

        if (lockPercent < 1)
        {
            // The 0.2 power front-loads the shrink. A lockPercent of 0.1 already gives a factor of
            // about 0.63, so the scale is about 0.418.
            scaleValue = Mathf.Lerp(maxScale, minScale, Mathf.Pow(lockPercent, 0.2f));
            yValue = Mathf.Lerp(maxY, minY, lockPercent);
        }
        else
        {
            scaleValue = lockScale;
            yValue = minY;
            // counter wraps every 2 seconds. The sprites show white for the first 0.04 of each
            // 0.14 slice.
            if (counter % 0.14f < 0.04f)
            {
                localColor = new Color32(255, 255, 255, 255);
            }
        }

        // Alpha is zero at or below visibilityCutoff and reaches full a third of the way through
        // the remaining range. With a cutoff of 0.2, that is at about 0.467. Alpha is then halved
        // until the lock is complete.
        float alpha = Mathf.Lerp(0, localColor.a, Mathf.Clamp01(((lockPercent - visibilityCutoff) / (1 - visibilityCutoff)) * 3));
        if (lockPercent < 1)
            alpha *= 0.5f;

        localColor.a = (byte)alpha;

        foreach (Transform t in new Transform[] { sprite1Transform, sprite2Transform, sprite3Transform })
        {
            t.localPosition = new Vector3(0, yValue, 0);
            t.localEulerAngles = new Vector3(0, 0, 180);
        }

        foreach (UISprite sprite in new UISprite[] { sprite1, sprite2, sprite3 })
        {
            sprite.color = localColor;
        }

        rotationParent.localScale = MathUtils.ScaleVector3(scaleValue);
        rotationParent.localEulerAngles = new Vector3(0, 0, 180);
    }
}
