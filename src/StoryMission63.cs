/*
 * Plays a two-character scene aboard the dino ship: it preloads both speakers, loads and sets the
 * DinoShip environment, forces the environment texture's tint to white, places both with
 * closed-mouth sprites, fades in and runs a fixed exchange of lines. Lines are framed by sprite
 * swaps, with the speaker switched to an open-mouth, arms-out or confounded image before Say and
 * generally back to the closed-mouth image once the yielded Say returns, which is how the script
 * shows who is talking. After the last line it dims, removes both characters, fades out and calls
 * EndStory. Start additionally anchors the skip button to the bottom-right corner.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission63 : BaseDialogue {
	public override IEnumerator BeginDialogue() {
		Logger.Log("Starting Dialogue");

		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCE);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCESS);

		// Both LoadEnvironment and the SetEnvironment coroutine are given DinoShip; the coroutine
		// is yielded, so nothing below runs until it has finished.
		LoadEnvironment(StoryEnvironment.DinoShip);

		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.DinoShip);

		// Sets the material colour of the first UITexture found on currentEnvironmentGO or its
		// children to white. This depends on SetEnvironment having assigned that object, which the
		// yield above ensures, and on a UITexture existing in its hierarchy, since
		// GetComponentInChildren returns null otherwise and the assignment would throw.
		currentEnvironmentGO.GetComponentInChildren<UITexture>().material.color = Color.white;;
		
		// pause to let environment load
		yield return StartCoroutine("Pause", 0.1f);
		
		// Unlike the other scenes, these calls pass false and an explicit closed-mouth sprite
		// path, so both characters begin on the same image that the later MouthOpen/MouthClosed
		// swaps return to.
		CreateCharacter(DialogueCharacter.DINO_PRINCE, "Slot3", false, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
		CreateCharacter(DialogueCharacter.DINO_PRINCESS, "Slot4", false, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
		
		// FadeIn isn't yielded; the 0.5 pause and the 0.7 intro pause (1.2 in Pause arguments) run
		// before the first sprite swap.
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);

		//intro pause
		yield return StartCoroutine("Pause", 0.7f);
		
		// Talking pattern: open-mouth sprite, yielded Say, closed-mouth sprite. The open sprite
		// stays set for the whole line and is replaced only after Say returns.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Wow[p0.5]! That's [ffffff]really it[-][p0.3], isn't it?" });
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);
		
		
		yield return StartCoroutine("Pause", 0.3f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"Yup[p0.5], that's [ffffff]Earth[-], alright!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);
				
		yield return StartCoroutine("Pause", 0.3f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Wow[p0.4]. That's something[p0.4]. [ffffff]Really \nsomething[-][p0.4]! Hey, I wanna go [ffffff]see[-]\nthe [ffffff]beach first[-]! Can we? Sis?"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"All in good time, brother[p0.3]! \n[ffffff]First[-], humanity must face \nthe [ffffff]ultimate defeat[-]!" });
		
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);

		// The Confounded sprite stays on through the 0.7 pause and the prince's next line; it
		// isn't reset to MouthClosed, and is simply replaced by MouthOpen before his following
		// line.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded", -1);
		
		yield return StartCoroutine("Pause", 0.7f);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Getting [ffffff]mauled[-] by \n[ffffff]herbivores[-][p0.5]? B-but that's \ngoing to take [ffffff]forever[-]!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut", -1);
		
		// [s1.1] is another bracketed tag that this script leaves in the text for Say, just like
		// the [p..] tags.
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"[s1.1][ffffff]How[-] are you still [ffffff]not getting \nthis[-][p0.4]? Destruction[p0.4]! They must \nface [ffffff]destruction[-]!"});

		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);
		
		yield return StartCoroutine("Pause", 0.3f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Tyrannosauric[p0.3]! But--"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);
				
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut", -1);
		
		// The escaped \" keeps the quotation marks inside the C# string literal, so the line opens
		// by quoting the prince's cut-off question.
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"--\"but [ffffff]how[-]?[p0.4]\" Listen, the [ffffff]belly[-] \nof this [ffffff]ship[-] carries a [ffffff]massive \nasteroid[-][p0.5]. Need I say [ffffff]more[-]?"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);
		
		yield return StartCoroutine("Pause", 0.3f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Y-yeah!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);

		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"Oh, come on[p0.4]! Big [ffffff]asteroid[-] \nstrikes [ffffff]earth[-][p0.3], everybody dies[p0.6]? \nYou've [ffffff]never heard[-] that [ffffff]story[-]?"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);

		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded", -1);
		
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"D-doesn't ring a bell, sis!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"Brother, you really need to \n[ffffff]learn[-] your [ffffff]history[-][p0.4]! Because if \nyou [ffffff]don't[-]--"});

		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"--I'm going to [ffffff]repeat[-] it?"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);
		
		yield return StartCoroutine("Pause", 0.2f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"No, you bozosaurus[p0.6]! Because if \nyou don't, you [ffffff]miss out[-] on so \nmany [ffffff]rad ways[-] of squashing \nyour [ffffff]enemies[-]!"});
		
		// The princess goes straight from ArmsOut to MouthOpen for her second consecutive line,
		// with no closed-mouth step between, and is closed again only after it.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCESS, 
			"[ffffff]Repeating history[-] is [ffffff]exactly[-] \nwhat we're going to do today[p0.5]! \nNow go [ffffff]get ready[-]!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed", -1);
		
		yield return StartCoroutine("Pause", 0.4f);
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DINO_PRINCE, 
			"Can do, sis[p0.3]! Lemme just find \n[ffffff]some sunscreen[-] and figure out \n[ffffff]how[-] to apply it with my [ffffff]tiny \narms[-][p0.2], and I'm [ffffff]good to go[-]!"});
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed", -1);

		// Ending: DimmerOff, a 0.2 pause, the princess then the prince removed, a 1.0 pause,
		// FadeOut, and the 0.5 transition pause before EndStory.
		DimmerOff();
		
		yield return StartCoroutine("Pause",0.2f);
		
		RemoveCharacter(DialogueCharacter.DINO_PRINCESS, true);
		RemoveCharacter(DialogueCharacter.DINO_PRINCE, true);
	
		yield return StartCoroutine("Pause",1.0f);

		FadeOut();
		
		//end pause for transition
		yield return StartCoroutine("Pause",0.5f);
	
		Logger.Log("Ending Dialogue");
		EndStory();
	}

	/// <summary>
	/// Calls BaseDialogue's Start first, then anchors the skip button to UIAnchor.Side.BottomRight;
	/// the ending scene uses BottomLeft instead.
	/// </summary>
	protected override void Start () {
		base.Start();
		
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}
}
