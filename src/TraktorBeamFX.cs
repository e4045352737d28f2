/*
 * Animates the beam visuals from targetReachPercentage. It passes an eased reach to the beam line,
 * scales and fades the target glow, dims it with a flicker, spins the inner ring and moves the
 * line end and the glow to the target.
 */
using UnityEngine;

public class TraktorBeamFX : MonoBehaviour {
	
     public Transform target;
     public TraktorBeamLine beamLine;
	
	public Transform beamTargetGlow;
	public Transform beamTargetGlowInner;
	Material beamTargetGlowMaterial;
     
     public float beamTargetGlowSize = 10.0f;
     public float targetReachPercentage = 0.0f;
     
     float jitterCounter;
     
     // Use this for initialization
     void Start () {
		// Reading renderer.material creates a per-renderer copy. Storing it as the shared material
		// means the later SetFloat calls change only this glow.
		beamTargetGlowMaterial = beamTargetGlowInner.renderer.material;
		beamTargetGlowInner.renderer.sharedMaterial = beamTargetGlowMaterial;
     }
     
     void LateUpdate () {
          float t = Mathf.Min(targetReachPercentage, 1.0f);
          
          // The reach is eased (t^1.5), so the line extends slowly at first.
          beamLine.targetReachPercentage = Mathf.Pow(t, 1.5f);
          
          float glowSize = t;
          // Glow scale is sin(t³ × 1.5π) + 2t, with a floor of 0.001. It peaks near 2.38 around t
          // ≈ 0.69 and settles to exactly 1 at t = 1, because sin(1.5π) = -1.
          float beamFormPercentage = Mathf.Max(0.001f, Mathf.Sin(Mathf.Pow(glowSize, 3) * 1.5f * Mathf.PI) + glowSize * 2 );
          beamTargetGlow.transform.localScale = MathUtils.ScaleVector3(beamTargetGlowSize * beamFormPercentage);
		
		float opacity = Mathf.Pow(t, 3);
		
		jitterCounter += Time.smoothDeltaTime * 4.0f;
		// The jitter lies between -0.2t and 0, so it only ever dims the glow, and it cycles about
		// four times per second.
		float jitter = (Mathf.Sin(jitterCounter * Mathf.PI * 2) * 0.5f - 0.5f);
		jitter *= 0.2f * t;
		
		opacity += jitter;
		beamTargetGlowMaterial.SetFloat("_Strength", opacity);
          
          // With no target, the line end and the glow stay where they were last placed.
          if ( target != null ) {
               beamLine.targetPos = target.position;
               beamTargetGlow.position = target.position; 
          }
		
		Vector3 innerCircleRotation = beamTargetGlowInner.localEulerAngles;
		innerCircleRotation.z += 130.0f * Time.smoothDeltaTime;
			
		beamTargetGlowInner.localEulerAngles = innerCircleRotation;
     }
}
