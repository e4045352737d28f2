/*
 * Laser projectile whose peak damage is set by difficulty at Awake, before DamageMax scaling; a
 * friendly non-player owner on Hard deals 0.45 * 0.8 = 0.36.
 */
using UnityEngine;

public class LaserShotHerbert : BaseShot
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
		// Any difficulty not listed keeps the base default of 3.0.
		switch(GameStateManager.Instance.CurrentState.difficulty)
		{
			case GameDifficulty.Normal: damageMax = 0.65f; break;
			case GameDifficulty.Hard: damageMax = 0.45f; break;
			case GameDifficulty.Extreme: damageMax = 0.4f; break;
		}
	}
}
