// Stand-in for NGUI's UIImageButton: a button that swaps its sprite's name between the normal,
// hover (or selected) and pressed sprites as UI events arrive.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void Awake ()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable ()
	{
		Show(UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite);
	}

	void OnHover (bool isOver)
	{
		if (enabled) Show(isOver ? hoverSprite : normalSprite);
	}

	void OnSelect (bool isSelected)
	{
		if (enabled) Show(isSelected ? hoverSprite : normalSprite);
	}

	void OnPress (bool pressed)
	{
		if (enabled) Show(pressed ? pressedSprite : UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite);
	}

	// A button without a name for a state keeps its sprite.
	void Show (string spriteName)
	{
		if (target != null && !string.IsNullOrEmpty(spriteName)) target.spriteName = spriteName;
	}
}
