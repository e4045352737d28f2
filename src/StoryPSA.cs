/*
 * Runs a scripted two-character dialogue as a coroutine, then shows a loaded panel that has its
 * own skip button. BeginDialogue does each step in order. Inherited helpers for characters,
 * emotions, fading and dimming are called directly. Named steps go through StartCoroutine and are
 * yielded on, so the next line waits until that step finishes. Start only sets up the inherited
 * skip button.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;

public class StoryPSA : BaseDialogue
{
	/// <summary>
	/// Each Say gets an object array holding the speaker, the text and, on some lines,
	/// SPECIAL_INTERRUPT. In the text, the NGUI tag [ffffff] switches to white and [-] restores the
	/// previous colour.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		// Logs locally and records a PSA-Started analytics event through Flurry before anything
		// visual changes.
		Logger.Log("Starting Dialogue");
		FlurryAgent.Instance.logEvent("PSA-Started");
		
		// wait a short while and then bring in the dialogue
		yield return StartCoroutine("SetEnvironment", new object[] { StoryEnvironment.PSA });
		
		// Both characters are preloaded after the environment is set and before the fade-in, ahead
		// of the CreateCharacter calls that use them.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);	
		
		yield return StartCoroutine("Pause", new object[] { 0.1f });
		
		// FadeIn is called directly rather than yielded on; the two pauses that follow add up to
		// 0.7 s before the dimmer's renderer is switched off.
		FadeIn();
		yield return StartCoroutine("Pause", new object[] { 0.5f });
		yield return StartCoroutine("Pause", new object[] { 0.2f });
		
		dimmer.GetComponent<MeshRenderer>().enabled = false;
		
		// Ace goes in Slot1 and Genghis in Slot6. Each first Say comes after its own
		// CreateCharacter, so the speaker is on screen before the line.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]Oh, hi there[p0.4]! My name is \n[ffffff]Ace Ferrara[-]!" });
		
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot6", true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]And I am Genghis Wotan \n[ffffff]Thunderclaw[-]." });

		// Emotion changes sit between Say calls, so a portrait holds until the next line. Most
		// reactions are set just before a line and switched back to Default after it.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		
		yield return StartCoroutine("Pause", new object[] { 0.4f });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "What[p0.4], [ffffff]for reals[-]?" });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		// This passes an extra 0.0f that the nearby calls omit. The same form comes again before
		// Genghis's last SPECIAL_INTERRUPT line.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad", 0.0f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]Just [ffffff]run with it[-], dummy[p0.4]! The \n[ffffff]focus group[-] loved the name.", SPECIAL_INTERRUPT });

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]Uhh[p0.3], sure[p0.4]. So, you know[p0.3], \n[ffffff]\"Thunderclaw\"[-] and I have \nbeen [ffffff]butting heads[-] ever since \n[ffffff]this game started[-]!" });
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]And can you blame me[p0.4]? [ffffff]Look[-] \nat the guy[p0.4]! [ffffff]Imagine[-] what he \n[ffffff][p0.3]smells[-] like!" });
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]I know, I know[p0.2], [ffffff]like a horse[-][p0.5]. \nBut today[p0.2], the two of us have \n[ffffff]banded together[-] to bring you \na [ffffff]very important message[-]!", SPECIAL_INTERRUPT });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]That's right, so [ffffff]ears forward[-][p0.3], \nhere it comes[p0.7]: Making [ffffff]mobile \ngames[-] is [ffffff]tough[-]!" });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Tough as [ffffff]dino skin[-]!" });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]And you know[p0.3], it's [ffffff]even \ntougher[-] if it's just [ffffff]one guy[-] \nwho makes the game in \nhis [ffffff]bedroom[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]Because it's [ffffff]hard[-] to \n[ffffff]reach players[-] without \nbig [ffffff]ad budgets[-], right?", SPECIAL_INTERRUPT });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]Right[p0.3]! And [ffffff]without players[-], \nthe guy won't be able to \nmake [ffffff]new content[-] or \n[ffffff]expansion packs[-] or [ffffff]sequels[-]!", SPECIAL_INTERRUPT });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]Oh no[p0.2], I [ffffff]love expansion packs[-][p0.6]! \nIs there [ffffff]any way[-] we \ncan [ffffff]help[-][p0.2], Genghis?" });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]Oh yeah, definitely[p0.3]! Start by \n[ffffff]rating[-] the game[p0.3]. It'll [ffffff]only[-] take \nyou a [ffffff]minute[-][p0.2], but it's a \n[ffffff]huge help[-] for the developer." });

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]That's right[p0.3]! And if you have \na few minutes[p0.2], why not [ffffff]leave a \nlittle review[-] as well[p0.4]? Point out \nwhat you [ffffff]like[-] or [ffffff]don't like[-]!" });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic", 0f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.25]Yeah, point out what you [ffffff]like[-]!", SPECIAL_INTERRUPT });
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.1]Also[p0.2], if you're into the game[p0.2], \nyou probably have [ffffff]friends[-] who'd \nenjoy it, too[p0.4]! [ffffff]Tell them[-] about it!" });
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]Yeah[p0.4]! Just be like[p0.2], [ffffff]\"Hey, friend[p0.3]![-] \nHere's a [ffffff]rad new [p0.4]game[-]! \nPlay it or you are [ffffff]dead to me[-][p0.7]!\" \nThey'll think you're the \n[ffffff]cat's meow[-]!" });
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "[s1.1]So[p0.2], Ace[p0.2], would you give your \n[ffffff]time aboard Discordia[-] a [ffffff]five \nstar rating[-]?" });
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "What a [ffffff]silly question[-], Genghis[p0.5]! \n[ffffff]Any Proton Rider[-] would!" });

		// After the last line, the dimmer is turned off and both characters are removed; a 0.4 s
		// pause comes before the panel.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.GENGHIS, true);	
		
		yield return StartCoroutine("Pause", new object[] { 0.4f });
		
		// The panel prefab is loaded by resource path and instantiated. OnButtonPressed is added
		// to the NGUI onPress of its BnSkip child.
		GameObject psa = Instantiate(Resources.Load("Story/EnvironmentAssets/PSA/PSAPanelAndroid")) as GameObject;
        UIEventListener.Get(psa.transform.Find("BnSkip").gameObject).onPress += OnButtonPressed;
		
		// Hides the scene's own skip button under Controls/BnSkipAnchor, leaving the panel's
		// BnSkip.
		Transform bnSkipT = transform.FindChild("Controls/BnSkipAnchor/BnSkip");
        bnSkipT.gameObject.SetActive(false);
		
		psa.transform.parent = environmentParent.transform;
		
		// The start offset is divided by MainUIScale. With a scale of 2, the panel starts at y =
		// -150 in the parent's space.
		psa.transform.localPosition = new Vector3(0.0f, -300.0f / DeviceSpecific.MainUIScale, 0.0f);
		
		Vector3 scale = Vector3.one * DeviceSpecific.MainUIScale;
		
		// The panel starts at 70% of its target scale. With MainUIScale 2 that is 1.4, and ScaleTo
		// grows it to 2 over 0.45 s.
		psa.transform.localScale = scale * 0.7f;
		
		float time = 0.45f;
      
        SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_PageInOut);
		
		// The move and the scale start together and run for the same 0.45 s, with easeOutBack for
		// the move and easeOutQuad for the scale.
		iTween.MoveTo(psa, iTween.Hash("position", Vector3.zero, "time", time, "easetype", iTween.EaseType.easeOutBack));
		iTween.ScaleTo(psa, iTween.Hash("scale", scale, "time", time, "easetype", iTween.EaseType.easeOutQuad));
		
		// If storyEnded is false, yield break ends the coroutine at once; if it is true, the
		// method returns anyway, so BeginDialogue finishes here either way.
		while(!storyEnded){
			yield break;	
		}
	}
	
	/// <summary>
	/// Runs base.Start first, then anchors the inherited skip button top-right and labels it "Back
	/// $" when a joystick is connected, or "Back" when none is.
	/// </summary>
	protected override void Start ( )
    {
		base.Start ();
		
		SetSkipButtonAnchor(UIAnchor.Side.TopRight);
		
		if(InputManager.Instance.JoystickConnected)		
        	SetSkipButtonText("Back $");
		else
			SetSkipButtonText("Back");
    }
}
