using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps up to numObjects pieces of debris around the player while the player is within radius of
/// the field, and drops pieces that drift too far away.
/// </summary>
public class DebrisField : MonoBehaviour
{
    private Transform player;
    public int numObjects = 20;

    // Determines where spawns can occur.
    public float radius;

    // How far away can an asteroid be before we won't care anymore.
    public float DebrisMaxDistanceFromPlayer = 100f;

    // How close can an asteroid spawn near the player.
    public float DebrisMinSpawnDistFromPlayer = 70f;

    public float speedScale = 1f;

    // What object do we want to spawn?
    public GameObject debrisPrefab;

    // Cached list of debris so we don't have to scan all GameObjects
    // Debris is appended before its set into active mode, to avoid doing
    // the appending while enumerating the list.
    private List<BaseDebris> debris;
    private Transform debrisParent;

    // Keep track of the current active state of this section.
    protected bool currentlyActive = false;
    #region Inner Classes
    public delegate void DebrisFieldActivated(DebrisField field);
    public delegate void DebrisFieldDeactivated(DebrisField field);
	
    #endregion

    #region Events
    // Used to potentially add the DebrisField object to a list of active DebrisFields
    // Currently not used, but present in case of future optimization.
    public event DebrisFieldActivated onDebrisFieldActivated;

    // Used to potentially remove DebrisFields in the same fashion.
    public event DebrisFieldActivated onDebrisFieldDeactivated;
    #endregion

    #region Unity Messages
    void Awake()
    {
        player = MainGame.Instance.Player.transform;
        debrisParent = GameObject.Find("DebrisParent").transform;
        debris = new List<BaseDebris>();
    }

    void Update()
    {
        // Compare distances between all debris and the player
        // If any debris is further away than DebrisMaxDistanceAwayFromPlayer
        // discard it.
        if (player == null)
            return;
		
        Vector3 playerPos = player.position;
        // Squared so distances can be compared without square roots, e.g. 100 becomes 10000.
        float maxDistanceSqr = Mathf.Pow(DebrisMaxDistanceFromPlayer, 2);
        for (int i = 0; i < debris.Count; i++)
        {
            BaseDebris spawnedDebris = debris[i];
            // Entries whose object has been destroyed compare equal to null in Unity, so they are
            // removed; i is decremented so the next entry is not skipped.
            if (spawnedDebris == null)
            {
                debris.RemoveAt(i);
                i--;
                continue;
            }

            if ((spawnedDebris.CachedTransform.position - playerPos).sqrMagnitude > maxDistanceSqr)
            {
                spawnedDebris.ActiveObj.markedForDeletion = true;
            }
        }

        //Remove all of the marked object
        for (int i = 0; i < debris.Count; i++)
        {
            BaseDebris spawnedDebris = debris[i];
            if (spawnedDebris.ActiveObj.markedForDeletion)
            {
                debris.RemoveAt(i);
                i--;
            }
        }

        // Is the player close enough to this cloud to start spawning new
        // debris objects?
        if ((playerPos - transform.position).magnitude < radius)
        {
            // An empty list marks the start of a new activation, which fires the event once.
            if (debris.Count == 0)
            {
                // Mark the debrisfield as currently active and trigger
                // the onActivated event (should this happen here
                // or where the spawning occurs)?
                currentlyActive = true;

                if (onDebrisFieldActivated != null)
                    onDebrisFieldActivated(this);
            }

            // Refills to numObjects every frame, so destroyed debris is replaced at once.
            while (debris.Count < numObjects)
                SpawnObject();
        }
        else if (currentlyActive)
        {
            // We were currently activated, but due to the player moving
            // away, we are now to be disabled.
            currentlyActive = false;

            if (onDebrisFieldDeactivated != null)
                onDebrisFieldDeactivated(this);
        }
    }
	#endregion

	#region Spawning
	// This function can be very easily overridden to implement the specific
    // kind of debris we want to spawn are wanting to spawn into the game world.
    // 
    // This implementation assumes what should be implemented in child
    // versions of this function 
    protected virtual void SpawnObject()
    {
        //A vector directly extending from this object outwards, height is 
        //irrelevant here, so just set it to 0.
        Vector3 spawnPosition = MathUtils.RandomVector3();
        spawnPosition.y = 0f;
        spawnPosition.Normalize();

        // Spawns on a flat ring around the player between the minimum and maximum distance, e.g.
        // 70 to 100 units.
        spawnPosition *= UnityEngine.Random.Range(DebrisMinSpawnDistFromPlayer, DebrisMaxDistanceFromPlayer);
        spawnPosition = player.position + spawnPosition;

        // Called on every spawn with the same prefab.
        ObjectPool.CreatePool<BaseDebris>(debrisPrefab.GetComponent<BaseDebris>());
        GameObject newDebris = ObjectPool.Spawn(debrisPrefab.GetComponent<BaseDebris>()).gameObject;
        debris.Add(newDebris.GetComponent<BaseDebris>());

        //increase the speed on hard mode
        float difMod = 1.0f;
        // Any difficulty other than Normal makes debris 10% faster.
        if(GameStateManager.Instance.CurrentState.difficulty != GameDifficulty.Normal)
            difMod = 1.1f;

        //Enable is usually called when we are adding it to the scene, however in this case
        //we need to make sure it's enabled prior to the triangle checking.
        newDebris.GetComponent<BaseDebris>().OnEnable();

        //need to scale the velocity
        newDebris.GetComponent<BaseDebris>().Velocity *= speedScale * difMod;

        newDebris.transform.parent = debrisParent;
        newDebris.transform.position = spawnPosition;
    }
    #endregion

    #region Editor Visual Representation
    // Renders the spherical volume of this debris field in the Unity editor.
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
    #endregion
}
