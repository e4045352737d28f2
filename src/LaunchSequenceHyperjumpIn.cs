/*
 * Makes an object arrive by hyperjump after invokeAfter seconds. Until then it stays hidden and
 * inactive. HyperjumpIn shows it, saves its materials and places a flash. Each frame for about 0.3
 * seconds, UpdateHyperjump slides and stretches the object into place while the flash sweeps past.
 * At the end it restores the final pose and materials and destroys the flash and this component.
 */
using UnityEngine;

public class LaunchSequenceHyperjumpIn : MonoBehaviour
{
	protected float jumpCounter;
	protected Vector3 jumpPosition;
	protected MeshRenderer[] jumpRenderers;
	protected Material[] jumpMaterials;
	protected GameObject jumpFlash;
	protected float flashScale;
	
	public float invokeAfter = 1.0f;
	
	private bool jumped;
	
	private float InnerBoundingRadius = 45.0f;
	
	/// <summary>
	/// Schedules the arrival, then deactivates the object and disables every mesh renderer,
	/// inactive ones included.
	/// </summary>
	private void Awake()
	{
		Invoke("HyperjumpIn", invokeAfter);
		
		gameObject.SetActive(false);
		
		foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>(true))
			renderer.enabled = false;
	}
	
	private void Update()
	{
		if (!jumped || gameObject == null)
			return;
		
		UpdateHyperjump();
	}
	
	public virtual void HyperjumpIn()
	{
		if (gameObject == null)
			return;
		
		foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>(true))
			renderer.enabled = true;
		
		jumped = true;
			
		gameObject.SetActive(true);
		
		// Only renderers active at this point are stored, each with its shared material, which
		// UpdateHyperjump puts back at the end.
		jumpRenderers = GetComponentsInChildren<MeshRenderer>();
		jumpMaterials = new Material[jumpRenderers.Length];
		
		int counter = 0;
		
		foreach (MeshRenderer renderer in jumpRenderers)
		{
			jumpMaterials[counter] = renderer.sharedMaterial;
			counter++;
		}
		
		jumpCounter = 0.0f;
		jumpPosition = transform.position;
		
		jumpFlash = Instantiate(Resources.Load("FX/Hyperjump/HyperjumpFlash")) as GameObject;
		
		// Layer 21 is set on the flash and its direct children only.
		jumpFlash.layer = 21;
		
		foreach (Transform t in jumpFlash.transform)
			t.gameObject.layer = 21;
		
		// 45 * 2 * 2.2 = 198.
		flashScale = InnerBoundingRadius * 2.0f * 2.2f;
		
		jumpFlash.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		jumpFlash.transform.position = jumpPosition;
	}
	
	protected virtual void UpdateHyperjump()
	{
		jumpCounter += Time.smoothDeltaTime / 0.3f;
		// Once past 1, the object snaps to full size at jumpPosition. Its materials are restored
		// and the flash and this component are destroyed; the object itself stays.
		if (jumpCounter > 1.0f)
		{
			jumpCounter = 1.0f;
			
			transform.localScale = Vector3.one;
			transform.position = jumpPosition;
			
			int counter = 0;
			
			foreach (MeshRenderer renderer in jumpRenderers)
			{
				renderer.sharedMaterial = jumpMaterials[counter];
				counter++;
			}
			
			Destroy(jumpFlash);
			
			Destroy(this);
			
			return;
		}
		
		float r = 1.0f - jumpCounter;
		
		float playerScale = Mathf.Pow(r, 4.0f) * 5.0f;
		
		Vector3 position = jumpPosition;
		// playerScale falls from 5 to 0, so the object starts 5 * 49.5 = 247.5 units behind
		// jumpPosition and slides onto it.
		position -= transform.forward * (InnerBoundingRadius * 1.1f) * playerScale;
		transform.position = position;
		
		// The flash moves from 445.5 units ahead (playerScale 5) to 49.5 units behind jumpPosition
		// (playerScale 0).
		Vector3 position2 = jumpPosition + transform.forward * (InnerBoundingRadius * 1.1f);
		position2 -= transform.forward * (InnerBoundingRadius * 1.1f) * (1.0f - playerScale) * 2.0f;
		
		jumpFlash.transform.position = position2;
		
		float flashScale = this.flashScale * 
			(Mathf.Pow(Mathf.Sin(jumpCounter * Mathf.PI), 0.4f) * 0.99f + 0.01f);
		
		jumpFlash.transform.localScale = new Vector3(flashScale, flashScale, flashScale);
		
		// scaleByFlash is 0.01 at the start and about 0.93 by counter 0.1 (0.9^25 ≈ 0.07), then
		// nears 1. The x and y scales are also divided by a factor falling from 1.5 to 1. The z
		// scale shrinks from 6 to 1.
		float scaleByFlash = (1.0f - Mathf.Pow(r, 25.0f)) * 0.99f + 0.01f;
		
		transform.localScale = new Vector3(scaleByFlash / (playerScale * 0.1f + 1.0f), scaleByFlash / (playerScale * 0.1f + 1.0f), playerScale + 1.0f);
	}
}
