// Stand-in for NGUI's TweenVolume: tweens the volume of the AudioSource on its object.
using UnityEngine;

public class TweenVolume : UITweener
{
	public float from = 0f;
	public float to = 1f;

	public float volume
	{
		get
		{
			AudioSource source = GetComponent<AudioSource>();
			return source != null ? source.volume : 0f;
		}
		set
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source != null) source.volume = value;
		}
	}

	protected override void OnUpdate (float factor)
	{
		volume = Mathf.Lerp(from, to, factor);
	}
}
