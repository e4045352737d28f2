/*
 * Plays the jump-point clearing briefing as one coroutine, in the same order as the other slide
 * briefings. It preloads, switches to the briefing environment, resets the slide and fades in with
 * a location caption. Ruth's lines follow with route slides and a portrait change, then the
 * fade-out, the awaited summary and EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;


/// <summary>
/// Briefing for clearing the jump points ahead of the dreadnought pursuit.
/// </summary>
public class Mission61Briefing : BaseBriefing {

    public override IEnumerator BeginDialogue() {

        // Preload dialogue characters
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);

        // Set environment: briefing
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));

        // Get the slide
        briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        // currentEnvironmentGO is read only after SetEnvironment has finished. The slide material
        // is then reset to _Progress 0 with no texture before the first SetSlide.
        briefingSlide.material.SetFloat("_Progress", 0.0f);
        briefingSlide.material.mainTexture = null;


        // Slide path (optional)
        string slidePath = "Story/Briefings/TutorialMission/";


        // No slide:
        SetSlide(null);
        yield return StartCoroutine(Pause(0.1f));


        // Start fade-in
        FadeIn();
        // FadeIn is not awaited, so this half-second pause lets the fade run before the caption
        // appears.
        yield return StartCoroutine(Pause(0.5f));

        // Date & time info, first slide
        SetSlide(slidePath + "BriefingTutorialLogo");

        yield return StartCoroutine(Say(DialogueCharacter.NONE, "Neptune, \n19:00 hours"));

        yield return StartCoroutine(Pause(1));


        // Boss enters!
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");

        yield return StartCoroutine(Pause(0.5f));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Please be quiet, [p0.4]everyone! We \nhave just [ffffff]completed the jump[-] \nto [ffffff]Sol[-][p0.3], and we're currently \nmoving to an in-system \njump point near [ffffff]Neptune[-]."));

        // The angry portrait lasts for this one line and is set back to default right after it.
        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The Terran military has not been \nable to slow down the dinosaur \n[ffffff]dreadnought[-][p0.6]. It has moved \n[ffffff]past Jupiter[-][p0.2], and it will reach \n[ffffff]Earth[-] in the [ffffff]next few hours[-]."));

        SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");


        yield return StartCoroutine(Pause(0.3f));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "We need to move fast[p0.4]! \n[ffffff]Genghis and Ace[-], you will \n[ffffff]clear out[-] the [ffffff]jump points[-] \nahead of us[p0.3]! Your [ffffff]Junebugs[-] \nare ready for launch."));


        // The two waypoint slides follow the spoken route, Alpha first and Beta second, each shown
        // just before the line that describes it.
        SetSlide(slidePath + "BriefingMission61Waypoint1");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Rocket to [ffffff]Waypoint Alpha[-] and \ndestroy any [ffffff]hostiles[-] you find \nthere[p0.4]! I wouldn't be surprised \nif [ffffff]Rex[-] left us a [ffffff]welcoming \ncommittee[-]."));

        SetSlide(slidePath + "BriefingMission61Waypoint2");

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "From there on, you can make \nthe [ffffff]jump to Saturn[-][p0.2], where \nyou'll find our second jump \npoint[p0.2], [ffffff]Waypoint Beta[-]."));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Again, [ffffff]engage and destroy[-] any \ndinosaur ships[p0.4]. We [ffffff]can't risk[-] \ndelaying our [ffffff]pursuit[-] of the \ndreadnought to deal with an \nenemy [ffffff]counter-attack[-]."));

        yield return StartCoroutine(Pause(0.3f));

        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Any questions[p0.6]? Get moving, \nthen[p0.4]. Proton Riders [ffffff]GO[-]!"));


        // The dimmer, slide and Ruth are cleared before FadeOut, so the fade starts from an empty
        // stage.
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
