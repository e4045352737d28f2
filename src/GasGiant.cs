/*
 * Sets the depth into a gas giant's atmosphere on every registered fog material. DiveDown and
 * DiveUp tween the depth between 0 and 1 over 20 seconds. iTween calls SetPositionInAtmosphere by
 * name on each update. The value is cubed, so 0.5 reaches the shaders as 0.125.
 */
using System.Collections.Generic;
using UnityEngine;

public class GasGiant : MonoBehaviour
{
	public void RegisterFogMaterial(Material m)
	{
		this.fogMaterials.Add(m);
	}

	private void Start()
	{
	}

	public void SetPositionInAtmosphere(float pos)
	{
		pos = Mathf.Pow(pos, 3f);
		foreach (Material material in this.fogMaterials)
		{
			material.SetFloat("_PositionInAtmosphere", pos);
		}
	}

	public void DiveDown()
	{
		this.SetPositionInAtmosphere(0f);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0,
			"to",
			1,
			"time",
			20f,
			"onupdate",
			"SetPositionInAtmosphere"
		}));
	}

	public void DiveUp()
	{
		this.SetPositionInAtmosphere(1f);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1,
			"to",
			0,
			"time",
			20f,
			"onupdate",
			"SetPositionInAtmosphere"
		}));
	}

	private List<Material> fogMaterials = new List<Material>();
}
