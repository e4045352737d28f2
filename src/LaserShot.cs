/*
 * Laser projectile tuning: faster than the base shot, full damage for 0.5 s, range 360 * 1.3 =
 * 468.
 */
using UnityEngine;

public class LaserShot : BaseShot
{
	public override float Mass 
	{ 
		get { return 0.1f; } 
	}
	
	protected override void Awake()
	{
		base.Awake();
		speed = 360.0f;
		lifeTime = 1.3f;
		damageMaxLifeTime = 0.5f;
		damageMax = 0.95f;
	}
}
