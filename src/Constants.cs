/*
 * Holds game-wide settings as members of a single class: debug and service switches, opaque
 * achievement identifiers, preference keys, slash-separated asset paths for prefabs, materials,
 * skyboxes and effects, music track names, colour palettes and layer numbers. Members declared
 * const are compile-time values that are copied into every caller, so changing one takes effect
 * only once the callers are rebuilt. Members declared static are ordinary shared fields read at
 * run time. Any code can reassign them, or overwrite the elements of the static arrays, and every
 * later reader sees the change.
 */
using UnityEngine;
using System;

/// <summary>
/// Has no instance state, since every member is static or const, so callers read values as
/// Constants.NAME without creating an object.
/// </summary>
public class Constants
{
	/// <summary>
	/// TMP and DEBUG_ON are static rather than const, so they can be switched while the game runs,
	/// and code that branches on them stays in the build.
	/// </summary>
	public static bool TMP = false;
	public static bool DEBUG_ON = false;
	/// <summary>
	/// A const bool makes any if that tests it a compile-time constant, so the guarded code is left
	/// out entirely while the value is false.
	/// </summary>
	public const bool DEBUG_TRACK_HARDWARE = false;
	public const bool USE_UPSIGHT = false;
	
	/// <summary>
	/// Both switches default to false, so the corresponding input handling stays active unless one
	/// is set to true and the callers are rebuilt.
	/// </summary>
	public const bool DEBUG_IGNORE_JOYSTICK = false;
	public const bool DEBUG_IGNORE_NVIDIA_SHIELD = false;
	
	/**
	 * FLURRY
	 */
	public const string FLURRY_API = "YOUR_FLURRY_API_KEY";
	
	/**
	 * UPSIGHT
	 */
	public const string UPSIGHT_TOKEN = "YOUR_UPSIGHT_TOKEN";
	public const string UPSIGHT_SECRET = "YOUR_UPSIGHT_SECRET";
	public const string UPSIGHT_CONTENT_REQUEST = "play_more";
	
	/**
	 * GAMECENTER ACHIEVEMENTS
	 */
	public const string ACHIEVEMENT_ID_DECIMATOR_BRONZE      = "CgkI0L3PlrEYEAIQAA";
	/// <summary>
	/// Each achievement ID is an opaque string that has to match the identifier registered with the
	/// achievement service exactly, and every value must stay unique so that two achievements never
	/// share one ID.
	/// </summary>
	public const string ACHIEVEMENT_ID_DECIMATOR_SILVER      = "CgkI0L3PlrEYEAIQAQ";
	public const string ACHIEVEMENT_ID_DECIMATOR_GOLD        = "CgkI0L3PlrEYEAIQAg";
	public const string ACHIEVEMENT_ID_PROMO                 = "CgkI0L3PlrEYEAIQAw"; 
	public const string ACHIEVEMENT_ID_SNIPER                = "CgkI0L3PlrEYEAIQBA";
	public const string ACHIEVEMENT_ID_BADLY_DAMAGED         = "CgkI0L3PlrEYEAIQBQ";
	public const string ACHIEVEMENT_ID_NO_KILLS              = "CgkI0L3PlrEYEAIQBg";
	public const string ACHIEVEMENT_ID_M10DEAD               = "CgkI0L3PlrEYEAIQBw";
	public const string ACHIEVEMENT_ID_M14DEFENDER           = "CgkI0L3PlrEYEAIQCA";
	public const string ACHIEVEMENT_ID_M22PRECISION          = "CgkI0L3PlrEYEAIQCQ";
	public const string ACHIEVEMENT_ID_M22TURRETKILLER       = "CgkI0L3PlrEYEAIQCg";
	public const string ACHIEVEMENT_ID_M32ODIOUS             = "CgkI0L3PlrEYEAIQCw";
	public const string ACHIEVEMENT_ID_M33NODAMAGE           = "CgkI0L3PlrEYEAIQDA";
	public const string ACHIEVEMENT_ID_M51FULLARMOR          = "CgkI0L3PlrEYEAIQDQ";
	public const string ACHIEVEMENT_ID_M52FREIGHTER          = "CgkI0L3PlrEYEAIQDg";
	public const string ACHIEVEMENT_ID_M53BOTHSISTERS        = "CgkI0L3PlrEYEAIQDw";
	public const string ACHIEVEMENT_ID_M62RAPTORS            = "CgkI0L3PlrEYEAIQEA";
	public const string ACHIEVEMENT_ID_M63NORMAL             = "CgkI0L3PlrEYEAIQEQ";
	public const string ACHIEVEMENT_ID_M63HARD               = "CgkI0L3PlrEYEAIQEg";
	
	/**
	 * GAMEPAD SPRITES
	 */
	public const string SPRITE_MISSILE_DISPLAY_NORMAL = "GamepadMissileDisplayNormal";
	/// <summary>
	/// These are bare sprite names with no folder prefix, unlike the asset paths elsewhere in this
	/// class.
	/// </summary>
	public const string SPRITE_MISSILE_DISPLAY_LOCKED = "GamepadMissileDisplayLocked";
	public const string SPRITE_MISSILE_DISPLAY_DISABLED = "GamepadMissileDisplayDisabled";
	
	/**
	 * PREFERENCES
	 */
	public const string PREFS_CONTROLS_JOYPAD_SHOWN = "JoypadControlsShown";
	/// <summary>
	/// If these strings serve as keys for stored preferences, renaming one means values saved under
	/// the old key are no longer found.
	/// </summary>
	public const string PREFS_CONTROLS_TOUCH_SHOWN = "TouchControlsShown";
	/// <summary>
	/// This is the asset path of a material, not a preference key, even though it sits in this
	/// group.
	/// </summary>
	public const string NGUI_ATLAS_MATERIAL = "MainGUI/NGUIAtlasMat";
	/// <summary>
	/// The cast applies to 240, so the whole product is computed in long arithmetic: 240*60*60 =
	/// 864000, then *1000*1000*10 gives 8,640,000,000,000, which is 240 hours counted in
	/// 100-nanosecond units. Without the cast the int product would overflow at the second *1000.
	/// </summary>
	public const long THRESHOLD_FOR_REMINDING_PLAYER_OF_CONTROLS = (long)240 * 60 * 60 * 1000 * 1000 * 10;
	/**
	 * GAME VERSION
	 *
	 * Version 0 (before mission 1-9)
	 * Version 1 (mission 1-9)
	 * Version 2 (mission 2-2)
	 * Version 3 
	 */
    public const int GAME_VERSION = 3;
			
	/**
	 * Summary card
	 */
	public const string PREFAB_MISSION_START_SUMMARY = "MainGUI/SummaryCard/MissionStartSummary";
	/// <summary>
	/// The start and end summary prefabs live in different folders, SummaryCard and ReportCard.
	/// </summary>
	public const string PREFAB_MISSION_END_SUMMARY = "MainGUI/ReportCard/MissionEndSummary";
	/// <summary>
	/// This is an asset path like its neighbours, although the name lacks the PREFAB_ prefix.
	/// </summary>
	public const string IN_GAME_PROGRESS_BAR_GREEN_TO_RED = "InGameGUI/InGameProgressbar/GreenToRed";
	public const string PREFAB_IN_GAME_PROGRESS_BAR_DIVIDER = "InGameGUI/InGameProgressbar/InGameProgressBarDivider";
	
	// fade in and out time for UI elements
	public const float FADE_IN_OUT_DURATION = 0.5f;

	/**
	 * Animeshon Explosions
	 */	
	public const string PREFAB_FRIENDLY_CARRIER_EXPLOSION = "FX/CapShipExplosion/FriendlyCarrierExplosion";
	public const string PREFAB_FRIENDLY_FREIGHTER_EXPLOSION = "FX/CapShipExplosion/FriendlyFreighterExplosion";
	/// <summary>
	/// Unlike the other capital-ship explosions, the dreadnought explosion lives under its ship's
	/// own folder rather than under FX/CapShipExplosion.
	/// </summary>
	public const string PREFAB_ENEMY_DREADNOUGHT_EXPLOSION = "Ships/EnemyDreadnought/DreadnoughtExplosion";
	public const string PREFAB_ENEMY_CRUISER_EXPLOSION = "FX/CapShipExplosion/EnemyCruiserExplosion";
	public const string PREFAB_ENEMY_FREIGHTER_EXPLOSION = "FX/CapShipExplosion/EnemyFreighterExplosion";
	
	/**
	 * Environment
	 */
	public static string PREFAB_ENVIRONMENT_PSA = "Story/Environments/EnvironmentPSA";
	/// <summary>
	/// The environment paths are static fields, not const, so code can reassign them during play,
	/// and the new value is then seen by every later reader.
	/// </summary>
	public static string PREFAB_ENVIRONMENT_CREDITS = "Story/Environments/EnvironmentCredits";
	public static string PREFAB_ENVIRONMENT_HANGAR = "Story/Environments/EnvironmentHangar";
	public static string PREFAB_ENVIRONMENT_QUARTERS = "Story/Environments/EnvironmentCrewQuarters";
	public static string PREFAB_ENVIRONMENT_QUARTERS_INTRO = "Story/Environments/EnvironmentCrewQuartersIntro";
	public static string PREFAB_ENVIRONMENT_DR_DR_OFFICE = "Story/Environments/EnvironmentDrDrOffice";
	public static string PREFAB_ENVIRONMENT_BRIEFING = "Story/Environments/EnvironmentBriefing";
	public static string PREFAB_ENVIRONMENT_BAR = "Story/Environments/EnvironmentBar";
	public static string PREFAB_ENVIRONMENT_DINO_SHIP = "Story/Environments/EnvironmentDinoShip";
	/// <summary>
	/// These two point at a material and a texture rather than a whole environment, despite the
	/// PREFAB_ prefix.
	/// </summary>
	public static string PREFAB_ENVIRONMENT_HUB_MATERIAL = "Story/EnvironmentAssets/MissionHub/MissionHubMaterial";
	public static string PREFAB_ENVIRONMENT_HANGAR_TEX = "Story/EnvironmentAssets/Hangar/Hangar";
	
	/**
	 * Settings Screen
	 */
	public const string PREFAB_SETTINGS_SCREEN = "MainGUI/SettingsPanel";
	
	/**
	 * Show Controls
	 */
	public const string PREFAB_SHOW_CONTROLS_PANEL = "MainGUI/ShowControls/ShowControlsPanel";
	
	/// <summary>
	/// Color is a struct and cannot be const, so this is a static field, and assigning to it or to
	/// one of its channels changes it for all users. Its channels are floats from 0 to 1, so 0.6 is
	/// sixty percent of full brightness, with alpha 1 fully opaque.
	/// </summary>
	public static Color SPEAKER_DIMMER_COLOR = new Color(0.6f, 0.6f, 0.6f, 1f);
	
	/**
	 * Load & Save
	 */
	public const string PREFAB_LOAD_AND_SAVE_PANEL = "MainGUI/LoadAndSavePanel";
	
	/**
	 * Mission Briefing Main
	 */
	public const string PREFAB_TERMINAL_MAIN_MENU_PANEL = "MainGUI/TerminalMainMenuPanel";
	
	/**
	 * Skybox
	 */
	public const string SKYBOX_SYSTEM_SOL_3 = "Environments/Skyboxes/SolEarthOuter/SolEarthOuter";
	/// <summary>
	/// Skybox paths are numbered by system, with three Sol entries and separate inside and outside
	/// variants for system 4.
	/// </summary>
	public const string SKYBOX_SYSTEM_SOL_2 = "Environments/Skyboxes/SolMars/SolMars";
	public const string SKYBOX_SYSTEM_SOL_1 = "Environments/Skyboxes/SolNeptune/SolNeptune";
	public const string SKYBOX_SYSTEM_5 = "Environments/Skyboxes/BinaryGiantCloseUp/SkyboxBinaryCloseUpStation";
	public const string SKYBOX_SYSTEM_4_INSIDE = "Environments/Skyboxes/StormInner/StormInner";
	public const string SKYBOX_SYSTEM_4_OUTSIDE = "Environments/Skyboxes/StormFar/StormFar";
	public const string SKYBOX_SYSTEM_3 = "Environments/Skyboxes/RedGiant/SkyRedGiant";
	public const string SKYBOX_SYSTEM_2 = "Environments/Skyboxes/Sky2/Sky2";
	public const string SKYBOX_SYSTEM_1 = "Environments/Skyboxes/Sky1/Skybox1";
	
	/**
	 * ALERT PANEL
	 */
	public const string PREFAB_ALERT_PANEL = "MainGUI/Base/AlertPanel";
	
	/**
	 * SWARM MANAGER
	 */
	public const string PREFAB_SWARM_AGENT = "Ships/EnemyFighterSwarm/EnemyFighterSwarmAgent";
	
	/**
	 * Colors
	 */
	public static Color32[] ENEMY_COLORS = new Color32[3]
	{
		new Color32(135, 26, 16, 255),
		new Color32(255, 47, 31, 255),
		new Color32(228, 145, 20, 255),
	};
	
	/// <summary>
	/// Like ENEMY_COLORS above, this is a shared static array, so writing one element, such as
	/// FRIENDLY_COLORS[0], changes that colour for every reader. Valid indices are 0 to 2, and each
	/// Color32 channel is a byte from 0 to 255, so an alpha of 255 means fully opaque.
	/// </summary>
	public static Color32[] FRIENDLY_COLORS = new Color32[3]
	{
		new Color32(96, 171, 14, 255),
		new Color32(142, 255, 20, 255),
		new Color32(94, 235, 223, 255),
	};
	/// <summary>
	/// These are single static Color32 values, mutable in the same way as the arrays above.
	/// </summary>
	public static Color32 SPEED_MAX_COLOR = new Color32(48, 217, 179, 255);
	public static Color32 SPEED_MIN_COLOR = new Color32(217, 143, 48, 255);
	public static Color32 NO_TARGET_COLOR = new Color32(21, 77, 41, 255);
	public static Color32 WAYPOINT_COLOR = new Color32(188, 216, 230, 255);
	
	/**
	 * SOUND
	 */
	public const string SPACE_AMBIENT_SOUND_1 = "SFX/SpaceAmbient1";
	
	/// <summary>
	/// The music constants are plain track names, not folder paths.
	/// </summary>
	public const string MUSIC_PURR = "Purr";
	public const string MUSIC_STORY = "Dialogue";
	public const string MUSIC_SPACE_PRESSURE_OFF = "PressureOff";
	public const string MUSIC_SPACE_IDLE = "Idle";
	/// <summary>
	/// This shares the string Idle with MUSIC_SPACE_IDLE, so both names resolve to the same track,
	/// yet editing one constant leaves the other unchanged.
	/// </summary>
	public const string MUSIC_STATION_HUB = "Idle";
	public const string MUSIC_BETWEEN_BATTLES = "BetweenBattles";
	public const string MUSIC_BATTLE = "Battle";
	public const string MUSIC_BRIEFING = "Briefing";
	public const string MUSIC_TITLE = "Title";
	
	// ui
	public static Color DREADNOUGHT_WEAKPOINT_HIT_COLOR = new Color(0.3f,0.2f,0.2f,1f);
	/// <summary>
	/// This is a static float rather than const, so it can be tuned while the game runs.
	/// </summary>
	public static float DREADNOUGHT_WEAKPOINT_HIT_FLASH_DURATION = 0.1f;	
	
	// world asset constants
	public const float WAYPOINT_ARROW_Y = 0f;
	/// <summary>
	/// Target arrows sit 30 units higher on Y than waypoint arrows, which sit at 0.
	/// </summary>
	public const float TARGET_ARROW_Y = 30f;

	/**
	 * Environment shuttle constants
	 */
	public const string PREFAB_ENVIRONMENT_SHUTTLE_EXTERIOR = "Story/Environments/EnvironmentShuttleExterior";
	/// <summary>
	/// The shuttle has separate exterior, interior and rotating-tape environments under one folder.
	/// </summary>
	public const string PREFAB_ENVIRONMENT_SHUTTLE_INTERIOR = "Story/Environments/EnvironmentShuttleInterior";
	public const string PREFAB_ENVIRONMENT_SHUTTLE_ROTATING_TAPE = "Story/Environments/EnvironmentShuttleRotatingTape";
	
	// hyperjump constants
	public const string PREFAB_HYPERJUMP_FLASH = "FX/Hyperjump/HyperjumpFlash";
	/// <summary>
	/// The hyperjump assets are one flash prefab plus three materials, all under FX/Hyperjump.
	/// </summary>
	public const string MATERIAL_HYPERJUMP_STREAK = "FX/Hyperjump/HJStreakPlane";
	public const string MATERIAL_HYPERJUMP_IMAGE_EFFECT = "FX/Hyperjump/HyperjumpImageEffectMaterial";
	public const string MATERIAL_HYPERJUMP = "FX/Hyperjump/HyperjumpMaterial";
	
	// pause screen constants
	public const string PREFAB_PAUSE_SCREEN = "InGameGUI/PauseScreen/PauseScreen";
	
	// launch sequence
	public const string PREFAB_LAUNCH_SEQUENCE_VIGNETTE = "FX/LaunchSequence/LaunchSequenceVignette";
	
	// game over
	public const string PREFAB_GAME_OVER_PANEL = "InGameGUI/GameOverScreen/GameOverPanel";

	// dialogue
	public const string PREFAB_LAUNCH_TUBE = "FX/LaunchTube/LaunchTube";
	/// <summary>
	/// Speech bubbles come in single-line, small, medium and large prefabs, and choosing among them
	/// is left to the callers.
	/// </summary>
	public const string PREFAB_SPEECH_BUBBLE_SINGLE_LINE = "MainGUI/SpeechBubbles/SpeechBubbleSingleLine";
	public const string PREFAB_SPEECH_BUBBLE_SMALL = "MainGUI/SpeechBubbles/SpeechBubbleSmall";
	public const string PREFAB_SPEECH_BUBBLE_MEDIUM = "MainGUI/SpeechBubbles/SpeechBubbleMedium";
	public const string PREFAB_SPEECH_BUBBLE_LARGE = "MainGUI/SpeechBubbles/SpeechBubbleLarge";
	public const string PREFAB_DIALOGUE_TEXTURE = "Story/DialogueTexture";	
	
	// targeting constants
	public const string PREFAB_TARGET_OVERLAY = "InGameGUI/Overlays/InGameTarget";
	/// <summary>
	/// Many assets below have a twin whose name ends in _SIM and points at a separate simulator
	/// asset, so each pair must be kept in step when either side changes.
	/// </summary>
	public const string PREFAB_TARGET_OVERLAY_SIM = "InGameGUI/Overlays/InGameTargetSimulator";
	public const string PREFAB_TARGET_MATERIAL = "InGameGUI/Targeting/TargetingMaterial";
	
	public const string PREFAB_LASER_SHOT = "Weapons/Laser/LaserShot";
	public const string PREFAB_LASER_SHOT_SIM = "Weapons/Laser/LaserShotSimulator";
	public const string PREFAB_RAY_GUN_SHOT = "Weapons/RayBlast/RayBlast";
	public const string PREFAB_RAY_GUN_SHOT_SIM = "Weapons/RayBlast/RayBlastSimulator";
	public const string PREFAB_PROTON_SHOT = "Weapons/VioletShot/VioletShot";
	public const string PREFAB_PROTON_SHOT_SIM = "Weapons/VioletShot/VioletShotSimulator";
	/// <summary>
	/// The slow shot has no simulator twin.
	/// </summary>
	public const string PREFAB_SLOW_SHOT = "Weapons/MassDriver/MassDriverShot";
	/// <summary>
	/// This is the same path as PREFAB_LASER_SHOT, so the base weapon shot and the laser shot name
	/// one asset.
	/// </summary>
	public const string PREFAB_BASE_WEAPON_SHOT = "Weapons/Laser/LaserShot";
	public const string PREFAB_SHIELD_PLANE = "InGameGUI/Old/Shields/ShieldsPlanePrefab";
	public const string PREFAB_EXPLOSION_SMALL = "FX/Explosion/ExplosionSmall";
	public const string PREFAB_EXPLOSION_MEDIUM = "FX/Explosion/ExplosionMedium";
	public const string PREFAB_EXPLOSION_CAPITAL = "FX/Explosion/ExplosionCapital";
	public const string PREFAB_EXPLOSION_SMALL_SIM = "FX/Explosion/ExplosionSmallSim";
	public const string PREFAB_EXPLOSION_MEDIUM_SIM = "FX/Explosion/ExplosionMediumSim";
	public const string PREFAB_EXPLOSION_CAPITAL_SIM = "FX/Explosion/ExplosionCapitalSim";
	/// <summary>
	/// Shield colours by index: 0 is black with alpha 0.01, almost invisible, then opaque red,
	/// yellow and white at 1 to 3.
	/// </summary>
	public static Color[] SHIELD_COLORS = new Color[4]{new Color(0f, 0f, 0f, 0.01f), new Color(1f, 0f, 0f, 1f), new Color(1f, 1f, 0f, 1f), new Color(1f, 1f, 1f, 1f)};
	public const string PREFAB_NAV_SPIKE = "InGameGUI/Old/NavSpike/NavSpike";
	/// <summary>
	/// These are GameObject names rather than asset paths.
	/// </summary>
	public const string GO_SHOTS_PARENT = "ShotsParent";
	public const string GO_DEBRIS_PARENT = "DebrisParent";
	
	// layer related constants	
	public const int LAYER_INGAME_GUI = 19;
	/// <summary>
	/// Unity layer indices must lie between 0 and 31, and a mask for one layer is 1 &lt;&lt; index.
	/// For example, LAYER_NGUI gives 1 &lt;&lt; 20 = 1048576. These numbers, together with
	/// LAYER_INGAME_GUI at 19, have to match the layers set up in the project.
	/// </summary>
	public const int LAYER_NGUI = 20;
	public const int LAYER_BUCK_ROGERS = 21;
}
