/*
 * Plays the final hangar cutscene. Start calls the base setup and then anchors the skip button to
 * the top-right corner. BeginDialogue preloads four characters, switches to the hangar and places
 * Ruth and Herbert before fading in. It then steps through their exchange with the player
 * character, swapping portraits around single lines. Unlike the slide briefings it uses no slide
 * and no fade-out, and it replaces PrepareSummaryEnvironment with a coroutine that does nothing.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

/// <summary>
/// Mission no. 6: final interactive cutscene - intro to 7 and revelation of "Expendable Ace".
/// </summary>
public class Mission63Briefing : BaseBriefing {

	protected override void Start() {
		base.Start();
        // Runs after base.Start, so the anchor is set once the base setup is done.
        SetSkipButtonAnchor(UIAnchor.Side.TopRight);
	}

	public override IEnumerator BeginDialogue() {
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PETERBOT);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

        // Set environment: hangar
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Hangar));

		// Put Ruth and Herbert in readiness:
		CreateCharacter(DialogueCharacter.RUTH, "Slot6", false);
        // Ruth and Herbert are placed before FadeIn with the extra false argument; the player is
        // created later with the default.
        CreateCharacter(DialogueCharacter.HERBERT, "Slot5", false);

        yield return StartCoroutine(Pause(0.1f));	// Stupid yields

        FadeIn();
        yield return StartCoroutine(Pause(0.5f));

		// Date & time info, first slide
		yield return StartCoroutine(Say(DialogueCharacter.NONE, "Earth, \n0:00."));

		yield return StartCoroutine(Pause(0.2f));	// For sync


		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");

		// The + joins build a single line of dialogue, and on-screen breaks come only from the \n
		// inside the text, not from where the source splits.
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "... and they have just [ffffff]entered[-] \n" +
				"Earth's [ffffff]orbit[-][p0.4]. I don't care \nwhat it takes[p0.3], I want that \n" +
				"Junebug [ffffff]back in the air[-]!"));

		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");

        // The player character appears just before Herbert speaks to him.
        CreateCharacter(DialogueCharacter.PLAYER, "Slot1");

		yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Ace! Finally[p0.5]! Your [ffffff]flight \nrecorder[-]?"));
        // The player's portrait switches to a reaction for the next line and back to default after
        // it, so each expression covers exactly one line.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");

        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Here[p0.4]. They've reached [ffffff]Earth[-]?"));
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "We've just [ffffff]jumped after them[-][p0.4]. \n" +
				"Listen[p0.4]! We need to [ffffff]take out[-] \nthat " +
				"[ffffff]death ray[-], before we can \neven think about " +
				"sending \n[ffffff]bombers[-] into [ffffff]strike range[-]."));

		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Herbert will take the [ffffff]data[-] \nyou've " +
				"collected to [ffffff]intel[-][p0.4]. I \nwant you [ffffff]back in your ship[-] and \nready to " +
				"hit any [ffffff]weak points[-] \nthey may find."));


        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "You've managed to [ffffff]evade[-] their \n" +
                                        "[ffffff]death ray[-] earlier[p0.4]. Think you \ncan do it " +
                                        "[ffffff]again[-]?"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "You'll see, ma'am[p0.4]! You didn't \nmake me an " +
                                        "[ffffff]Expendable[-] \nfor [ffffff]nothing[-]!"));
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Right[p0.3]. When you get back[p0.2], we \nneed " +
                                        "to [ffffff]talk[-] about that [ffffff]title[-][p0.4]. \nNow " +
                                        "go[p0.4]! This is the [ffffff]last chance[-] \nwe'll get[p0.3]. " +
                                        "[ffffff]Proton Riders--[-]"));

        // The happy expression is not reset, because every character is removed shortly after this
        // line.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "[ffffff]--GO![-]"));







		// No FadeOut follows here. Characters are removed in the order Herbert, player, Ruth, then
		// the summary is awaited before EndStory.
		DimmerOff();

        RemoveCharacter(DialogueCharacter.HERBERT);
        RemoveCharacter(DialogueCharacter.PLAYER);
        RemoveCharacter(DialogueCharacter.RUTH);

        yield return StartCoroutine(Pause(0.1f));	// Stupid yields

        Logger.Log("Ending Dialogue", "default");

        yield return StartCoroutine(ShowSummary());

        EndStory();
	}

	/// <summary>
	/// Replaces the base version with a coroutine that ends at once without doing anything.
	/// </summary>
	protected override IEnumerator PrepareSummaryEnvironment() {
		yield break;
	}
}
