/*
 * Plays a scripted bar scene with the player, Specter and Neena with Ranger as a Unity coroutine.
 * BeginDialogue preloads every character it later shows, waits for the environment, places the
 * opening pair, fades in and then steps through the lines one at a time. Say, Pause and
 * SetEnvironment are started as nested coroutines and yielded, so each step begins only after the
 * previous one has finished. Character creation, removal, emotion changes and fades are plain
 * calls made between those waits. The scene clears the stage, fades out and calls EndStory, while
 * Start only adds the skip button position to the base setup.
 */
using UnityEngine;
using PS.Utils;
using System.Collections;

public class StoryMission31 : BaseDialogue {

    public override IEnumerator BeginDialogue()
    {
        Logger.Log("Starting Dialogue");

        // All five characters are preloaded up front, including NEENA and RANGER, which only
        // appear partway through when the combined NEENA_AND_RANGER figure is split apart.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.NEENA_AND_RANGER);
	    DialogueCharacter.PreloadCharacter(DialogueCharacter.NEENA);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RANGER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);

        // Yielding on the nested coroutine holds the script here until the bar environment is set,
        // so the characters below are created only after it completes.
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Bar));
		
		// Only Neena with Ranger and Specter are on stage at the fade-in; the player joins at
		// Slot3 after the third line.
		CreateCharacter(DialogueCharacter.NEENA_AND_RANGER,"Slot4");
		CreateCharacter(DialogueCharacter.SPECTER,"Slot1");		

		// The short pause comes before FadeIn, and the two pauses after it add up to a 0.9 s wait
		// before the first line.
		yield return StartCoroutine(Pause(.1f));
        FadeIn();
        yield return StartCoroutine(Pause(.5f));
        yield return StartCoroutine(Pause(0.4f));

        // Dialogue text carries inline tags such as [ffffff]...[-] around colored words and \n for
        // explicit line breaks. Because Say is yielded, each line completes before the next
        // statement runs.
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.2][ffffff]Red beets[-] cake with \n[ffffff]spice-worms[-][p0.2]. And... and \nsomeone painted it [ffffff]blue![-]"));
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[s1.2][ffffff]Squid[-] cake with [ffffff]pickle[-] juice, \nraisins and [ffffff]gorgonzola![-]"));
		
		// Emotion changes take an asset path under Story/StoryCharacters. The script later sets
		// each speaker back to its Default path explicitly, rather than relying on a reset after
		// the line.
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.2][ffffff]Raw blobfish[-] with [ffffff]broccoli[-]!"));
		
		// The player enters mid-conversation, after the food exchange has already started, taking
		// Slot3 between the two existing slots.
		CreateCharacter(DialogueCharacter.PLAYER,"Slot3", true);	
		
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[s1.2]Raw blobfish with broccoli..[p0.6]. \n[ffffff]licked[-] by a [ffffff]dinosaur![-]"));
		
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault");
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		// The player's reply is only an ellipsis prefixed with the [audioOff] tag, passed through
		// Say like any other line.
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "[audioOff]..."));
		
		yield return StartCoroutine(Pause(0.3f));
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[ffffff]Neena[-] and I are trying to find \nthe [ffffff]yuckiest [p0.2]food[-] in the [ffffff]galaxy[-]!"));
		                            
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.2]What's your name[p0.3]? I'm [ffffff]Neena[-][p0.2]! \nAnd this is [ffffff]Ranger[-][p0.2]! [ffffff]Say hi[-] to \nthe man, Ranger!"));

        // The combined figure is removed and, after a 0.2 s gap, Neena and Ranger are created
        // separately in Slot4 and Slot6 so that Ranger can answer on his own.
        RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER,true);
		
		yield return StartCoroutine(Pause(0.2f));
		CreateCharacter(DialogueCharacter.NEENA,"Slot4", true);
        CreateCharacter(DialogueCharacter.RANGER, "Slot6", true);
				
		// This is the only emotion change in the file that passes the extra 0.9f argument. Ranger
		// is set back to Default right after his line.
		SetCharacterEmotion(DialogueCharacter.RANGER, true, "Story/StoryCharacters/StoryCharacterRangerWink", 0.9f);
		yield return StartCoroutine(Say(DialogueCharacter.RANGER,"Rrrraf!"));
		SetCharacterEmotion(DialogueCharacter.RANGER, true, "Story/StoryCharacters/StoryCharacterRangerDefault");
		
		yield return StartCoroutine(Pause(0.2f));
		// Both separate figures are removed before the combined figure is recreated in Slot4, so
		// Neena never appears twice on stage.
		RemoveCharacter(DialogueCharacter.NEENA,true);
		RemoveCharacter(DialogueCharacter.RANGER,true);
		
		yield return StartCoroutine(Pause(0.2f));
		CreateCharacter(DialogueCharacter.NEENA_AND_RANGER,"Slot4", true);
						                                            
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Very [ffffff]nice[-] to [ffffff]meet[-] you, \nyoung lady[p0.3]! I'm [p0.2]Proton [p0.2]Rider \n[ffffff]Ace Ferrara[-]!"));
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[ffffff]Neat-o![-] Ace Ferrara[p0.4]! \n[ffffff]Uncle Proton[-] says we'll be \n[ffffff]flying together[-] soon!"));
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "You mean, in the [ffffff]simulator[-], \nright[p0.3]? Hey, that's great[p0.3]! \nThat they already let you \n[ffffff]train[-] how to [ffffff]fly[-]!"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "[s1.2]I meant in [ffffff]outer space[-], \n[ffffff]obviously![-]Simulators are for \nlittle kids.\u007F I'm [ffffff]almost twelve[-][p0.3]!"));
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Neena here is [ffffff]Double-Doctor \nProton's niece[-][p0.4]. Passed [ffffff]basic \nflight[-] when she [p0.2]was [ffffff]nine[-]."));
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Though since then, she's \n[ffffff]not[-] been [ffffff]training[-] quite as \n[ffffff]hard[-] as she could have[p0.3]. \nAm I right, Neena?"));
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "You don't even know[p0.4]! [ffffff]Genghis[-]\nshowed me this neat [ffffff]new trick[-]..."));
		SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerWink");
        yield return StartCoroutine(Say(DialogueCharacter.NEENA_AND_RANGER, "...where you [ffffff]re-route[-] power \nfrom the [ffffff]shields[-] to the [ffffff]ray \nguns[-][p0.4]. Those [ffffff]jurassic jerks[-] won't \neven know what zapped  'em!"));

		// Teardown order is dimmer off, then the three remaining characters removed, then a 0.1 s
		// pause, then FadeOut.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER,true);
		RemoveCharacter(DialogueCharacter.SPECTER,true);
		RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER,true);

        yield return StartCoroutine(Pause(0.1f));

        // FadeOut is not yielded, so the 0.5 s pause that follows is the only wait before
        // EndStory.
        FadeOut();

        yield return StartCoroutine(Pause(0.5f));


        EndStory();

    }
	
	/// <summary>
	/// base.Start runs first, then this scene anchors its skip button top-right; the other mission
	/// scripts in this set pick different corners.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.TopRight);
	}
}
