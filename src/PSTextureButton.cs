/*
 * Shows hoverTex, pressedTex or normalTex on a UITexture as NGUI hover and press events arrive. If
 * no target is set, Start uses the first UITexture found on this object or its children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PSTextureButton : MonoBehaviour {
	public UITexture target;
	public Texture2D normalTex;
	public Texture2D hoverTex;
	public Texture2D pressedTex;

	void OnEnable () {
		
		if(target != null)
		{
			target.mainTexture = UICamera.IsHighlighted(gameObject) ? hoverTex : normalTex;
		}
		
	}

	void Start () {
		
		if(target == null)
		{
			target = GetComponentInChildren<UITexture>();
		}

	}

	void OnHover(bool isOver)
	{
		if (enabled && target != null)
		{
			target.mainTexture = isOver ? hoverTex : normalTex;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && target != null)
		{
			// Release shows normalTex even while the pointer is still over the button.
			target.mainTexture = pressed ? pressedTex : normalTex;
		}
	}
}
