using UnityEngine;

/// <summary>
/// Similar to the level 1 mine, the dreadnought mine has no affinity and will go away after a few seconds.
/// </summary>
public class DreadnoughtMine : Mine, ICollidable
{
    /// <summary>
    /// Seconds left before it blows up on its own.
    /// </summary>
    private float lifeTimeCounter;

    protected override void Awake()
    {
        base.Awake();
        lifeTimeCounter = 7.0f;
    }
	
    protected override void Update()
    {
		base.Update();
        lifeTimeCounter -= GlobalTime.smoothDeltaTime;

        // Explode stays true every frame until the object is removed, so this block keeps running,
        // and playing the sound, until then.
        if (lifeTimeCounter <= 0)
		{
            Explode();
			SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_ExplosionMine);
		}
    }

    protected override void Explode()
    {
        // Overrides without calling base, so no onObjectDestroyed event and no sound are raised
        // here; the timer in Update plays the sound itself.
        ActiveObj.markedForDeletion = true;
        if (gameObject != null)
        {
            GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabSmall) as GameObject;
            explosion.transform.position = CachedTransform.position;
            explosion.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
    }
}
