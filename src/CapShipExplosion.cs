/*
 * Plays a capital ship's death as a timeline driven by elapsed time. Over 0.6 s the hull glow and
 * ray shaders ramp up. They hold for 1 s while the rays keep growing. A 1.3 s burst then fires the
 * child explosions in order of local z and finally marks the object for deletion. As a collidable
 * it is a fixed, immovable mass that ignores damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CapShipExplosion : MonoBehaviour, ICollidable, IDamageable
{
	float ICollidable.Mass
	{
		get
		{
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
		// Sorting by ascending local z sets the order in which the burst fires the explosions.
		// Awake also deactivates them and resets both shader parameters to 0. Reading .material
		// gives each renderer its own material copy, so other ships are not affected.
		this.explosions.Sort(new Comparison<Explosion>(delegate(Explosion x, Explosion y)
		{
			return x.transform.localPosition.z.CompareTo(y.transform.localPosition.z);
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
		foreach (MeshRenderer rayMeshRenderer in this.explosionRayMeshes)
		{
			rayMeshRenderer.material.SetFloat("_Progress", 0f);
		}
	}

	private void Update()
	{
		this.progressCounter += Time.smoothDeltaTime;
		float rampUpTime = 0.6f;
		float holdTime = 1f;
		float burstTime = 1.3f;
		float rayProgressAtFullGlow = 0.5f;
		float glowProgress = 0f;
		float rayProgress = 0f;
		float time = this.progressCounter;
		int explosionsDue = 0;
		if (time < rampUpTime)
		{
			glowProgress = Mathf.Pow(Mathf.Clamp01(time / rampUpTime), 2f);
			rayProgress = Mathf.Pow(Mathf.Clamp01(time / rampUpTime), 2f) * rayProgressAtFullGlow;
		}
		else if (time < rampUpTime + holdTime)
		{
			glowProgress = 1f;
			rayProgress = Mathf.Clamp01((time - rampUpTime) / holdTime) * (1f - rayProgressAtFullGlow) + rayProgressAtFullGlow;
		}
		else if (time <= rampUpTime + holdTime + burstTime)
		{
			time -= rampUpTime + holdTime;
			// Explosions are released over the first 40% of the burst, which is 0.52 s. For
			// example, 0.26 s into the burst with 6 explosions gives ceil(0.5 * 6) = 3 due.
			float burstFraction = Mathf.Clamp01(time / (burstTime * 0.4f));
			explosionsDue = (int)Mathf.Ceil(burstFraction * this.explosions.Count);
			// The power of 0.1 makes glow and rays jump quickly from 1 toward 2 at the start of
			// the burst.
			glowProgress = 1f + Mathf.Pow(time / burstTime, 0.1f);
			rayProgress = 1f + Mathf.Pow(time / burstTime, 0.1f);
		}
		else
		{
			// Once the whole timeline of 2.9 s has passed, every remaining explosion fires and the
			// object is flagged for deletion.
			this.progressCounter = -1f;
			explosionsDue = this.explosions.Count;
			this.ActiveObj.markedForDeletion = true;
		}
		for (int i = 0; i < explosionsDue; i++)
		{
			Explosion explosion = this.explosions[i];
			if (explosion != null)
			{
				if (i == 0)
				{
					// The light is triggered only while slot 0 still holds its explosion, so only
					// on the first burst frame.
					MainGame.Instance.ExplosionLight.Explode(base.transform.position, true);
				}
				SoundManager.Instance.PlaySound(base.transform.position, SoundManager.Instance.SFX_ExplosionShip1, true);
				explosion.gameObject.SetActive(true);
				// Each explosion is detached so it outlives the ship. Its slot is then nulled so
				// later frames skip it, which means each explosion plays once.
				explosion.gameObject.transform.parent = null;
				this.explosions[i] = null;
				if (MainGame.Instance.Player != null)
				{
					float playerDistance = Vector3.Distance(MainGame.Instance.Player.transform.position, base.transform.position);
					// Camera shake is 1 within 10 units of the player and falls to 0.2 at 100
					// units or more.
					float shake = MathUtils.RangeToRange(playerDistance, 10f, 100f, 1f, 0.2f, true);
					MainGame.Instance.MainCameraBehaviour.Shake(shake);
				}
			}
		}
		foreach (MeshRenderer meshRenderer in this.shipMeshes)
		{
			meshRenderer.material.SetFloat("_ExplosionProgress", glowProgress);
		}
		foreach (MeshRenderer rayMeshRenderer in this.explosionRayMeshes)
		{
			rayMeshRenderer.material.SetFloat("_Progress", rayProgress);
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
