using UnityEngine;
using System.Collections;
using PS.Utils;





/// <summary>
/// Template for a mission briefing.
/// </summary>
public class MissionBriefingTemplate : BaseBriefing {

    /// <summary>
    /// Skeleton for new briefings: keep the setup and teardown order and add dialogue between
    /// Ruth's entrance and DimmerOff.
    /// </summary>
    public override IEnumerator BeginDialogue() {

        // Preload dialogue characters
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);

        // Set environment: briefing
        yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));

        // Get the slide
        briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        // Resets the slide shader so no previous image shows before the first SetSlide.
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

        // The caption text is left empty for each mission to fill in.
        yield return StartCoroutine(Say(DialogueCharacter.NONE, ""));

        yield return StartCoroutine(Pause(1));


        // Boss enters!
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");

        yield return StartCoroutine(Pause(0.5f));


        DimmerOff();
        SetSlide(null);
        RemoveCharacter(DialogueCharacter.RUTH);

        yield return StartCoroutine(Pause(0.1f));


        // Prep for end
        FadeOut();
        yield return StartCoroutine(Pause(0.5f));

        Logger.Log("Ending Dialogue", "default");

        // This template ends without ShowSummary, unlike the concrete briefings.
        EndStory();
    }
}
