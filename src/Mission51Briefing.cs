/*
 * Runs a longer slide briefing with only Ruth on stage. After loading the briefing environment and
 * resetting its slide texture, it walks through six slides in turn while Ruth's portrait switches
 * between mad and default around key lines. Every Say and Pause is yielded, so a slide set just
 * before a line stays up through that line and any later ones until the next SetSlide replaces it.
 * Only Ruth is preloaded, matching the only character created here. The script ends with the same
 * teardown, summary and EndStory sequence as the other slide briefings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission51Briefing : BaseBriefing
{
	public Mission51Briefing() : base()
	{
	}
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		yield return this.StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		// Depends on SetEnvironment having completed, because it searches the environment object
		// for BGPanel/Slide. If that child is missing, Find returns null and GetComponent throws.
		this.briefingSlide = this.currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Resets the slide material to _Progress 0 with no texture, so the SetSlide(null) that
		// follows starts from an empty slide.
		this.briefingSlide.material.SetFloat("_Progress", 0f);
		this.briefingSlide.material.mainTexture = null;
		string slidePath = "Story/Briefings/TutorialMission/";
		this.SetSlide(null, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeIn();
		yield return this.StartCoroutine("Pause", 0.5f);
		this.SetSlide(slidePath + "BriefingTutorialLogo", true);
		// The first entry, NONE, marks a caption with no speaker. The array is the one argument
		// the string form of StartCoroutine can pass on to Say.
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.NONE, "Halcyon System, 21:00 hours" });
		yield return this.StartCoroutine("Pause", 1f);
		this.CreateCharacter(DialogueCharacter.RUTH, "Slot1", true, string.Empty);
		yield return this.StartCoroutine("Pause", 0.5f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Please sit down, Proton \nRiders[p0.6]. Here's our [ffffff]situation[-][p0.4]: \nFifty minutes ago[p0.2], we \ncompleted an [ffffff]emergency jump[-] \nto the [ffffff]Halcyon[-] system..." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "...and we are currently [ffffff]hiding[-] \nin the [ffffff]atmosphere[-] of Halcyon \n4a[p0.2], a class 3 [ffffff]gas giant[-]." });
		// Mood changes apply at once and last until the next SetCharacterEmotion; this one spans
		// two lines before the reset to default.
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "The [ffffff]Discordia[-] has been [ffffff]badly \ndamaged[-] by the dinosaur \n[ffffff]dreadnought[-][p0.1], which we believe \nis now [ffffff]en route[-] to the [ffffff]Sol[-] \nsystem." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "At least three Thagomizer \n[ffffff]cruisers[-] have [ffffff]followed[-] us to \nHalcyon[p0.4]. They have sent out \n[ffffff]dozens of patrols[-] searching \nfor us." });
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1f);
		// Slide paths join slidePath with a name: slidePath + BriefingMission51JB gives
		// Story/Briefings/TutorialMission/BriefingMission51JB. This slide stays up for the next
		// four lines.
		this.SetSlide(slidePath + "BriefingMission51JB", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "We're in possession of three \n[ffffff]prototypes[-] of the [ffffff][p0.2]Junebug[-] \nmedium fighter[p0.3]. These ships \nhave powerful engines that can \nsustain a [ffffff]continuous turbo[-]..." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "...making them the [ffffff]fastest[-] \nships at our disposal." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "They also sport an [ffffff]array[-] of \nthree [ffffff]alternately firing[-] \n[ffffff]proton cannons[-][p0.3], which are \nineffective from afar[p0.2], but \ndevastating at [ffffff]close range[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[ffffff]Specter[-] and [ffffff]Ace[-] have been \noperating [ffffff]alongside[-] Junebugs \n[ffffff]before[-][p0.3]. They'll be flying the \nfirst two of them[p0.2]. The third \ngoes to [ffffff]Peterbot[-]." });
		this.SetSlide(slidePath + "BriefingMission51PeterSpecter", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[ffffff]Specter[-] and [ffffff]Peterbot[-] will each \nturbo through the [ffffff]atmosphere[-][p0.3], \n[ffffff]surfacing[-] at different \nwaypoints, designed to [ffffff]draw \nRex away[-] from our location." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Ace[p0.2], your job will be to \n[ffffff]deliver a message[-] to the \nTerran [ffffff]military[-][p0.3], requesting \n[ffffff]supplies[-] we need for our \nrepairs." });
		this.SetSlide(slidePath + "BriefingMission51Satellite", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "We have an old [ffffff]comm \nsatellite[-], hidden in an \n[ffffff]asteroid field[-] in [ffffff]far orbit[-]. " });
		// The route is shown leg by leg: Waypoints1 stays up for one line, and Waypoints2 for the
		// next two.
		this.SetSlide(slidePath + "BriefingMission51Waypoints1", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "You will rocket to a jump \npoint [ffffff]just outside[-] the \n[ffffff]atmosphere[-][p0.4]. Detour through \n[ffffff]Waypoint [p0.1]Alpha[-] so that you \ndon't give away our location." });
		this.SetSlide(slidePath + "BriefingMission51Waypoints2", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "After you hyperjump[p0.2], proceed \ndirectly to our [ffffff]satellite[-] at \n[ffffff]Waypoint Gamma[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "As usual[p0.2], do a [ffffff]close fly-by[-] to \n[ffffff]automatically transmit[-] our \nmessage[p0.3]. Then get out of the \nasteroid field and [ffffff]jump home[-]." });
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Time is of the essence[p0.2], but if \nyou [ffffff]encounter hostiles[-] before \nthe first jump[p0.3], [ffffff]take them out[-][p0.4]. \nWe can't risk Rex finding us \nin our present condition." });
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Any questions[p0.6]? Okay[p0.3]. Keep your \n[ffffff]fingers[-] on the [ffffff]turbo buttons[-][p0.4]! \nProton Riders [ffffff]GO[-]!" });
		// DimmerOff, SetSlide(null) and RemoveCharacter run one right after another. Only the 0.1
		// second pause and the 0.5 second wait after FadeOut separate them from the summary.
		this.DimmerOff();
		this.SetSlide(null, true);
		this.RemoveCharacter(DialogueCharacter.RUTH, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeOut();
		yield return this.StartCoroutine("Pause", 0.5f);
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		// Yielding ShowSummary holds EndStory back until the summary coroutine completes.
		yield return this.StartCoroutine("ShowSummary");
		this.EndStory();
	}
}
