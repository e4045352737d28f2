/*
 * Heaviest shot: range 140 * 4 = 560, full 6.0 damage for the first 2.5 s.
 */
using UnityEngine;

public class SlowShot : BaseShot
{
	public override float Mass
	{
		get { return 3.1f; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		speed = 140.0f;
		lifeTime = 4.0f;
		damageMaxLifeTime = 2.5f;
		damageMax = 6.0f;
	}
}
