/*
 * Tracks a shield strength for each segment around a ship, each one capped by its own maximum. An
 * incoming 2D direction is mapped to a single segment, so damage drains only that segment and
 * anything beyond its strength is handed back.
 */
using UnityEngine;

public class Shields {
	
	private float[]	maxShieldStrengths;
	private float[] shieldStrengths;
	
	public Shields(int numSegments, Transform parent) {
		shieldStrengths = new float[numSegments];
		maxShieldStrengths = new float[numSegments];
			
		GameObject prefab = (GameObject)Resources.Load("InGameGUI/Old/Shields/ShieldsPlanePrefab");
		
	}
	
	public void SetAllShieldsAndMaxStrengths(float strength) {
		for (int i = 0; i < shieldStrengths.Length; ++i) {
			shieldStrengths[i] = strength;
			maxShieldStrengths[i] = strength;
		}
	}
	
	public void SetShieldAndMaxStrength(int index, float strength) {
		shieldStrengths[index] = strength;
		maxShieldStrengths[index] = strength;
	}
	
	/// <summary>
	/// Clamps the value to the range from 0 to the segment's maximum.
	/// </summary>
	public void SetShield(int index, float strength) {
		shieldStrengths[index] = Mathf.Min(strength, maxShieldStrengths[index]);
		if (shieldStrengths[index] < 0)
			shieldStrengths[index] = 0;
		
	}
	
	/// <summary>
	/// Lowering the maximum also lowers the current strength when it sits above the new cap.
	/// </summary>
	public void SetMaxStrength(int index, float strength) {
		maxShieldStrengths[index] = strength;
		shieldStrengths[index] = Mathf.Min(shieldStrengths[index], maxShieldStrengths[index]);
	}
	
	public int NumShields {
		get { return shieldStrengths.Length; }
	}
	
	public float GetShield(int index) {
		return shieldStrengths[index];
	}
	
	public float GetShieldMax(int index) {
		return maxShieldStrengths[index];
	}
	
	/// <summary>
	/// Segments are centred on Vector2.up. With 4 segments each spans 90 degrees, and a signed
	/// angle of -60 becomes -60 + 45 = -15, then (-15 + 360) % 360 = 345, giving index 3.
	/// </summary>
	public int GetShieldIndex(Vector2 fromDirection) {
		float axisAngle = MathUtils.SignedAngle(fromDirection, Vector2.up);
		float anglePerSegment = 360f / shieldStrengths.Length;
		axisAngle += anglePerSegment / 2;
		axisAngle = (axisAngle +360) % 360;
		int index = (int)(axisAngle/ anglePerSegment);
		
		return index;
	}
	
	/// <summary>
	/// Damage beyond the segment's remaining strength is reported back: a segment at 10 taking 25
	/// ends at 0 with amountNotCaught 15.
	/// </summary>
	public void ApplyDamage(float amount, Vector2 fromDirection, out float amountNotCaught) {
		amountNotCaught = 0;
		int index = GetShieldIndex(fromDirection);
		shieldStrengths[index] -= amount;
		if (shieldStrengths[index] < 0) {
			amountNotCaught = -shieldStrengths[index];
			shieldStrengths[index] = 0;
		}
	}
	
}
