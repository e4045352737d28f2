/*
 * Copies a camera's rendered image to its destination unchanged.
 */
using UnityEngine;
	
public class ShieldCameraFix : MonoBehaviour
{	
	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{	
		Graphics.Blit(src, dest);
	}
}
