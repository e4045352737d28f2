/*
 * Plays a short sprite-sheet flash. Fire resets progress to 0 with a random roll and shows the
 * renderer; Update then advances progress to 1 over 0.25 s and hides the renderer at the end.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{
	protected Transform cachedTransform;
	protected Material cachedMaterial;
	protected Renderer cachedRenderer;
	/// <summary>
	/// A value of 1.0 means idle; Update does nothing until Fire sets it to 0.
	/// </summary>
	protected float progress;
	
	public Material Material
	{
		get { return cachedMaterial; }
		set { cachedMaterial = value; }
	}
	
	void Awake()
	{
		cachedTransform = transform;
		cachedMaterial = renderer.material;
		cachedRenderer = renderer;
		progress = 1.0f;
		cachedRenderer.enabled = false;
	}
	
	public virtual void Update()
	{
		if (progress == 1.0f)
			return;
		
		progress += GlobalTime.smoothDeltaTime * 4f;
		if (progress > 1.0f)
			progress = 1.0f;
		
		// The frame index is floor(progress * 7): 0..6 while playing and 7 on the final step.
		cachedMaterial.SetFloat("_Frame", Mathf.Floor(progress * 7f));
		
		if (progress == 1.0f)
			cachedRenderer.enabled = false;
	}
	
	public void Fire()
	{
		progress = 0;		
		cachedTransform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
		cachedRenderer.enabled = true;
	}
}
