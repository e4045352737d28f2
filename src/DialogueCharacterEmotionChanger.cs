using System;
using UnityEngine;

/// <summary>
/// Cross-fades the child UITexture material to a new expression texture, then removes itself. The
/// material's shader is expected to read a "_Blend" float.
/// </summary>
public class DialogueCharacterEmotionChanger : MonoBehaviour
{
	private float counter;

	private float effectSpeed = 3.7f;

	private Material materialToChange;

	private string emotionPath;

	/// <summary>
	/// The counter starts negative, so the fade begins after effectStartDelay seconds. For example,
	/// a delay of 0.5 gives -1.85 and about 0.5 s of waiting at speed 3.7.
	/// </summary>
	public void SetNextTexture(string texPath, float effectStartDelay)
	{
		this.emotionPath = texPath;
		this.counter = -effectStartDelay * this.effectSpeed;
	}

	private void Start()
	{
		this.materialToChange = base.GetComponentInChildren<UITexture>().material;
	}

	private void Update()
	{
		if (base.gameObject == null || this == null)
		{
			return;
		}
		float previousCounter = this.counter;
		// At speed 3.7 the whole fade from 0 to 1 takes about 0.27 s.
		this.counter += Time.smoothDeltaTime * this.effectSpeed;
		// The texture is swapped exactly once, on the frame the counter crosses 0.5, which is the
		// midpoint of the blend, even when a slow frame also carries it past the end.
		if (this.counter >= 0.5f && previousCounter < 0.5f)
		{
			this.materialToChange.mainTexture = (Resources.Load(this.emotionPath) as Texture2D);
		}
		if (this.counter > 1f)
		{
			this.counter = 0f;
			UnityEngine.Object.Destroy(this);
		}
		if (this.materialToChange != null)
		{
			this.materialToChange.SetFloat("_Blend", this.counter);
		}
	}

	/// <summary>
	/// Jumps to the end at once: it loads the target texture and resets the blend to 0. It needs
	/// SetNextTexture and Start to have run first.
	/// </summary>
	public void Complete()
	{
		this.counter = 0f;
		UnityEngine.Object.Destroy(this);
		this.materialToChange.mainTexture = (Resources.Load(this.emotionPath) as Texture2D);
		this.materialToChange.SetFloat("_Blend", this.counter);
	}
}
