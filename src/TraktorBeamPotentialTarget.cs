/*
 * In Start, registers itself with every TraktorBeam that exists at that moment; beams created
 * later never learn about it.
 */
using UnityEngine;

public class TraktorBeamPotentialTarget : MonoBehaviour {
	
	void Start () {
		
		
		Object[] allBeams = FindObjectsOfType(typeof(TraktorBeam));
		foreach ( Object o in allBeams) {
			(o as TraktorBeam).RegisterTarget(this);
		}
		
		
	
	}
}
