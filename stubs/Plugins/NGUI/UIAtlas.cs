// Stand-in for NGUI's UIAtlas: a texture atlas and its named sprites. No texture is packed;
// the atlas holds the sprite list (name, outer and inner rectangles in atlas pixels) that a
// prefab or a test gives it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>The sprite with this name, or null.</summary>
	public Sprite GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList)
			if (s.name == name) return s;
		return null;
	}
}
