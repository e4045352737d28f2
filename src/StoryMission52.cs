/*
 * Plays a bar scene among JACQUES, PETERBOT and the player as one coroutine. JACQUES and PETERBOT
 * are created before FadeIn with false as the third argument, and the player joins midway with
 * true. Lines run as awaited Say calls whose arguments travel in one object array, some with
 * SPECIAL_INTERRUPT as a third element. Most emotion changes bracket a single line: they are set
 * before the Say and reset to default after it. PETERBOT is removed before the last two lines and
 * the remaining pair at the end, before the fade-out and EndStory, while Start anchors the skip
 * button bottom right.
 */
using UnityEngine;
using System.Collections;

public class StoryMission52 : BaseDialogue 
{
    #region Implementation of abstract BaseDialogue

    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        // Preload the main cast.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PETERBOT);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

        // Set the environment.
        yield return StartCoroutine("SetEnvironment", StoryEnvironment.Bar);

        // These two are created before the fade-in, so both are already placed when the scene
        // becomes visible. They pass false as the third argument, while the player, added later,
        // passes true.
        CreateCharacter(DialogueCharacter.JACQUES, "Slot4", false, DialogueCharacter.EMO_JACQUES_SOUR);
        CreateCharacter(DialogueCharacter.PETERBOT, "Slot1", false);
        
        // Wait for two frames to ensure the environment has finished loading and is ready to display.
        yield return StartCoroutine("Pause", 0.1f);

        // Fade in from black.
        FadeIn();

        // Wait for a bit before dialogue starts.
        yield return StartCoroutine("Pause", 0.5f);
        // Pauses of 0.5 and 0.2 run back to back, making 0.7 between FadeIn and PETERBOT's first
        // line.
        yield return StartCoroutine("Pause", 0.2f);

        // Line 1
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "[s1.2]Sir, I [ffffff]must insist[-][p0.4]! You've \nalready had [ffffff]two bottles[-]." });

        // Line 2
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "What are you [ffffff]going to do[-][p0.2], you \n[ffffff]traffic light[-] on [ffffff]legs[-][p0.4]? Complain \nto ze [ffffff]Snack-o-Mat[-] again?"});
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);

        // Line 3
        SetCharacterEmotion(DialogueCharacter.PETERBOT, true, DialogueCharacter.EMO_PETERBOT_EXCITED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "No, sir[p0.3]. [p0.2]Citing [ffffff][p0.2]military \n[p0.4]regulation[-]: [s1.3]any pilot \n[ffffff]inebriated[-] or [ffffff]similarly \nincapable[-] of--" });
        SetCharacterEmotion(DialogueCharacter.PETERBOT, true, DialogueCharacter.EMO_PETERBOT_DEFAULT);

        // Line 4
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_SOUR, 0f);
        // This Say carries SPECIAL_INTERRUPT as a third array element. The PETERBOT line just
        // before it ends in a dash, and the same pairing recurs for each interrupting line below.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "You want me [ffffff]off[-] the [ffffff]flight \nroster[-][p0.4]? Is that it[p0.4]? [ffffff]Go ahead[-][p0.5]! \n[s0.9]It's probably [ffffff]for ze best[-].", SPECIAL_INTERRUPT });
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);

        // The player joins only after JACQUES' outburst, with true as the third argument and a sad
        // face given at creation.
        CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true, DialogueCharacter.EMO_ACE_SAD);

        // Line 6
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.2]Sir, are you [ffffff]alright[-][p0.3]? They say \nyou [ffffff]crash-landed[-]!" });

        // Line 7
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "They're right[p0.4]. [ffffff]Slammed[-] into ze \n[ffffff]runway[-][p0.3]. One Leghorn down[p0.4]. \n[ffffff]Lucky[-] I made it out [ffffff]alive[-]." });
        
        // Line 9
        SetCharacterEmotion(DialogueCharacter.PETERBOT, true, DialogueCharacter.EMO_PETERBOT_EXCITED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "[ffffff]Relationship[-] detected[p0.6]! [s1.2]Mr. \nFerrara[p0.2], this human unit \n[ffffff]refuses[-] to return to [ffffff]normal \noperation[-][p0.4]. I fear [ffffff]termination[-] \nis our only--" });
        // PETERBOT is reset right after his line, before the player's interrupting line starts.
        SetCharacterEmotion(DialogueCharacter.PETERBOT, true, DialogueCharacter.EMO_PETERBOT_DEFAULT);

        // Line 10
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "What happened[p0.2], Jacques?", SPECIAL_INTERRUPT });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 11
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "A big old [ffffff]Tyrannofortress[-][p0.5]. \nTook out my [ffffff]primary thrusters[-][p0.25], \n[ffffff]life support[-][p0.25], [ffffff]shields[-]..."});

        // Line 12
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "[s1.1]Sir, you were operating \n[ffffff]outside[-] of [ffffff]safety protocols[-][p0.4]! \nAnd let us [ffffff]not forget[-] your \n[ffffff]defective[-]--" });
        
        // Line 13-ish
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_SOUR, 0f);
        // JACQUES turns sour again with 0f, as before his first interrupt, and is reset to default
        // right after this line.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "[s1.1]Pits of Procyon, if you bring \nup zee [ffffff]eyepatch[-] one more time[p0.3], \nze [ffffff]next glass[-] of peppermint \nlemonade goes [ffffff]all over your \nmotherboard[-]! ", SPECIAL_INTERRUPT });
        SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);
        // The player's confounded face is set between lines, so it is in place when the next
        // question starts.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);

        // Line 13
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "You engaged a [ffffff]Tyrannofortress[-][p0.5]? \nIn a [ffffff]heavy fighter[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 14
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "What, did your [ffffff]textbooks[-] \nadvise [ffffff]against[-] that[p0.4]? Kid, we \neither start [ffffff]taking chances[-][p0.2], \nor the [ffffff]dinosaurs[-] will [ffffff]take \nEarth[-][p0.4]. You can bet on that." });

        // Line 15
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "Sir, the [ffffff]odds[-] of a [ffffff]Leghorn[-] \nsuccessfully [ffffff]engaging[-] a \n[ffffff]Tyrannofortress[-] are [ffffff]one[-] in--" });

        // Line 16
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Hey, math club[p0.2]! [ffffff]Calculate[-] the \n[ffffff]odds[-] of a [ffffff]Leghorn[-] successfully \n[ffffff]engaging empty space[-][p0.2], will you?", SPECIAL_INTERRUPT });

        // Line 17
        yield return StartCoroutine("Pause", 0.2f);
        // Both emotions change after a 0.2 pause and before PETERBOT's garbled line, which is made
        // mostly of dots and bracket tags.
        SetCharacterEmotion(DialogueCharacter.PETERBOT, true, DialogueCharacter.EMO_PETERBOT_EXCITED);
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PETERBOT, "Calcu-[p0.3]-.[p0.2].[p0.4]frr[p0.1].[p0.1].......[p0.3].[p0.1].[p0.1]....[p0.4]rrr[p0.1]...[p0.3].....[p0.2]....[p0.4].." });

        // PETERBOT is removed as soon as that line ends, so the last two lines play with only the
        // player and JACQUES on stage.
        RemoveCharacter(DialogueCharacter.PETERBOT, true);

        // Line 19
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Wha-[p0.3]- What was [ffffff]that[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 20
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "I made him [ffffff]divide by zero[-]..[p0.3]. \nOnly way to [ffffff]shut him up[-] \nfor a [ffffff]while[-]." });

        // Drop out.
        yield return StartCoroutine("Pause", 0.3f);

        // After the final 0.3 pause, the dimmer goes off and both characters are removed. Pauses
        // of 0.1 and 0.5 then surround FadeOut before EndStory.
        DimmerOff();
        RemoveCharacter(DialogueCharacter.PLAYER, true);
        RemoveCharacter(DialogueCharacter.JACQUES, true);

        yield return StartCoroutine("Pause", 0.1f);

        FadeOut();
        yield return StartCoroutine("Pause", 0.5f);

        // End the dialogue. 
        EndStory();
    }
    #endregion

    #region Base overrides

    /// <summary>
    /// The base setup runs first, and the skip button anchor set afterwards is bottom right here
    /// rather than bottom left.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Call to move the skip button to the bottom right corner.
        SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
    }
    #endregion
}
