// Stand-in for NGUI's UITexture: a widget showing one texture through a material. Nothing is
// drawn; it keeps the material, the texture and the UV rectangle.
using UnityEngine;

public class UITexture : UIWidget
{
	Material mMat;
	Texture mTex;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/// <summary>The material's texture when there is a material, else the texture set here.</summary>
	public Texture mainTexture
	{
		get { return mMat != null ? mMat.mainTexture : mTex; }
		set
		{
			mTex = value;
			if (mMat != null) mMat.mainTexture = value;
		}
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}
}
