/*
 * Scales the object in a repeating pulse. The counter wraps about every 0.77 s and is squared, so
 * the scale jumps to pulseMax and eases back down to pulseMin.
 */
using UnityEngine;

public class ButtonPulse : MonoBehaviour {
	
	float pulseCounter;
	
	Transform cachedTransform;
	
	public float pulseMin = 1.0f;
	public float pulseMax = 1.07f;
	
	void Awake () {
		cachedTransform = transform;
	}
	
	void Update () {
		pulseCounter += GlobalTime.smoothDeltaTime * 1.3f;
		pulseCounter = pulseCounter % 1.0f;
		
		float pulse = Mathf.Pow(pulseCounter, 2);
		// Example: counter 0.5 gives pulse 0.25, so scale = 0.75 × 0.07 + 1 = 1.0525.
		float scale = (1.0f - pulse) * (pulseMax - pulseMin) + pulseMin;
		
		cachedTransform.localScale = MathUtils.ScaleVector3(scale);
	}
}
