/*
 * Shows a random quarter of the debris texture by shrinking each UV by half and offsetting it into
 * one of four quadrants. For example, (1,1) with offset (0.5, 0.5) becomes (1,1). MeshFilter.mesh
 * returns this object's own mesh copy, so the change does not affect other debris.
 */
using System;
using UnityEngine;

public class GasDebris : MonoBehaviour
{
	private void Awake()
	{
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		Vector2[] uv = mesh.uv;
		Vector2 tileOffset = default(Vector2);
		Vector2 tileScale = new Vector2(0.5f, 0.5f);
		switch (UnityEngine.Random.Range(0, 4))
		{
		case 0:
			tileOffset = new Vector2(0f, 0f);
			break;
		case 1:
			tileOffset = new Vector2(0.5f, 0f);
			break;
		case 2:
			tileOffset = new Vector2(0.5f, 0.5f);
			break;
		case 3:
			tileOffset = new Vector2(0f, 0.5f);
			break;
		}
		for (int i = 0; i < uv.Length; i++)
		{
			uv[i] = new Vector2(uv[i].x * tileScale.x + tileOffset.x, uv[i].y * tileScale.y + tileOffset.y);
		}
		mesh.uv = uv;
		base.GetComponent<MeshFilter>().mesh = mesh;
	}
}
