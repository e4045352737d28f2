/*
 * Plays a hangar repair scene as one coroutine. It preloads three characters, loads and sets the
 * hangar, and creates NEENA_AND_RANGER and DRDR before fading in, then steps through awaited Pause
 * and Say calls. The player enters midway and is moved from Slot2 to Slot1 with MoveCharacter, and
 * most emotions are set just before a line and reset right after it. Near the end a red screen
 * fade and an alert sound start together before the alert line, after which the cast leaves in two
 * stages and the scene dims, fades out and ends. Start places the skip button at the bottom left.
 */
using UnityEngine;
using System.Collections;

public class StoryMission53 : BaseDialogue 
{
    #region Implementation of abstract BaseDialogue

    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        // Preload the main cast.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.NEENA_AND_RANGER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);

        // Set the environment.
        LoadEnvironment(StoryEnvironment.Hangar);
        // LoadEnvironment is called before the SetEnvironment coroutine with the same hangar
        // value, so both calls must be changed together.
        yield return StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);

        // Wait for two frames to ensure the environment has finished loading and is ready to display.
        yield return StartCoroutine("Pause", 0.1f);

        // Load the first two characters (they don't need to use Slots, since they're not moving.
        CreateCharacter(DialogueCharacter.NEENA_AND_RANGER, "Slot6", false);
        // Both are created before FadeIn with false as the third argument, while the player,
        // created later, passes true.
        CreateCharacter(DialogueCharacter.DRDR, "Slot4", false);

        // Fade in from black.
        FadeIn();

        // Wait for a bit before dialogue starts.
        yield return StartCoroutine("Pause", 0.5f);

        // Together with the preceding pause, this makes 0.5 + 0.3 = 0.8 between FadeIn and the
        // first line.
        yield return StartCoroutine("Pause", 0.3f);

        // Line 1
        SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, DialogueCharacter.EMO_NEENA_RANGER_CONFOUNDED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NEENA_AND_RANGER, "Maybe the [ffffff]impedance [-]is \nwrong[p0.6]? Could it be the \nimpedance, [ffffff]Uncle Proton[-]?" });
        SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, DialogueCharacter.EMO_NEENA_RANGER_DEFAULT);

        // Line 2
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "[s1.2]Quantum decoupler..[p0.6]. \nZero-point condenser..[p0.5]. The \nanswer's [ffffff]right in front[-] of us[p0.5]! \nThink like an [ffffff]engineer[-], Neena[p0.1], \n[ffffff]not [-]like a [ffffff]physicist[-]!" });

        // Line 3
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NEENA_AND_RANGER, "[s1.1]Well[p0.2], have you [ffffff]looked[-] in \nthe [ffffff]manual[-]?" });

        // Line 4
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "[s1.1][ffffff]Never wrote[-] one[p0.4]. [ffffff]Hey[p0.5]![-] Hey, \nyou[p0.3]! [ffffff]Come here[-] for a sec!" });

        // Line 5
        yield return StartCoroutine("Pause", 0.4f);
        // After a 0.4 pause the player arrives in Slot2 with a happy face; a later step moves the
        // player to Slot1.
        CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, DialogueCharacter.EMO_ACE_HAPPY);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Sir[p0.5]! How go the [ffffff]repairs[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 6
        SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, DialogueCharacter.EMO_NEENA_RANGER_CONFOUNDED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NEENA_AND_RANGER, "Don't you [ffffff]wish[-] people would \n[ffffff]quit asking[-] that [ffffff]every five \nminutes[-][p0.2], Ranger?" });
        SetCharacterEmotion(DialogueCharacter.NEENA_AND_RANGER, true, DialogueCharacter.EMO_NEENA_RANGER_DEFAULT);

        // Line 7
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_HAPPY);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "Aah[p0.2], [ffffff]just the guy[-] I needed[p0.5]. \nCan you get [ffffff]your hands in \nthere[-][p0.3]? And[p0.2], you know[p0.2], [ffffff]hold on[-] \nto [ffffff]something crystally[-][p0.5]? Neena[p0.3], \nneutron wrench[p0.1], please?" });
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_DEFAULT);

        // Line 8
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_HAPPY, 0f);
        // The move is issued without waiting on it. The 0.5 pause that follows is the only gap
        // before the face resets and the silent line plays.
        MoveCharacter(DialogueCharacter.PLAYER, "Slot1");
        yield return StartCoroutine("Pause", 0.5f);
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "..." });

        // Line 9
        yield return StartCoroutine("Pause", 0.3f);
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_HAPPY);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "So?" });
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_DEFAULT);

        // Line 10
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED, 0f);
        // The confounded face, passed with 0f, is set before a 0.3 pause, so it shows during that
        // pause before the player's question.
        yield return StartCoroutine("Pause", 0.3f);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "So [ffffff]what[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 11
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "No searing alien [ffffff]heat[-][p0.5]? No \n[ffffff]electric shocks[-][p0.5]? Any [ffffff]shortness \nof breath[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);

        // Line 12
        yield return StartCoroutine("Pause", 1f);
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_HAPPY);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "Neena[p0.2], you [ffffff]paying attention[-][p0.5]? \nWhat we have here is [ffffff]called[-] a \n[ffffff][p0.2]\"blown fuse\"[-]." });
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_DEFAULT);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "You can [ffffff]go[-], son[p0.4]. I think we \ncan [ffffff]wrap it up--[-]" });

        // Line13
        FadeTo(new Color(1f, 0f, 0f, 1f), 0.3f);
        // The red fade, opaque over 0.3, and the alert sound start together without waiting.
        // Resources.Load returns null when nothing exists at that path, and the as cast also gives
        // null for an asset that is not an AudioClip.
        SoundManager.Instance.PlaySound(Resources.Load("SFX/S14Alert") as AudioClip, false);
        yield return StartCoroutine("Pause", 0.5f);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NEENA_AND_RANGER, "[ffffff]Red alert[-][p0.2], Ace!" });

        // NEENA_AND_RANGER and the player leave right after the alert line, so DRDR speaks the
        // last line alone before his own removal.
        RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER, true);
        RemoveCharacter(DialogueCharacter.PLAYER, true);

        // Line14
        yield return StartCoroutine("Pause", 0.5f);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "Of course[p0.5]! Right when you \n[ffffff]washed the car[-][p0.3], the [ffffff]birds \ncome back[-]." });

        RemoveCharacter(DialogueCharacter.DRDR, true);

        // Drop out.
        yield return StartCoroutine("Pause", 0.2f);

        // After the last removal, pauses of 0.2, 0.7 and 0.5 around DimmerOff and FadeOut total
        // 1.4 before EndStory.
        DimmerOff();

        yield return StartCoroutine("Pause", 0.7f);

        FadeOut();
        yield return StartCoroutine("Pause", 0.5f);

        PS.Utils.Logger.Log("Ending Dialogue", "default");

        // End the dialogue.
        EndStory();
    }
    #endregion

    #region Base overrides

    /// <summary>
    /// The base setup runs first, and the skip button is then anchored bottom left, as in
    /// StoryMission44AfterMission.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Call to move the skip button to the bottom left corner.
        SetSkipButtonAnchor(UIAnchor.Side.BottomLeft);
    }

    protected override void Update ()
    {
        base.Update();
	}
    #endregion
}
