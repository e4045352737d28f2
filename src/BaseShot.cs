/*
 * Moves a projectile straight along its facing, eases it back to the horizontal plane, and makes
 * its damage and scale fall off with age. Setup waits for the first Update, so a spawner can place
 * the shot, orient it and set owner first. Init then fixes the velocity from the shot's forward
 * axis. Once lifeTimeCounter drops below zero, the attached ActiveObject is marked for deletion.
 */
using UnityEngine;

public class BaseShot : MonoBehaviour
{	
	protected Transform cachedTransform;
		
	/// <summary>
	/// Counts down from lifeTime to below zero; the shot's elapsed age is lifeTime minus this
	/// value.
	/// </summary>
	protected float lifeTimeCounter;
	protected float lifeTime = 1.3f;
	protected Vector3 velocity;

	protected float speed = 200.0f;
	
	protected float damageMax = 3.0f;
	/// <summary>
	/// Age in seconds during which the shot deals full damage; at the default of 0, falloff starts
	/// at once.
	/// </summary>
	protected float damageMaxLifeTime;

	public Combatant owner;
	
	protected bool initialized = false;
	
	public Transform CachedTransform
	{
		get { return cachedTransform; }
	}

	public virtual float Mass
	{
		get { return 0.1f; }
	}
	
	public float Range
	{
		// Distance covered over the full lifetime, e.g. 200 * 1.3 = 260 with the defaults.
		get { return speed * lifeTime; }
	}

	public float Speed
	{
		get { return speed; }
	}
	
	public Vector3 Velocity
	{
		get { return velocity; }
	}
	
	public float DamageMax
	{
		get
		{
			if (owner != null)
			{
				// Friendly shots not fired by the player lose damage on harder settings (Hard
				// x0.8, Extreme x0.5), while hostile shots gain x1.2 on Extreme. Any other
				// difficulty value falls through to the unscaled damageMax.
				if (owner.affinity == Affinity.FRIENDLY && owner != MainGame.Instance.Player)
				{
					switch (GameStateManager.Instance.CurrentState.difficulty)
					{
						case GameDifficulty.Normal: return damageMax;
						case GameDifficulty.Hard: return damageMax * 0.8f;
						case GameDifficulty.Extreme: return damageMax * 0.5f;
					}
				}
				if (owner.affinity == Affinity.HOSTILE)
				{
					switch (GameStateManager.Instance.CurrentState.difficulty)
					{
						case GameDifficulty.Normal: return damageMax;
						case GameDifficulty.Hard: return damageMax;
						case GameDifficulty.Extreme: return damageMax * 1.2f;
					}
				}
			}
			return damageMax;
		}
	}

	public virtual float Damage
	{
		get
		{
			// Full DamageMax until age reaches damageMaxLifeTime, then a linear fall to 0 at
			// lifeTime. With LaserShot values (1.3, 0.5), at age 0.9 the factor is 1 - 0.4/0.8 =
			// 0.5.
			return Mathf.Clamp01(1.0f - (lifeTime - lifeTimeCounter - damageMaxLifeTime) / (lifeTime - damageMaxLifeTime)) * DamageMax;
		}
	}
	
	protected virtual void Awake()
	{
		cachedTransform = transform;
		initialized = false;
	}
	
	protected void InitializeVelocity()
	{
		// Uses the local +Z axis at the moment of Init, so a rotation set after that does not
		// steer the shot.
		velocity = cachedTransform.TransformDirection(new Vector3(0, 0, 1));
		velocity.Normalize();
		velocity *= speed;
	}
	
	protected virtual void Init()
	{		
		initialized = true;
		lifeTimeCounter = lifeTime;
		
		InitializeVelocity();
		PlayShotSound();
	}
	
	protected virtual void PlayShotSound()
	{
		SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_Laser);
	}
	
	protected virtual void StraightenShot()
	{
		// Straighten laser out to achieve fake trajectory
		Vector3 position = cachedTransform.position;
		if (position.y != 0)
		{
			// Height returns to y = 0 at a third of the forward speed per second.
			float straighten = GlobalTime.smoothDeltaTime * speed / 3;
			
			if (position.y > 0)
				position.y = Mathf.Max(position.y - straighten, 0);
			else 
				position.y = Mathf.Min(position.y + straighten, 0);
		}
		cachedTransform.position = position;
		
		Vector3 rotation = cachedTransform.localEulerAngles;
		if (rotation.x != 0)
		{
			// Pitch returns to 0 at 720 degrees per second. localEulerAngles reports 0..360, so
			// angles above 180 are raised toward 360, which is the same level orientation.
			float straighten = GlobalTime.smoothDeltaTime * 720f;
			
			if (rotation.x < 0)
				rotation.x = Mathf.Min(rotation.x + straighten, 0);
			else if (rotation.x < 180)
				rotation.x = Mathf.Max(rotation.x - straighten, 0);
			else
				rotation.x = Mathf.Min(rotation.x + straighten, 360);
		}
		cachedTransform.localEulerAngles = rotation;
	}
	
	protected virtual void Update()
	{				
		// Lazy init on the first frame lets the spawner set position, rotation and owner before
		// the velocity is taken.
		if (!initialized)
			Init();
		StraightenShot();	
		
		// Move shot
		Vector3 position = cachedTransform.position;
		position += velocity * GlobalTime.smoothDeltaTime;
		cachedTransform.position = position;

		// Scale shot
		lifeTimeCounter -= GlobalTime.smoothDeltaTime;
		if (lifeTimeCounter < 0)
		{
			GetComponent<ActiveObject>().markedForDeletion = true;
		}
				
		// Rockets handle their own scaling
		if (!(this is BaseRocket))
		{
			// Same age factor as Damage, mapped to 0.01..1, so the shot shrinks as its damage
			// fades but never reaches zero scale.
			float scale = Mathf.Clamp01(1.0f - (lifeTime - lifeTimeCounter - damageMaxLifeTime) / (lifeTime - damageMaxLifeTime)) * 0.99f + 0.01f;
			cachedTransform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
