/*
 * Debris with faster spin, a drift speed of 4 to 12 m/s, a fixed collision mass of 30 and an
 * asteroid explosion sound.
 */
using UnityEngine;

public class Asteroid : BaseDebris, ICollidable
{
    protected override void Awake()
    {
        initialSturdiness = 9f;
        base.Awake();
		
		eulerAngleSpeedOuter = MathUtils.RandomVector3(10.0f, 40.0f);
        // Keeps the direction base.Awake chose in the XZ plane and changes only its speed.
        velocity.Normalize();
        velocity *= UnityEngine.Random.Range(4.0f, 12.0f);
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Explode()
    {
        base.Explode();
		SoundManager.Instance.PlaySound(CachedTransform.position, SoundManager.Instance.SFX_ExplosionAsteroid);
	}

    float ICollidable.Mass
    {
        get { return 30.0f; }
    }
}
