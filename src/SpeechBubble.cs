/*
 * Shows one line of character dialogue as an animated NGUI speech bubble that reveals its text
 * word by word, holds it for a reading time, then slides away and destroys itself. The static
 * GetBubble and GetSingleLineBubble pick a prefab and instantiate it. SetText then parses inline
 * tags into parallel per-word lists of text, color, pause, speed and audio flag. Update drives a
 * three-state machine, Intro to Idle to Outro, where progressCounter counts revealed words during
 * Intro and the elapsed fraction of the hold time during Idle. While Intro runs,
 * SpeakNextDialogueFragment reschedules itself to play talk sounds in step with the reveal, and
 * the last outro tween calls OnComplete, which raises onMessageComplete.
 */
using System;
using System.Collections.Generic;
using PS.Utils;
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{		
	public delegate void MessageComplete(SpeechBubble msg);
	/// <summary>
	/// Raised once from OnComplete, just before the bubble's GameObject is destroyed.
	/// </summary>
	public event MessageComplete onMessageComplete;
	
	private const float backgroundX = -17.73516f;
	
						
	/// <summary>
	/// Prefabs and the material are loaded lazily and shared by every bubble; smallBubblePrefab
	/// alone serves as the loaded check for all four prefabs.
	/// </summary>
	private static GameObject singleLineBubblePrefab = null;
	private static GameObject smallBubblePrefab = null;
	private static GameObject mediumBubblePrefab = null;
	private static GameObject largeBubblePrefab = null;
	/// <summary>
	/// Shared material, so setting _WarpAmount on it affects every bubble that uses it; the most
	/// recently created bubble decides the value.
	/// </summary>
	private static Material bubbleMaterial = null;
	
	private MessageState state;
	private DialogueCharacter speaker;
	protected UILabel lblText;
	protected Transform bgText;
	protected UILabel lblSpeaker;
	protected Transform bgSpeaker;
	private Transform iconContinue;
	private Transform iconContinueGamepad;
	private Transform inGameIconContinue;
	protected Transform bgTextSprite;
	protected UISprite arrow;
	
	/// <summary>
	/// Parallel lists filled by AddWord; entry i of words, colors, speeds, pauses and
	/// audioOnOffStates always describes the same word.
	/// </summary>
	private List<string> words = new List<string>();
	private List<Color> colors = new List<Color>();
	/// <summary>
	/// During Intro this counts revealed words, from 0 to words.Count. It then restarts at 0 and,
	/// during Idle, counts the elapsed fraction of duration; a value above 1 starts Outro.
	/// </summary>
	private float progressCounter = 0.0f;
	
	private float currentPause = 0f;
	/// <summary>
	/// Never reset by SetText, so a speed tag carries over into later SetText calls on the same
	/// bubble; the same holds for currentAudioOnOffState.
	/// </summary>
	private float currentSpeed = 1f;
	private List<float> speeds = new List<float>();
	private List<float> pauses = new List<float>();
	
	private bool currentAudioOnOffState = true;
	private List<bool> audioOnOffStates = new List<bool>();
	
	/// <summary>
	/// Seconds the full text stays in Idle; SetText derives it from the word count and SetDuration
	/// can override it.
	/// </summary>
	private float duration;
	
	private bool flipped = false;
	/// <summary>
	/// True while a continue button must be clicked. Idle then never ends on its own, and Intro
	/// advances with Unity's Time instead of GlobalTime.
	/// </summary>
	private bool waitForButton = false;
	private bool tapToDismiss = true;
	
	/// <summary>
	/// Phases in radians, kept in [0, 2π) by Update, that drive the background sprite's wobble.
	/// </summary>
	protected float bgTextRotationPhase = 2f;
	protected float bgTextBouncePhase = 1f;
	
	/// <summary>
	/// Set when a word whose own color is white becomes the current word, and consumed by the next
	/// SpeakNextDialogueFragment call.
	/// </summary>
	private bool nextAudioFragmentEmphasized = false;
	
	/// <summary>
	/// Index of the last clip played of each kind, so PlayDialogueFragment never picks the same
	/// clip twice in a row.
	/// </summary>
	private int lastIndex = -1; private int lastEmphasisIndex = -1;
	
	private static void InitializeMaterial()
	{
		if(bubbleMaterial == null)
		{	
			bubbleMaterial = Resources.Load("MainGUI/NGUIAtlasAnimated") as Material;
		}
	}
	
	public static GameObject GetSingleLineBubble(string text, Color? color)
	{
		InitializeMaterial();
		if(smallBubblePrefab == null) 
		{
			singleLineBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleSingleLine") as GameObject;
			smallBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleSmall") as GameObject;
			mediumBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleMedium") as GameObject;
			largeBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleLarge") as GameObject;
		}
		
		// Single-line bubbles always reset the shared warp to full, whatever a previous multi-line
		// bubble set.
		bubbleMaterial.SetFloat("_WarpAmount", 1.0f);
		GameObject go = Instantiate(singleLineBubblePrefab) as GameObject;
		SpeechBubble sb = go.GetComponent<SpeechBubble>();
		if (color != null)
			sb.SetText(DialogueCharacter.NONE, text, color);
		else
			sb.SetText(DialogueCharacter.NONE, text, DialogueCharacter.NONE.textColor);
		
		return go;
	}
	
	public static GameObject GetBubble(DialogueCharacter speaker, string text, Color? color, bool continueButton = false)
	{
		InitializeMaterial();
		if(smallBubblePrefab == null) 
		{
			singleLineBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleSingleLine") as GameObject;
			smallBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleSmall") as GameObject;
			mediumBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleMedium") as GameObject;
			largeBubblePrefab = Resources.Load("MainGUI/SpeechBubbles/SpeechBubbleLarge") as GameObject;
		}
		GameObject go;
		// A continue button forces the large prefab, which is expected to hold a BnContinue child;
		// otherwise the size follows the line count.
		if (continueButton)
		{
			go = Instantiate(largeBubblePrefab) as GameObject;
		}
		else
		{
			// Counts lines as one plus the number of newline characters. For "a\nb\nc" the loop
			// finds two newlines and gives 3, which picks the medium prefab and a 0.3 warp.
			int numLines = 1;
			int j = text.IndexOf("\n");
			while (j != -1)
			{
				
				j = text.IndexOf("\n", j+1);
				numLines++;
			}
			
			if (numLines >= 3)
				bubbleMaterial.SetFloat("_WarpAmount", 0.3f);
			else
				bubbleMaterial.SetFloat("_WarpAmount", 1.0f);
			
			if (numLines <= 2)
			{
				go = Instantiate(smallBubblePrefab) as GameObject;
			}
			else if (numLines == 3)
			{
				go = Instantiate(mediumBubblePrefab) as GameObject;
			}
			else
			{
				go = Instantiate(largeBubblePrefab) as GameObject;
			}
		}
		
		SpeechBubble sb = go.GetComponent<SpeechBubble>();
		
		// Sets waitForButton, so this bubble stays in Idle until the button or a tap releases it.
		if (continueButton)
			sb.EnableButtonIfPresent();
		
		if (color != null)
			sb.SetText(speaker, text, color);
		else
			sb.SetText(speaker, text, speaker.textColor);
		
		return go;
	}
	
	public MessageState State
	{
		get { return state ; }
	}
	
	public UISprite Arrow
	{
		get { return arrow; }
	}
	
	public bool Flipped 
	{
		get { return flipped ; }
	}
	
	public bool TapToDismiss
	{
		get { return tapToDismiss ; }
		set { tapToDismiss = value ; }
	}
	
	public void DeactivateColliders()
	{
		BoxCollider[] cs = GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider c in cs)
		{
			c.enabled = false;
		}
	}
	
	public void ShowIconContinue()
	{
		// Shows only the icon that matches the current input device; the other keeps the state
		// Awake left it in.
		if (InputManager.Instance.JoystickConnected)
			iconContinueGamepad.gameObject.SetActiveRecursively(true);
		else
			iconContinue.gameObject.SetActiveRecursively(true);
	}
	
	public void ShowInGameIconContinue()
	{
		inGameIconContinue.gameObject.SetActiveRecursively(true);
	}
	
	// Use this for initialization
	void Awake()
	{
		// Children are looked up by fixed paths. The prefab must contain TextPanel/LblText,
		// LblSpeaker, IconContinue, IconContinueGamepad, InGameIconContinue, BGText/BGTextSprite,
		// BGSpeaker and Arrow, or the calls here or later uses fail. Only BnContinue is optional.
		InitializeMaterial();
		
		lblText      = transform.FindChild("TextPanel/LblText").GetComponent<UILabel>();
		lblSpeaker   = transform.FindChild("LblSpeaker").GetComponent<UILabel>();
		iconContinue = transform.FindChild("IconContinue");
		
		iconContinue.gameObject.SetActive(false);
		
		iconContinueGamepad = transform.FindChild("IconContinueGamepad");
		
		iconContinueGamepad.gameObject.SetActive(false);
		
		// With an extended gamepad in the game, the gamepad icon is shown from the start with its
		// L2 sprite.
		if (InputManager.Instance.ExtendedJoystickConnected && MainGame.Instance != null)
		{
			iconContinueGamepad.gameObject.SetActive(true);
			iconContinueGamepad.GetComponent<UISprite>().spriteName = "BubbleIconContinueGamepadL2";
		}

		inGameIconContinue = transform.FindChild("InGameIconContinue");
		
		inGameIconContinue.gameObject.SetActive(false);
		
		bgText       = transform.FindChild("BGText");
		bgTextSprite = transform.FindChild("BGText/BGTextSprite");
		bgSpeaker    = transform.FindChild("BGSpeaker");
		arrow        = transform.FindChild("Arrow").GetComponent<UISprite>();
		
		// The continue button stays hidden until EnableButtonIfPresent shows it.
		Transform trans = transform.FindChild("BnContinue");
		if (trans != null)
			trans.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Tap handling, which works only in the game. During Intro a tap jumps progress to the end, so
	/// the following Update shows all words and enters Idle. Later taps force Idle with a value
	/// above 1, so the same Update starts Outro even while a button is awaited. Taps during Outro
	/// are ignored.
	/// </summary>
	public void OnPress(bool on)
	{
		if (MainGame.Instance == null)
			return;
		
		if (on && TapToDismiss && state != MessageState.Outro)
		{
			if (state == MessageState.Intro)
			{
				progressCounter = (float)words.Count;
				Update();
			}
			else
			{
				progressCounter = 1.01f;
				waitForButton = false;
				state = MessageState.Idle;
				Update();
			}
		}
	}
	
	private void EnableButtonIfPresent()
	{
		waitForButton = true;
		Transform go = transform.FindChild("BnContinue");
		if (go == null)
		{
			Logger.LogError("No button present in bubble!");
			return;
		}
		// Hooks OnButtonClick to the button's click; waitForButton is already set even when the
		// button is absent.
		UIEventListener.Get(go.gameObject).onClick += OnButtonClick;
		go.gameObject.SetActiveRecursively(true);
	}
	
	private void OnButtonClick(GameObject go)
	{
		// Releases the Idle wait and unpauses GlobalTime; the next Idle update pushes the value
		// past 1 and starts Outro.
		waitForButton = false;
		GlobalTime.Paused = false;
		progressCounter = 1f;
	}
		
	/// <summary>
	/// Mirrors the layout horizontally so the bubble opens to the other side. It must run before
	/// Start so the intro slide uses the mirrored direction. A second call is logged as an error.
	/// </summary>
	public void Flip()
	{
		if (flipped)
		{
			Logger.LogError("Bubble was already flipped once!");
		}
		flipped = true;
		
		// Get original positions of all elements
		Vector3 newLblTextPos     = lblText.transform.localPosition;
		Vector3 bgSpeakerPos      = bgSpeaker.transform.localPosition;
		Vector3 lblSpeakerPos     = lblSpeaker.transform.localPosition;
		Vector3 arrowPos          = arrow.transform.localPosition;
		Vector3 iconContinuePos   = iconContinue.localPosition;
		
		Transform btnContinue = transform.FindChild("BnContinue");
		if (btnContinue != null)
		{
			Vector3 btnContinuePos = btnContinue.transform.localPosition;
			btnContinuePos.x *= -1;
			btnContinue.transform.localPosition = btnContinuePos;
		}
		
		// Pivoting the background sprite on its right edge makes it extend leftwards from its
		// anchor.
		bgTextSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
		
		// Flip all x coordinates
		newLblTextPos.x          = -Mathf.Abs(newLblTextPos.x);
		// The background's x scale serves as its width, so the speaker tag is moved left by that
		// full width.
		float lblTextBgTextDiff = bgText.transform.localScale.x;
		
		bgSpeakerPos.x           -= lblTextBgTextDiff;
		lblSpeakerPos.x          -= lblTextBgTextDiff;
		 
		// Arrow position and x scale are both negated, so the sprite itself is mirrored and not
		// just moved.
		arrowPos.x               *= -1;
		
		Vector3 arrowScale       = arrow.transform.localScale;
		arrowScale.x             *= -1;
		arrow.transform.localScale = arrowScale;
		
		iconContinuePos.x        *= -1;
		
		// Put back all elements on new coordinates
		lblText.transform.localPosition     = newLblTextPos;
		bgSpeaker.transform.localPosition   = bgSpeakerPos;
		lblSpeaker.transform.localPosition  = lblSpeakerPos;
		arrow.transform.localPosition       = arrowPos;
		iconContinue.localPosition          = iconContinuePos;
		// The gamepad icon takes the keyboard icon's mirrored position, so both icons share one
		// spot.
		iconContinueGamepad.localPosition   = iconContinuePos;
	}
	
	void Start()
	{
		// Only a bubble still in Intro animates in. Each element is pushed back against the open
		// direction, 50 units for the text and 30 for the rest, then tweened to its original local
		// position over 0.3 s with an overshooting easeOutBack.
		if(state != MessageState.Intro)
			return;
		
		float sign = (flipped ? -1 : 1);
		float animTime = 0.3f;
		// Get original positions of all elements
		Vector3 lblTextPos     = lblText.transform.localPosition;
		Vector3 bgTextPos      = bgText.transform.localPosition;
		Vector3 arrowPos       = arrow.transform.localPosition;
		Vector3 bgSpeakerPos   = bgSpeaker.transform.localPosition;
		Vector3 lblSpeakerPos  = lblSpeaker.transform.localPosition;
		Vector3 iconContinuePos = iconContinue.localPosition;
		Vector3 inGameIconContinuePos = inGameIconContinue.localPosition;
		
		// Offset all elements so they can slide into place ...
		lblText.transform.localPosition     = lblTextPos + new Vector3(-50 * sign,0,0);
		bgText.transform.localPosition      = bgTextPos + new Vector3(-30 * sign,0,0);
		iconContinue.localPosition          = iconContinuePos+ new Vector3(-30 * sign,0,0);
		iconContinueGamepad.localPosition   = iconContinuePos+ new Vector3(-30 * sign,0,0);
		inGameIconContinue.localPosition    = inGameIconContinuePos+ new Vector3(-30 * sign,0,0);
		arrow.transform.localPosition       = arrowPos           + new Vector3(-30 * sign,0,0);
		bgSpeaker.transform.localPosition   = bgSpeakerPos       + new Vector3(-30 * sign,0,0);
		lblSpeaker.transform.localPosition  = lblSpeakerPos      + new Vector3(-30 * sign,0,0);
		iTween.EaseType easeType = iTween.EaseType.easeOutBack;
		iTween.MoveTo(lblText.gameObject, iTween.Hash("position", lblTextPos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(bgText.gameObject, iTween.Hash("position", bgTextPos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(arrow.gameObject, iTween.Hash("position", arrowPos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(iconContinue.gameObject, iTween.Hash("position", iconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(iconContinueGamepad.gameObject, iTween.Hash("position", iconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(inGameIconContinue.gameObject, iTween.Hash("position", inGameIconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(bgSpeaker.gameObject, iTween.Hash("position", bgSpeakerPos, "islocal", true, "time", animTime, "easetype", easeType));
		iTween.MoveTo(lblSpeaker.gameObject, iTween.Hash("position", lblSpeakerPos, "islocal", true, "time", animTime, "easetype", easeType));
	}
	
	/// <summary>
	/// Appends a color tag built from NGUIMath.ColorToInt: the low byte is written first as two hex
	/// digits, then the upper 24 bits as six, so 0x11223344 yields "[44112233]". The 0xFFFFFF mask
	/// drops sign bits that the arithmetic shift copies in when the top bit is set.
	/// </summary>
	private string AddColor(string input, Color col)
	{
		string openTag = "[";
		int colorVal = NGUIMath.ColorToInt(col);
		
		openTag += (colorVal & 0xFF).ToString("X2");
		colorVal = colorVal >> 8;
		openTag += (colorVal & 0xFFFFFF).ToString("X6");
		
		openTag += "]";
		
		return input + openTag;
	}
	
	/// <summary>
	/// Advances the bubble one stage from code. During Intro it completes the reveal; otherwise it
	/// sets progress to 1, which Idle passes as soon as any time elapses. Unlike OnPress it leaves
	/// waitForButton set, so a bubble waiting for its button stays in Idle.
	/// </summary>
	public void NextState()
	{
		if (state == MessageState.Intro)
		{
			progressCounter = (float)words.Count;
		}
		else
		{
			progressCounter = 1.0f;
		}
		Update();
	}
	
	void Update()
	{
		// The bounce phase advances at 3 rad/s and the rotation phase at 0.7 rad/s, both wrapped
		// at 2π. The offset is an up vector of length up to 0.006, rotated by the rotation phase
		// converted to degrees, with its y doubled.
		bgTextRotationPhase = (bgTextRotationPhase + GlobalTime.smoothDeltaTime * 0.7f) % (Mathf.PI * 2f);
		bgTextBouncePhase = (bgTextBouncePhase + GlobalTime.smoothDeltaTime * 3f) % (Mathf.PI * 2f);
		Vector2 bgTextPos = MathUtils.RotateVector2(Vector2.up * Mathf.Sin(bgTextBouncePhase) * 0.006f, (bgTextRotationPhase/(Mathf.PI * 2f)) * 360f);
		bgTextPos.y *= 2f;
		bgTextSprite.localPosition = new Vector3(bgTextPos.x, bgTextPos.y, 0);
		switch(state)
		{
		case MessageState.Intro:
			{
				// Captured before progress advances, so it is true only on the first Intro frame;
				// that frame starts the audio chain below.
				bool first = progressCounter == 0;
				
				
				if (speaker != DialogueCharacter.NONE)
				{
					MusicManager.Instance.duckedForVoice = true;
				}
				
				if(words.Count == 0)
				{
					Logger.LogError("No words");
					return;
				}
				
				// The base rate is 10 words per second, scaled by the current word's speed tag.
				float normalSpeed = 10f;
				int actualIndex = Mathf.Min((int)progressCounter, words.Count - 1);
				float fragmentSpeed = speeds[actualIndex];
				float fragmentPause = pauses[actualIndex];
				normalSpeed *= fragmentSpeed;
				
				bool pausing = false;
				
				// A pause stretches the time per word and marks the tail of each step as pausing.
				// With speed 1 and a 0.4 s pause, 0.1 s of reveal plus 0.4 s gives pausePct 0.2
				// and a rate of 2 words/s. Fractional progress from 0.2 up to 1 then counts as
				// pausing, which keeps the current word from the white highlight.
				if(fragmentPause != 0)
				{
					float speedInSeconds = 1f / normalSpeed;
					float pausePct = speedInSeconds / (speedInSeconds + fragmentPause);
					speedInSeconds += fragmentPause;
					normalSpeed = 1f / speedInSeconds;
					
					if(progressCounter % 1f >= pausePct)
					{
						pausing = true;
					}
				}
				
				// make sure the letter goes first so that we can audio sync it later
				if (waitForButton)
					progressCounter += Time.smoothDeltaTime * normalSpeed;
				else
					progressCounter += GlobalTime.smoothDeltaTime * normalSpeed;
							
				// The increment above uses Unity's Time while a button is awaited and GlobalTime
				// otherwise. Reaching the last word clamps progress, switches to Idle and ends the
				// music ducking.
				if (progressCounter >= words.Count)
				{
					progressCounter = (float)words.Count;
					state = MessageState.Idle;
					MusicManager.Instance.duckedForVoice = false;
				}
				int fullWords = (int)progressCounter;
				// The text opens with the first word's color tag; later tags are added only where
				// the color changes.
				Color prevCol = colors[0];
				string finalText = AddColor(string.Empty, prevCol);
				bool recentlyPaused = false;
				
				for(int i = 0; i < words.Count; i++)
				{
					Color col = colors[i];
					
					// make the next word fade in
					if(i > fullWords)
					{
						// Words past the current one stay in the text with zero alpha, so the
						// label's layout and line breaks don't shift while words appear.
						col.a = 0;
					}
					else if(i == fullWords && !pausing)
					{
						// The current word is highlighted white; if its own color was already
						// white, the next audio fragment is marked emphasized.
						if(col == Color.white) recentlyPaused = true;
						col = Color.white;
					}
					
					string word = words[i];
					
					if(col != prevCol)
					{
						prevCol = col;
						finalText = AddColor(finalText, prevCol);
					}
					
					finalText += word;
					
					// A space goes only before a next word that starts with a letter, digit,
					// symbol or "&". Punctuation split off by a tag, as in "[ff0000]red[-],",
					// joins the previous word without a gap.
					if(i < words.Count-1 && words[i+1].Length > 0)
					{
						if(Char.IsLetterOrDigit(words[i+1], 0) || Char.IsSymbol(words[i+1], 0) || words[i+1].Substring(0, 1) == "&")
						{
							finalText += " ";
						}
					}
				}
				
				if(lblText.text != finalText)
				{
					lblText.text = finalText;
					
					if (speaker != DialogueCharacter.NONE)
					{
						if(recentlyPaused)
						{
							nextAudioFragmentEmphasized = true;
						}
					}
				}
				
				// only load the audio after you can read the first word
				if (first)
				{
					if (speaker != DialogueCharacter.NONE)
					{
						SpeakNextDialogueFragment();	
					}
				}
				// On the frame Intro finishes, progress restarts at 0 so Idle measures the hold
				// time from zero.
				if(state == MessageState.Idle) //Just finished
				{
					progressCounter = 0f;
				}
				break;
			}
		
		case MessageState.Idle: 
			{
				// wait for button if there is one
				if (waitForButton)
					break;
				
				// normal animation of giving player time to read shit
				float totalTimeToShow = this.duration;
				
				// Idle progress is the elapsed fraction of duration: with 6.1 s, each second adds
				// about 0.164, and Outro starts once the value passes 1.
				if (waitForButton)
					progressCounter += Time.smoothDeltaTime / totalTimeToShow;
				else
					progressCounter += GlobalTime.smoothDeltaTime / totalTimeToShow;
				
				if (progressCounter > 1f)
				{	
					state = MessageState.Outro;
					
					// Outro slides each element 20 units further in the open direction, 30 for the
					// text, over 0.1 s. Only the text tween carries the oncomplete callback, so
					// OnComplete runs once.
					float sign = flipped ? -1f : 1f;
					Vector3 lblTextPos     = lblText.transform.localPosition + new Vector3(30*sign, 0, 0);
					Vector3 bgTextOutPos     = bgText.transform.localPosition + new Vector3(20*sign, 0, 0);
					Vector3 arrowPos      = arrow.transform.localPosition + new Vector3(20*sign, 0, 0);
					Vector3 iconContinuePos      = iconContinue.localPosition + new Vector3(20*sign, 0, 0);
					Vector3 inGameIconContinuePos      = inGameIconContinue.localPosition + new Vector3(20*sign, 0, 0);
					Vector3 bgSpeakerPos      = bgSpeaker.transform.localPosition + new Vector3(20*sign, 0, 0);
					Vector3 lblSpeakerPos      = lblSpeaker.transform.localPosition + new Vector3(20*sign, 0, 0);
					
					float animTime = 0.1f;
					
					// Slide all elements out
					iTween.EaseType easeType = iTween.EaseType.easeInQuad;
					iTween.MoveTo(lblText.gameObject, iTween.Hash("position", lblTextPos, "islocal", true, "time", animTime, "easetype", easeType, "oncomplete", "OnComplete", "oncompletetarget", gameObject));
					iTween.MoveTo(bgText.gameObject, iTween.Hash("position", bgTextOutPos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(arrow.gameObject, iTween.Hash("position", arrowPos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(bgSpeaker.gameObject, iTween.Hash("position", bgSpeakerPos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(lblSpeaker.gameObject, iTween.Hash("position", lblSpeakerPos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(iconContinue.gameObject, iTween.Hash("position", iconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(iconContinueGamepad.gameObject, iTween.Hash("position", iconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
					iTween.MoveTo(inGameIconContinue.gameObject, iTween.Hash("position", inGameIconContinuePos, "islocal", true, "time", animTime, "easetype", easeType));
				}
				break;
			}
	
		default:
			break;
		}
	}
	
	private void SpeakNextDialogueFragment()
	{
		// don't speak if the bubble is already destroyed
		if (gameObject == null)
			return;
		
		// don't speak if we're supposed to be done
		if (state != MessageState.Intro)
			return;
		
		// Uses the word currently being revealed, clamped to the last index.
		int actualIndex = Mathf.Min((int)progressCounter, words.Count - 1);
		
		if(actualIndex == words.Count - 1  && MainGame.Instance != null && speaker != DialogueCharacter.NONE)
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Radio_Off);	
		}

		// A 0.05 s gap is used when no clip plays, because audio is off for this word or
		// GlobalTime is paused.
		float offset = 0.05f;
		
		if (!GlobalTime.Paused && audioOnOffStates[actualIndex])
		{
			// only offset between the fragments, to allow for pauses etc.
			PlayDialogueFragment(speaker, nextAudioFragmentEmphasized, out offset);
		}
		nextAudioFragmentEmphasized = false;
		
		float textSpeed = speeds[actualIndex];
		float pause = pauses[actualIndex];
		
		// The gap scales with the word's speed and adds its pause: a 0.3 s clip at speed 2 with a
		// 0.5 s pause schedules the next fragment after 0.65 s.
		offset /= textSpeed;
		offset += pause;
		
		// The chain reschedules itself through Invoke and ends once the state check above sees
		// that Intro is over.
		Invoke("SpeakNextDialogueFragment", offset);
	}
	
	/// <summary>
	/// Plays one random talk clip and reports the gap to the next fragment, defaulting to 0.12 s.
	/// In the game the shared radio clips are used; outside it, the speaker's own clips. Each
	/// do-while redraws until the index differs from the previous one of the same kind.
	/// </summary>
	private void PlayDialogueFragment(DialogueCharacter speaker, bool emphasis, out float offsetToNextFragment)
	{
		offsetToNextFragment = 0.12f;
		
		bool inGame = MainGame.Instance != null;
			
		if (!emphasis)
		{
			int i;
			do 
			{
				if (inGame)
				{
					i = UnityEngine.Random.Range(0, SoundManager.Instance.Talk_General_Radio.Length);	
				}
				else
				{
					i = UnityEngine.Random.Range(0, speaker.sfxTalk.Length);	
				}
			}
			while (i == lastIndex);
			
			lastIndex = i;
			
			// In the game, normal clips keep the 0.12 s default; only speaker clips outside the
			// game read their length from sfxTalkLengths.
			if (inGame)
			{
				
			}
			else if (speaker.sfxTalkLengths != null)
				offsetToNextFragment = speaker.sfxTalkLengths[i];
				
			if (inGame)
			{
				if (!MainGame.Instance.Paused)
					SoundManager.Instance.PlaySound(SoundManager.Instance.Talk_General_Radio[i]);
			}
			else
			{
				SoundManager.Instance.PlaySound(speaker.sfxTalk[i]);
			}
		}
		else
		{
			int i;
			do 
			{
				if (inGame)
				{
					i = UnityEngine.Random.Range(0, SoundManager.Instance.Talk_General_Radio_Emphasis.Length);	
				}
				else
				{
					i = UnityEngine.Random.Range(0, speaker.sfxTalkEmphasis.Length);	
				}
			}
			while (i == lastEmphasisIndex);
			
			lastEmphasisIndex = i;
			
			// Unlike the normal branch, emphasis lengths are read from the speaker's table in the
			// game too, indexed by the drawn clip index.
			if (speaker.sfxTalkEmphasisLengths != null)
				offsetToNextFragment = speaker.sfxTalkEmphasisLengths[i];
				
			if (inGame)
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.Talk_General_Radio_Emphasis[i]);	
			}
			else
			{
				SoundManager.Instance.PlaySound(speaker.sfxTalkEmphasis[i]);
			}
		}
	}
	
	/// <summary>
	/// Runs when the text's outro tween completes; it raises onMessageComplete and then destroys
	/// the bubble.
	/// </summary>
	private void OnComplete()
	{
		if (onMessageComplete != null)
			onMessageComplete(this);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// SetText recomputes duration, so this must be called after SetText to take effect.
	/// </summary>
	public void SetDuration(float seconds)
	{
		this.duration = seconds;
	}
	
	/// <summary>
	/// Text is split on single spaces. [-] pops the color stack and [audioOn] or [audioOff] toggles
	/// talk sounds. [pN] sets a pause after the word and [sN] the reveal speed. Any other tag is
	/// read as an RRGGBB color and pushed. A tag inside a word splits it into separate entries.
	/// </summary>
	public void SetText(DialogueCharacter speaker, string text, Color? col)
	{
		bool inGame = MainGame.Instance != null;
		if (inGame && speaker != DialogueCharacter.NONE)
			SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Radio_On);
		
		this.speaker = speaker;
		
		Color clr = Color.white;
		if (col != null)
			clr = (Color)col;
		
		lblText.color = clr;
		
		lblText.text = string.Empty;
		
		// Without a speaker the arrow and the speaker tag are hidden.
		if (speaker == DialogueCharacter.NONE || speaker == null)
		{
			arrow.enabled = false;
			
			bgSpeaker.GetComponent<UISprite>().enabled = false;
			lblSpeaker.enabled = false;
			
		}
		else
		{
			
			lblSpeaker.text = speaker.name;
			Vector3 scale = bgSpeaker.transform.localScale;
			// The speaker tag's background width is the printed name width in label scale plus 40
			// units of padding.
			scale.x = (lblSpeaker.font.CalculatePrintedSize(speaker.name, false, UIFont.SymbolStyle.None)).x * lblSpeaker.transform.localScale.x +40f;
			bgSpeaker.transform.localScale = scale;
		}
		
		string[] strings = text.Split(new char[]{' '});
		Stack<Color> colorStack = new Stack<Color>();
		colorStack.Push(clr);
		Color curColor = clr;
		
		words = new List<string>();
		colors = new List<Color>();
		audioOnOffStates = new List<bool>();
		pauses = new List<float>();
		speeds = new List<float>();
		
		for (int i = 0; i < strings.Length; i++)
		{
			string word = strings[i];
			if (word.Contains("["))
			{
				// NOTE: value of pause has been taken out of initialization, so now it gets properly reset between dialogues
				
				currentPause = 0f;
				
				
				while (word.IndexOf("[") != -1)
				{
					string element;
					string element2;
					
					//add the text before "[", if any as the before-word to be added
					int index = word.IndexOf("[");
					
					// Text before the tag becomes its own entry, with the state that was active
					// before the tag.
					if(index != 0)
					{
						element = word.Substring(0, index);
						AddWord(element, currentAudioOnOffState, curColor, currentPause, currentSpeed);
						word = word.Substring(index);
					}
					index = word.IndexOf("]");
					// An unclosed tag logs an error and returns, keeping the entries added so far
					// and the previous duration.
					if (index == -1)
					{
						Logger.LogError("Malformed text: " + text);
						return;
					}
					
					string arg = word.Substring(1, index-1);
					if (arg == "-")
					{
						// pop a color
						if (colorStack.Count >= 1)
						{
							colorStack.Pop();
						}
					}
					else if (arg == "audioOn")
					{
						currentAudioOnOffState = true;
					}
					else if (arg == "audioOff")
					{
						currentAudioOnOffState = false;
					}
					//add some pause with the new color being on, so that the whole previous string has been displayed w/the prev color...
					else if ((word.Length >= 2) && (word.Substring(1,1).ToLower() == "p"))
					{
						// For [p0.5] this yields "0.5"; invariant culture makes the dot the
						// decimal separator on every locale.
						element2 = word.Substring(2, index-2);
						currentPause = float.Parse(element2, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if ((word.Length >= 2) && (word.Substring(1,1).ToLower() == "s"))
					{
						element2 = word.Substring(2, index-2);
						currentSpeed = float.Parse(element2, System.Globalization.CultureInfo.InvariantCulture);
					}
					else
					{
						// add a color
						int rf = NGUIMath.HexToDecimal(arg[0]) << 4 | NGUIMath.HexToDecimal(arg[1]);
						// Reads the tag's first six characters as RRGGBB hex with full alpha;
						// [ff8000] gives (1, 0.502, 0, 1).
						int gf = NGUIMath.HexToDecimal(arg[2]) << 4 | NGUIMath.HexToDecimal(arg[3]);
						int bf = NGUIMath.HexToDecimal(arg[4]) << 4 | NGUIMath.HexToDecimal(arg[5]);
						float f = 1f / 255f;
						colorStack.Push(new Color(f * rf, f * gf, f * bf, 1f));
					}
					
					// The current color is whatever sits on top of the stack after the tag.
					curColor = colorStack.Peek();
					
					// trim the string of the used tag
					word = word.Substring(index+1);
				}
				// add the last bit of the word
				if (word.Length > 0)
				{
					AddWord(word, currentAudioOnOffState, curColor, currentPause, currentSpeed);
				}
				
				// Any pause tag in the token is attached to the token's last entry, so
				// "Wait[p0.5]" pauses after "Wait"; the pause is then reset for the next token.
				if(currentPause != 0)
				{
					pauses[words.Count - 1] = currentPause;
					currentPause = 0;
				}
			}
			else
			{
				AddWord(strings[i], currentAudioOnOffState, curColor, currentPause, currentSpeed);
			}
		}
		// For example, 10 words give 6.1 s in the game and 2.2 s outside it.
		if(MainGame.Instance == null)
			duration = (words.Count * 170f)/1000f + 500f / 1000f; // 170 ms to read each word + 0.5 seconds
		else
			duration = (words.Count * 500f)/1000f + 1100f / 1000f; // 500 ms to read each word + 1.1 seconds
	}
	
	/// <summary>
	/// Appends to all five lists together, which keeps them index-aligned for Update and
	/// SpeakNextDialogueFragment.
	/// </summary>
	private void AddWord(string word, bool audioState, Color color, float pause, float speed)
	{
		words.Add(word);
		audioOnOffStates.Add(audioState);
		colors.Add(color);
		pauses.Add(pause);
		speeds.Add(speed);
	}

	/// <summary>
	/// Intro is the default value, so a new bubble starts revealing without any state being set.
	/// </summary>
	public enum MessageState
	{
		Intro,
		Idle,
		Outro
	}
}
