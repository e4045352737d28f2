/*
 * Plays one scripted hangar conversation as a coroutine. BeginDialogue preloads four characters,
 * loads and sets the hangar scene and fades in. It then walks through the lines by starting the
 * inherited Pause and Say coroutines by name and waiting on each one. Characters are created,
 * given emotions and removed between lines, so a change made before a Say is in place while that
 * line runs, and a change after it waits until the line has finished. The closing steps remove the
 * cast, turn the dimmer off, fade out and call EndStory, and Start places the skip button at the
 * bottom left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryMission44AfterMission : BaseDialogue 
{
    #region Implementation of abstract BaseDialogue

    /// <summary>
    /// Each yield return StartCoroutine suspends this method until the started coroutine completes,
    /// so the steps below run strictly in order. Starting a coroutine by name accepts a single
    /// argument, which is why each Say call gets its speaker and text packed into one object array.
    /// </summary>
    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        // Preload the main cast.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);

        // Set the environment.
        LoadEnvironment(StoryEnvironment.Hangar);
        // LoadEnvironment is called before the SetEnvironment coroutine with the same hangar
        // value, so both calls must be changed together.
        yield return StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);

        // Wait for two frames to ensure the environment has finished loading and is ready to display.
        yield return StartCoroutine("Pause", 0.1f);

        // Fade in from black.
        FadeIn();

        // Wait for a bit before dialogue starts.
        yield return StartCoroutine("Pause", 0.5f);

        // Assemble cast.
        yield return StartCoroutine("Pause", 0.3f);
        // Ruth is alone on stage for the first line. The player and SPECTER are created only after
        // her Say returns.
        CreateCharacter(DialogueCharacter.RUTH, "Slot6", true, DialogueCharacter.EMO_RUTH_MAD);

        // Line 1
        yield return StartCoroutine("Pause", 0.3f);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Hangar to coxswain-[p0.4]- They're \n[ffffff]aboard[-][p0.4]! Emergency [ffffff]jump NOW[-]!" });

        CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
		CreateCharacter(DialogueCharacter.SPECTER, "Slot3", true);
        // The player's emotion is applied as a separate call here, whereas Ruth's was passed
        // straight into CreateCharacter as its fourth argument.
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);

        // Line 2
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "What happened, ma'am?" });
        
        // Line 3
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We've been [ffffff]videophoned[-] with \nour [ffffff]pants down[-][p0.3], that's what \nhappened[p0.6]. They took out our \n[ffffff]blast shield generators[-] and \nhalf our [ffffff]fuel supply[-]."});
        
        // Line 4
        SetCharacterEmotion(DialogueCharacter.RUTH, true, DialogueCharacter.EMO_RUTH_DEFAULT);
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        CreateCharacter(DialogueCharacter.DRDR, "Slot4", true);
        // Inside the text, [ffffff] opens a white-coloured span that [-] closes. The other bracket
        // tags are left in the string exactly as written.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "[s1.1]What's with all the \n[ffffff]ruckus[-][p0.5]? How's a fella \nsupposed to [ffffff]contain a \nblack [p0.1]hole[-] when you're \n[ffffff]shaking[-] the ship like that?" });

        // Line 5
        SetCharacterEmotion(DialogueCharacter.RUTH, true, DialogueCharacter.EMO_RUTH_MAD);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[s1.1]Are you [ffffff]kidding[-] me, Nikos[p0.4]? \nThree of our [ffffff]decks[-] are \n[ffffff]depressurized[-] thanks to that \nenormous [ffffff]death ray[-][p0.2], and you \n[ffffff]don't even notice[-]?" });
        
        // Line 6
        yield return StartCoroutine("Pause", 0.2f);
        SetCharacterEmotion(DialogueCharacter.RUTH, true, DialogueCharacter.EMO_RUTH_DEFAULT);

        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "Uh[p0.2].[p0.2].[p0.5]. Since we're [ffffff]taking \nstock[-][p0.3], I would [ffffff]stay away[-] from \n[ffffff]deck 12[-] as well[p0.5]. Right now, \n[ffffff]space-time[-] there is..[p0.6]. Well[p0.2], \nit's [ffffff]complicated[-]." });
        yield return StartCoroutine("Pause", 0.4f);
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_HAPPY);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "[ffffff]Unless[-] you like having [ffffff]volume[-] \nbut [ffffff]no surface[-][p0.3]! Then everything \nis [ffffff]hunky-dory[-][p0.2], really!" });
        SetCharacterEmotion(DialogueCharacter.RUTH, true, DialogueCharacter.EMO_RUTH_MAD);
        // This line holds only tags and dots, with audioOff at its front, so Ruth's turn carries
        // no words.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[audioOff][p0.1].[p0.1].[p0]." });
        
        // Line 7
        yield return StartCoroutine("Pause", 0.3f);
        SetCharacterEmotion(DialogueCharacter.DRDR, true, DialogueCharacter.EMO_DRDR_DEFAULT);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR, "Okay[p0.2], I'll [ffffff]get my tools[-][p0.6]. Have \nsomeone [ffffff]write[-] me a [ffffff]list[-] of\nwhat's broken!" });
        
        // Drop out.
        RemoveCharacter(DialogueCharacter.DRDR, true);
        // DRDR leaves before Ruth's next line, and the 0.5 pause separates that removal from her
        // speaking.
        yield return StartCoroutine("Pause", 0.5f);

        // Line 8
        SetCharacterEmotion(DialogueCharacter.RUTH, true, DialogueCharacter.EMO_RUTH_DEFAULT);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Alright[p0.2], now that our \n[ffffff]catastrophe-cake[-] has been \n[ffffff]frosted[-][p0.2], we need to find a way \nto [ffffff]hide[-] this ship[p0.4]. Rex will [ffffff]trace[-] \nour [ffffff]jump[-] in no time." });

        // Line 9
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER, "I may have an [ffffff]idea[-] \nabout that..." });

        // Fade out the dialogue.
        RemoveCharacter(DialogueCharacter.PLAYER, true);
        // All three remaining characters are removed together after the last line. The pauses that
        // follow add up to 0.2 + 1 + 0.5 = 1.7 before EndStory.
        RemoveCharacter(DialogueCharacter.RUTH, true);
        RemoveCharacter(DialogueCharacter.SPECTER, true);

        yield return StartCoroutine("Pause", 0.2f);
        DimmerOff();

        yield return StartCoroutine("Pause", 1f);
        FadeOut();
        yield return StartCoroutine("Pause", 0.5f);

        PS.Utils.Logger.Log("Ending Dialogue", "default");

        // End the dialogue.
        EndStory();
    }
    #endregion

    #region Base overrides

    /// <summary>
    /// The base setup runs first, and the skip button anchor is set after it.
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
