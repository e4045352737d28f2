/*
 * Each frame this homing rocket is pulled back to the y = 0 plane with level pitch, turned toward
 * its target on the XZ plane at a capped rate, moved along its velocity and flagged for deletion
 * when its lifetime runs out. Init runs lazily from the first Update and sets speed from the
 * owning ship before base setup. When it is disabled during a running game, it explodes and hands
 * its smoke trail off to a detached copy.
 */
using System;
using UnityEngine;

public class BaseRocket : BaseShot
{
	protected Transform  				target;
	protected ParticleSystem    		smokeSystem;
    /// <summary>
    /// Maximum homing turn rate in degrees per second; at 180 the rocket can reverse its heading in
    /// one second.
    /// </summary>
    protected float                     turnSpeed = 180.0f;
    
	public virtual float SecondsToLock { get { return 2.0f; } }
	
	public BaseRocket()
	{
	}
	
	public Transform Target
	{
		get { return this.target; }
		set  { target = value; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		target 		= null;
		lifeTime = 15;
		damageMax = 25;
		// Mutes the rocket's own audio source when sound effects are off; the setting is read only
		// once, at Awake.
		GetComponent<AudioSource>().volume = SoundManager.Instance.SoundFXOn ? 1.0f : 0.0f;
		smokeSystem = GetComponentInChildren<ParticleSystem>();
	}
	
	protected override void Init()
	{
		if( owner != null && owner is BaseShip )
		{
			// Owner speed plus 70, clamped to 100–200: an owner at 20 gives 100, and one at 150
			// gives 200.
			speed = (owner as BaseShip).Speed + 70.0f;
			speed = Mathf.Clamp( speed, 100.0f, 200.0f);
		}
		else
		{
			speed = 70.0f;
		}
		base.Init();
	}
	
	protected override void PlayShotSound()
	{
		SoundManager.Instance.PlaySound( this.transform.position, SoundManager.Instance.SFX_RocketFire, false);
	}
	
	public override float Mass		{ get { return 5; } }
	
	public override float Damage	{ get { return damageMax; } }
	
	protected override void Update ()
	{
		if( initialized == false )
			Init();
			
		StraightenShot();
		
		if( target != null )
		{
			Vector3 targetVec = target.position - cachedTransform.position;
			Vector3 forward = cachedTransform.TransformDirection(new Vector3(0.0f,0.0f,1.0f));
			float angle = MathUtils.SignedAngle(new Vector2(forward.x, forward.z), new Vector2(targetVec.x, targetVec.z));
			// The per-frame turn budget is capped at the remaining angle, so the rocket never
			// overshoots: at 180°/s and 0.016 s the budget is 2.88°, but with 1.5° left it turns
			// 1.5° in the angle's sign.
			float angleToRotate = turnSpeed * GlobalTime.smoothDeltaTime;
			if( angleToRotate > Mathf.Abs(angle) )
				angleToRotate = Mathf.Abs(angle);
			angleToRotate *= Mathf.Sign(angle);
			
			velocity = MathUtils.RotateVectorAroundY( velocity, angleToRotate );
			// The model rotates about -Y by the same step, so its facing stays aligned with the
			// rotated velocity.
			cachedTransform.localRotation *= Quaternion.AngleAxis( angleToRotate, new Vector3(0.0f,-1.0f,0.0f) );
		}
		
		cachedTransform.position += velocity * GlobalTime.smoothDeltaTime;
			
		lifeTimeCounter -= GlobalTime.smoothDeltaTime;
		if( lifeTimeCounter < 0 )
		{
			GetComponent<ActiveObject>().markedForDeletion = true;
		}
	}
	
	protected override void StraightenShot()
	{
		Vector3 pos = cachedTransform.position;
		if( pos.y != 0.0f )
		{
			// Height moves toward zero at speed/7 units per second and is clamped so it never
			// crosses zero.
			float delta = GlobalTime.smoothDeltaTime * speed / 7.0f;
			if( pos.y > 0.0f )
				pos.y = Mathf.Max( pos.y-delta, 0.0f );
			else
				pos.y = Mathf.Min( pos.y+delta, 0.0f );
		}
		cachedTransform.position = pos;
			
		Vector3 euler = cachedTransform.localEulerAngles;
		if( euler.x != 0.0f )
		{
			float delta = GlobalTime.smoothDeltaTime * 720.0f;
			// A pitch of 180 or more is a downward tilt wrapped into 0–360, so it is raised toward
			// 360, which is the same as level.
			if( euler.x < 0 )
				euler.x = Mathf.Min( euler.x+delta, 0.0f );
			else if( euler.x < 180.0f )
				euler.x = Mathf.Max( euler.x-delta, 0.0f );
			else
				euler.x = Mathf.Min( euler.x+delta, 360.0f );
			
		}
		cachedTransform.localEulerAngles = euler;
	}
	
	protected virtual void OnDisable()
	{
		if(MainGame.Instance.GameRunning)
		{
			SoundManager.Instance.PlaySound( this.transform.position, SoundManager.Instance.SFX_RocketExplosion, true);
	    	GameObject explosion = GameObject.Instantiate(MainGame.Instance.ExplosionPrefabSmall) as GameObject;
			explosion.transform.position = this.transform.position;
			explosion.transform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );
			Invoke( "ReparentSmoke", 0.001f );
		}
	}
	
	protected void ReparentSmoke()
	{
		// A copy is made first so the rocket still has a smoke system afterwards; the old one
		// stops emitting, leaves the rocket and is destroyed after startLifetime + 0.5 s.
		GameObject newParticleSys = GameObject.Instantiate(smokeSystem.gameObject) as GameObject;
		var particles = smokeSystem;
		particles.transform.parent = null;
		particles.emissionRate = 0;
		particles.gameObject.SetActive(true);
		UnityEngine.Object.Destroy(particles.gameObject, particles.startLifetime+0.5f);
		smokeSystem = newParticleSys.GetComponent<ParticleSystem>();
		newParticleSys.transform.parent = this.transform;
		Utils.SetTransformToIdentity(newParticleSys);
		smokeSystem.Clear();
	}
}
