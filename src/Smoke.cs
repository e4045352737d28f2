/*
 * Draws a smoke trail. A new trail point is inserted at the emitter whenever the newest point has
 * drifted farther than maxVertDistance. Each point moves by its own velocity, and the list is
 * capped at maxNumVerts by dropping the oldest. RenderVerts rebuilds a triangle-strip mesh every
 * frame from pairs of vertices pushed apart across the trail, with alpha fading toward the tail,
 * width growing toward the tail and scrolling UVs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Smoke : MonoBehaviour {
	
	/// <summary>
	/// After trimming, the list holds at most this many points.
	/// </summary>
	int maxNumVerts = 20;
	
	/// <summary>
	/// Index 0 is the newest point; the oldest is at the end.
	/// </summary>
	List<SmokeVertex> verts;
	
	public Vector3 initialVelocity = new Vector3(0.0f, 5.5f, 0.0f);
	float debugPosCounter = 1.0f;
	
	public float maxVertDistance = 0.3f;
	
	LineRenderer lineRenderer;
	
	MeshFilter meshFilter;
	Mesh mesh;
	
	/// <summary>
	/// The texture V coordinate advances by this step per trail point.
	/// </summary>
	float texYPerVertex = 0.1f;
	float currTexY;
	
	float uvSpeed = 0.2f;
	
	Transform cachedTransform;
	
	Vector3 lastPosition;
	
	void Awake() {
		cachedTransform = transform;
		meshFilter = gameObject.AddComponent<MeshFilter>();
		mesh = meshFilter.mesh;
		verts = new List<SmokeVertex>();
	
		lineRenderer = GetComponent<LineRenderer>();
	}
	
	// Use this for initialization
	void Start () {
		lastPosition = cachedTransform.position;
	}
	
	class SmokeVertex {
		public Vector3 pos;
		public Vector3 dir;
	}
	
	// Update is called once per frame
	void Update () {
		// This is the emitter's displacement since the last frame, not yet divided by time.
		Vector3 objectVelocity = cachedTransform.position - lastPosition;
		lastPosition = cachedTransform.position;
		
		foreach ( SmokeVertex v in verts) {
			v.pos += v.dir * GlobalTime.smoothDeltaTime;
		}
		
		// A point is spawned when the list is empty or when the newest point is farther than
		// maxVertDistance from the emitter.
		if ( (verts.Count == 0) || ((verts[0].pos - cachedTransform.position).magnitude > maxVertDistance)) {
			SpawnVertex();
			float dt = GlobalTime.smoothDeltaTime;
			if (dt != 0) {
				// The new point gains 10% of the emitter's velocity, so puffs inherit its motion.
				// A zero dt is skipped to avoid dividing by zero.
				verts[0].dir += (objectVelocity / dt ) * 0.1f;
			}
			if ( verts.Count > maxNumVerts) {
				// An insert can push the count to maxNumVerts + 1, so the oldest point is dropped.
				verts.RemoveAt(verts.Count-1);
			}
		}
		
		currTexY -= GlobalTime.smoothDeltaTime * uvSpeed;	
		
		RenderVerts();
	}
	
	protected Vector2 Rotate90Deg(Vector2 v) {
		// Rotates a 2D vector a quarter turn: (x, y) becomes (y, -x).
		return new Vector2(v.y, -v.x);
	}
	
	void RenderVerts() {
		
		// get vertex 
		List<Vector3> vertices = new List<Vector3>();	
		Vector3 originalVertex;
		
		// Vertices are offsets from the emitter's current position, and the head pair starts at
		// the local origin.
		originalVertex = Vector3.zero;
		Vector3 currPos = cachedTransform.position;
		
		// begin and end duplicated vertex
		vertices.Add(originalVertex);
		vertices.Add(originalVertex);
		
		// add vertices		
		for ( int i = 0; i < verts.Count; i++ ) {
			// Each trail point becomes two identical vertices, which are pushed apart later to
			// give the strip its width.
			originalVertex = verts[i].pos - currPos;
			vertices.Add(originalVertex);
			vertices.Add(originalVertex);	
		}

		List<Color> colors = new List<Color>();
		// Alpha is (1 - i/numVert)^0.4 per pair. With 3 points there are 8 vertices and numVert is
		// 6: pairs get alpha 1, about 0.85, about 0.66 and 0 at the tail.
		float numVert = vertices.Count-2.0f;
		for ( int i = 0; i < vertices.Count; i+=2) {
			float p = 1.0f - (i/numVert);
			p = Mathf.Pow(p, 0.4f);
			colors.Add(new Color(1.0f, 1.0f, 1.0f, p));
			colors.Add(new Color(1.0f, 1.0f, 1.0f, p));
		}
		
		List<Vector2> uvs = new List<Vector2>();
		
		// vertices[2] is the newest point. Update always guarantees at least one point exists.
		// addY is how far the emitter has moved from it, measured in spawn spacings, and it shifts
		// the head's V so the texture stays continuous.
		Vector3 testVec = vertices[2];
		float addY = testVec.magnitude / maxVertDistance;
		float tileY = currTexY - addY * texYPerVertex;
		
		// The head pair spans U 0 to 0.25, while trail pairs span 0 to 1.
		uvs.Add(new Vector2(0.0f, tileY));
		uvs.Add(new Vector2(0.25f, tileY));

		for ( int i = 0; i < verts.Count; i++ ) {
			uvs.Add(new Vector2(0.0f, currTexY + texYPerVertex * i));
			uvs.Add(new Vector2(1.0f, currTexY + texYPerVertex * i));
		}	

		
		List<Vector2> ctop = new List<Vector2>();
		// The first vertex of each pair is taken into camera space, and only x and y are kept, for
		// working out screen-plane directions.
		Transform camTrans = MainGame.Instance.MainCameraTransform;
		for ( int i = 0; i < vertices.Count; i+=2) {
			Vector3 pe = camTrans.InverseTransformPoint(vertices[i]);
			ctop.Add(new Vector2(pe.x, pe.y));
		}
     	
		List<Vector2> normals = new List<Vector2>();
		// The first normal comes from the first segment. Interior normals come from the neighbours
		// on either side, and the last normal repeats the one before it.
		normals.Add(Rotate90Deg(ctop[1] - ctop[0]));
		
		for ( int i = 1; i < ctop.Count-1; i++ ) {
			Vector2 n = ctop[i+1] - ctop[i-1];
			n = Rotate90Deg(n);
			normals.Add(n);
		}

		normals.Add(normals[normals.Count-1]);		
		List<Vector2> normals2 = new List<Vector2>();
		normals2.Add(normals[0]);
		
		for ( int i = 1; i < normals.Count; i++ ) {
			// Each normal is averaged with the previous one to smooth out bends.
			normals2.Add((normals[i] + normals[i-1]) * 0.5f);
		}
		
		normals = normals2;
		List<Vector3> newQuads = new List<Vector3>();

		for ( int i = 0; i < normals.Count; i++) {
			Vector3 quad = new Vector3(normals[i].x, normals[i].y, 0);
			quad = camTrans.TransformDirection(quad);
			quad.Normalize();
			// Normals go back to world space, are normalized and then scaled to a half-width of
			// 1.5 + 10(i + addY)/20. For example, i = 10 with addY = 0 gives 6.5, so the trail
			// widens toward its tail.
			quad *= 1.5f + 10 * (i + addY) / (maxNumVerts);
			newQuads.Add(quad);
		}
		
		for ( int i = 0; i < vertices.Count; i +=2) {
			// The two vertices of a pair move in opposite directions along the same offset.
			vertices[i] += newQuads[i/2];
			vertices[i+1] -= newQuads[i/2];
		}	

		// indices
		List<int> indices = new List<int>();
		// Strip indexing: every run of three consecutive vertices forms a triangle, giving 2n - 2
		// triangles for 2n vertices.
		for ( int i = 0; i < vertices.Count-2; i++) {
			indices.Add(i);
			indices.Add(i+1);
			indices.Add(i+2);
		}
		
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = indices.ToArray();
		
		mesh.colors = colors.ToArray();
		
		mesh.RecalculateBounds();
	}
	
	void SpawnVertex() {
		SmokeVertex newVert = new SmokeVertex();
		newVert.pos = cachedTransform.position;
		newVert.dir = initialVelocity;
		verts.Insert(0, newVert);
		
		// Inserting at index 0 shifts every point's V; moving currTexY back by one step keeps the
		// texture attached to the points.
		currTexY -= texYPerVertex;
	}
}
