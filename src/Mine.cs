/*
 * Debris that drifts slowly until Arm is called with a combatant, then launches itself toward
 * where that combatant is predicted to be. Awake sets damage by difficulty, a size of 3 and a
 * sturdiness of 13, and it hides the spike. Update keeps the outer transform unrotated while
 * spinning the inner model and the area plane. Arm starts tweens, and one of them calls
 * AnimatePlaneArm by name.
 */
using UnityEngine;

/// <summary>
/// A Stationary floating explosive. Will Explode on contact with any of the players.
/// </summary>
public class Mine : BaseDebris, ICollidable
{
    private float damage;

    public Transform innerModel;

    protected bool armed = false;

#region Properties
	float ICollidable.Mass
	{
		get { return 80.0f; }
	}
	
    public float Damage
    {
        get { return damage; }
    }

    public bool Armed
    {
        get { return armed; }
    }

    public Transform spikeTransform;
    public Transform bodyTransform;
    public Transform areaPlaneTransform;
    private float areaPlaneRotation;
#endregion

#region Public Methods
    public void Arm(Combatant target)
    {
        // Repeated calls are ignored, so a second combatant cannot retarget a mine that has
        // already launched.
        if (armed == true)
            return;

        armed = true;

        //animate the body bottom wobble
        iTween.ScaleTo(bodyTransform.gameObject, iTween.Hash("scale", MathUtils.ScaleVector3(0.5f), "time", 0.05f, "islocal", true, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(bodyTransform.gameObject, iTween.Hash("scale", MathUtils.ScaleVector3(1.0f), "time", 0.15f, "delay", 0.05f, "islocal", true, "easeType", iTween.EaseType.linear));

        //animate the spike here
        spikeTransform.gameObject.SetActive(true);

        iTween.ScaleTo(spikeTransform.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 0.2f, "islocal", true, "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(spikeTransform.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1f, "delay", 0.2f, "islocal", true, "easeType", iTween.EaseType.easeOutQuad));

        //spawn into the game with a velocity, so they can be more dynamic beginning
        float difScale = 25f;
        Vector3 position = target.CachedTransform.position;
        float posPredictionFactor = 0.5f;

        // The aim point leads the target by half the time the mine needs to cover the current
        // distance at speed 25. At 50 apart with a target velocity of (10,0,0), the shift is
        // 50/25*10*0.5 = 10 along x.
        position += (Vector3.Distance(position, cachedTransformOuter.localPosition) / difScale * target.Velocity) * posPredictionFactor;
        position -= cachedTransformOuter.localPosition;
        position.Normalize();
        // Only the direction is kept, so the launch speed is always 25, whatever the distance.
        position *= difScale;

        velocity = position;

        SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_MineArm, false);

        //Animate the arm plane
        areaPlaneTransform.gameObject.renderer.material.color = new Color(1, 1, 1, 1);
        // iTween calls AnimatePlaneArm by name each step, with progress rising from 0 to 1 over
        // 0.4 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "AnimatePlaneArm"));
    }
#endregion

#region Private Methods
    private void AnimatePlaneArm(float progress)
    {
        Color targetEnterColor = new Color(10, 10, 10, 1);
        Color targetExitColor = new Color(2, 0, 0, 0);

        // The colour is premultiplied by its alpha. At progress 0.5 the lerp gives (6,5,5,0.5), so
        // rgb becomes (3,2.5,2.5); at 1 the alpha is 0 and the plane is black when it is
        // deactivated.
        Color lerpColor = Color.Lerp(targetEnterColor, targetExitColor, progress);
        lerpColor.r *= lerpColor.a;
        lerpColor.g *= lerpColor.a;
        lerpColor.b *= lerpColor.a;

        areaPlaneTransform.gameObject.renderer.sharedMaterial.color = lerpColor;

        if(progress >= 1)
        {
            areaPlaneTransform.gameObject.active = false;
        }
    }
#endregion

#region Unity Messages
    protected override void Awake()
    {
        //Init damage with difficulty factored in
        if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Normal)
		{
            damage = 15.0f;
        }
        else if (GameStateManager.Instance.CurrentState.difficulty == GameDifficulty.Hard)
		{
            damage = 18.0f;
        }
        else
		{
            damage = 21.0f;
        }

        armed = false;
        
        areaPlaneRotation = UnityEngine.Random.Range(0f, 360f);
		
        iTween.Stop(bodyTransform.gameObject);
        iTween.Stop(spikeTransform.gameObject);
        
        // This is set before base.Awake so that its origSize check is skipped and size becomes 3,
        // the scale that OnEnable tweens up to.
        origSize = 3.0f;
        base.Awake();
        
        // These are restored after base.Awake, which sets both to 5.
        initialSturdiness = 13f;
        sturdiness = initialSturdiness;
        
        velocity.Normalize();
        velocity *= UnityEngine.Random.Range(1.5f, 3.5f);
		
		float spikeScale = 0.6f;
		
		spikeTransform.localScale = new Vector3(spikeScale,spikeScale,spikeScale);
        spikeTransform.gameObject.SetActive(false);

        areaPlaneTransform.gameObject.renderer.sharedMaterial.color = Color.white;
    }

    protected override void Update()
    {
        base.Update();

        // This cancels the rotation that base.Update just applied, so only innerModel spins.
        cachedTransformOuter.localEulerAngles = Vector3.zero;
        innerModel.Rotate(eulerAngleSpeedOuter * GlobalTime.smoothDeltaTime);

        // The plane turns at -0.8 turns per second, which is -288 degrees per second.
        areaPlaneRotation += -GlobalTime.smoothDeltaTime * 0.8f * 360.0f;
        
        areaPlaneTransform.localEulerAngles = new Vector3(-90.0f, 0, areaPlaneRotation);
    }
	#endregion
	
    private float InnerBoundingRadius
    {
        get { return 3.0f; }
    }

    protected override void Explode()
    {
        base.Explode();
		SoundManager.Instance.PlaySound(transform.position, SoundManager.Instance.SFX_ExplosionMine);
    }
}
