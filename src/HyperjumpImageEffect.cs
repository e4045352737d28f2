/*
 * Passes the camera's rendered image through mat before display.
 */
using UnityEngine;

public class HyperjumpImageEffect : MonoBehaviour 
{
	public Material mat;
	
	void OnRenderImage(RenderTexture src, RenderTexture dest) 
	{
		Graphics.Blit(src, dest, mat);
	}
}
