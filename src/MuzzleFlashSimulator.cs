/*
 * Muzzle flash that changes its scale over the 0.25 s run instead of stepping sprite frames.
 */
using UnityEngine;

public class MuzzleFlashSimulator : MuzzleFlash
{
	public override void Update()
	{
		if (progress == 1.0f)
			return;
		
		progress += GlobalTime.smoothDeltaTime * 4f;
		if (progress > 1.0f)
			progress = 1.0f;
		
		float scaleConstant = 0.4f;
		float cos = 1.5f * scaleConstant;
		float scaleMin = 0.2f * scaleConstant;
		float scaleMax = 3f * scaleConstant;
		
		// Scale runs from 0.08 at progress 0 to 1.2 at progress 1, with a cosine bump of up to 0.6
		// added in between.
		float scale = (0.5f - Mathf.Cos(Mathf.Pow(progress, 0.3f) * Mathf.PI * 2.0f) * 0.5f) * cos + (progress * (scaleMax - scaleMin)) + scaleMin;
		cachedTransform.localScale = new Vector3(scale, scale, scale);
		
		if (progress == 1.0f)
			cachedRenderer.enabled = false;
	}
}
