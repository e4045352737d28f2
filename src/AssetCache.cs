/*
 * Loads a Resources asset by path and, when it is a Texture2D, sets it as the main texture of a
 * new MeshRenderer child under a lazily created AssetCache object. Update destroys every child
 * each frame, so these objects last about one frame. Other asset types, and paths that load
 * nothing, create no object.
 */
using UnityEngine;

public class AssetCache : MonoBehaviour
{
    private static AssetCache instance = null;
    public static AssetCache Instance
    {
        get {
            if(instance == null)
            {
                GameObject go = new GameObject("AssetCache");
                instance = go.AddComponent<AssetCache>();
            }

            return instance;
        }
    }

    private Transform cachedTransform;

    void Awake()
    {
        cachedTransform = transform;
    }

    public void LoadAsset(string path)
    {
        Object loadedObject = Resources.Load(path);

        if(loadedObject is Texture2D)
        {
            GameObject texGo = new GameObject(path);
            texGo.transform.parent = cachedTransform;
            texGo.AddComponent<MeshRenderer>();
            texGo.GetComponent<MeshRenderer>().material.mainTexture = loadedObject as Texture2D;
        }
    }

    void Update()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach(Transform t in cachedTransform)
        {
            Destroy(t.gameObject);
        }
    }
}
