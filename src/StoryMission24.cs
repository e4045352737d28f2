/*
 * Plays a bar scene as one Unity coroutine. It preloads the player, Lady Felice and Genghis, sets
 * the Bar environment and fades in. It then runs a fixed sequence of pauses, character entries,
 * portrait swaps and lines, and ends with the same teardown used by the other story scenes: dimmer
 * off, characters removed, fade out and EndStory. Only yielded calls block the script.
 * CreateCharacter, SetCharacterEmotion and the fades are issued and the next statement runs at
 * once, so the awaited Pause and Say calls alone set the pacing. Start places the skip button at
 * the top left after the base start-up.
 */
using UnityEngine;
using System.Collections;

public class StoryMission24 : BaseDialogue
{
    /// <summary>
    /// Lines play strictly in statement order, because each Say and Pause is awaited before the
    /// next statement runs.
    /// </summary>
    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        // The three characters preloaded here are the only ones this scene creates.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.LADYFELICE);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);


        // Awaited, so the scene's fade-in and first pause begin only once the Bar environment is
        // set.
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Bar));

        yield return StartCoroutine(Pause(0.1f));
        // Uses FadeIn rather than a FadeTo with an explicit colour. The 0.5 and 0.6 pauses after
        // it run back to back, so the first character appears only after both have elapsed.
        FadeIn();
        yield return StartCoroutine(Pause(0.5f));
        yield return StartCoroutine(Pause(0.6f));
        // Lady Felice is created first in Slot4. The player follows in Slot3 after a 0.4 pause,
        // and neither is given a starting portrait path.
        CreateCharacter(DialogueCharacter.LADYFELICE, "Slot4", true);
        yield return StartCoroutine(Pause(0.4f));
        CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true);
        // Lady Felice speaks as soon as the player has been created, with no pause in between.
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "Oh my days[p0.4]! You are [ffffff]even \nmore[-] dashing [ffffff]in person[-]!"));
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Commander G-[p0.4]- No, wait[p0.2]! You\'re \nthe [ffffff]cat lady[-] from the [ffffff]comm[-]!"));

        // Portrait changes come just before the line they accompany. Her Purr portrait is used
        // here and switched back to Default for the next line.
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "[ffffff]Lady Felice[-][p0.2], and the pleasure is\n[p0.2][ffffff]all[-] mine[p0.3]! I\'ve been [ffffff]hoping[-] to \n[ffffff]chance upon you[-], since you \nfirst came aboard!"));

        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "It is always such a [ffffff][p0.3]discomfort[-] to \nsee you [ffffff]rocket into uncertainty[-][p0.1], \nand such [ffffff]relief[-] to see you \nreturn [ffffff]unharmed[-]!"));

        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "I even [ffffff]high-fived[-] the [ffffff]radio[-] once[p0.5], \nI confess it!"));

        yield return StartCoroutine(Pause(0.6f));
        // The 0.6 pause is awaited before the portrait swap, so the Smug portrait appears only
        // after the pause, right as this line starts.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Gee[p0.2], there\'s really [ffffff]no need[-] \nfor[p0.3], uh[p0.3], [ffffff]discomfort[-][p0.5]. I\'m a \n[ffffff]Proton Rider[-], you know!"));

        // Two portraits change at once here. The player returns to Default while Lady Felice
        // switches to Confounded for her next two lines.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "Still, though[p0.4]. [ffffff]Many[-] promising \npilots have [ffffff]perished[-] at \nthe talons of our foe[p0.3]. A \n[ffffff]communications officer[-] knows!"));

        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "They [ffffff]brag and growl[-] on the \nradio, when they take one \nof ours[p0.4]. And they [ffffff]always take[-] \nthe [ffffff][p0.2]handsome[-] ones, too."));

        yield return StartCoroutine(Pause(0.4f));
        // The pause above is awaited first, then both portraits change before the player's reply.
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Shucks, thank you[p0.2]! Madam[p0.2]!\nYou\'re-[p0.2]- you\'re [ffffff]very pretty \nyourself[-][p0.3]! [s1.5]A [ffffff]very pretty cat[-]!"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "Oh, do not make me [ffffff]blush[-][p0.4]! [ffffff]Tell \nme[-][p0.2], if I may be so bold-[p0.4]- Is \nthere [p0.2]a [ffffff][p0.3]Mrs.[-] Ferrara?"));

        // Each pair of emotion calls in this stretch resets one character while changing the
        // other. The faces therefore flip from line to line without extra pauses.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Uh, no, there isn\'t[p0.3], but--"));

        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "How very [ffffff]sad[-][p0.3]! Have you [ffffff]no \none[-] to [ffffff]groom your hair[-][p0.4], no one \nto scratch you [ffffff]behind the ear[-]?"));

        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Umm[p0.2], Lady Felice[p0.2], madam[p0.2], \ncan I just say something[p0.3]? \n[ffffff]Look[-], you\'re a [ffffff]very \nattractive cat[-][p0.2], and..."));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

        // Genghis is created before the player's next line is awaited. He is therefore already
        // placed in Slot6 while that line plays, before he has spoken.
        CreateCharacter(DialogueCharacter.GENGHIS, "Slot6", true);
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "...any man would be [ffffff]lucky[-] \nto have you [ffffff]groom his hair[-]...!"));

        yield return StartCoroutine(Pause(0.3f));
        // Genghis gets his first portrait only after a 0.3 pause, just before his first line. The
        // portrait paths are used exactly as spelled in the resources.
        SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Oh, you have [ffffff][p0.3]GOT[-] to be \n[ffffff]kidding me[-]!"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Commander [ffffff]Genghis[-][p0.3]! Sir, \nthis [ffffff]isn\'t what it looks like[-]!"));

        // Genghis moves from Mad to Sarcastic for this line and back to Mad two statements later.
        SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Oh good[p0.2], then there\'s \nr[p0.2]-r[p0.2]-really no reason for me \nto [ffffff]claw[-] you in the [ffffff]mouth[-][p0.3]! \nWhy don\'t you [ffffff]come closer[-]?"));

        SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");
        // Both changes are issued together, so Lady Felice's Confounded portrait and Genghis's
        // return to Mad take effect before her plea.
        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "Brother[p0.3]! Do [ffffff]not harm[-] him[p0.3]! \nI [ffffff]forbid[-] it!"));

        SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
        // Genghis's last two lines run consecutively with no portrait change or pause between
        // them.
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Stay out of this, Lizzie[p0.2]! I\'ve \nbeen [ffffff]thumping my tail[-] at \nthis [p0.1]jackass since [ffffff]day one[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]You [ffffff]watch your back[-][p0.2], \nmonkey-face[p0.4], because you \njust made [ffffff]my list[-]!"));

        // Teardown: dimmer off, the three characters removed, a 0.1 pause, fade out, a 0.5 pause,
        // then EndStory once that pause completes.
        DimmerOff();

        RemoveCharacter(DialogueCharacter.LADYFELICE, true);
        RemoveCharacter(DialogueCharacter.PLAYER, true);
        RemoveCharacter(DialogueCharacter.GENGHIS, true);

        yield return StartCoroutine(Pause(0.1f));
        FadeOut();
        yield return StartCoroutine(Pause(0.5f));

        EndStory();
    }

    /// <summary>
    /// Calls base.Start before setting the skip button anchor to the top-left side, so the base
    /// class's start-up runs first.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
    }
}
