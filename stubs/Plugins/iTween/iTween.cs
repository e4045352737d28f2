// Stand-in for the iTween plug-in (not iTween itself): a small working replacement written from the
// game's calls. Each tween is an iTween component on the object it animates; its Update moves it
// over Time.deltaTime and sends the onupdate/oncomplete callbacks by name (SendMessage). Setting
// `time` to 0 and sending "Update" finishes a tween at its end values (see Utils.CompleteAllITweens).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Easing curves the game uses; easeOutExpo is the default when none is given.</summary>
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeOutExpo,
        easeOutBack,
        easeOutBounce,
    }

    enum Kind { Move, Scale, Rotate, Color, Value }

    /// <summary>Duration in seconds; 0 makes the next Update finish the tween.</summary>
    public float time = 1f;

    Kind kind;
    Hashtable args;
    float delay;
    float elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    bool isLocal;
    bool started;
    bool stopped;
    Vector3 fromVector, toVector;
    Color fromColor, toColor;
    float fromValue, toValue;

    #region Public calls

    /// <summary>Builds the argument table from name/value pairs; names are case-insensitive.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (world, or local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    /// <summary>Scales the local scale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>Rotates to the Euler angles "rotation" (world, or local with "islocal"), each axis the short way.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    /// <summary>Fades the renderer's material colour to "color".</summary>
    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Color);
    }

    /// <summary>Tweens a float from "from" to "to", sending each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    /// <summary>Stops every tween on the object where it stands, with no callbacks.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Halt();
    }

    /// <summary>Stops the tweens on the object that were given this "name", with no callbacks.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (name.Equals(tween.args["name"]))
                tween.Halt();
        }
    }

    #endregion

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time"))
            tween.time = ToFloat(args["time"]);
        if (args.Contains("delay"))
            tween.delay = ToFloat(args["delay"]);
        if (args.Contains("islocal"))
            tween.isLocal = (bool)args["islocal"];
        if (args.Contains("easetype"))
        {
            object ease = args["easetype"];
            tween.easeType = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : (EaseType)ease;
        }
    }

    void Update()
    {
        if (stopped)
            return;

        float step = Time.deltaTime;
        if (!started)
        {
            delay -= step;
            if (delay > 0 && time > 0)
                return;
            // The part of the frame left over after the delay counts toward the tween.
            step = Mathf.Max(-delay, 0f);
            Begin();
        }

        elapsed += step;
        // A small tolerance, so that frames adding up to the duration end the tween.
        bool done = time <= 0 || elapsed >= time * (1f - 1e-5f);
        if (done)
        {
            Apply(1f, true);
            Finish();
        }
        else
        {
            Apply(Ease(easeType, elapsed / time), false);
        }
    }

    /// <summary>Reads the start values once the delay is over and ends older tweens of the same kind here.</summary>
    void Begin()
    {
        started = true;
        if (kind != Kind.Value)
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.kind == kind && other.started && !other.stopped)
                    other.Halt();
            }
        }

        switch (kind)
        {
            case Kind.Move:
                fromVector = isLocal ? transform.localPosition : transform.position;
                toVector = (Vector3)args["position"];
                break;
            case Kind.Scale:
                fromVector = transform.localScale;
                toVector = (Vector3)args["scale"];
                break;
            case Kind.Rotate:
                fromVector = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                Vector3 rotation = (Vector3)args["rotation"];
                toVector = new Vector3(fromVector.x + Mathf.DeltaAngle(fromVector.x, rotation.x),
                                       fromVector.y + Mathf.DeltaAngle(fromVector.y, rotation.y),
                                       fromVector.z + Mathf.DeltaAngle(fromVector.z, rotation.z));
                break;
            case Kind.Color:
                if (renderer != null)
                    fromColor = renderer.material.color;
                toColor = (Color)args["color"];
                break;
            case Kind.Value:
                fromValue = ToFloat(args["from"]);
                toValue = ToFloat(args["to"]);
                break;
        }
    }

    /// <summary>Sets the tweened property at eased progress t (the exact end values when last).</summary>
    void Apply(float t, bool last)
    {
        switch (kind)
        {
            case Kind.Move:
                Vector3 position = last ? toVector : Lerp(fromVector, toVector, t);
                if (isLocal)
                    transform.localPosition = position;
                else
                    transform.position = position;
                break;
            case Kind.Scale:
                transform.localScale = last ? toVector : Lerp(fromVector, toVector, t);
                break;
            case Kind.Rotate:
                Vector3 angles = last ? toVector : Lerp(fromVector, toVector, t);
                if (isLocal)
                    transform.localEulerAngles = angles;
                else
                    transform.eulerAngles = angles;
                break;
            case Kind.Color:
                if (renderer != null)
                {
                    renderer.material.color = last ? toColor : new Color(
                        fromColor.r + (toColor.r - fromColor.r) * t,
                        fromColor.g + (toColor.g - fromColor.g) * t,
                        fromColor.b + (toColor.b - fromColor.b) * t,
                        fromColor.a + (toColor.a - fromColor.a) * t);
                }
                break;
            case Kind.Value:
                float value = last ? toValue : fromValue + (toValue - fromValue) * t;
                Send("onupdate", "onupdatetarget", value);
                break;
        }
    }

    void Finish()
    {
        Halt();
        if (args.Contains("oncompleteparams"))
            Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
        else
            Send("oncomplete", "oncompletetarget", null);
    }

    void Halt()
    {
        stopped = true;
        Destroy(this);
    }

    /// <summary>Sends the callback named under nameKey to the object under targetKey (default: this one).</summary>
    void Send(string nameKey, string targetKey, object value)
    {
        string method = args[nameKey] as string;
        if (method == null)
            return;
        GameObject target = args.Contains(targetKey) ? (GameObject)args[targetKey] : gameObject;
        if (value == null)
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        else
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value);
    }

    static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return from + (to - from) * t;
    }

    /// <summary>Maps linear progress t in [0, 1] along the curve; overshooting curves leave [0, 1] on the way.</summary>
    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeOutBack:
                const float overshoot = 1.70158f;
                float u = t - 1f;
                return 1f + u * u * ((overshoot + 1f) * u + overshoot);
            case EaseType.easeOutBounce:
                // Four falling arcs, each a parabola, the last three smaller bounces.
                if (t < 1f / 2.75f)
                    return 7.5625f * t * t;
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
