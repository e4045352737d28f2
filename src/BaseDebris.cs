using System;
using UnityEngine;

/// <summary>
/// Drifting, spinning object that stays on the y = 0 plane, can be shot, and explodes once
/// sturdiness reaches zero.
/// </summary>
public class BaseDebris : MonoBehaviour, ICollidable, IDamageable, ITriggerReceiver
{
	float ICollidable.Mass
	{
		get { return 8.0f; }
	}

	#region Ivars
    // Needed for collisions, and I assume will be used for targeting?
    private ActiveObject cachedActiveObject;

    // The transform of this object.
    protected Transform cachedTransformOuter;

    // Vector containing the euler angle speed (degrees per second)
    // of the debris.
    protected Vector3 eulerAngleSpeedOuter;

    // Velocity vector (velocity in m/s)
    protected Vector3 velocity;

    protected float initialSturdiness;
    protected float sturdiness;
    
    // Previous position, in case its needed for collision checks.
    protected Vector3 lastPosition;
	
	//the size used when spawning in the asteroid
	protected float origSize = -1;
	protected float size = 1.0f;
    #endregion

    #region Properties
    public bool MarkedForDeletion
    {
        get { return cachedActiveObject.markedForDeletion; }
    }

    public ActiveObject ActiveObj
    {
        get { return cachedActiveObject; }
    }

    public Transform CachedTransform
    {
        get { return cachedTransformOuter; }
    }

    public Vector3 Velocity
    {
        get { return velocity; }
        set { velocity = value; }
    }

    public Vector3 LastPosition
    {
        get { return lastPosition; }
    }

    public virtual float InnerBoundingRadius
    {
        get { return 1; }
    }

    public virtual Vector3 CenterPosition
    {
        get { return cachedTransformOuter.localPosition; }
    }
    #endregion

    #region Unity Messages
    protected virtual void Awake()
    {
        initialSturdiness = 5f;
        // Subclasses that want a different toughness must set both fields after calling
        // base.Awake.
        sturdiness = initialSturdiness;
		
		//make sure we have our cached active object from the start
        cachedActiveObject = GetComponent<ActiveObject>();
        cachedTransformOuter = transform;

        cachedTransformOuter.Rotate(MathUtils.RandomVector3(0f, 180.0f));
        eulerAngleSpeedOuter = MathUtils.RandomVector3(20.0f, 80.0f);
        velocity = MathUtils.RandomVector3();
        // Y is cleared before normalizing so the speed from the range below is all horizontal,
        // from 1 to 7 m/s.
        velocity.y = 0;
        velocity.Normalize();
        velocity *= UnityEngine.Random.Range(1f, 7f);

        //save the original size of the asteroid so we can scale it accordingly
        if(origSize == -1)
			origSize = cachedTransformOuter.localScale.x;
		size = origSize;
	}
	
    /// <summary>
    /// Public and virtual because DebrisField calls it directly after spawning from the pool.
    /// </summary>
    public virtual void OnEnable()
    {
        //scale in
        sturdiness = initialSturdiness;
        Vector3 endScale = new Vector3(size, size, size);
        
        // Starts almost invisible and grows to full size over 0.3 seconds; any tween still running
        // from an earlier use is stopped first.
        cachedTransformOuter.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", endScale, "time", 0.3f, "easeType", iTween.EaseType.linear));
    }

    public virtual void OnDisable()
    {
        iTween.Stop(gameObject);
    }

    protected virtual void Update()
    {
        // Recorded before the move so collision checks can use the segment travelled this frame.
        lastPosition = cachedTransformOuter.localPosition;
        cachedTransformOuter.Rotate(eulerAngleSpeedOuter * GlobalTime.smoothDeltaTime);
        Vector3 translationPosition = cachedTransformOuter.localPosition + (velocity * GlobalTime.smoothDeltaTime);

        //make sure we stay on the y plane
        translationPosition.y = 0;

        cachedTransformOuter.localPosition = translationPosition;
    }
	#endregion

	#region Collision Notifications
    public virtual void OnTriggerReceiverExit(Collider self, Collider other)
    {
    }

    public virtual void OnTriggerReceiverStay(Collider self, Collider other)
    {
    }

    public virtual void OnTriggerReceiverEnter(Collider self, Collider other)
    {
        CollisionMGR.Instance.AddCollision(self, other);
    }

    //asteroids can be shot
    public void AddDamage(float amount, Vector3 fromDirection)
    {
        // Damage below zero is never checked, and any hit that brings sturdiness to zero or below
        // explodes the object.
        if(sturdiness <= 0)
            return;
        sturdiness -= amount;

        if(sturdiness <= 0)
            Explode();
    }

    protected virtual void Explode()
    {
        // The object is only marked here; the owning field drops it from its list on its next
        // update.
        ActiveObj.markedForDeletion = true;

        if(onObjectDestroyed != null)
            onObjectDestroyed(this);

        if (gameObject != null)
		{
            GameObject explosion = Instantiate(MainGame.Instance.ExplosionPrefabSmall) as GameObject;
            explosion.transform.position = CachedTransform.position;
            explosion.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
    }

    public event ObjectDestroyed onObjectDestroyed;
    #endregion
}
