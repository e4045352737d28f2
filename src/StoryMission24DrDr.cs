/*
 * Plays an office scene as one Unity coroutine. It preloads three characters, sets the DrDrOffice
 * environment, fades in and shows a caption. It then stages a sequence of lines in which ADA is
 * created mid-scene for a computation exchange and removed before the others. Awaited Pause and
 * Say calls set the pacing, while CreateCharacter, RemoveCharacter, SetCharacterEmotion and the
 * fades are issued without waiting. Two consecutive lines pass SPECIAL_INTERRUPT to Say, and one
 * SetCharacterEmotion call passes an extra 0f argument. The scene ends with the shared teardown
 * and EndStory.
 */
using UnityEngine;
using System;
using System.Collections;

public class StoryMission24DrDr : BaseDialogue
{
    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

        // Awaited, so the fade-in and caption start only after SetEnvironment completes.
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.DrDrOffice));

        yield return StartCoroutine(Pause(0.1f));
        FadeIn();
        yield return StartCoroutine(Pause(0.5f));
        // The 0.5 and 0.8 pauses run back to back before the caption, which uses NONE as its
        // speaker.
        yield return StartCoroutine(Pause(0.8f));
        yield return StartCoroutine(Say(DialogueCharacter.NONE, "Double-Doctor Proton\'s office,\n 19:00 hours."));
        yield return StartCoroutine(Pause(0.3f));

        // DRDR and HERBERT are created in the same frame with no pause between them. The player
        // follows after 0.2 with an explicit Happy starting portrait.
        CreateCharacter(DialogueCharacter.DRDR, "Slot4", true);
        CreateCharacter(DialogueCharacter.HERBERT, "Slot6", true);
        yield return StartCoroutine(Pause(0.2f));
        CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true, "Story/StoryCharacters/StoryCharacterAceHappy");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "[s1.5]I\'ve got it, I\'ve got it, I\'ve got \nit, I\'ve..."));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
        // Portrait swaps come just before the line they go with. The player returns to Default and
        // DRDR becomes Happy for his reply.
        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy");
        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "Good, [ffffff]hand it over[-], can\'t wait \nto put an [ffffff]implant[-] into this one!"));

        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Here you are, sir[p0.3]! [ffffff]Straight from[-] \nmy rocketship\'s [ffffff]electron brain[-]!"));

        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault");
        yield return StartCoroutine(Pause(0.5f));

        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "Wait[p0.9]-- That\'s no wombat[p0.4].\n You\'re [ffffff][p0.1]not[-] the [ffffff]wombat guy?[-]"));

        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertMad");
        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Sir, he\'s the [ffffff]pilot[-] I was \ntalking about[p0.5]? [ffffff]Scanned[-] a \n[ffffff]dinosaur cruiser[-]?"));

        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "[ffffff]Dinosaurs...[p0.4]?[-] That\'s [ffffff]still[-] going \non[p0.5]? Okay[p0.3], good[p0.3], [ffffff]let me see[-] \nwhat you have[p0.4]. [ffffff]Ada?[-]"));

        // ADA is created in Slot1 only at this point and speaks immediately after being placed.
        CreateCharacter(DialogueCharacter.ADA, "Slot1", true);
        yield return StartCoroutine(Say(DialogueCharacter.ADA, "[s0.5]Standing by, sir."));

        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "Take this [ffffff]flight recorder[-] and\n[ffffff]analyze its telemetry[-] on \nthe[p0.2].[p0.2].[p0.4]. [ffffff]what[-] was it again?"));

        yield return StartCoroutine(Pause(0.3f));
        // Herbert's Smug portrait is set after the 0.3 pause and reset to Default before DRDR
        // picks up his sentence.
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Dinosaur [ffffff]cruiser[-][p0.5]. [s1.5]Sir[p0.3], if I\'m \ncorrect[p0.3], the [ffffff]ion matrix[-] in \na Thagomizer\'s [ffffff]Lorentz \nTransformer[-] should--"));

        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy");
        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "[s1.5]-- resonate against the [ffffff]Cosmic\nMicrowave Background[-] so that \nwe can extract a set of [ffffff]jump \ncoordinates[-] from the [ffffff]phase \noffsets[-][p0.5]. That[p0.5]. [ffffff]Analyze for that.[-]"));

        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault");
        yield return StartCoroutine(Say(DialogueCharacter.ADA, "Computing..."));

        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Very [ffffff]impressive[-], sir."));

        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "What[p0.4]? [ffffff]Ada[p0.4]?[-] I improved \nher design [ffffff]over the years[-][p0.5]. \nStarted out as a simple \n[ffffff]fist-bumping machine[-]!"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "I [ffffff]KNEW[-] it!"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
        yield return StartCoroutine(Say(DialogueCharacter.ADA, "[s0.5]Computation [ffffff]complete[-][p0.4]. Data \nindicates a jump to the \n[ffffff]Bailyn system[-]."));

        // ADA is removed straight after her final line is awaited, while the other three stay on
        // stage.
        RemoveCharacter(DialogueCharacter.ADA, true);

        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Just as I [ffffff]suspected[-][p0.4]. \nSir, they were--"));

        // This call passes a fourth argument, 0f, which every other SetCharacterEmotion call in
        // these scenes omits.
        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", 0f);
        // Only this Say and the next pass SPECIAL_INTERRUPT. The earlier line where DRDR picks up
        // Herbert's sentence uses the two-argument form.
        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "[s1.3]-- [ffffff]drawing us away[-][p0.3]. Good \nthinking[p0.3]! Their [ffffff]main fleet[-] is \nprobably approaching \n[ffffff]Tau Ceti[-]--", SPECIAL_INTERRUPT));

        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "[s1.2]-- because it\'s [ffffff]lightly defended[-], \nand we would have been [ffffff]out \nof reach[-] if we hadn\'t caught \ntheir [ffffff]bait early[-].", SPECIAL_INTERRUPT));

        // Both portraits are reset to Default together before the 0.4 pause and DRDR's next line.
        SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault");
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
        yield return StartCoroutine(Pause(0.4f));

        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "Yes[p0.6]. I was [ffffff]just[-] going to say that."));

        yield return StartCoroutine(Say(DialogueCharacter.HERBERT, "Ace, [ffffff]keep[-] this information \n[ffffff]privileged[-][p0.5]. If we can [ffffff]alert the \nmilitary[-] without Rex finding out[p0.3], \nwe might be able to turn this \ninto a [ffffff]major victory[-]!"));

        yield return StartCoroutine(Say(DialogueCharacter.DRDR, "And can you send the [ffffff]wombat \nguy[-] up[p0.4]? The [ffffff]telepathy project[-] \nreally can\'t move forward \nwithout the [ffffff]specimen[-]."));

        // Teardown: dimmer off, the remaining three characters removed, a 0.1 pause, fade out, a
        // 0.5 pause, then EndStory once that pause completes.
        DimmerOff();

        RemoveCharacter(DialogueCharacter.PLAYER, true);
        RemoveCharacter(DialogueCharacter.DRDR, true);
        RemoveCharacter(DialogueCharacter.HERBERT, true);

        yield return StartCoroutine(Pause(0.1f));
        FadeOut();
        yield return StartCoroutine(Pause(0.5f));

        EndStory();
    }

    /// <summary>
    /// base.Start runs before the skip button anchor is set to the top-left side.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
    }
}
