/*
 * Static helpers for resetting a transform's local position, rotation and scale, fixed-factor unit
 * conversions, and forcing tweens to finish.
 */
using UnityEngine;
using System;

public class Utils
{
    public static void SetTransformToIdentity(Transform t)
    {
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;
    }
    
    public static void SetTransformToIdentity(GameObject go)
    {
		Transform t = go.transform;
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Each conversion is one multiplication by a fixed factor with no offset.
    /// </summary>
    public static float UnitsToFurlongs( float units )
    {
    	return units * 0.0049709696f;
    }
    
    public static float UnitsToMilliFurlongs( float units )
    {
    	return units * 4.9709697f;
    }
    
    public static float UnitsPerSecondsToKiloFurlongsPerFortnight( float unitsPerSec )
    {
    	return unitsPerSec * 6.013f;
    }
    
    public static float UnitsPerSecondsToMegaFurlongsPerFortnight( float unitsPerSec )
    {
    	return unitsPerSec * 0.006013f;
    }
    
    public static void CompleteAllITweens( GameObject go = null )
    {
		if( go != null )
		{
			iTween[] tweenCompos = go.GetComponentsInChildren<iTween>();
			if( tweenCompos.Length > 0 )
			{
				foreach(iTween t in tweenCompos)
				{
					// Sets each tween's time to 0 and sends it Update at once instead of waiting
					// for the next frame.
					t.time = 0.0f;
					t.SendMessage("Update");
				}
			}
		}
		else
		{
			// Without a GameObject, every active tween in the scene is processed, which means a
			// search over all loaded objects.
			System.Object[] objs = UnityEngine.Object.FindObjectsOfType(typeof(iTween));
			if( objs.Length > 0 )
			{
				foreach(iTween t in objs)
				{
					t.time = 0.0f;
					t.SendMessage("Update");
				}
			}
		}
	}
}
