/*
 * Plays a two-character scene in the DinoShip environment between the Dino prince and princess,
 * with no player on stage. After the environment coroutine finishes, the first UITexture under
 * currentEnvironmentGO has its material colour set to white. The screen then fades in and the two
 * characters enter one after the other. Mouth-open and mouth-closed portraits are swapped around
 * most lines, and the princess's ArmsOut portrait marks her two outbursts. The scene removes both
 * characters, fades out and calls EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission44 : BaseDialogue
{
    public StoryMission44() : base(){} 

	public override IEnumerator BeginDialogue ()
	{
		Logger.Log("Starting Dialogue", "default");
		
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCE);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCESS);
		
		// LoadEnvironment is called directly before the SetEnvironment coroutine with the same
		// DinoShip value; the other two missions call only SetEnvironment.
		LoadEnvironment(StoryEnvironment.DinoShip);
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.DinoShip));
		// This runs only after SetEnvironment has completed. GetComponentInChildren searches
		// currentEnvironmentGO and its children and returns the first UITexture found. If there is
		// none, it returns null and the material access throws.
		currentEnvironmentGO.GetComponentInChildren<UITexture>().material.color = Color.white;
		
		yield return StartCoroutine(Pause(0.1f));
		
		FadeIn();
		
		// 0.5 s then 0.3 s: the prince appears 0.8 s after FadeIn and speaks 0.3 s after that.
		yield return StartCoroutine(Pause(0.5f));

		yield return StartCoroutine(Pause(0.3f));

		
		// Both characters enter after FadeIn with true, each with a MouthClosed starting portrait
		// passed as the fourth argument.
		CreateCharacter(DialogueCharacter.DINO_PRINCE, "Slot3", true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");


		yield return StartCoroutine(Pause(0.3f));
		
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "Oh man, this is [ffffff]the worst[-][p0.3], \n[ffffff]everything[-] is [ffffff]the worst[-]!"));		

		
		CreateCharacter(DialogueCharacter.DINO_PRINCESS, "Slot4", true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
								
		yield return StartCoroutine(Pause(0.2f));		
					


		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "[s1.1]How are we going to [ffffff]get out of \nthis[-], sis[p0.3]? The [ffffff]Proton Riders[-] are \non our trail and the [ffffff]military[-] is \nright on our trail[p0.3], and [ffffff]Zeus[-] is \ngoing to be [ffffff]so mad[-]!"));		
		// The princess raises her arms and the prince turns Confounded in the same step, before
		// her line.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");												
		// Her line ends in "--" and the prince's next Say completes it. These are plain
		// consecutive Say calls with no interrupt argument.
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "[s1.1]Will you [ffffff]get yourself together[-],\nyou peach-skinned \n[ffffff]rodent-mauler[p0.4]?[-] The terran \n[ffffff]military[-] is in [ffffff]shambles[-][p0.1], and \nthe [ffffff]Proton Riders[-]--"));		

		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");

		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "--are coming [ffffff]here[-]!"));		

		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "So[p0.3]? Let them come[p0.3]! You've \n[ffffff]seen[-] what [ffffff]this ship[-] can [ffffff]do[-]!"));		

		
		yield return StartCoroutine(Pause(0.6f));
				
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "Okay, yeah[p0.2], that was [ffffff]awesome[p0.4]![-] \nI mean, maxed-out [ffffff]radical[-][p0.4]. Like, \nthat one [ffffff]terran carrier[-] just \n[ffffff]cracked[-] right in [ffffff]half[-], and I \nwas like whaaat?"));	
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
		
		yield return StartCoroutine(Pause(0.2f));
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "See[p0.3]? If the [ffffff]Proton Riders[-] \nshow up[p0.2], they will face \nthe [ffffff]ultimate defeat[-]!"));		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
		
		yield return StartCoroutine(Pause(0.6f));
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "You're gonna read their [ffffff]diaries[-] \nin front of the [ffffff]whole pack[-][p0.4]? [s0.7]I \nguess that would [ffffff]help[-], but--"));			
		// The princess's ArmsOut portrait is set again for her second outburst and closed right
		// after it.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");		
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "[s1.1]What kind of [ffffff]apex predator[-] are \nyou[p0.4]? [ffffff]Destruction[p0.4]![-] Destruction \nis the [ffffff]ultimate defeat[-]!"));
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");

		yield return StartCoroutine(Pause(0.3f));
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");				
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "Oh[p0.4]! [ffffff]Destruction[-], huh[p0.6]? \nYeah, that could [ffffff]work too[-][p0.4]! \nLet's try some of that, \nsee how it works out!"));

		
		// Dimmer off and a 0.2 s wait come before both characters are removed. The 1 s pause that
		// follows is the longest wait in this scene.
		DimmerOff();
		yield return StartCoroutine(Pause(0.2f));		
		
		RemoveCharacter(DialogueCharacter.DINO_PRINCESS, true);
		RemoveCharacter(DialogueCharacter.DINO_PRINCE, true);
		
		yield return StartCoroutine(Pause(1f));
		
		FadeOut();
		
		yield return StartCoroutine(Pause(0.5f));
		
		// An end log is written just before EndStory, which the other two missions do not do.
		Logger.Log("Ending Dialogue", "default");
		
		EndStory();
	}

	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}

	/// <summary>
	/// Overrides Update only to call base.Update, so per-frame behaviour is whatever the base class
	/// does.
	/// </summary>
	protected override void Update() 
	{
		base.Update();
	}
}
