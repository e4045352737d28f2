/*
 * Static vector helpers for a mostly flat play space: rotation about Y, range remapping, axis
 * flattening, random vectors and signed angles measured in the XZ plane.
 */
using UnityEngine;
using System;

public class MathUtils
{
    public static Vector3 RotateVectorAroundY(Vector3 v, float degrees)
    {
        return RotateVectorAroundYRadians(v, degrees * Mathf.Deg2Rad);
    }
	
    public static Vector3 RotateVectorAroundYRadians(Vector3 v, float radians)
    {
        float cosTheta = Mathf.Cos(radians);
        float sinTheta = Mathf.Sin(radians);
        // Rotates on the XZ plane and keeps y; rotating (1,0,0) by 90° gives (0,0,1).
        return new Vector3(v.x * cosTheta - v.z * sinTheta, v.y, v.x * sinTheta + v.z * cosTheta);
    }
	
	public static float RangeToRange(float v, float originalMin, float originalMax, float targetMin, float targetMax, bool clamp = true)
	{
		if( clamp )
		{
			if( v < originalMin )
				v = originalMin;
			if( v > originalMax )
				v = originalMax;
		}
		
		// Find relative position in original range
		v = (v - originalMin) / (originalMax - originalMin);
		
		// Re-map to target range
		v = v * (targetMax - targetMin) + targetMin;
		
		return v;
	}
	
	public static Vector3 FlattenAlongY(Vector3 v)
	{
		v.y = 0.0f;
		return v;
	}
	
	public static Vector3 FlattenAlongX(Vector3 v)
	{
		v.x = 0.0f;
		return v;
	}
	
	
	public static Vector3 FlattenAlongZ(Vector3 v)
	{
		v.z = 0.0f;
		return v;
	}
	
	public static Vector2 RandomVector2()
	{
		return new Vector2( UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f) );
	}
	
	public static Vector3 RandomVector3()
	{
		return new Vector3( UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f) );
	}
	
	public static Vector3 ScaleVector3( float scale )
	{
		return new Vector3 (scale, scale, scale);
	}
	
	public static Vector2 RandomVector2(float rangeMin, float rangeMax )
	{
		Vector2 v = new Vector2( UnityEngine.Random.Range(rangeMin, rangeMax), UnityEngine.Random.Range(rangeMin, rangeMax) );
		
		// Magnitudes come from the range and each sign is flipped by a coin toss, so with 1–2 each
		// component lies in [-2,-1] or [1,2].
		if( UnityEngine.Random.value < 0.5f )
			v.x *= -1.0f;
		if( UnityEngine.Random.value < 0.5f )
			v.y *= -1.0f;
		
		return v;
	}
	
	public static Vector3 RandomVector3(float rangeMin, float rangeMax)
	{
		Vector3 v = new Vector3( UnityEngine.Random.Range(rangeMin, rangeMax), UnityEngine.Random.Range(rangeMin, rangeMax), UnityEngine.Random.Range(rangeMin, rangeMax) );
		
		if( UnityEngine.Random.value < 0.5f )
			v.x *= -1.0f;
		if( UnityEngine.Random.value < 0.5f )
			v.y *= -1.0f;
		if( UnityEngine.Random.value < 0.5f )
			v.z *= -1.0f;
		
		return v;
	}
	
	public static Vector2 RotateVector2( Vector2 vector, float degrees )
	{
		float degToRad = (Mathf.PI*2.0f) / 360.0f;
		float angle = degToRad * degrees;
		
		Vector2 result = new Vector2(Mathf.Cos(angle) * vector.x - Mathf.Sin(angle) * vector.y, Mathf.Sin(angle) * vector.x + Mathf.Cos(angle) * vector.y );
		return result;
	}
	
	public static float SignedAngle (Vector2 a, Vector2 b) {
		float angle =  Vector2.Angle(a, b);
		// The sign of the 2D cross product is positive when b is counter-clockwise from a;
		// Mathf.Sign returns 1 for zero, so collinear vectors give a positive angle of 0 or 180.
		float sign = Mathf.Sign(a.x * b.y - a.y * b.x);
		return sign < 0 ? -angle : angle;
	}
	
	public static float SignedAngle (Vector3 x, Vector3 y) {
		Vector2 a = new Vector2( x.x, x.z );
		Vector2 b = new Vector2( y.x, y.z );
		float angle =  Vector2.Angle(a, b);
		// Drops y and compares the vectors in the XZ plane, like the Vector2 overload.
		float sign = Mathf.Sign(a.x * b.y - a.y * b.x);
		return sign < 0 ? -angle : angle;
	}
}
