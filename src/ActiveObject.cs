/*
 * Adds this component to MainGame.Instance whenever it is enabled and removes it on disable,
 * skipping removal once the instance is gone. CachedTransform looks up transform once and reuses
 * it.
 */
using UnityEngine;

public class ActiveObject : MonoBehaviour {

    public MonoBehaviour mainBehaviour;
    public bool markedForDeletion;

    private void Awake() {
        markedForDeletion = false;
    }

    private void OnEnable() {
        MainGame.Instance.RegisterObject(this);
    }

    private void OnDisable() {
        if (MainGame.Instance == null) return;
        MainGame.Instance.UnregisterObject(this);
    }

    private Transform cachedTransform;
    public Transform CachedTransform {
        get {
            if (cachedTransform == null) {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }
}
