/*
 * Plays a short scene in the quarters between Herbert and Ace as one BeginDialogue coroutine.
 * After the environment is built and faded in, Herbert enters and Ace joins. They trade lines
 * while their sprites switch between default, happy and smug, and both leave before the fade-out
 * and EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission11 : BaseDialogue
{
    public override IEnumerator BeginDialogue()
    {
		Logger.Log("Starting Dialogue");
		
		// Preload characters
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT_INTERN);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		
		LoadEnvironment(StoryEnvironment.QuartersIntro);
		
		// Create the environment
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.QuartersIntro));
		
		// A 0.1 second wait comes before the fade-in; the two pauses after it add 1.8 seconds
		// before Herbert appears.
		yield return StartCoroutine(Pause(0.1f));
		
		// Fade in environment
		FadeIn();
		
		yield return StartCoroutine(Pause(0.5f));
		
		// Pause for 1.3 seconds
		yield return StartCoroutine(Pause(1.3f));

		// Create intern
		CreateCharacter( DialogueCharacter.HERBERT_INTERN, "Slot5", true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
		// Half a second between Herbert's entrance and his first line.
		yield return StartCoroutine(Pause(0.5f));
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "Can you please [ffffff]stop[-] with \nthe [ffffff]tapes[-] and start unpacking[p0.3]? \n[ffffff]Ace[-]?"));
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "[ffffff]\"Proton Riders[-] And The \n [ffffff]Dinosaur Star\"[-]..[p0.4]. \"Proton \nRiders And The [ffffff]Purple Pulsar[-]\"..."));
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "\"[ffffff]Proton Riders[-] And \nThe..[p0.6]. Destiny Crystal\"[p0.4]? - \nis that even [ffffff]a thing[-]?"));
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
		// Ace's sprite is set by the emotion call that follows, not at creation.
		CreateCharacter( DialogueCharacter.PLAYER, "Slot3", true, string.Empty);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "I can't [p0.4][ffffff]BELIEVE[-] we're\ngoing to be [ffffff]Proton Riders[-]!"));
		// Ace goes back to default after the excited line; the same happy-then-default pairing
		// wraps his later excited line.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "[p0.4]Interns, [p0.4]Ace! [ffffff]Proton Interns[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "All flying around in our\n[ffffff]rocketfighters[-][p0.2], ray guns \n[ffffff]kablamming[-][p0.2], velociraptors\n[ffffff]exploding[-] left and right!"));
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "\u007FAll manning the [ffffff]fax machine[-][p0.2], \nhandling non-essential \ncommunications..."));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Just think[p0.1], Herbert[p0.3][p0.3]! We'll meet \n[ffffff]Double-Doctor Proton[-][p0.6]! \nIn person!"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		// Herbert turns smug for his sarcastic line and back to default right after it.
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
		yield return StartCoroutine(Say(DialogueCharacter.HERBERT_INTERN, "I'm sure he [ffffff]can't wait[-] to leave \nhis research and [ffffff]fist-bump[-] a \ncouple of [ffffff]military cadets[-]."));
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
		// Ace stays smug for both of his last lines and is removed in that pose.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Come on, that's [ffffff]silly[-], Herbert[p0.4]! \nThe Double-Doctor is a \n[ffffff]scientific genius[-]..."));
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "I bet he has [ffffff]machines[-] \nthat can fist-bump us [ffffff]for[-] him."));
		
		// Exit order is DimmerOff, 0.2 s, both characters removed, a one-second hold, FadeOut,
		// half a second for the fade, then EndStory.
		DimmerOff();
		yield return StartCoroutine(Pause(0.2f));
		RemoveCharacter( DialogueCharacter.PLAYER, true );
		RemoveCharacter( DialogueCharacter.HERBERT_INTERN, true );
		
		yield return StartCoroutine(Pause(1.0f));
				
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		
		Logger.Log("Ending Dialogue");
		
		EndStory();
    }
	
	/// <summary>
	/// Adds nothing beyond the base update.
	/// </summary>
	protected override void Update () {
		base.Update();
	}
}
