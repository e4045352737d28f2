// Stand-in for NGUI's UISlider: a value from 0 to 1, optionally in steps, changed by code, by a
// touch that presses or drags it (where the finger is along its BoxCollider's length, from the
// left end at 0 to the right end at 1) or, while selected, by the left and right arrow keys. Each
// change calls onValueChange. Nothing is drawn.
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

	void OnPress (bool pressed)
	{
		if (pressed) SetFromTouch();
	}

	void OnDrag (Vector2 delta)
	{
		SetFromTouch();
	}

	/// <summary>
	/// Projects the touch, in the UI camera's screen space, onto the line from the collider's left
	/// end to its right end. Presses that no touch sent (keys, or by name) leave the value.
	/// </summary>
	void SetFromTouch ()
	{
		Camera cam = UICamera.currentCamera;
		BoxCollider box = GetComponent<BoxCollider>();
		if (!enabled || cam == null || box == null) return;
		Vector3 half = new Vector3(box.size.x * 0.5f, 0f, 0f);
		Vector2 left = cam.WorldToScreenPoint(transform.TransformPoint(box.center - half));
		Vector2 along = (Vector2)cam.WorldToScreenPoint(transform.TransformPoint(box.center + half)) - left;
		if (along.sqrMagnitude > 0f)
			sliderValue = Vector2.Dot(UICamera.lastTouchPosition - left, along) / along.sqrMagnitude;
	}

	void OnKey (KeyCode key)
	{
		if (!enabled) return;
		float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.125f;
		if (key == KeyCode.LeftArrow) sliderValue = mValue - step;
		else if (key == KeyCode.RightArrow) sliderValue = mValue + step;
	}
}
