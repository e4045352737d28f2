/*
 * Debris with a sturdiness of 10, faster spin, a drift speed of 4 to 12 m/s, a mass of 30 and an
 * asteroid explosion sound.
 */
using UnityEngine;

public class ShipWreckDebris : BaseDebris, ICollidable
{
    protected override void Awake()
    {
        base.Awake();
        // These are set after base.Awake, which resets both to 5, so the values here are the ones
        // that stay.
        initialSturdiness = 10f;
        sturdiness = initialSturdiness;

        eulerAngleSpeedOuter = MathUtils.RandomVector3(10.0f, 40.0f);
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
		SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_ExplosionAsteroid);
    }

    float ICollidable.Mass
    {
        get { return 30.0f; }
    }
}
