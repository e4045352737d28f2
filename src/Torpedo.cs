/*
 * Torpedo with 50 peak damage and an 8 s lock time, whose speed follows the ship that launches it.
 */
using UnityEngine;

public class Torpedo : BaseRocket
{
	protected override void Awake()
	{
		base.Awake();
		damageMax = 50f;
	}
	
	public override float SecondsToLock
	{
		get { return 8.0f; }
	}
	
	protected override void Init()
	{
		base.Init();
		
		if (owner != null && owner is BaseShip)
		{
			// Ship speed plus 30, kept within 20..120; a ship at speed 100 gives 120.
			speed = (owner as BaseShip).Speed + 30.0f;
			speed = Mathf.Clamp(speed, 20.0f, 120.0f);
		}
		else
		{
			speed = 20.0f;
		}
		
		// Called again so the velocity uses the speed just chosen.
		InitializeVelocity();
	}
	
	protected override void OnDisable()
	{
		// Explosion effects play only while the game runs, so a disable during teardown spawns
		// nothing.
		if (MainGame.Instance.GameRunning)
		{
			SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_RocketExplosion, true);
			GameObject smokeObj = Instantiate(MainGame.Instance.ExplosionPrefabMedium) as GameObject;
			smokeObj.transform.position = transform.position;
			smokeObj.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

			Invoke ("ReparentSmoke", 0.001f);
		}
	}
}
