/*
 * Plays the briefing for the attack on the dreadnought as one coroutine. It preloads Ruth,
 * switches to the briefing environment and resets the slide, then plays a location caption and
 * Ruth's lines with one mission slide and an angry portrait around two lines. It ends with the
 * fade-out, the awaited summary and EndStory. Each yielded StartCoroutine completes before the
 * next step starts.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

/// <summary>
/// Mission no. 6: second interactive cutscene - final battle before the Earth gets invaded.
/// </summary>
public class Mission62Briefing : BaseBriefing {

    public override IEnumerator BeginDialogue() {

        // Preload dialogue characters
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);

        // Set environment: briefing
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));

        // Get the slide
        briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        // Runs after the awaited SetEnvironment, because the slide is found under
        // currentEnvironmentGO. _Progress and the texture are cleared so the first slide starts
        // from a blank material.
        briefingSlide.material.SetFloat("_Progress", 0.0f);
        briefingSlide.material.mainTexture = null;


        // Slide path (optional)
        string slidePath = "Story/Briefings/TutorialMission/";


        // No slide:
        SetSlide(null);
        yield return StartCoroutine(Pause(0.1f));


        // Start fade-in
        FadeIn();
        yield return StartCoroutine(Pause(0.5f));

        // Date & time info, first slide
        SetSlide(slidePath + "BriefingTutorialLogo");

        // A caption with speaker NONE sets the scene before Ruth is created.
        yield return StartCoroutine(Say(DialogueCharacter.NONE, "Mars, \n22:00 hours"));

        yield return StartCoroutine(Pause(1));


        // Boss enters!
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");

        yield return StartCoroutine(Pause(0.5f));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Alright, Proton Riders[p0.4]. We \nhave [ffffff]caught up[-] with the \ndinosaur [ffffff]dreadnought[-]."));

        // The angry portrait stays on for two consecutive lines and is then reset to default.
        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "It is currently moving towards \na [ffffff]jump point[-] in the far orbit \nof [ffffff]Mars[-][p0.2], no doubt [ffffff]preparing[-] a \nfinal jump to [ffffff]Earth[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "This..[p0.4]. [p0.4]thing has been in our \nspace [ffffff]long enough[-][p0.4]. If we don't \nstop it now[p0.2], there is no \ntelling what [ffffff]havoc[-] it will \nwreak on our [ffffff]homeworld[-]."));

        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");

        // The slide changes only once, just before the lines that assign the strike wing.
        SetSlide(slidePath + "BriefingMission62Jump");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[p0.3]Specter, [p0.3]Genghis, [p0.3]Jacques, \nAce[p0.6]. You'll be our [ffffff]main strike \nforce[-], wing Alpha[p0.4]. Specter and \nJacques in [ffffff]bombers[-][p0.2], Genghis \nand Ace in [ffffff]Junebugs[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "You'll make a [ffffff]jump[-] from our \nposition to the [ffffff]dreadnought's \nwhereabouts[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Terran [ffffff]imaging satellites[-] show \nthat the dreadnought seems to \nbe [ffffff]moving without[-] an [ffffff]escort[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "If that's the case, use your \n[ffffff]torpedoes[-] to take her out[p0.5]. If \nnot[p0.2], Genghis and Ace will deal \nwith any [ffffff]fighters[-] she may have \naround."));


        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "We'll be [ffffff]monitoring[-] you \nthrough Sol's [ffffff]satellite \nnetwork[-][p0.3]. Good luck and \ngodspeed[p0.4]! Proton Riders..[p0.4]. [ffffff]GO![-]"));

        // Stage cleanup comes before the fade-out and summary. EndStory must stay last, after the
        // summary coroutine has finished.
        DimmerOff();
        SetSlide(null);
        RemoveCharacter(DialogueCharacter.RUTH);

        yield return StartCoroutine(Pause(0.1f));

        // Prep for end
        FadeOut();
        yield return StartCoroutine(Pause(0.5f));

        Logger.Log("Ending Dialogue", "default");
        yield return StartCoroutine(ShowSummary());

        EndStory();
    }
}
