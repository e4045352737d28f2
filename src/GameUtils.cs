/*
 * Reduces a ship's defenses to a single health fraction between 0 and 1.
 */
using UnityEngine;
using PS.Utils;

public class GameUtils
{
	public GameUtils()
	{
	}
	
	public static float GetHealth( BaseShip ship )
	{
		float maxHealth = 0.0f;
		float curHealth = 0.0f;
		
		float minShield = float.MaxValue;
		for( int i = 0; i < ship.Shields.NumShields; i++ )
		{
			float shieldValue = ship.Shields.GetShield(i) / ship.Shields.GetShieldMax(i);
			if( shieldValue < minShield )
				minShield = shieldValue;
		}
		if( minShield != float.MaxValue )
		{
			// Shields count for three parts and armor for one, using the weakest shield; with
			// shields at 50% and full armor, health is (1.5 + 1) / 4 = 0.625.
			maxHealth = 3.0f;
			curHealth = 3.0f * minShield;
		}
		
		float armorHealth = ship.Armor / ship.MaxArmor;
		maxHealth += 1.0f;
		curHealth += armorHealth;
		
		if( ship is CapitalShip )
		{
			CapitalShip cs = (ship as CapitalShip);
			float shieldHealth = (float)(cs.phaseShieldStrength / cs.phaseShieldStrengthMax );
			// The phase shield adds three times the weight counted so far, so it makes up three
			// quarters of the total.
			float maxSShield = maxHealth * 3;
			maxHealth += maxSShield;
			curHealth += maxSShield * shieldHealth;
		}
		
		return curHealth / maxHealth;
	}
}
