/*
 * Plays a bar scene in which Peterbot lets slip battle plans and Genghis tries to silence him,
 * with the player joining partway in. It follows the same coroutine pattern: preload, yield on the
 * environment, place characters, fade in, then alternate yielded Say and Pause steps with
 * immediate emotion and stage changes. Genghis leaves before the end, then Peterbot, and the
 * player last, before the fade-out and EndStory. Start keeps the base setup and anchors the skip
 * button top-left.
 */
using UnityEngine;
using PS.Utils;
using System.Collections;

public class StoryMission32 : BaseDialogue {

    public override IEnumerator BeginDialogue()
    {
        Logger.Log("Starting Dialogue");

        // Only the three characters who appear in this scene are preloaded before the environment
        // is set.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PETERBOT);

        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Bar));
		
		// Peterbot and Genghis are on stage from the fade-in; the player is added at Slot3 only
		// after Peterbot's first line.
		CreateCharacter(DialogueCharacter.PETERBOT,"Slot4");
        CreateCharacter(DialogueCharacter.GENGHIS, "Slot6");

        // The 0.1 s pause precedes FadeIn, and the 0.5 s and 0.2 s pauses after it add up to a 0.7
        // s wait before the first line.
        yield return StartCoroutine(Pause(.1f));
        FadeIn();
        yield return StartCoroutine(Pause(.5f));
        yield return StartCoroutine(Pause(0.2f));
		
		// The trailing -- leaves Peterbot's sentence open so that Genghis cuts in, and Peterbot's
		// next line picks the sentence back up with a leading --.
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[s1.1]... and as soon as they're in the \n[ffffff]nebula[-], we will [ffffff]commence[-] our \n[ffffff]counter attack[-]--"));
		
		CreateCharacter(DialogueCharacter.PLAYER,"Slot3", true);
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Peter[p0.2]! Shushh!"));		
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[s1.1]-- and send our own \n[ffffff]bombers[-] after them..."));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "I said [ffffff]shush[-], you \nbabble-bot[p0.5]! [ffffff][p0.4]Ot-nay[-] in \n[ffffff]front[-] of the [ffffff][p0.4]imwit-day[-]!"));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "Oh[p0.4]. You must be Mr. Ferrara[p0.5]! \n[ffffff]Mismatch detected[-]-[p0.3]- your \n[ffffff]file[-] does not mention \n[ffffff]dimwittedness[-]!"));
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "You're..[p0.3]. your name is [ffffff]Peter[-]?"));
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		// Peterbot's excited pose uses a Flipped asset path and is set back to Default before his
		// next line.
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterExcitedFlipped");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[s1.1]Peterbot 3000[p0.2], level 8 \n[ffffff]electron brain[-][p0.2], at your [ffffff]service[-]!"));
		
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterDefault");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[s1.1]I was [ffffff]just telling[-] Commander \nGenghis about the \nDouble-Doctor's [ffffff]plans[-] to--"));
		// The extra 0f argument here and the SPECIAL_INTERRUPT flag on the next Say appear only at
		// this exchange, where Peterbot's previous line breaks off with --.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad", 0f);
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[ffffff]Privileged information[-], Peter[p0.8]! \nDoes he [ffffff]look [p0.3]privileged[-] to you?", SPECIAL_INTERRUPT));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		// Genghis is set back to Default before this 0.7 s silence, which comes ahead of
		// Peterbot's answer.
		yield return StartCoroutine(Pause(0.7f));
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "No[p0.7]. I suppose he [ffffff]really doesn't[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Then stuff a [ffffff]punch card[-] in it."));
		yield return StartCoroutine(Pause(0.4f));
		
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Is this about how the [ffffff]dinosaurs[-] \nwe were chasing were \nsupposed to [ffffff]draw us away[-] \nfrom a much [ffffff]larger offensive[-]?"));
        // Genghis's line consists only of three dots separated by [p] tags.
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[p0.3].[p0.3].[p0.1]."));
		yield return StartCoroutine(Pause(0.2f));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "N-No!"));
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterExcitedFlipped");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "Wait[p0.2], [ffffff]mismatch[-] detected-[p0.6]- \nthen what [ffffff][p0.3]WERE[-] \nwe talking about?"));
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterDefault");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Ugh!"));
		// Genghis is removed while Peterbot and the player stay. The 0.7 s pause comes before
		// Peterbot speaks again with only two characters on stage.
		RemoveCharacter(DialogueCharacter.GENGHIS,true);
		yield return StartCoroutine(Pause(0.7f));
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[ffffff]Magnificent[-], isn't he?"));
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "What?"));
		
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "Oh, I'm sorry..[p0.2]. Clarification[p0.5]:\n[ffffff]\"Magnificent\"[-] is another \nword for [ffffff]\"great\"[-]."));		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Peter[p0.2], I'm [ffffff]not[-] really a [ffffff]dimwit.[-]"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "What a [ffffff]magnificent life form[-][p0.6]. \nAnd what a supple [ffffff]coat of fur[-]..."));
		
		// Exit order is Peterbot, a 0.4 s pause, then the dimmer turned off and the player
		// removed.
		RemoveCharacter(DialogueCharacter.PETERBOT,true);
		yield return StartCoroutine(Pause(0.4f));
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER,true);

        yield return StartCoroutine(Pause(0.1f));

        // FadeOut is not yielded, so the 0.5 s pause is the only wait before EndStory.
        FadeOut();

        yield return StartCoroutine(Pause(0.5f));


        EndStory();

    }
	
	/// <summary>
	/// The base setup runs first, then the skip button is anchored top-left.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
	}
}
