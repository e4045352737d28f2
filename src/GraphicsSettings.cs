/*
 * Holds the current effects level. Setting it saves the level to PlayerPrefs, reapplies the game
 * environment, caps the shader LOD and toggles color grading and the vignette on the running game.
 * The feature flags below are thresholds on the same level, so they reflect a new value at once.
 */
using UnityEngine;

public class GraphicsSettings
{
	private static FXLevel fxLevel;
	public static FXLevel CurrentFXLevel
	{
		get
		{
			return fxLevel;
		}
		set
		{
			fxLevel = value;
			
			PlayerPrefs.SetInt( "GFXLevel", (int)fxLevel );
			
			if( MainGame.Instance != null )
				MainGame.Instance.Environment.Apply();
			
			// Each level raises the shader LOD cap by 1000, from 1000 at Low to 4000 at VeryHigh.
			switch( fxLevel )
			{
			case FXLevel.Low:
				Shader.globalMaximumLOD = 1000;
				break;
			case FXLevel.Medium:
				Shader.globalMaximumLOD = 2000;
				break;
			case FXLevel.High:
				Shader.globalMaximumLOD = 3000;
				break;
			case FXLevel.VeryHigh:
				Shader.globalMaximumLOD = 4000;
				break;
			}
			
			if( MainGame.Instance != null )
			{
				MainGame.Instance.GetComponentInChildren<AmplifyColorEffect>().enabled = UseColorGrading;
				MainGame.Instance.inGameGUI.vignette.enabled = UseVignette;
			}
		}
		
	}
	
	public static void SetDefaultFXLevelForDevice()
	{
		CurrentFXLevel = DeviceSpecific.GetDefaultFXLevel();
	}
	
	
	public static bool StretchShips { get { return CurrentFXLevel >= FXLevel.High; } }
	public static bool UseBloom { get { return CurrentFXLevel >= FXLevel.VeryHigh; } }
	public static bool StretchStarfieldParticles { get { return CurrentFXLevel >= FXLevel.Medium; } }
	public static bool UseColorGrading { get { return CurrentFXLevel >= FXLevel.Medium; } }
	public static bool UseVignette { get { return CurrentFXLevel >= FXLevel.High; } }
	public static bool UseExplosionPointLight { get { return CurrentFXLevel >= FXLevel.High; } }
}
