/*
 * Draws a field of drifting debris around the player as one mesh with four vertices per particle,
 * rebuilt every frame. Awake sizes the vertex, color, UV and triangle arrays from numParticles,
 * and Start creates the particle records and scatters them around the player. Update recycles
 * particles that fall too far behind, then builds each quad. A quad is either a camera-facing
 * square or a streak along its motion in camera space, and its alpha comes from the particle's
 * lifetime and depth. numParticles must not change after Awake, because Update indexes both the
 * arrays and the particle list up to it.
 */
using System;
using System.Collections.Generic;
using PS.Utils;
using UnityEngine;

public class AtomsphericsDebrisField : MonoBehaviour
{	
	/// <summary>
	/// Bounds in seconds for a particle's lifetime; Update counts each lifetime down by
	/// GlobalTime.smoothDeltaTime.
	/// </summary>
	private const float time_min = 0.9f;
	private const float time_max = 1.7f;

	public GameObject particlePrefab;
	private Material particleMaterial;
	
	public int numParticles = 50;

	private Transform playerTransform;

	public float spawnRangeMin = 50.0f;
	public float spawnRangeMax = 100.0f;
	
	/// <summary>
	/// Squared distance from the player beyond which a particle is respawned; 14400 means a radius
	/// of 120 units.
	/// </summary>
	public float squareRespawnRange = 14400.0f;

	public Transform camera;
	
	private List<AtmoParticle> particles;
	
	private bool alreadyStarted;

	private MeshRenderer meshRenderer;
	private MeshFilter meshFilter;
	private Mesh mesh;
	
	private Vector3[] vertices;
	private Color[] colors;

	private class AtmoParticle
	{
		/// <summary>
		/// Position in the camera's local space from the previous frame; Vector3.zero means there
		/// is no previous sample yet, which turns off stretching for that frame.
		/// </summary>
		public Vector3 lastPosInCameraSpace;


		public Vector3 pos;

		public float time;
		
		public float startTime;

		public int index;

		public AtmoParticle()
		{
			lastPosInCameraSpace = Vector3.zero;
			pos = Vector3.zero;
		}
	}

	void Awake () 
	{
		particles = new List<AtmoParticle>();

		mesh = new Mesh();

		meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		
		Vector2[] uvs = new Vector2[numParticles * 4];
		vertices = new Vector3[numParticles * 4];
		
		int[] tris = new int[numParticles * 6];
		
		colors = new Color[numParticles * 4];
		
		for(int i = 0; i < numParticles; i++)
		{
			for(int j = 0; j < 4; j++)
			{
				// Placeholder positions only; Update overwrites every vertex before the mesh is
				// drawn.
				vertices[i * 4 + j] = MathUtils.RandomVector3() * 20;
				colors[i * 4 + j] = Color.white;
			}
			
			uvs[i*4 + 0] = new Vector2(0,0);
			uvs[i*4 + 1] = new Vector2(1,0);
			uvs[i*4 + 2] = new Vector2(0,1);
			uvs[i*4 + 3] = new Vector2(1,1);
			
			// Two triangles per quad, (0,1,2) and (1,3,2), over the corner order that Update
			// writes: top-left, top-right, bottom-left, bottom-right.
			tris[i*6 + 0] = i*4 + 0;
			
			tris[i*6 + 1] = i*4 + 1;
			tris[i*6 + 2] = i*4 + 2;
			
			tris[i*6 + 3] = i*4 + 1;
			
			tris[i*6 + 4] = i*4 + 3;
			tris[i*6 + 5] = i*4 + 2;
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.SetTriangles(tris, 0);	
		mesh.RecalculateBounds();
	}

	void Start () 
	{
		alreadyStarted = true;
		
		playerTransform = MainGame.Instance.Player.CachedTransform;
		
		// The particle prefab is used only as a source for the material, so it needs a renderer.
		particleMaterial = particlePrefab.renderer.sharedMaterial;
		
		meshRenderer.sharedMaterial = particleMaterial;
		
		for(int i = 0; i < numParticles; i++)
		{
			AtmoParticle particle = new AtmoParticle();
			particle.index = i;
			
			particles.Add(particle);
		}

		foreach(AtmoParticle particle in particles)
		{
			//Randomize position
			Vector3 relativePos = playerTransform.forward;
			relativePos.y = 0;
			relativePos.Normalize();

			relativePos = MathUtils.RotateVectorAroundYRadians(relativePos, UnityEngine.Random.Range(0.0f, Mathf.PI*2.0f));

			relativePos.y = UnityEngine.Random.Range(-0.5f, 0.5f);
			relativePos.Normalize();

			// The square root of a uniform value spreads points evenly over the area of the disc
			// instead of crowding them at the center; with the default range, a value of 0.25
			// gives 0.5 * 120 = 60 units.
			float range = Mathf.Pow(UnityEngine.Random.value, 0.5f) * Mathf.Sqrt(squareRespawnRange);
			relativePos *= range;

			relativePos += playerTransform.position;

			particle.pos = relativePos;

			particle.startTime = UnityEngine.Random.Range(time_min, time_max);
			// Each particle starts somewhere inside its lifetime, so the first fades are not all
			// in step.
			particle.time = UnityEngine.Random.Range(0.0f, particle.startTime);
		}
	}
	
	void Update () 
	{
		if(MainGame.Instance.Paused)
			return;
		
		if(playerTransform == null)
			return;
		
		Vector3 playerPos = playerTransform.position;
		
		Vector3 cameraRight = camera.right;
		Vector3 cameraUp = camera.up;
		
		Vector3 cameraPos = camera.position;
		Vector3 cameraForward = camera.forward;
		
		Camera cameraCamera = camera.camera;
		
		Matrix4x4 cameraToScreenMatrix = camera.worldToLocalMatrix;
		Matrix4x4 screenToCameraMatrix = camera.localToWorldMatrix;
		
		// smoothDeltaTime is clamped to [0.01, 0.2] and multiplied by 50, which gives 1.0 at 50
		// fps. Per-frame movement in camera space is divided by this value, so streak length does
		// not depend on frame rate; a 0.005 s frame counts as 0.5.
		float scaledDeltaTimeAbs = GlobalTime.smoothDeltaTime;
		float scaledDeltaTime = scaledDeltaTimeAbs;
		scaledDeltaTime = Mathf.Clamp(scaledDeltaTime, 0.01f, 0.2f);
		scaledDeltaTime = scaledDeltaTime * 50;
		
		for(int i = 0; i < numParticles; i++)
		{
			
			AtmoParticle particle = particles[i];
			
			Vector3 particlePos = particle.pos;
			
			//Check for respawn
			if((particlePos - playerPos).sqrMagnitude > squareRespawnRange)
			{
				RespawnParticle(particle);
				// Reads the new position back so the particle is drawn this frame at its respawned
				// spot.
				particlePos = particle.pos;
			}

			Vector3 horAndVerEqualCameraPos = cameraPos;
			horAndVerEqualCameraPos.y = particle.pos.y;
			
			Vector3 endParticlePosInCameraSpace = particle.pos;
			//Project particle pos to camera view space
			Vector3 projectedPointInViewSpace = cameraToScreenMatrix.MultiplyPoint(endParticlePosInCameraSpace);
			
			Vector3 lastProjectedPosInViewSpace = particle.lastPosInCameraSpace;
			
			Vector3 projectedRightVector = Vector3.zero;
			Vector3 projectedUpVector = Vector3.zero;
			
			Vector3 projectedScale = Vector3.one;
			
			// A plain square facing the camera is drawn when stretching is off in the graphics
			// settings or when the particle has just spawned.
			if(!GraphicsSettings.StretchStarfieldParticles || particle.lastPosInCameraSpace == Vector3.zero)
			{
				projectedRightVector = cameraRight;
				projectedUpVector = cameraUp;
				
				projectedScale = Vector3.one;
			}
			else
			{
	
				// The particle's motion in camera space since the last frame is converted back to
				// a world direction. realUp is horizontal and perpendicular to that motion, and
				// realRight is perpendicular to both.
				Vector3 diff = projectedPointInViewSpace - lastProjectedPosInViewSpace;
				
				Vector3 trueWorldVec = screenToCameraMatrix.MultiplyVector(diff);
				
				Vector3 realUpVector = Vector3.Cross(trueWorldVec, Vector3.up);
				Vector3 realRightVector = Vector3.Cross(realUpVector, trueWorldVec);
				
				// The result is 0 when realUp is perpendicular to the camera's forward and grows
				// as it tilts. The factor becomes 2 at 0 degrees and falls to 0 at 45 degrees or
				// more, which lengthens streaks that lie across the view.
				float angleToCameraForward = Mathf.Abs(90.0f - Vector3.Angle(cameraForward, realUpVector));
				float facingTowardsCameraFactor = 1.0f - Mathf.Min(angleToCameraForward / 45.0f, 1.0f);
				facingTowardsCameraFactor = facingTowardsCameraFactor * 2.0f;
				
				projectedUpVector = realRightVector;
				projectedRightVector = trueWorldVec;
				
				projectedUpVector.Normalize();
				projectedRightVector.Normalize();
				
				//Screen space stretch
				float projectedXScreenSpacePos = (cameraCamera.WorldToViewportPoint(endParticlePosInCameraSpace).x * 2) - 1;
				projectedXScreenSpacePos = Mathf.Max(0.05f, Mathf.Min(Mathf.Abs(projectedXScreenSpacePos * 5), 1));
				
				// Vector3.Angle is already in [0, 180]. This value is small when realUp points
				// against the camera's forward, and squaring it means that direction pushes the
				// width factor back toward 1 on the next step.
				float directionOfTravel = 180 - Mathf.Abs(Vector3.Angle(cameraForward, realUpVector));
				directionOfTravel = Mathf.Min(directionOfTravel / 45.0f, 1.0f);
				directionOfTravel = Mathf.Pow(directionOfTravel, 2);
				
				projectedXScreenSpacePos = Mathf.Min(projectedXScreenSpacePos + (1.0f - directionOfTravel), 1.0f);
				
				// Example: distW = 1 with a facing factor of 0 gives a stretch of 2.4 and a
				// narrowing of 0.5 + 0.5 * 0.6 = 0.8. Length is 2.4 * 0.8 = 1.92, and width is the
				// screen factor * 0.667 * 0.8, because width shrinks once distW goes above about
				// 0.67.
				float distW = diff.magnitude / scaledDeltaTime;
				
				float projectedStretchFactor = distW * (2.4f + facingTowardsCameraFactor);
				float lineThicknessNarrowing = (Mathf.Min(projectedStretchFactor / 4.0f, 1.0f)) * 0.5f + 0.5f;
	
				projectedScale = new Vector3(projectedStretchFactor, projectedXScreenSpacePos *  (Mathf.Min(1, 1 / (distW * 1.5f))), 1) * lineThicknessNarrowing;
			}
			
			//Set last pos to end pos
			particle.lastPosInCameraSpace = projectedPointInViewSpace;
			
			//Timing
			particle.time -= scaledDeltaTimeAbs;
			
			if(particle.time < 0.0f)
				RespawnParticle(particle);
			
			//Alpha evaluation
			float alphaCycleThru = particle.time / particle.startTime;
			// Gives 0.5 - 0.5 * cos(2π * t / lifetime). Alpha is 0 at the start and end of a
			// lifetime and 1 halfway through.
			float alpha = 1.0f - (Mathf.Cos(alphaCycleThru * Mathf.PI * 2) * 0.5f + 0.5f);
	
			// Alpha fades from full to nothing as the particle's depth along the camera's forward
			// goes from 70 to 90 units.
			alpha *= MathUtils.RangeToRange(projectedPointInViewSpace.z, 70.0f, 90.0f, 1.0f, 0.0f, true);
			
			// The vectors are halved because the corners are placed at pos ± right ± up, so the
			// whole quad spans the full scale.
			projectedRightVector *= projectedScale.x * 0.5f;
			projectedUpVector *= projectedScale.y * 0.5f;
			
			vertices[i*4 + 0] = particle.pos - projectedRightVector + projectedUpVector;
			vertices[i*4 + 1] = particle.pos + projectedRightVector + projectedUpVector;
			vertices[i*4 + 2] = particle.pos - projectedRightVector - projectedUpVector;
			vertices[i*4 + 3] = particle.pos + projectedRightVector - projectedUpVector;
			
			for(int j = 0; j < 4; j++)
			{
				colors[i*4 + j] = new Color(1,1,1, alpha);
			}
		}
		
		mesh.vertices = vertices;
		mesh.colors = colors;
		
		// Bounds are recalculated because the quads follow the player and move every frame.
		mesh.RecalculateBounds();
	}
	
	/// <summary>
	/// Respawns a particle in the half-space ahead of the player, within ±90 degrees of the
	/// flattened heading, at a uniform distance between spawnRangeMin and spawnRangeMax. Its
	/// lifetime restarts at full length, so it fades in from zero alpha.
	/// </summary>
	void RespawnParticle(AtmoParticle particle)
	{
		Vector3 relativePos = playerTransform.forward;
		relativePos.y = 0;
		relativePos.Normalize();

		relativePos = MathUtils.RotateVectorAroundYRadians(relativePos, UnityEngine.Random.Range(-Mathf.PI/2.0f, Mathf.PI/2.0f));

		relativePos.y = UnityEngine.Random.Range(-0.5f, 0.5f);
		relativePos.Normalize();

		relativePos *= UnityEngine.Random.Range(spawnRangeMin, spawnRangeMax);

		relativePos += playerTransform.position;

		particle.pos = relativePos;
		
		particle.lastPosInCameraSpace = Vector3.zero;
		
		particle.startTime = UnityEngine.Random.Range(time_min, time_max);
		particle.time = particle.startTime;
	}
	
	/// <summary>
	/// Throws away all particle records. If Start has already run, it is called again to build and
	/// scatter a new set; otherwise the first Start builds them later. The mesh arrays are reused
	/// as they are.
	/// </summary>
	public void Reinitialize()
	{
		particles.Clear();
		
		if(alreadyStarted)
			Start();
	}
}
