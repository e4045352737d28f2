/*
 * Plays the opening cutscene on the dino ship. The prince rehearses a speech in a darkened room,
 * the lights come on, the princess joins him, and both leave before the scene fades out.
 * BeginDialogue orders every step and waits on Pause and Say between them, while Start moves the
 * skip button to the bottom right.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryIntro : BaseDialogue
{
    public override IEnumerator BeginDialogue()
    {
		Logger.Log("Starting Dialogue");
		
		// Preload characters
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCESS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCE);
		
		LoadEnvironment(StoryEnvironment.DinoShip);
		
		// Create the environment
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.DinoShip));
		
		// The prince is placed before the fade-in, so he is already on stage when the scene
		// appears; his flashlight sprite matches the dark tint applied next.
		CreateCharacter( DialogueCharacter.DINO_PRINCE, "Slot3", false, "Story/StoryCharacters/StoryCharacterDinoPrinceConfoundedFlashlight");
		
		// Tints the first UITexture under the environment a near-black blue. The room looks unlit
		// until the tint is reset to white later.
		currentEnvironmentGO.GetComponentInChildren<UITexture>().material.color = new Color(0.07f,0.1f,0.12f,1.0f);
		
		yield return StartCoroutine(Pause(0.5f));
		
		// Fade in environment
		FadeIn();
		
		// With the next pause this gives 1.3 seconds between the start of the fade and the
		// prince's first line.
		yield return StartCoroutine(Pause(0.5f));
		
		// Pause for 0.8 seconds
		yield return StartCoroutine(Pause(0.8f));
		
		// Change prince emotions
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpenFlashlight", -1);
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "Okay, mankind, listen up[p0.3]! It is I, \n[ffffff]Prince Desastor[-][p0.2], prince of \nterror[p0.6]! And-[p0.5]- and doom!"));
		
		// Closing and reopening the mouth with a 0.3 second gap separates this speech from the
		// next one.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosedFlashlight", -1);
		yield return StartCoroutine(Pause(0.3f));
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpenFlashlight", -1);
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "We [ffffff]dinosaurs[-] have spent \nmillions of years in [ffffff]exile[p0.3].[-] And \nnow we're [ffffff]fed up[-][p0.4]! Fed up [ffffff]to \nthe max[-][p0.5]! And that means \nsomeone's going to get [ffffff]mauled[-]!"));
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "[s1.2]We will [ffffff]return[-] to [ffffff]Earth[-][p0.3], and we\n will once more rule it in [ffffff]tyranny[-][p0.4]! \nAnd-[p0.4]- and..[p0.6]. [ffffff]heinousity[-]..."));
		// The prince turns confounded after trailing off and keeps that sprite through the
		// following pause and line.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfoundedFlashlight", -1);
		
		yield return StartCoroutine(Pause(0.6f));
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "[ffffff]\"Heinousy![p0.4]\"[-] ... in tyranny and \n[ffffff]hein-[p0.4]-[-] heinousdom[p0.5]? Hey[p0.5]! \nHey [ffffff]sis[p0.7]![-] Got a minute?"));
		
		yield return StartCoroutine(Pause(0.6f));
		
		// He switches to his non-flashlight sprite just before the lights come on.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, false, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded", -1);
		
		// Restoring white undoes the dark tint, and the light-switch sound plays at the same
		// moment.
		currentEnvironmentGO.GetComponentInChildren<UITexture>().material.color = Color.white;
		SoundManager.Instance.PlaySound(Resources.Load("SFX/LightSwitch") as AudioClip, false);
		
		yield return StartCoroutine(Pause(0.7f));
		
		// Create princess
		CreateCharacter( DialogueCharacter.DINO_PRINCESS, "Slot4", true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
		// The princess enters only once the lights are on, with a 0.2 second pause before she
		// speaks.
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "[ffffff]\"Heinousness\"[-][p0.4], and are \nyou [ffffff][p0.3]seriously[-] videocasting \nin that [ffffff]get-up[-]?"));
		// Before each change of speaker, the next speaker gets an open-mouth or arms-out sprite
		// and the other is set closed or confounded.
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "You dig it[p0.3]? It's all [ffffff]cardboard[-] \nboxes[p0.3]! You think I look \n[ffffff]hein-[p0.2]-[-] uh[p0.2], despicable?"));
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "[s1.3]I think you should wear a [ffffff]cape[-][p0.3], \nlike a [ffffff]normal person[-]!"));
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
		
		yield return StartCoroutine(Pause(0.3f));
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "[s1.1]Also[p0.3], while you've been \n[ffffff]striking fear[-] into the hearts \nof our enemies[p0.3], I made [ffffff]new \nbattle plans[-][p0.4]. So, you know[p0.4], \n[ffffff]big things to come[-]!"));
		
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "[ffffff]Terrorific[p0.5]! [-]\nWhere do we attack?"));
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "Patience, brother[p0.5]! \nAll in [ffffff]good time[-]..."));
		
		// Exit order is DimmerOff, 0.2 s, both characters removed, a one-second hold, FadeOut,
		// half a second for the fade, then EndStory.
		DimmerOff();
		yield return StartCoroutine(Pause(0.2f));
		RemoveCharacter( DialogueCharacter.DINO_PRINCESS, true );
		RemoveCharacter( DialogueCharacter.DINO_PRINCE, true );
		
		yield return StartCoroutine(Pause(1.0f));
		
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		
		Logger.Log("Ending Dialogue");
		
		EndStory();
    }
    protected override void Start()
    {
		base.Start();
		
		// Moves the skip button to the bottom-right corner for this scene.
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
	
	/// <summary>
	/// Adds nothing beyond the base update.
	/// </summary>
	protected override void Update () {
		base.Update();
	}
}
