/*
 * Rewrites six vertices of the existing mesh every frame to form a flat beam in the local XZ
 * plane. The beam runs from the origin toward targetPos, scaled by the reach, and widens from
 * sourceWidth at the source to a reach-dependent width at the tip. The mesh needs at least six
 * vertices.
 */
using UnityEngine;

public class TraktorBeamLine : MonoBehaviour {
	
	public Vector3 targetPos;

	Mesh mesh;
	MeshFilter cachedMeshFilter;
	Transform cachedTransform;
	
	public float sourceWidth = 1;
	public float targetWidth = 2.0f;

	public float targetReachPercentage = 1.0f;
	
	
	// Use this for initialization
	void Awake () {
		cachedMeshFilter = GetComponent<MeshFilter>();
		cachedTransform = transform;
		mesh = cachedMeshFilter.mesh;
	}
	
	void LateUpdate () {

		Vector3 localTargetPos = cachedTransform.InverseTransformPoint(targetPos);
	
		// Rotating the target direction a quarter turn in XZ gives the beam's sideways axis.
		Vector3 widthDir = new Vector3(localTargetPos.z, 0, -localTargetPos.x).normalized;

		// The 0.001 floor keeps the beam from collapsing to zero length.
		float t = Mathf.Max(targetReachPercentage, 0.001f);
	
		localTargetPos = localTargetPos * t;
		// The beam is flattened onto local y = 0.
		localTargetPos.y = 0;
	
		Vector3[] vertices = mesh.vertices;	
		vertices[0] = widthDir * -sourceWidth;
		vertices[4] = Vector3.zero;
		
		vertices[1] = widthDir * sourceWidth;
		
		// The tip half-width grows from 0.01 to targetWidth. For example, t = 0.5 with targetWidth
		// 2 gives 1.005.
		float targetDistance = t * (targetWidth - 0.01f) + 0.01f;
		vertices[2] = localTargetPos + widthDir * -targetDistance;
		vertices[5] = localTargetPos;
		
		vertices[3] = localTargetPos + widthDir * targetDistance;
		
		mesh.vertices = vertices;
      
	}
}
