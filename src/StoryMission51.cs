/*
 * Plays a conversation in the quarters between the player and HERBERT as one coroutine. It
 * preloads both characters, sets the environment and fades in, then alternates awaited Pause and
 * Say calls with emotion changes. It overrides only BeginDialogue, so the inherited Start and
 * Update run unchanged, and unlike the hangar scenes it does not call LoadEnvironment before
 * SetEnvironment.
 */
using System.Collections;

public class StoryMission51 : BaseDialogue 
{
    public override IEnumerator BeginDialogue()
    {
        PS.Utils.Logger.Log("Starting Dialogue", "default");

        // Preload the main cast.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

        // Set the environment.
        yield return StartCoroutine("SetEnvironment", StoryEnvironment.Quarters);

        // Fade in from black.
        FadeIn();

        // Wait for a bit before dialogue starts.
        yield return StartCoroutine("Pause", 0.5f);
        // The two pauses run back to back, 0.5 then 0.1, so 0.6 passes after the fade-in before
        // the player appears, and another 0.5 before HERBERT does.
        yield return StartCoroutine("Pause", 0.1f);

        CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
        yield return StartCoroutine("Pause", 0.5f);

        CreateCharacter(DialogueCharacter.HERBERT, "Slot6", true, DialogueCharacter.EMO_HERBERT_MAD);

        // Line 1
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "[s1.1]Ace[p0.2]! [ffffff]Meeting[-] in the [ffffff]briefing \nroom[-][p0.5]! Come on, man[p0.3], get the \n[ffffff]lead out[-]!" });
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, DialogueCharacter.EMO_HERBERT_DEFAULT);

        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);

        // Line 2
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Herbert[p0.2], what's going on[p0.4]? \nThe [ffffff]whole deck[-] smells like..[p0.5]. \n[ffffff]grape juice[-]?" });
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

        // Line 3
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "Yeah, that[p0.5]. That's the [ffffff]gas \ngiant[-] we're [ffffff]parked in[-][p0.5]. Hear the \n[ffffff]croaking[-] sounds, too[p0.3]? That's \n[ffffff]gravity[-] tearing at the ship." });

        // Line 4
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[ffffff]Any port[-] in a [ffffff]storm[-], huh[p0.6]? Are \nwe [ffffff]hiding[-] from the..[p0.4]. the--" });

        // Line 4
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "We're calling it a \n[ffffff]\"dreadnought\"[-][p0.5]. I've been \ngoing over the [ffffff]sensor logs[-][p0.2], \nand it looks like they're \n[ffffff]moving on[-] to [ffffff]Earth[-].", SPECIAL_INTERRUPT });

        // Line 5
        yield return StartCoroutine("Pause", 0.3f);
        // HERBERT turns agitated for this single line and goes back to default right after it,
        // leaving the player's face as it was.
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, DialogueCharacter.EMO_HERBERT_AGITATED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "They left us a bunch of \n[ffffff]cruisers[-][p0.1], though[p0.2], so we have \n[ffffff]plenty [-]to [ffffff]hide from[-]!" });
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, DialogueCharacter.EMO_HERBERT_DEFAULT);

        // Line 6
        SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_SAD, 0f);
        yield return StartCoroutine("Pause", 0.3f);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[s1.2][ffffff]Double-Doctor Proton[-] will get \nus [ffffff]out of here[-][p0.5]! You'll see[p0.2], \nHerbert[p0.3], he'll have this [ffffff]ship \npatched up[-] in no time." });

        // Line 7
        SetCharacterEmotion(DialogueCharacter.HERBERT, true, DialogueCharacter.EMO_HERBERT_AGITATED);
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "I [ffffff]hope[-] so, Ace[p0.6]. Without the \n[ffffff]Proton Riders[-][p0.2], I [ffffff]don't think[-] \nEarth's [ffffff]defense force[-] has \nanything that can [ffffff]take on[-] \na [ffffff]ship[-] like that." });

        // Drop out
        DimmerOff();
        // Both characters are removed after the dimmer is turned off, and one 0.1 pause then
        // separates this from the fade-out.
        RemoveCharacter(DialogueCharacter.PLAYER, true);
        RemoveCharacter(DialogueCharacter.HERBERT, true);

        // Wait for one more frame.
        yield return StartCoroutine("Pause", 0.1f);

        FadeOut();
        yield return StartCoroutine("Pause", 0.5f);
        EndStory();
    }
}
