/*
 * Start picks a random texture, roll and size (70 to 249) and places the billboard at depth 250.
 * Update flies it away, fades it, spins it and finally destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartScreenBillboard : MonoBehaviour {

    private Material material;
    public List<Texture2D> textures;
    public Transform inner;

    private float counter = 0;

    private void Start() {

        material = inner.renderer.material;
        material.mainTexture = textures[Random.Range(0, textures.Count)];
        this.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));

        float scl = Random.Range(70, 250);
        inner.localScale = new Vector3(scl, scl, scl);

        this.transform.localPosition = new Vector3(0, 0, 250);
    }

    void Update() {
        // counter grows 0.35 per second, so a billboard lives about 2.9 s. At counter 0.5 it sits
        // at 0.25 * -4250 + 250 = -812.5, with colour 0.75.
        counter += Time.smoothDeltaTime * 0.35f;

        if (counter > 1) {
            Destroy(this.gameObject);
            return;
        }

        float a = 250;
        float b = -4000;
        float x = Mathf.Pow(counter, 2) * (b - a) + a;

        this.transform.localPosition = new Vector3(0, 0, x);

        float col = 1 - Mathf.Pow(counter, 2);
        material.color = new Color(col, col, col, 1);

        this.transform.Rotate(new Vector3(0, 0, 65 * Time.smoothDeltaTime));
    }
}
