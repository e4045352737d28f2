// Stand-in for NGUI's TweenScale: tweens its object's local scale from one value to another.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate (float factor)
	{
		scale = from * (1f - factor) + to * factor;
	}

	/// <summary>Tweens the object's scale from where it is now to the given scale.</summary>
	public static TweenScale Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.scale = scale;
			comp.enabled = false;
		}
		return comp;
	}
}
