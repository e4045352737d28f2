/*
 * Plays a two-character scene in the quarters between Neena, shown together with Ranger as a
 * single figure, and the player. It uses the same coroutine pattern as the bar scenes, but with
 * the Quarters environment and a bottom-right skip button. Neena with Ranger is on stage at the
 * fade-in, and the player joins after her first line. Emotion paths are switched before a line and
 * mostly set back to Default afterwards, and both characters are removed together before the
 * fade-out and EndStory.
 */
using UnityEngine;
using PS.Utils;
using System.Collections;

public class StoryMission33 : BaseDialogue {

    public override IEnumerator BeginDialogue()
    {
        Logger.Log("Starting Dialogue");

        // Only the combined Neena and Ranger figure and the player are preloaded; NEENA and RANGER
        // are never shown separately here.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.NEENA_AND_RANGER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

        // The scene waits for the Quarters environment before creating anyone.
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Quarters));
		
		CreateCharacter(DialogueCharacter.NEENA_AND_RANGER,"Slot4");

        // There is 0.1 s before FadeIn and two 0.5 s pauses after it, so the first line starts
        // about 1 s after the fade begins.
        yield return StartCoroutine(Pause(.1f));
        FadeIn();
        yield return StartCoroutine(Pause(.5f));
        yield return StartCoroutine(Pause(0.5f));

        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "And then we dry it with the \n[ffffff]hairdryer[-][p0.3]. Just [p0.2]o-o-one\nminute[p0.3]! [ffffff]Hold still[-], Ranger!"));
		// The player is created at Slot3 right after Neena's opening line, with a 0.2 s pause
		// before he speaks.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true);
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Hey Neena[p0.3], can I have my \n[ffffff]pocket calculator[-] back?"));
		// The confounded emotion is set before Neena's hesitant line, and the 0.5 s pause that
		// follows precedes the player's next question.
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "Uuh..."));
		yield return StartCoroutine(Pause(0.5f));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Neena[p0.5], did you [ffffff][p0.3]glue[-] my \n[ffffff][p0.2]calculator[-] onto [ffffff]Ranger's head[-]?"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		// The player is set back to Default and Neena switches to Wink together, before her
		// answer.
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerWink");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "I'm [ffffff]trying[-] but it won't stick[p0.5]! \nRanger is going to be [ffffff]as smart \nas Genghis[-], when I'm done!"));
		
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault");
		yield return StartCoroutine(Pause(0.3f));
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "But Ranger is [ffffff]plenty smart[-] \nalready[p0.4]! I mean[p0.3], not that you \nshould let him[p0.15], but he [ffffff]flew[-] your \n[ffffff]rocketship[-] just yesterday!"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "And [ffffff]what's[-] the [ffffff]big whoop[-] about \nCommander [ffffff]Genghis[-] anyway?"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "He's only [ffffff]THE [p0.3]BEST[-], and\nyou [ffffff]don't even know[-]!"));
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded");
        // [s1.1] leads each of Neena's long story lines. Consecutive Say calls for the same
        // speaker play in order as separate lines.
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]This one time[p0.2], he [ffffff]went up[-] \nagainst a disaster of [ffffff][p0.2]seven \nTerrordactyls[-][p0.3], even though all \nhis [ffffff]cannons [-]were [ffffff]out[-]..."));
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]He shot his [ffffff]last missile[-] right \ninto the [ffffff]middle[-] of the pack \nand took [p0.2]out, [p0.2]like, three of them \nwith [ffffff]splash damage[-] alone!"));
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]And then he [ffffff]led[-] the rest into \na [ffffff]nearby [p0.3]minefield[-] to finish \nthem off!"));
		
		// The player switches to the smug emotion here and stays with it through Neena's two
		// replies.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Neena[p0.2], that's a [ffffff][p0.2]fun [p0.2]story[-], but \nproximity [ffffff]mines don't[-] even \n[ffffff][p0.3]activate[-] against [ffffff]dinosaur[-] ships!"));
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]I [ffffff]know[-] that[p0.4], everybody \nknows that[p0.3]! [ffffff]Genghis[-] [p0.2]is what \n[ffffff]activated [-]the mines!"));
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]He flew right [ffffff]past a mine[-], and \nwhen it [ffffff]jumped[-] towards him, \nhe [ffffff]rolled away[-] and it hit a \nTerrordactyl and it exploded!"));
		// Neena winks for the punchline only and is set back to Default right after it.
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerWink");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "Get it[p0.4]? He used his [ffffff]own [p0.2]ship[-] \nlike a [ffffff]slingshot[-]!"));
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault");
		
		// The player keeps the AceSad emotion from here until he is removed; no reset to Default
		// follows.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Whoa[p0.4]. That [ffffff][p0.2]IS[-] pretty amazing[p0.7]. \nSo what do you do, if you\ngot on his [ffffff]bad side[-]?"));
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.1]Don't be silly[p0.3]. You [ffffff]don't [p0.2]ever[-] \nwanna get on Genghis' [ffffff]bad side[-]!"));


		// Both remaining characters are removed after the dimmer is turned off and before the 0.1
		// s pause and FadeOut.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER,true);
		RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER,true);

        yield return StartCoroutine(Pause(0.1f));

        // FadeOut is not yielded, so the 0.5 s pause is the only wait before EndStory.
        FadeOut();

        yield return StartCoroutine(Pause(0.5f));


        EndStory();

    }
	
	/// <summary>
	/// The base setup runs first, then the skip button is anchored bottom-right.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
