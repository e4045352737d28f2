/*
 * Plays one scripted story scene as a single Unity coroutine. It preloads three characters and
 * sets the crew-quarters environment. It then steps through a fixed sequence of fades, pauses,
 * character entries, portrait swaps and spoken lines, and finally clears the stage and calls
 * EndStory. Each `yield return StartCoroutine(...)` suspends BeginDialogue until that nested
 * coroutine (SetEnvironment, Pause or Say) finishes, so lines play strictly in source order. Calls
 * that are not yielded, such as CreateCharacter, SetCharacterEmotion, FadeTo and PlaySound, are
 * issued and the script moves straight on. Start only adds a skip-button placement after the base
 * class's own start-up.
 */
using UnityEngine;
using System.Collections;

public class StoryMission23 : BaseDialogue
{
    /// <summary>
    /// The scene's timing is entirely the order of statements here. A SetCharacterEmotion placed
    /// before a Say is issued before that line starts. Moving it below the Say means it is issued
    /// only after the awaited line has finished.
    /// </summary>
    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue","default");

        // Every character who appears in this scene is preloaded here, before the environment is
        // set and ahead of each one's first CreateCharacter call.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);

        // Awaited, so no fade, caption or character work begins until SetEnvironment's coroutine
        // completes.
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Quarters));

        // The colour is given as 0–255 components divided by 255: 0/255 = 0, 138/255 ≈ 0.541,
        // 197/255 ≈ 0.773, with alpha 1. FadeTo is not yielded, so the pauses that follow are what
        // separate it from the first caption.
        FadeTo(new Color(0f/255.0f, 138.0f/255.0f, 197.0f/255.0f, 1.0f),0.3f);
        yield return StartCoroutine(Pause(0.1f));

        // This 0.5 pause and the 0.1 pause just above run back to back before the caption.
        yield return StartCoroutine(Pause(0.5f));
        // DialogueCharacter.NONE is the speaker for the time-and-place caption, which is not tied
        // to any created character.
        yield return StartCoroutine(Say(DialogueCharacter.NONE, "Crew quarters, 4:00 am."));

        // The optional fourth argument sets the starting portrait resource. SPECTER's
        // CreateCharacter below omits it and so takes whatever default CreateCharacter uses.
        CreateCharacter(DialogueCharacter.PLAYER, "Slot4", true, "Story/StoryCharacters/StoryCharacterAceSad");
        yield return StartCoroutine(Pause(0.6f));
        // `[ffffff]...[-]` is NGUI colour markup that draws the wrapped words in white. The `[pN]`
        // and `[sN]` tags and the `\n` breaks are passed through to Say. The `\'` escapes are
        // legal but not required inside a C# double-quoted string.
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Commander Specter[p0.4]? Ma\'am[p0.7]?\n [s0.6]Are you [ffffff]still there?[-]"));

        yield return StartCoroutine(Pause(0.5f));
        CreateCharacter(DialogueCharacter.SPECTER, "Slot3", true);
        yield return StartCoroutine(Pause(0.3f));
        // The player's portrait is swapped to Confounded just for this protest and set back to Sad
        // before Specter answers.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Can you please [ffffff]stop staring[-] \nat me now[p0.4]? I really need to \n[ffffff]get some sleep[-]."));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
        yield return StartCoroutine(Pause(0.2f));
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "You\'ve been [ffffff]sleeping[-] soundly, \n[ffffff]70 percent[-] of the time[p0.4]. [s1.5]Three \nparts [ffffff]fetal position[-][p0.3], one part\n[ffffff]Zhebov Quadrilateral[-][p0.2], if \nyou\'re keeping a [ffffff]journal[-]."));

        yield return StartCoroutine(Pause(0.2f));
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "I-[p0.5]- Look, [ffffff]Commander Rogers[-] \nsaid we\'ll be going after \n[ffffff][p0.4]freighters[-] tomorrow[p0.5]. I really--"));

        // Specter's portrait alternates between the Sweet and Default resources from line to line.
        // Each swap is a separate call naming a full path under Story/StoryCharacters.
        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Shush[p0.5]! It\'ll [p0.2]be [ffffff]fun[-]!"));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "You [ffffff]turbo[-] in and [p0.2]pluck the \n[ffffff]daisy[-] first[p0.4]! Pluck[p0.4], pluck[p0.4], [ffffff]pluck![-]"));

        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Then you take your time \nwith the [ffffff]escort[p0.3], one by one.[-]"));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[s1.5]Like [ffffff]petals[-]-[p0.6]- He loves me[p0.35]! \nHe loves me not[p0.35]! \n[ffffff]See[p0.6]?[-] Fun!"));

        // Two portraits are changed here with no pause between them, so both are issued before the
        // pause and the player's next line.
        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        yield return StartCoroutine(Pause(0.2f));
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Ma\'am[p0.3], I really don\'t--"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
        yield return StartCoroutine(Pause(0.3f));
        // Resources.Load returns null when nothing exists at SFX/LightSwitch, and the `as` cast
        // also gives null if the asset is not an AudioClip. The sound is started without waiting.
        SoundManager.Instance.PlaySound(Resources.Load("SFX/LightSwitch") as AudioClip, false);

        // Fades to opaque white (every component 1) right after the light-switch sound. This is a
        // separate FadeTo from the blue one at the start.
        FadeTo(new Color(1f,1f,1f,1f),0.2f);
        yield return StartCoroutine(Pause(0.4f));

        // Jacques enters in Slot6 only after the 0.4 pause following the white fade, and is
        // created directly with his Mad portrait.
        CreateCharacter(DialogueCharacter.JACQUES, "Slot6", true, "Story/StoryCharacters/StoryCharacterJacquesMad");

        yield return StartCoroutine(Say(DialogueCharacter.JACQUES, "[s1.4]Pits of Procyon[p0.3], \nwhat\'s all zis [ffffff]commotion?[-]"));

        // Jacques is reset to Default while Specter answers him.
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Kid\'s going to strike his [ffffff]first \nfreighters[-] tomorrow[p0.6]. [ffffff]Anxiety[-]."));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "I\'m anxious [ffffff]because--[-]"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
        // Both portraits change together before Jacques's line: the player back to Sad, Jacques to
        // Mad.
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesMad");
        yield return StartCoroutine(Say(DialogueCharacter.JACQUES, "He\'s [p0.3]anxious [ffffff]because[-] you fill \nhis head with your [ffffff]nonsense[-][p0.5]. \nDid she give you her \n[ffffff]daisy petals speech[-][p0.2], boy?"));

        SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
        yield return StartCoroutine(Pause(0.3f));
        yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Sir, I--"));

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
        yield return StartCoroutine(Say(DialogueCharacter.JACQUES, "Look, you go up against a [ffffff]big \nship[-][p0.4], you take out zee [ffffff][p0.3]escort \nfirst[-][p0.4]. Draw them away, make \nquick work of them[p0.3]. \nIt\'s [ffffff]Space Combat 101[-]."));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterMad");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[ffffff]Snooze Combat 101[-][p0.3]. High \ntime someone [ffffff]taught[-] the \nkid some [ffffff]passion[-]!"));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
        yield return StartCoroutine(Pause(0.6f));

        SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesMad");
        yield return StartCoroutine(Say(DialogueCharacter.JACQUES, "I will-[p0.4]- [s1.5]I will have you know\nthere is a [ffffff]difference[-] between \n[ffffff]passionate[-] and [ffffff]reckless[-][p0.2]. Not\nthat [ffffff][p0.3]YOU[-] [s1.5]ever [ffffff]appreciated it[-]."));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Ooh, [ffffff]which is the one[-]  where \nyou\'re an old [ffffff]sourpuss[-] who \nhas way [ffffff]less kills[-] than me?"));

        SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");
        yield return StartCoroutine(Pause(0.3f));

        SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterMad");
        yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "And I\'m not even counting kills \nfrom [ffffff]hand to hand[-] combat \nor [ffffff]poison darts[-]."));

        // Teardown runs in this order: dimmer off, all three characters removed, a 0.1 pause, fade
        // out, a 0.5 pause, then EndStory. EndStory is reached only after the last awaited pause
        // completes.
        DimmerOff();

        RemoveCharacter(DialogueCharacter.PLAYER,true);
        RemoveCharacter(DialogueCharacter.JACQUES,true);
        RemoveCharacter(DialogueCharacter.SPECTER,true);

        yield return StartCoroutine(Pause(0.1f));
        FadeOut();
        yield return StartCoroutine(Pause(0.5f));

        EndStory();
    }

    /// <summary>
    /// base.Start runs first, so whatever set-up the base class performs happens before the skip
    /// button's anchor is set to the top-left side.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
    }
}
