/*
 * Answers device-dependent questions from the engine's SystemInfo and Screen values: model string,
 * screen size class, DPI and retina status. The model string and DPI are read once and cached in
 * static fields. The size class comes from the width in inches and feeds the UI scale factors, the
 * retina tests and the choice between HD and standard story-environment prefab paths written into
 * Constants.
 */
using UnityEngine;

public class DeviceSpecific
{
	/// <summary>
	/// Empty means not read yet; GetIOSModelString reads the model again as long as the engine
	/// reports an empty one.
	/// </summary>
	private static string modelString = string.Empty;
	/// <summary>
	/// -1 marks the DPI as not read yet.
	/// </summary>
	private static float cachedDPI = -1;
	
	private static string GetIPhoneHWMachine()
	{
		return UnityEngine.SystemInfo.deviceModel;
	}
	
	public static string GetIOSModelString()
	{
		if( string.IsNullOrEmpty( modelString ) )
		{
			modelString = GetIPhoneHWMachine();
		}
		return modelString;
	}
	
	public static bool DontLetUserSetGFXLevel
	{
		get
		{
			// Only this one model string blocks changing the graphics level; every other model
			// returns false.
			if( GetIOSModelString() == "NVIDIA SHIELD" )
				return true;

			return false;
		}
	}
	
	
	public static void ReplaceStoryTextures()
	{
		// Overwrites the environment prefab paths in Constants, so it must run before those
		// prefabs load; the HD set is chosen only on a large retina screen.
		bool hd = HasLargeRetinaScreen;
	
		if( hd )
		{
			Constants.PREFAB_ENVIRONMENT_HANGAR = "Story/Environments/EnvironmentHangarHD";
			Constants.PREFAB_ENVIRONMENT_QUARTERS = "Story/Environments/EnvironmentCrewQuartersHD";
			Constants.PREFAB_ENVIRONMENT_QUARTERS_INTRO = "Story/Environments/EnvironmentCrewQuartersIntroHD";
			Constants.PREFAB_ENVIRONMENT_DR_DR_OFFICE = "Story/Environments/EnvironmentDrDrOfficeHD";
			Constants.PREFAB_ENVIRONMENT_BRIEFING = "Story/Environments/EnvironmentBriefingHD";
			Constants.PREFAB_ENVIRONMENT_BAR = "Story/Environments/EnvironmentBarHD";
		}
		else
		{
			Constants.PREFAB_ENVIRONMENT_HANGAR = "Story/Environments/EnvironmentHangar";
			Constants.PREFAB_ENVIRONMENT_QUARTERS = "Story/Environments/EnvironmentCrewQuarters";
			Constants.PREFAB_ENVIRONMENT_QUARTERS_INTRO = "Story/Environments/EnvironmentCrewQuartersIntro";
			Constants.PREFAB_ENVIRONMENT_DR_DR_OFFICE = "Story/Environments/EnvironmentDrDrOffice";
			Constants.PREFAB_ENVIRONMENT_BRIEFING = "Story/Environments/EnvironmentBriefing";
			Constants.PREFAB_ENVIRONMENT_BAR = "Story/Environments/EnvironmentBar";
		}
	}
	
	public enum ScreenSize
	{
		Phone,
		LargeTablet,
		SmallTablet
	}
	
	public static ScreenSize DeviceScreenSize
	{
		get
		{
			// 1080 px at 440 dpi is about 2.5 in, a phone; 1536 px at 264 dpi is about 5.8 in, a
			// small tablet; 8 in or more is a large tablet.
			float widthInches = (float)Screen.width / GetDPI();
			if( widthInches < 5.0f )
				return ScreenSize.Phone;
			else if( widthInches < 8.0f )
				return ScreenSize.SmallTablet;
			else
				return ScreenSize.LargeTablet;
		}
	}
	
	private static float GetDPI()
	{
		if( cachedDPI == -1 )
		{
			cachedDPI = Screen.dpi;
			// A zero DPI falls back to 150, so the width-in-inches division never divides by zero.
			if( cachedDPI == 0 ) // iphone / ipod didnt provide anything
			{
				cachedDPI = 150.0f;
			}
		}
		return cachedDPI;
	}
	
	public static string GetDebugInfo()
	{
		string info = "HW: " + GetIOSModelString();
		info += "\nProc: " + SystemInfo.processorType;
		info += "\nMem: " + SystemInfo.systemMemorySize;
		info += "\nOS: " + SystemInfo.operatingSystem;
		info += "\nScreen Size: " + DeviceScreenSize;
		info += "\nDPI: " + GetDPI();
		info += "\nResolution: " + Screen.width + "x" + Screen.height;
		info += "\nLarge Retina: " + HasLargeRetinaScreen;
		return info;
	}
	
	public static bool HasRetinaScreen
	{
		get { return GetDPI() > 240.0f; }
	}
	
	public static bool HasLargeRetinaScreen
	{
		get
		{
			// Requires both more than 240 DPI and a screen that is not phone-sized.
			return HasRetinaScreen && DeviceScreenSize != ScreenSize.Phone;
		}
	}
	
	public static bool HasFXLevelRecommendation()
	{
		return false;
	}

	
	public static FXLevel GetDefaultFXLevel()
	{
		if( GetIOSModelString() == "NVIDIA SHIELD" )
			return FXLevel.VeryHigh;

		return FXLevel.Medium;
	}

	public static float DialogueCharacterScale
	{
		get
		{
			float result = 1.0f;
			switch (DeviceScreenSize){
			case ScreenSize.Phone:
				break;
			case ScreenSize.LargeTablet:
			case ScreenSize.SmallTablet:
				result = 0.75f;
			break;
			}
			return result;
		}
	}
	
	public static float MainUIScale
	{
		get
		{
			float result = 1.0f;
			switch (DeviceScreenSize){
			case ScreenSize.Phone:
				break;
			case ScreenSize.LargeTablet:
			result = 0.65f;
			break;
			case ScreenSize.SmallTablet:
			result = 0.75f;
			break;
			}
			
			return result;
		}
	}
	
	public static float InGameUIScale
	{
		get
		{
			float result = 1.0f;
			switch (DeviceScreenSize){
			case ScreenSize.Phone:
				break;
			case ScreenSize.LargeTablet:
			result = 0.65f;
			break;
			case ScreenSize.SmallTablet:
			result = 0.7f;
			break;
			}
			
			// The boosts multiply: a large tablet at 264 DPI gets 0.65 × 2 = 1.3.
			if( GetDPI() >= 400.0f )
				result *= 1.5f;
			
			if( HasLargeRetinaScreen )
				result *= 2.0f;
			
			return result;
		}
	}
	
	public static float ScaleFactorForDPI
	{
		get 
		{
			if( GetDPI() >= 400.0f )
				return 1.5f;
			return 1.0f;
		}
	}
}
