/*
 * Scales an object in response to NGUI hover, select and press events. Init lazily records the
 * rest scale in mScale the first time any handler or Update runs. Presses tween to 95% of rest
 * scale, and release tweens to 105% if still highlighted or back to rest otherwise. While hovered
 * with a joystick connected, Update pulses the scale each frame; without a joystick it holds the
 * rest scale.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/PSButtonHighlight")]
public class PSButtonHighlight : MonoBehaviour
{
	Transform tweenTarget;
	Vector3 hoverMin = new Vector3(1.05f, 1.05f, 1.05f);
	Vector3 hoverMax = new Vector3(1.1f, 1.1f, 1.1f);
	Vector3 pressed = new Vector3(0.95f, 0.95f, 0.95f);
	float scaleCounter;
	float duration = 0.1f;
	Vector3 mScale;
	bool mInitDone;
	bool mStarted;
	bool mHighlighted;
	bool hovering;

	// Use this for initialization
	void Start ()
	{
		mStarted = true;
	}

	void OnEnable ()
	{
		if (mStarted && mHighlighted)
		{
			// Reapplies the current highlight state after re-enabling, since hover events may have
			// been missed while disabled.
			OnHover(UICamera.IsHighlighted(gameObject));
		}
	}

	void OnDisable ()
	{
		if (tweenTarget != null)
		{
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();

			if (ts != null)
			{
				ts.scale = mScale;
				ts.enabled = false;
			}
		}
	}

	void Init ()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = transform;
		// Captured once, so later scaling is always relative to this starting scale.
		mScale = tweenTarget.localScale;
	}

	void OnSelect (bool isSelected)
	{
		OnHover(isSelected);
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (!mInitDone) Init();
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hoverMin) : mScale).method = UITweener.Method.EaseInOut;
		}
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if (!mInitDone) Init();
			hovering = isOver;
			mHighlighted = isOver;
		}
	}

	void Update()
	{
		if(!enabled)
		{
			return;
		}

		if (!mInitDone) Init();

		if (!InputManager.Instance.JoystickConnected)
		{
			tweenTarget.localScale = mScale;
			return;
		}

		if (hovering)
		{
			// At 1.6 per second the counter wraps every 0.625 seconds.
			scaleCounter = (scaleCounter + Time.smoothDeltaTime * 1.6f) % 1;
			
			// The lerp runs from 110% down to 105%, then snaps back to 110% when the counter
			// wraps.
			Vector3 lerped = Vector3.Lerp(Vector3.Scale(mScale, hoverMax), Vector3.Scale(mScale, hoverMin), scaleCounter);

			tweenTarget.localScale = lerped;
		}
		else
		{
			tweenTarget.localScale = mScale;
			scaleCounter = 0;
		}
	}
}
