/*
 * Defines the story dialogue speakers as shared static instances, plus the Resources paths of
 * their expression textures. InitializeCharacters builds every static character field once. On
 * large retina screens it appends an HD suffix to each portrait prefab path. Each instance carries
 * a name, portrait prefab path, default texture path, comm-screen sprite name, text colour and
 * talk sound clips. PreloadCharacter takes one of these instances and, by reference comparison,
 * loads that speaker's expression textures into AssetCache, so it relies on InitializeCharacters
 * having filled the fields first.
 */
using System;
using UnityEngine;

public class DialogueCharacter
{
	/// <summary>
	/// Each EMO_ constant is the Resources path of one expression texture, without the HD suffix.
	/// PreloadCharacter loads the same names with the suffix appended, so renaming an asset means
	/// changing both the constant and the literal there.
	/// </summary>
	public const string EMO_GENGHIS_DEFAULT = "Story/StoryCharacters/StoryCharacterGhengisDefault";

	public const string EMO_GENGHIS_MAD = "Story/StoryCharacters/StoryCharacterGhengisMad";

	public const string EMO_GENGHIS_SARCASTIC = "Story/StoryCharacters/StoryCharacterGhengisSarcastic";

	public const string EMO_DRDR_DEFAULT = "Story/StoryCharacters/StoryCharacterDrDrDefault";

	public const string EMO_DRDR_HAPPY = "Story/StoryCharacters/StoryCharacterDrDrHappy";

	public const string EMO_HERBERT_DEFAULT = "Story/StoryCharacters/StoryCharacterHerbertDefault";

	public const string EMO_HERBERT_AGITATED = "Story/StoryCharacters/StoryCharacterHerbertAgitated";

	public const string EMO_HERBERT_MAD = "Story/StoryCharacters/StoryCharacterHerbertMad";

	public const string EMO_HERBERT_SMUG = "Story/StoryCharacters/StoryCharacterHerbertSmug";

	public const string EMO_RUTH_DEFAULT = "Story/StoryCharacters/StoryCharacterRuthDefault";

	public const string EMO_RUTH_MAD = "Story/StoryCharacters/StoryCharacterRuthMad";

	public const string EMO_RUTH_SWEET = "Story/StoryCharacters/StoryCharacterRuthSweet";

	public const string EMO_SPECTER_DEFAULT = "Story/StoryCharacters/StoryCharacterSpecterDefault";

	public const string EMO_SPECTER_MAD = "Story/StoryCharacters/StoryCharacterSpecterMad";

	public const string EMO_SPECTER_SWEET = "Story/StoryCharacters/StoryCharacterSpecterSweet";

	public const string EMO_ACE_DEFAULT = "Story/StoryCharacters/StoryCharacterAceDefault";

	public const string EMO_ACE_HAPPY = "Story/StoryCharacters/StoryCharacterAceHappy";

	public const string EMO_ACE_SMUG = "Story/StoryCharacters/StoryCharacterAceSmug";

	public const string EMO_ACE_SAD = "Story/StoryCharacters/StoryCharacterAceSad";

	public const string EMO_ACE_CONFOUNDED = "Story/StoryCharacters/StoryCharacterAceConfounded";

	public const string EMO_ACE_SCRATCHED = "Story/StoryCharacters/StoryCharacterAceScratched";

	public const string EMO_PETERBOT_DEFAULT = "Story/StoryCharacters/StoryCharacterPeterDefault";

	public const string EMO_PETERBOT_EXCITED = "Story/StoryCharacters/StoryCharacterPeterExcited";

	/// <summary>
	/// The flipped variant is a separate texture rather than a runtime mirror, and PreloadCharacter
	/// loads it for PETERBOT alongside the other two.
	/// </summary>
	public const string EMO_PETERBOT_EXCITED_FLIPPED = "Story/StoryCharacters/StoryCharacterPeterExcitedFlipped";

	public const string EMO_JACQUES_DEFAULT = "Story/StoryCharacters/StoryCharacterJacquesDefault";

	/// <summary>
	/// Despite the SOUR name, this constant points at the Mad texture, which is the path
	/// PreloadCharacter loads for JACQUES.
	/// </summary>
	public const string EMO_JACQUES_SOUR = "Story/StoryCharacters/StoryCharacterJacquesMad";

	public const string EMO_JACQUES_HAPPY = "Story/StoryCharacters/StoryCharacterJacquesHappy";

	public const string EMO_LADYFELICE_DEFAULT = "Story/StoryCharacters/StoryCharacterLadyFeliceDefault";

	public const string EMO_LADYFELICE_PURR = "Story/StoryCharacters/StoryCharacterLadyFelicePurr";

	public const string EMO_LADYFELICE_CONFOUNDED = "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded";

	/// <summary>
	/// These combined-portrait paths belong to NEENA_AND_RANGER and are distinct from the
	/// single-speaker NEENA and RANGER sets below.
	/// </summary>
	public const string EMO_NEENA_RANGER_DEFAULT = "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault";

	public const string EMO_NEENA_RANGER_CONFOUNDED = "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded";

	public const string EMO_NEENA_RANGER_WINKING = "Story/StoryCharacters/StoryCharacterNeenaAndRangerWink";

	public const string EMO_RANGER_DEFAULT = "Story/StoryCharacters/StoryCharacterRangerDefault";

	public const string EMO_RANGER_WINKING = "Story/StoryCharacters/StoryCharacterRangerWink";

	public const string EMO_NEENA_DEFAULT = "Story/StoryCharacters/StoryCharacterNeenaDefault";

	public const string EMO_NEENA_CONFOUNDED = "Story/StoryCharacters/StoryCharacterNeenaConfounded";

	public const string EMO_NEENA_WINKING = "Story/StoryCharacters/StoryCharacterNeenaWink";

	/// <summary>
	/// The prince and princess expressions are split by mouth state. The FLASHLIGHT variants are
	/// separate textures that PreloadCharacter does not load.
	/// </summary>
	public const string EMO_DINO_PRINCE_MOUTH_CLOSED = "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed";

	public const string EMO_DINO_PRINCE_MOUTH_OPEN = "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen";

	public const string EMO_DINO_PRINCE_CONFOUNDED = "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded";

	public const string EMO_DINO_PRINCE_MOUTH_CLOSED_FLASHLIGHT = "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosedFlashlight";

	public const string EMO_DINO_PRINCE_MOUTH_OPEN_FLASHLIGHT = "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpenFlashlight";

	public const string EMO_DINO_PRINCE_CONFOUNDED_FLASHLIGHT = "Story/StoryCharacters/StoryCharacterDinoPrinceConfoundedFlashlight";

	public const string EMO_DINO_PRINCESS_MOUTH_CLOSED = "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed";

	public const string EMO_DINO_PRINCESS_MOUTH_OPEN = "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen";

	public const string EMO_DINO_PRINCESS_ARMS_OUT = "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut";

	/// <summary>
	/// The character fields stay null until InitializeCharacters assigns them. PreloadCharacter
	/// compares against these exact references, so a new instance with equal values would not be
	/// recognised.
	/// </summary>
	public static DialogueCharacter DINO_PRINCE;

	public static DialogueCharacter DINO_PRINCE_INVISIBLE;

	public static DialogueCharacter DINO_PRINCESS;

	/// <summary>
	/// NONE has an empty name, an empty prefab path and a light grey text colour of 0.7 on each
	/// channel.
	/// </summary>
	public static DialogueCharacter NONE;

	public static DialogueCharacter RUTH;

	public static DialogueCharacter HERBERT;

	/// <summary>
	/// HERBERT_INTERN uses the same portrait prefab, default texture and comm sprite as HERBERT but
	/// is a separate object with its own name string.
	/// </summary>
	public static DialogueCharacter HERBERT_INTERN;

	public static DialogueCharacter DISCORDIA;

	public static DialogueCharacter DISCORDIA_RUTH;

	public static DialogueCharacter GENGHIS;

	public static DialogueCharacter ADA;

	public static DialogueCharacter PETERBOT;

	/// <summary>
	/// INSTRUCTOR is built from the same portrait paths as RUTH but gets the general talk sounds.
	/// Because it is a different reference, PreloadCharacter's RUTH branch does not match it.
	/// </summary>
	public static DialogueCharacter INSTRUCTOR;

	public static DialogueCharacter SPECTER;

	public static DialogueCharacter LADYFELICE;

	public static DialogueCharacter JACQUES;

	public static DialogueCharacter DRDR;

	public static DialogueCharacter PLAYER;

	public static DialogueCharacter NEENA;

	public static DialogueCharacter NEENA_AND_RANGER;

	public static DialogueCharacter RANGER;

	/// <summary>
	/// TUTORIAL_COMM and all the fields after it have empty prefab and texture paths and only a
	/// comm-screen sprite.
	/// </summary>
	public static DialogueCharacter TUTORIAL_COMM;

	public static DialogueCharacter FREIGHTER_CIVET;

	public static DialogueCharacter SHUTTLE_MISSION_3;

	public static DialogueCharacter M34_FREIGHTER_1;

	public static DialogueCharacter M34_FREIGHTER_2;

	public static DialogueCharacter M34_FREIGHTER_3;

	public static DialogueCharacter M42_MILITARY_1;

	public static DialogueCharacter M52_FREIGHTER;

	public static DialogueCharacter ENEMY_ODIOUS;

	public static DialogueCharacter ENEMY_RAPTOR;

	public static DialogueCharacter ENEMY_PACHYCEPHALOSAUR;

	public static DialogueCharacter ENEMY_EUROPASAURUS;

	public static DialogueCharacter ENEMY_PTERODACTYL;

	public static DialogueCharacter ENEMY_STEGOSAURUS;

	public static DialogueCharacter ENEMY_TREX;

	public static DialogueCharacter ENEMY_TRICERATOPS;

	/// <summary>
	/// Several instances share the same name string, so the name cannot identify a speaker. For
	/// example, DISCORDIA, DISCORDIA_RUTH and TUTORIAL_COMM all use the same one.
	/// </summary>
	public string name;

	/// <summary>
	/// This is a sprite name rather than a path. Several characters share one sprite, and NONE and
	/// ADA leave it empty.
	/// </summary>
	public string shieldScreenSprite;

	/// <summary>
	/// When set by InitializeCharacters, this path already includes the HD suffix on large retina
	/// screens. It is empty for speakers that appear only on the comm screen.
	/// </summary>
	public string storyAssetPrefabPath;

	/// <summary>
	/// For portrait characters this equals one of the EMO_ paths with no suffix; for example,
	/// DINO_PRINCE uses the MouthClosed path. NONE, DISCORDIA and DISCORDIA_RUTH get only the
	/// suffix here.
	/// </summary>
	public string defaultStoryTexturePath;

	/// <summary>
	/// Components run from 0 to 1, and InitializeCharacters always sets alpha to 1.
	/// </summary>
	public Color textColor;

	public AudioClip[] sfxTalk;

	/// <summary>
	/// The two length arrays are stored exactly as passed. They are not filled in when the general
	/// clips are substituted, so they stay null for every character built with null sound
	/// arguments; only RUTH supplies them.
	/// </summary>
	public float[] sfxTalkLengths;

	public AudioClip[] sfxTalkEmphasis;

	public float[] sfxTalkEmphasisLengths;

	/// <summary>
	/// The default is 110. In InitializeCharacters only DINO_PRINCESS overrides it, to 140.
	/// </summary>
	public float speechBubbleOffsetX = 110f;

	/// <summary>
	/// Stores the paths, colour and sounds, resolving missing talk clips from
	/// SoundManager.Instance. That singleton must therefore exist whenever a character is
	/// constructed, even if it supplies no custom sounds.
	/// </summary>
	public DialogueCharacter(string name, string storyAssetPrefabPath, string defaultStoryTexturePath, string shieldScreenSprite, Color textColor, AudioClip[] talk = null, float[] talkLengths = null, AudioClip[] talkEmphasis = null, float[] emphasisLengths = null)
	{
		this.sfxTalk = talk;
		this.sfxTalkLengths = talkLengths;
		this.sfxTalkEmphasis = talkEmphasis;
		this.sfxTalkEmphasisLengths = emphasisLengths;
		// A null talk array replaces both the talk and emphasis clips with the general set,
		// discarding any talkEmphasis the caller passed.
		if (talk == null)
		{
			this.sfxTalk = SoundManager.Instance.Talk_General;
			this.sfxTalkEmphasis = SoundManager.Instance.Talk_General_Emphasis;
		}
		// This runs after the substitution above. It only triggers when custom talk clips came
		// without emphasis clips, in which case the emphasis sounds reuse the talk clips.
		if (this.sfxTalkEmphasis == null)
		{
			this.sfxTalkEmphasis = this.sfxTalk;
		}
		this.name = name;
		this.storyAssetPrefabPath = storyAssetPrefabPath;
		this.shieldScreenSprite = shieldScreenSprite;
		this.defaultStoryTexturePath = defaultStoryTexturePath;
		this.textColor = textColor;
	}

	/// <summary>
	/// This flag makes InitializeCharacters run its body once per process. Later calls return
	/// before any instance is rebuilt, so the references held elsewhere stay valid.
	/// </summary>
	private static bool initialized = false;

	/// <summary>
	/// Loads into AssetCache every expression texture listed for the given speaker. Each path gets
	/// the same HD suffix InitializeCharacters uses for prefabs, so the loaded textures match the
	/// screen class.
	/// </summary>
	public static void PreloadCharacter(DialogueCharacter c)
	{
		string path = string.Empty;
		// On a large retina screen every path below gains the suffix. For example, the RuthDefault
		// path becomes the RuthDefaultHD path.
		if (DeviceSpecific.HasLargeRetinaScreen)
		{
			path = "HD";
		}
		// The branches are independent ifs comparing c by reference. Only the exact static
		// instance triggers one; INSTRUCTOR, DISCORDIA and the comm-only speakers match none and
		// load nothing.
		if (c == DialogueCharacter.DINO_PRINCE)
		{
			// Only these three prince textures are loaded here, not the flashlight variants.
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrinceConfounded" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen" + path);
		}
		if (c == DialogueCharacter.DINO_PRINCESS)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen" + path);
		}
		if (c == DialogueCharacter.RUTH)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterRuthDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterRuthMad" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterRuthSweet" + path);
		}
		// HERBERT_INTERN and HERBERT share one portrait set, so both branches load the same four
		// textures.
		if (c == DialogueCharacter.HERBERT_INTERN)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertAgitated" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertSmug" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertMad" + path);
		}
		if (c == DialogueCharacter.HERBERT)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertAgitated" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertSmug" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterHerbertMad" + path);
		}
		if (c == DialogueCharacter.GENGHIS)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterGhengisDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterGhengisMad" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterGhengisSarcastic" + path);
		}
		if (c == DialogueCharacter.ADA)
		{
		}
		if (c == DialogueCharacter.PETERBOT)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterPeterDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterPeterExcited" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterPeterExcitedFlipped" + path);
		}
		if (c == DialogueCharacter.SPECTER)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterSpecterDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterSpecterMad" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterSpecterSweet" + path);
		}
		if (c == DialogueCharacter.LADYFELICE)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterLadyFeliceConfounded" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterLadyFeliceDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterLadyFelicePurr" + path);
		}
		if (c == DialogueCharacter.JACQUES)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterJacquesDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterJacquesHappy" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterJacquesMad" + path);
		}
		// PLAYER loads five of the Ace textures; the Scratched one is not among them.
		if (c == DialogueCharacter.PLAYER)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterAceConfounded" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterAceDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterAceHappy" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterAceSad" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterAceSmug" + path);
		}
		if (c == DialogueCharacter.DRDR)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDrDrDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterDrDrHappy" + path);
		}
		// NEENA loads only two textures; the Wink texture from EMO_NEENA_WINKING is not loaded
		// here.
		if (c == DialogueCharacter.NEENA)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterNeenaConfounded" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterNeenaDefault" + path);
		}
		if (c == DialogueCharacter.NEENA_AND_RANGER)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterNeenaAndRangerWink" + path);
		}
		if (c == DialogueCharacter.RANGER)
		{
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterRangerDefault" + path);
			AssetCache.Instance.LoadAsset("Story/StoryCharacters/StoryCharacterRangerWink" + path);
		}
	}

	/// <summary>
	/// Creates every static speaker instance in one pass and guards against repeat calls with the
	/// initialized flag. Instances are created in source order, so RUTH, the only one with custom
	/// sounds, reads SoundManager's Rogers arrays at that point.
	/// </summary>
	public static void InitializeCharacters()
	{
		// The flag is set before any construction. If a constructor throws partway through, a
		// later call returns without creating the remaining instances.
		if (DialogueCharacter.initialized)
		{
			return;
		}
		DialogueCharacter.initialized = true;
		string path = string.Empty;
		// The suffix goes onto the prefab paths below, but not onto the default texture paths,
		// which keep the unsuffixed EMO_ form.
		if (DeviceSpecific.HasLargeRetinaScreen)
		{
			path = "HD";
		}
		// NONE gets no prefab, and its texture path is just the suffix. Its grey colour differs
		// from the 0.6 grey used for the comm-only crews further down.
		DialogueCharacter.NONE = new DialogueCharacter(string.Empty, string.Empty, string.Empty + path, string.Empty, new Color(0.7f, 0.7f, 0.7f, 1f), null, null, null, null);
		DialogueCharacter.DINO_PRINCE = new DialogueCharacter("Prince Desastor", "Story/StoryCharacters/DinoPrince" + path, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", "CommCharacterDinoPrince", new Color(0.87058824f, 0.6392157f, 0.30980393f, 1f), null, null, null, null);
		// The invisible prince reuses the prince's name, colour and comm sprite but has a separate
		// prefab and no default texture.
		DialogueCharacter.DINO_PRINCE_INVISIBLE = new DialogueCharacter("Prince Desastor", "Story/StoryCharacters/DinoPrinceInvisible" + path, string.Empty, "CommCharacterDinoPrince", new Color(0.87058824f, 0.6392157f, 0.30980393f, 1f), null, null, null, null);
		DialogueCharacter.DINO_PRINCESS = new DialogueCharacter("Princess Nefaris", "Story/StoryCharacters/DinoPrincess" + path, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", "CommCharacterDinoPrincess", new Color(0.92156863f, 0.5686275f, 0.0627451f, 1f), null, null, null, null);
		// This is set after construction because the constructor leaves every character at the 110
		// default.
		DialogueCharacter.DINO_PRINCESS.speechBubbleOffsetX = 140f;
		// The intern and HERBERT use identical paths, sprite and colour; only the name string
		// differs between these two lines.
		DialogueCharacter.HERBERT_INTERN = new DialogueCharacter("Intern Chen", "Story/StoryCharacters/Herbert" + path, "Story/StoryCharacters/StoryCharacterHerbertDefault", "CommCharacterRedshirt", new Color(0.5372549f, 0.54509807f, 0.78431374f, 1f), null, null, null, null);
		DialogueCharacter.HERBERT = new DialogueCharacter("Herbert Chen", "Story/StoryCharacters/Herbert" + path, "Story/StoryCharacters/StoryCharacterHerbertDefault", "CommCharacterRedshirt", new Color(0.5372549f, 0.54509807f, 0.78431374f, 1f), null, null, null, null);
		// These have no portrait, so their prefab path is empty and only the suffix remains as their
		// texture path.
		DialogueCharacter.DISCORDIA = new DialogueCharacter("Discordia", string.Empty, string.Empty + path, "CommCharacterLadyMarisse", new Color(0.6509804f, 0.5764706f, 0.9843137f, 1f), null, null, null, null);
		DialogueCharacter.DISCORDIA_RUTH = new DialogueCharacter("Discordia", string.Empty, string.Empty + path, "CommCharacterRuth", new Color(0.6862745f, 0.42352942f, 0.63529414f, 1f), null, null, null, null);
		DialogueCharacter.GENGHIS = new DialogueCharacter("Genghis", "Story/StoryCharacters/Ghengis" + path, "Story/StoryCharacters/StoryCharacterGhengisDefault", "CommCharacterGenghis", new Color(0.5568628f, 0.827451f, 0.85882354f, 1f), null, null, null, null);
		DialogueCharacter.INSTRUCTOR = new DialogueCharacter("Captain Rogers", "Story/StoryCharacters/Ruth" + path, "Story/StoryCharacters/StoryCharacterRuthDefault", "CommCharacterRuth", new Color(0.6862745f, 0.42352942f, 0.63529414f, 1f), null, null, null, null);
		DialogueCharacter.SPECTER = new DialogueCharacter("Specter", "Story/StoryCharacters/Specter" + path, "Story/StoryCharacters/StoryCharacterSpecterDefault", "CommCharacterSpecter", new Color(0.5019608f, 0.65882355f, 0.72156864f, 1f), null, null, null, null);
		DialogueCharacter.JACQUES = new DialogueCharacter("Sneaky Jacques", "Story/StoryCharacters/Jacques" + path, "Story/StoryCharacters/StoryCharacterJacquesDefault", "CommCharacterJacques", new Color(0.25490198f, 0.5176471f, 0.65882355f, 1f), null, null, null, null);
		// ADA has no comm sprite, and its default texture path is not one of the EMO_ constants.
		DialogueCharacter.ADA = new DialogueCharacter("Ada", "Story/StoryCharacters/Ada" + path, "Story/StoryCharacters/StoryCharacterAda", string.Empty, new Color(0.57254905f, 0.65882355f, 0.81960785f, 1f), null, null, null, null);
		DialogueCharacter.PETERBOT = new DialogueCharacter("Peterbot", "Story/StoryCharacters/Peter" + path, "Story/StoryCharacters/StoryCharacterPeterDefault", "CommCharacterPeterbot", new Color(0.627451f, 0.95686275f, 0.38431373f, 1f), null, null, null, null);
		// RUTH is the only speaker given its own four sound arrays, so it is also the only one
		// with non-null length arrays.
		DialogueCharacter.RUTH = new DialogueCharacter("Captain Rogers", "Story/StoryCharacters/Ruth" + path, "Story/StoryCharacters/StoryCharacterRuthDefault", "CommCharacterRuth", new Color(0.6862745f, 0.42352942f, 0.63529414f, 1f), SoundManager.Instance.Talk_Rogers, SoundManager.Instance.Talk_Rogers_Lengths, SoundManager.Instance.Talk_Rogers_Emphasis, SoundManager.Instance.Talk_Rogers_Emphasis_Lengths);
		DialogueCharacter.LADYFELICE = new DialogueCharacter("Lady Felice", "Story/StoryCharacters/LadyFelice" + path, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault", "CommCharacterLadyMarisse", new Color(0.6509804f, 0.5764706f, 0.9843137f, 1f), null, null, null, null);
		DialogueCharacter.DRDR = new DialogueCharacter("Double-Doctor Proton", "Story/StoryCharacters/DrDr" + path, "Story/StoryCharacters/StoryCharacterDrDrDefault", "CommCharacterDrDr", new Color(0.4862745f, 0.5372549f, 0.5803922f, 1f), null, null, null, null);
		DialogueCharacter.PLAYER = new DialogueCharacter("Ace Ferrara", "Story/StoryCharacters/Player" + path, "Story/StoryCharacters/StoryCharacterAceDefault", "CommCharacterRedshirt", new Color(0.9098039f, 0.60784316f, 0.2627451f, 1f), null, null, null, null);
		DialogueCharacter.NEENA = new DialogueCharacter("Neena", "Story/StoryCharacters/Neena" + path, "Story/StoryCharacters/StoryCharacterNeenaDefault", "CommCharacterNeena", new Color(0.9607843f, 0.8f, 0.52156866f, 1f), null, null, null, null);
		// NEENA_AND_RANGER shares NEENA's name and colour but has its own combined prefab and comm
		// sprite.
		DialogueCharacter.NEENA_AND_RANGER = new DialogueCharacter("Neena", "Story/StoryCharacters/NeenaAndRanger" + path, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault", "CommCharacterNeenaRanger", new Color(0.9607843f, 0.8f, 0.52156866f, 1f), null, null, null, null);
		DialogueCharacter.RANGER = new DialogueCharacter("Ranger", "Story/StoryCharacters/Ranger" + path, "Story/StoryCharacters/StoryCharacterRangerDefault", "CommCharacterRanger", new Color(0.92156863f, 0.57254905f, 0.22745098f, 1f), null, null, null, null);
		// From here on every speaker is comm-only, with empty prefab and texture paths. The
		// non-enemy crews use a grey of 0.6 on each channel.
		DialogueCharacter.TUTORIAL_COMM = new DialogueCharacter("Discordia", string.Empty, string.Empty, "CommCharacterPeterbot", new Color(0.627451f, 0.95686275f, 0.38431373f, 1f), null, null, null, null);
		DialogueCharacter.FREIGHTER_CIVET = new DialogueCharacter("Civet", string.Empty, string.Empty, "CommCharacterMilitary5", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.SHUTTLE_MISSION_3 = new DialogueCharacter("Shuttle", string.Empty, string.Empty, "CommCharacterMilitary2", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.M34_FREIGHTER_1 = new DialogueCharacter("Freighter", string.Empty, string.Empty, "CommCharacterMilitary3", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.M34_FREIGHTER_2 = new DialogueCharacter("Shuttle", string.Empty, string.Empty, "CommCharacterMilitary4", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.M52_FREIGHTER = new DialogueCharacter("Freighter", string.Empty, string.Empty, "CommCharacterMilitary2", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.M34_FREIGHTER_3 = new DialogueCharacter("Freighter", string.Empty, string.Empty, "CommCharacterMilitary1", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		DialogueCharacter.M42_MILITARY_1 = new DialogueCharacter("Military", string.Empty, string.Empty, "CommCharacterMilitary5", new Color(0.6f, 0.6f, 0.6f, 1f), null, null, null, null);
		// All the ENEMY_ speakers share one text colour and differ only in name and comm sprite.
		DialogueCharacter.ENEMY_ODIOUS = new DialogueCharacter("Baron Odious", string.Empty, string.Empty, "CommCharacterOdious", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_RAPTOR = new DialogueCharacter("Velociraptor", string.Empty, string.Empty, "CommCharacterRaptor", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_PACHYCEPHALOSAUR = new DialogueCharacter("Pachycephalosaur", string.Empty, string.Empty, "CommCharacterPachycephalosaur", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_EUROPASAURUS = new DialogueCharacter("Freighter", string.Empty, string.Empty, "CommCharacterEuropasaurus", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_PTERODACTYL = new DialogueCharacter("Pterodactyl", string.Empty, string.Empty, "CommCharacterPterodactyl", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_STEGOSAURUS = new DialogueCharacter("Cruiser", string.Empty, string.Empty, "CommCharacterStegosaurus", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_TREX = new DialogueCharacter("T-Rex", string.Empty, string.Empty, "CommCharacterTRex", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
		DialogueCharacter.ENEMY_TRICERATOPS = new DialogueCharacter("Triceratops", string.Empty, string.Empty, "CommCharacterTriceratops", new Color(0.4392157f, 0.4509804f, 0.1764706f, 1f), null, null, null, null);
	}
}
