/*
 * Applies a texture to the UITexture material and scales it to pixel size; for example, a 256×128
 * texture gives scale (256,128,1).
 */
using UnityEngine;

public class DialogueTexture : MonoBehaviour
{
	[HideInInspector]
	public UITexture tex;

	public void SetTexture(Texture2D tex2D)
	{
		this.tex.material.mainTexture = tex2D;
		this.tex.transform.localScale = new Vector3((float)tex2D.width, (float)tex2D.height, 1f);
	}
}
