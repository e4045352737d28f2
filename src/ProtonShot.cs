/*
 * Fast, short-lived shot: range 450 * 0.65 = 292.5, full 3.5 damage for the first 0.15 s, and its
 * own firing sound.
 */
using UnityEngine;

public class ProtonShot : BaseShot
{
	public override float Mass 
	{ 
		get { return 0.1f; } 
	}
	
	protected override void Awake()
	{
		base.Awake();
		speed = 450.0f;
		lifeTime = 0.65f;
		damageMaxLifeTime = 0.15f;
		damageMax = 3.5f;
	}
	
	protected override void PlayShotSound()
	{
		SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_ProtonCannon);
	}
}
