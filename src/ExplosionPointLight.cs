/*
 * Drives one shared point light for explosion flashes. Explode moves it to the blast and turns it
 * on, with a bigger range, brighter light and longer glow for capital ships. Update fades its
 * intensity linearly to zero and then switches it off. When the graphics setting is off, both
 * methods leave the light dark.
 */
using UnityEngine;

public class ExplosionPointLight : MonoBehaviour
{
	private void Start()
	{
		this.cachedLight = base.GetComponent<Light>();
		this.cachedLight.enabled = false;
	}

	private void Update()
	{
		if (!GraphicsSettings.UseExplosionPointLight)
		{
			this.glowCounter = 0f;
			this.cachedLight.enabled = false;
			return;
		}
		if (this.glowCounter != 0f)
		{
			this.glowCounter -= GlobalTime.smoothDeltaTime;
			if (this.glowCounter < 0f)
			{
				this.glowCounter = 0f;
				this.cachedLight.enabled = false;
			}
			// Intensity is the remaining glow time times 3 for capital ships and times 2
			// otherwise. A capital flash that is 1 s in has intensity 3 * 1 = 3.
			this.cachedLight.intensity = this.glowCounter * ((!this.isCapital) ? 2 : 3);
		}
	}

	public void Explode(Vector3 position, bool capital)
	{
		if (!GraphicsSettings.UseExplosionPointLight)
		{
			return;
		}
		this.isCapital = capital;
		this.cachedLight.enabled = true;
		if (this.isCapital)
		{
			this.cachedLight.range = 400f;
			this.cachedLight.intensity = 3f;
			this.glowCounter = 2f;
		}
		else
		{
			this.cachedLight.range = 200f;
			this.cachedLight.intensity = 2f;
			this.glowCounter = 1f;
		}
		base.transform.position = position;
	}

	private Light cachedLight;

	private bool isCapital;

	private float glowCounter;
}
