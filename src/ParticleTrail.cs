/*
 * Draws a line through the positions of the vertex objects and keeps a matching PolyLine for
 * distance queries. Start copies the positions into both and fades the trail in. Each frame,
 * Update caches the PolyLine point nearest the player, which ClosestPointToPlayer returns. FadeOut
 * fades the trail to 0 and then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class ParticleTrail : MonoBehaviour 
{
	public List<GameObject> vertices;
	private PolyLine polyLine;
	
	public PolyLine PolyLine
	{
		get
		{
			return polyLine;
		}
	}
	
	private bool initialized;
	
	public bool Initialized
	{
		get
		{
			return initialized;
		}
	}
	
	/// <summary>
	/// Stays at the origin until an Update runs with a player present.
	/// </summary>
	private Vector3 closestPoint = new Vector3(0, 0, 0);
	
	void Start() 
	{
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(vertices.Count);
		
		// Positions are copied once here, so later moves of the vertex objects change neither the
		// line nor the nearest-point results.
		polyLine = new PolyLine();
		polyLine.vertices = new List<Vector3>();

		for (int i = 0; i < vertices.Count; i++) 
		{
			Logger.Log("i " + i.ToString());
			
			Transform t = vertices[i].transform;
			
			lineRenderer.SetPosition(i, t.position);
			polyLine.vertices.Add(t.position);
		}
		
		initialized = true;
		
		FadeIn();
	}
	
	public void FadeIn()
	{
		renderer.material.SetFloat("_Fade", 0.0f);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1.0f, "onupdate", "FadeTrail"));
	}
	
	public void FadeOut()
	{
		// The object is destroyed when the fade to 0 completes.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.0f, "onupdate", "FadeTrail", 
			"oncomplete", "FadeOutComplete"));
	}
	
	private void FadeTrail(float f)
	{
		renderer.material.SetFloat("_Fade", f);
	}
	
	private void FadeOutComplete()
	{
		Destroy(gameObject);
	}
	
	void Update()
	{
		BaseShip player = MainGame.Instance.Player;
		
		if (player == null)
			return;
		
		closestPoint = polyLine.GetNearestPoint(player.CachedTransform.position);
	}
	
	public Vector3 ClosestPointToPlayer()
	{
		return closestPoint;
	}
}
