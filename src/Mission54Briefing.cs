/*
 * Plays a scripted briefing as one coroutine. It preloads two speakers, switches to the briefing
 * environment and resets the slide, then alternates slides, spoken lines, portrait changes and
 * pauses before fading out, showing the summary and ending the story. Each step yielded through
 * StartCoroutine finishes before the next begins, so the script runs strictly in order. Calls made
 * without a yield, such as FadeIn, SetSlide or CreateCharacter, are not waited on, and Pause
 * follows them wherever time has to pass.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;


/// <summary>
/// Briefing before the strike on the cruiser blocking the far-orbit jump point.
/// </summary>
public class Mission54Briefing : BaseBriefing {

    public override IEnumerator BeginDialogue() {

        // Preload dialogue characters
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
        // Genghis is preloaded although he speaks only one line later, so he is ready when he is
        // created midway through.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);

        // Set environment: briefing
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));

        // Get the slide
        briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        // The slide lookup reads currentEnvironmentGO only after the awaited SetEnvironment.
        // Transform.Find returns null if BGPanel/Slide is absent, and GetComponent on that throws.
        // The material then starts from _Progress 0 with no texture.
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

        // Speaker NONE shows the location caption. Text inside [ffffff]...[-] is NGUI colour
        // markup, and other bracketed tokens are passed to Say as written.
        yield return StartCoroutine(Say(DialogueCharacter.NONE, "Halcyon System, \n16:00 hours"));

        yield return StartCoroutine(Pause(1));


        // Boss enters!
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");

        yield return StartCoroutine(Pause(0.5f));

        // Line breaks are written into each string with \n, so any edit to the text needs its
        // breaks rebalanced by hand.
        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "All right[p0.2], ladies and \ngentlemen[p0.3], you've all seen the \n[ffffff]videocast[-][p0.5]. The [ffffff]dreadnought[-] has \nentered the [ffffff]Sol system[-] and is \nen route to [ffffff]Earth[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The good news is that we've \n[ffffff]patched up[-] this ship, and with \nyesterday's shipment of [ffffff]power \ncrystals[-], we should be able to \n[ffffff]reach Sol[-] in a [ffffff]single jump[-]."));


        // Change emotion
        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The bad news is that there's a \n[ffffff]Thagomizer[-] blocking our \n[ffffff]far-orbit jump point[-] out of \nthe system."));

        // Ruth's angry portrait covers only the previous line; each emotion lasts until the next
        // SetCharacterEmotion.
        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");

        SetSlide(slidePath + "BriefingMission54Teams");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "I want [ffffff]all hands[-] on deck for \nthis mission[p0.4]. The Vandenberg \nTriplets are already patrolling \nthe [ffffff]outer atmosphere[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Sneaky Jacques will head our \ndefense patrol[p0.4]. [ffffff]Genghis[-] will \nlead the [ffffff]strike team[-] against \nthe cruiser[p0.3], consisting of..."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "...[ffffff]Specter and Peterbot[-] in \n[ffffff]Junebugs[-], and [ffffff]Genghis and Ace[-] \nflying Tucan [ffffff]bombers[-]."));

        yield return StartCoroutine(Pause(0.4f));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "You will exit the atmosphere \non a [ffffff]direct route[-] to \nWaypoint [ffffff]Alpha[-][p0.3], perform an \n[ffffff]in-system jump[-] and head \nstraight for the [ffffff]cruiser[-]."));

        SetSlide(slidePath + "BriefingMission54Cruiser");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[ffffff]Specter and Peterbot[-] will \nengage their [ffffff]escort[-][p0.4]. [ffffff]Genghis \nand Ace[-][p0.3], you'll [ffffff]sit tight[-] \nuntil the escort is dealt with[p0.5]. \nNo heroics[p0.2], Genghis[p0.3]. Got it?"));

        // Introduce Genghis
        CreateCharacter(DialogueCharacter.GENGHIS, "Slot2");

        // Genghis is created for this single reply and removed right after, leaving Ruth alone on
        // screen.
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Hrmpf."));

        RemoveCharacter(DialogueCharacter.GENGHIS);

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "While you take out the \ncruiser[p0.3], we'll take [ffffff]Discordia[-] \nout of the [ffffff]atmosphere[-] and wait \nfor you near [ffffff]Waypoint Alpha[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[ffffff]Jump back[-] as soon as you can[p0.4]. \nWe have no time to lose[p0.2], and \n[ffffff]no room[-] for [ffffff]mistakes[-][p0.5]. Proton \nRiders..[p0.3]. [ffffff]GO[-]!"));

        // The closing order is dimmer off, slide cleared and Ruth removed, then a short pause and
        // the fade-out. The summary is awaited before EndStory runs last.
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
