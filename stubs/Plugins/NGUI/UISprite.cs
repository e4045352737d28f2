// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas. Nothing is drawn;
// it keeps the atlas and the sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>The atlas entry for spriteName (null without an atlas or such a sprite).</summary>
	public UIAtlas.Sprite sprite
	{
		get { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
	}
}
