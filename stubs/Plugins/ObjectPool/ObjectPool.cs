// Stand-in for the ObjectPool plug-in script (not the original): a small working pool written from
// the game's calls (and src/ObjectPoolExtensions.cs). Pools are keyed by the prefab's GameObject, so
// any component of a prefab reaches the same pool. Recycled objects are deactivated where they stand
// and handed out again by Spawn, woken afresh; an object that came from no pool is destroyed on Recycle.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    // Idle instances per prefab, and the prefab each spawned instance came from.
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    /// <summary>Starts an empty pool for the prefab; a second call for the same prefab keeps the first.</summary>
    public static void CreatePool<T>(T prefab) where T : Component
    {
        if (!pools.ContainsKey(prefab.gameObject))
            pools[prefab.gameObject] = new List<GameObject>();
    }

    public static T Spawn<T>(T prefab) where T : Component
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>Reuses an idle instance of the prefab's pool, or makes a new one, at the position and rotation, active.</summary>
    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        List<GameObject> idle;
        if (!pools.TryGetValue(prefab.gameObject, out idle))
            return (T)Object.Instantiate(prefab, position, rotation);

        while (idle.Count > 0)
        {
            GameObject go = idle[idle.Count - 1];
            idle.RemoveAt(idle.Count - 1);
            // An instance destroyed while idle (e.g. with its scene) is dropped.
            if (go == null)
                continue;
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            // Handed out as a new copy would be: the game's shots (BaseShot, ActiveObject) set
            // their state afresh only in Awake.
            go.BroadcastMessage("Awake", SendMessageOptions.DontRequireReceiver);
            spawned[go] = prefab.gameObject;
            return go.GetComponent<T>();
        }

        T obj = (T)Object.Instantiate(prefab, position, rotation);
        spawned[obj.gameObject] = prefab.gameObject;
        return obj;
    }

    /// <summary>Deactivates a pooled instance and returns it to its pool (once); destroys any other object.</summary>
    public static void Recycle<T>(T obj) where T : Component
    {
        GameObject go = obj.gameObject;
        GameObject prefab;
        if (spawned.TryGetValue(go, out prefab))
        {
            spawned.Remove(go);
            go.SetActive(false);
            pools[prefab].Add(go);
        }
        else if (!IsIdle(go))
        {
            Object.Destroy(go);
        }
    }

    /// <summary>The number of idle instances waiting in the prefab's pool.</summary>
    public static int Count<T>(T prefab) where T : Component
    {
        List<GameObject> idle;
        if (!pools.TryGetValue(prefab.gameObject, out idle))
            return 0;
        idle.RemoveAll(go => go == null);
        return idle.Count;
    }

    static bool IsIdle(GameObject go)
    {
        foreach (List<GameObject> idle in pools.Values)
        {
            if (idle.Contains(go))
                return true;
        }
        return false;
    }
}
