/*
 * A path through an ordered list of points, whose length and nearest-point queries treat each
 * consecutive pair of vertices as a segment. Callers fill vertices directly. With fewer than two
 * vertices NumSegments is 0 or -1 and no segment is tested.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolyLine
{
	public List<Vector3> vertices;
	
	
	public int NumSegments
	{
		get { return vertices.Count - 1; }
	}
	
	
	public Vector3 GetSegmentDirection( int segmentIndex )
	{
		return vertices[segmentIndex+1] - vertices[segmentIndex];
	}
	
	public float GetSegmentLength( int segmentIndex )
	{
		return Vector3.Distance(vertices[segmentIndex+1], vertices[segmentIndex]);
	}
	
	public float GetLength()
	{
		float length = 0.0f;
		for( int i = 0; i < NumSegments; i++ )
		{
			length += GetSegmentLength(i);
		}
		return length;
	}
	
	
	public Vector3 GetNearestPoint( Vector3 pos )
	{
		float closestDistance = float.PositiveInfinity;
		Vector3 closestPoint = Vector3.zero;
		
		for( int i = 0; i < vertices.Count-1; i++ )
		{
			Vector3 segmentStart = vertices[i];
			Vector3 segmentEnd = vertices[i+1];
			Vector3 segmentDir = segmentEnd - segmentStart;
			
			Vector3 nearestPointOnSegment = NearestPointOnSegment( pos, segmentStart, segmentDir );
			float distance = Vector3.SqrMagnitude(nearestPointOnSegment - pos);
			if( distance < closestDistance )
			{
				closestDistance = distance;
				closestPoint = nearestPointOnSegment;
			}
		}
		
		return closestPoint;
	}
	
	private static Vector3 NearestPointOnSegment( Vector3 pos, Vector3 segmentStart, Vector3 segmentDir )
	{
		Vector3 startToPos = pos - segmentStart;
		// Clamping the projection parameter to 0–1 keeps the result on the segment: for
		// (0,0,0)–(10,0,0), the point (15,0,3) maps to (10,0,0).
		float projScale = Mathf.Clamp01( Vector3.Dot( segmentDir, startToPos ) / segmentDir.sqrMagnitude );
		return (segmentDir * projScale) + segmentStart;
	}
	
	public float GetDistanceAlongLine( Vector3 pos )
	{
		float distAlongLine = 0.0f;
		for( int i = 0; i < vertices.Count-1; i++ )
		{
			Vector3 segmentStart = vertices[i];
			Vector3 segmentEnd = vertices[i+1];
			Vector3 segmentDir = segmentEnd - segmentStart;
			
			Vector3 nearestPointOnSegment = NearestPointOnSegment( pos, segmentStart, segmentDir );
			float distance = Vector3.SqrMagnitude(nearestPointOnSegment - pos);
			// The first segment within 0.001 squared distance, about 0.03 units, is taken; a point
			// off the line returns 0, the same as a point at the start.
			if( distance < 0.001f )
			{
				// Because pos lies on this segment, the straight distance from its start equals
				// the distance along it.
				distAlongLine += Vector3.Distance(pos, segmentStart);
				return distAlongLine;
			}
			
			distAlongLine += segmentDir.magnitude;
		}
		return 0.0f;
	}
}
