using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a timed break-up: ship shader glows, explosions go off in order, and the object is marked
/// for deletion.
/// </summary>
public class CapShipExplosion : MonoBehaviour, ICollidable, IDamageable
{
	float ICollidable.Mass
	{
		get
		{
			// Very large mass with zero velocity makes the wreck effectively immovable in
			// collisions.
			return 100000f;
		}
	}

	Vector3 ICollidable.Velocity
	{
		get
		{
			return Vector3.zero;
		}
		set
		{
		}
	}

	Vector3 ICollidable.LastPosition
	{
		get
		{
			return this.transform.position;
		}
	}

	Transform ICollidable.CachedTransform
	{
		get
		{
			return this.transform;
		}
	}

	float ICollidable.InnerBoundingRadius
	{
		get
		{
			return 1f;
		}
	}

	public event ObjectDestroyed onObjectDestroyed;

	public void AddDamage(float amount, Vector3 fromDirection)
	{
	}

	private void Awake()
	{
		// Sorted by local z so explosions fire front to back along the ship.
		this.explosions.Sort(new Comparison<Explosion>(delegate(Explosion x, Explosion y)
		{
			Vector3 localPosition = x.transform.localPosition;
			return localPosition.z.CompareTo(y.transform.localPosition.z);
		}));
		this.centerTransform = base.transform.Find("CenterPoint");
		this.cachedActiveObject = base.GetComponent<ActiveObject>();
		foreach (Explosion explosion in this.explosions)
		{
			explosion.gameObject.SetActive(false);
		}
		foreach (MeshRenderer meshRenderer in this.shipMeshes)
		{
			meshRenderer.material.SetFloat("_ExplosionProgress", 0f);
		}
		foreach (MeshRenderer meshRenderer2 in this.explosionRayMeshes)
		{
			meshRenderer2.material.SetFloat("_Progress", 0f);
		}
	}

	private void Update()
	{
		this.progressCounter += Time.smoothDeltaTime;
		float num = 0.6f;
		float num2 = 1f;
		float num3 = 1.3f;
		float num4 = 0.5f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = this.progressCounter;
		int num8 = 0;
		// Phases: 0.6s ramp-up (squared), 1s hold with rays reaching full, then 1.3s in which all
		// explosions trigger within the first 40%, about 0.52s.
		if (num7 < num)
		{
			num5 = Mathf.Pow(Mathf.Clamp01(num7 / num), 2f);
			num6 = Mathf.Pow(Mathf.Clamp01(num7 / num), 2f) * num4;
		}
		else if (num7 < num + num2)
		{
			num5 = 1f;
			num6 = Mathf.Clamp01((num7 - num) / num2) * (1f - num4) + num4;
		}
		else if (num7 <= num + num2 + num3)
		{
			num7 -= num + num2;
			float num9 = Mathf.Clamp01(num7 / (num3 * 0.4f));
			// Example: at 0.26s into the last phase with 10 explosions, ceil(0.5*10) = 5 have
			// fired.
			num8 = (int)Mathf.Ceil(num9 * (float)this.explosions.Count);
			num5 = 1f + Mathf.Pow(num7 / num3, 0.1f);
			num6 = 1f + Mathf.Pow(num7 / num3, 0.1f);
		}
		else
		{
			// Past 2.9s every remaining explosion fires and the counter is set to -1 before
			// deletion.
			this.progressCounter = -1f;
			num8 = this.explosions.Count;
			this.ActiveObj.markedForDeletion = true;
		}
		for (int i = 0; i < num8; i++)
		{
			Explosion explosion = this.explosions[i];
			// Fired entries are nulled, so each explosion triggers only once even though the loop
			// restarts at 0 each frame.
			if (explosion != null)
			{
				if (i == 0)
				{
					MainGame.Instance.ExplosionLight.Explode(base.transform.position, true);
				}
				SoundManager.Instance.PlaySound(base.transform.position, SoundManager.Instance.SFX_ExplosionShip1, true);
				explosion.gameObject.SetActive(true);
				// Unparented so the explosion outlives the ship object.
				explosion.gameObject.transform.parent = null;
				this.explosions[i] = null;
				if (MainGame.Instance.Player != null)
				{
					float num10 = Vector3.Distance(MainGame.Instance.Player.transform.position, base.transform.position);
					// Shake is 1 within 10 units and falls to 0.2 at 100 units or more.
					float num11 = MathUtils.RangeToRange(num10, 10f, 100f, 1f, 0.2f, true);
					MainGame.Instance.MainCameraBehaviour.Shake(num11);
				}
			}
		}
		foreach (MeshRenderer meshRenderer in this.shipMeshes)
		{
			meshRenderer.material.SetFloat("_ExplosionProgress", num5);
		}
		foreach (MeshRenderer meshRenderer2 in this.explosionRayMeshes)
		{
			meshRenderer2.material.SetFloat("_Progress", num6);
		}
	}

	public bool MarkedForDeletion
	{
		get
		{
			return this.cachedActiveObject.markedForDeletion;
		}
	}

	public ActiveObject ActiveObj
	{
		get
		{
			return this.cachedActiveObject;
		}
	}

	public Vector3 CenterPosition
	{
		get
		{
			if (this.centerTransform == null)
			{
				return base.transform.position;
			}
			return this.centerTransform.position;
		}
	}

	private float progressCounter;

	public List<MeshRenderer> shipMeshes;

	public List<MeshRenderer> explosionRayMeshes;

	public List<Explosion> explosions;

	private ActiveObject cachedActiveObject;

	protected Transform centerTransform;
}
