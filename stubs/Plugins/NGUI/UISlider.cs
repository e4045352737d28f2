// Stand-in for NGUI's UISlider: a value from 0 to 1, optionally in steps, changed by code or,
// while selected, by the left and right arrow keys. Each change calls onValueChange. Nothing is
// drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void ValueChange (float value);

	/// <summary>Number of stops including both ends; 0 or 1 for a continuous slider.</summary>
	public int numberOfSteps = 0;

	[System.NonSerialized] public ValueChange onValueChange;

	float mValue = 0f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1)
				v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			if (onValueChange != null) onValueChange(v);
		}
	}

	void OnKey (KeyCode key)
	{
		if (!enabled) return;
		float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.125f;
		if (key == KeyCode.LeftArrow) sliderValue = mValue - step;
		else if (key == KeyCode.RightArrow) sliderValue = mValue + step;
	}
}
