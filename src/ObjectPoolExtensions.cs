/*
 * Extension wrappers that forward to ObjectPool so pooling can be called on the prefab or instance
 * itself; the shorter Spawn overloads fill in identity rotation and the world origin.
 */
using UnityEngine;

public static class ObjectPoolExtensions
{
    public static void CreatePool<T>(this T prefab) where T : Component
    {
        ObjectPool.CreatePool<T>(prefab);
    }
    
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }
    
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return ObjectPool.Spawn(prefab, position, Quaternion.identity);
    }
    
    public static T Spawn<T>(this T prefab) where T : Component
    {
        return ObjectPool.Spawn(prefab, Vector3.zero, Quaternion.identity);
    }
    
    public static void Recycle<T>(this T obj) where T : Component
    {
        ObjectPool.Recycle<T>(obj);
    }
    
    /// <summary>
    /// Count lacks this on its parameter, so it is a plain static call, not an extension.
    /// </summary>
    public static int Count<T>( T prefab ) where T : Component
    {
    	return ObjectPool.Count( prefab );
    }
}
