// Stand-in for NGUI's UITweener: the base of the tween components. After an optional delay it
// runs from 0 to 1 over duration seconds of real time (so it also runs while the game is
// paused), eased by method, once, looping or ping-ponging by style. A finished Once tween
// disables itself and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	[System.NonSerialized] bool mStarted;
	[System.NonSerialized] float mStartTime;

	/// <summary>Applies the eased factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate (float factor);

	/// <summary>Makes the tween start again from the beginning on its next Update.</summary>
	void Reset ()
	{
		mStarted = false;
	}

	void Update ()
	{
		float now = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime) return;

		float t = duration > 0f ? (now - mStartTime) / duration : 1f;
		bool finished = false;
		switch (style)
		{
			case Style.Once:
				if (t >= 1f) { t = 1f; finished = true; }
				break;
			case Style.Loop:
				t -= Mathf.Floor(t);
				break;
			case Style.PingPong:
				t -= Mathf.Floor(t / 2f) * 2f;
				if (t > 1f) t = 2f - t;
				break;
		}
		OnUpdate(Ease(t));

		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease (float t)
	{
		switch (method)
		{
			case Method.EaseIn: return t * t;
			case Method.EaseOut: return 1f - (1f - t) * (1f - t);
			case Method.EaseInOut: return t * t * (3f - 2f * t);
			default: return t;
		}
	}

	/// <summary>The object's tween of type T (added if missing), restarted with this duration.</summary>
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.Reset();
		comp.enabled = true;
		return comp;
	}
}
