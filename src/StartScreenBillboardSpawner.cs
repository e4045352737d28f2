/*
 * After 1 s, spawns a billboard prefab under this object and resets its transform. It then
 * reschedules itself by name every 1.5 to 3 s.
 */
using UnityEngine;

public class StartScreenBillboardSpawner : MonoBehaviour {
    void Start() {
        Invoke("Spawn", 1);
    }

    void Spawn() {
        if (this.gameObject == null) return;
        GameObject dude = Instantiate(Resources.Load("MainGUI/StartScreen/EnvironmentAssets/StartScreenBillboardParent")) as GameObject;
        dude.transform.parent = this.transform;
        Utils.SetTransformToIdentity(dude);

        Invoke("Spawn", Random.Range(1.5f, 3.0f));
    }
}
