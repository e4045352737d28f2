/*
 * Slower, heavier shot: range 190 * 1.6 = 304, full damage for the first 0.75 s.
 */
using UnityEngine;

public class RayBlast : BaseShot
{
	public override float Mass
	{
		get { return 0.4f; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		speed = 190.0f;
		lifeTime = 1.6f;
		damageMaxLifeTime = 0.75f;
		damageMax = 1.5f;
	}
}
