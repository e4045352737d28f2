/*
 * Animates a looping explosion by driving the _Intensity material float on a glow object and on
 * each smoke object, and by scaling and spinning the smoke from one counter. Start records each
 * smoke object's initial x scale and z angle and picks a random spin speed. Update reads those
 * lists by the same index as smokeObjects, so all of them must keep matching counts.
 */
using UnityEngine;

public class ExplosionV2 : MonoBehaviour {
    public GameObject mainGlow;
    public System.Collections.Generic.List<GameObject> smokeObjects;

    public System.Collections.Generic.List<float> smokeObjectScales;
    public System.Collections.Generic.List<float> smokeObjectRotations;
    public System.Collections.Generic.List<float> smokeObjectRotationSpeeds;
    public float counter;
	// Use this for initialization
	void Start () 
    {
        counter = 0;
        mainGlow.renderer.material.SetFloat("_Intensity",0f);
        smokeObjectScales = new System.Collections.Generic.List<float>();
        smokeObjectRotations = new System.Collections.Generic.List<float>();
        smokeObjectRotationSpeeds = new System.Collections.Generic.List<float>();
        for(int i = 0; i< smokeObjects.Count; i++)
        {
            smokeObjects[i].renderer.material.SetFloat("_Intensity",0f);
            smokeObjectScales.Add(smokeObjects[i].transform.localScale.x);
            smokeObjectRotations.Add(smokeObjects[i].transform.localEulerAngles.z);
            // The int overload gives 10 to 14, and the sign is negated half the time.
            smokeObjectRotationSpeeds.Add( (float)(Random.Range(10,15) * (Random.value < .5f? -1 : 1)));
        }
	}	
	// Update is called once per frame
	void Update () 
    {
        // The counter advances 0.45 per smoothed second and wraps at 1.2, so the cycle repeats
        // about every 2.67 s.
        counter= (counter + Time.smoothDeltaTime * .45f) % 1.2f;
        // Linear ramp: the glow reaches full intensity when counter reaches 0.4.
        mainGlow.renderer.material.SetFloat("_Intensity",Mathf.Clamp01(Mathf.Pow(counter * 2.5f , 1)));

        for(int i = 0; i< smokeObjects.Count; i++)
        {
            // Later smoke objects are offset by 0.07 each, so they brighten earlier in the cycle.
            smokeObjects[i].renderer.material.SetFloat("_Intensity",Mathf.Clamp01(Mathf.Pow(counter + i * .07f, 3.5f)));

            // The 0.1 power makes smoke pop to size almost at once. For object 0 at counter 0.01
            // the clamp gives 0.09, which becomes about 0.786.
            float s = Mathf.Pow((Mathf.Clamp01((counter - i * .01f) * 9)), .1f);
            smokeObjects[i].transform.localScale = MathUtils.ScaleVector3(s * smokeObjectScales[i]);
            // The spin is tied to the counter, so the angle snaps back to its start when the
            // counter wraps.
            smokeObjects[i].transform.localEulerAngles = new Vector3(0, 0, 
                                                                    smokeObjectRotations[i] + 
                                                                    smokeObjectRotationSpeeds[i]*counter                                                                  );
        }
	}
}
