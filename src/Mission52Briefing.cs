/*
 * Runs an escort-mission briefing as one coroutine in the briefing environment. It resets the
 * slide texture and shows a timestamp caption. Ruth then speaks over three successive slides, with
 * a short reply from the player in between. Yielded Say and Pause calls fix the order, while
 * non-yielded calls such as SetSlide, CreateCharacter and RemoveCharacter all take effect in the
 * gap between two lines. The script ends by clearing the dimmer, slide and character, fading out,
 * and showing the summary before ending the story.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission52Briefing : BaseBriefing
{
	public Mission52Briefing() : base()
	{
	}
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		yield return this.StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		// Reads currentEnvironmentGO only once SetEnvironment has finished. The environment must
		// hold a UITexture at BGPanel/Slide, or Find returns null and GetComponent throws.
		this.briefingSlide = this.currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Gives the slide a known starting state: _Progress at 0 and no main texture.
		this.briefingSlide.material.SetFloat("_Progress", 0f);
		this.briefingSlide.material.mainTexture = null;
		string slidePath = "Story/Briefings/TutorialMission/";
		this.SetSlide(null, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeIn();
		yield return this.StartCoroutine("Pause", 0.5f);
		this.SetSlide(slidePath + "BriefingTutorialLogo", true);
		// The \n inside the caption is a line break carried in the text passed to Say.
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.NONE, "Halcyon System, \n6:00 hours" });
		yield return this.StartCoroutine("Pause", 1f);
		this.CreateCharacter(DialogueCharacter.RUTH, "Slot1", true, string.Empty);
		yield return this.StartCoroutine("Pause", 0.5f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Good morning, Proton Riders[p0.4]! \nI'll get right to the point[p0.4]. [ffffff]Twenty \nminutes[-] from now, a Comet \nclass [ffffff]freighter[-] will be [ffffff]jumping[-] \ninto the [ffffff]upper atmosphere[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "The [ffffff]Morning Star[-] is carrying \n[ffffff]supplies[-] we need for \nDiscordia's repairs[p0.3], as well \nas a batch of [ffffff]power crystals[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "I want one of our [ffffff]Junebugs[-] to \nsafely [ffffff]escort[-] the freighter \nback to Discordia[p0.3]. We can not \nafford to lose its cargo." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Ace-[p0.3]- You've flown a Junebug \n[ffffff]before[-][p0.4]. Can you [ffffff]handle[-] this?" });
		// The player is created with no portrait path and stays on stage for exactly one reply.
		this.CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, string.Empty);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.PLAYER, "Yes, ma'am." });
		// The waypoint slide change and the player's removal happen together, so both are in place
		// when Ruth's next line starts.
		this.SetSlide(slidePath + "BriefingMission52Waypoints", true);
		this.RemoveCharacter(DialogueCharacter.PLAYER, true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Good[p0.3]. I want you in the air in \n[ffffff]ten minutes[-][p0.4]. You'll exit the \natmosphere via [ffffff]Waypoint Alpha[-], \nthen [ffffff]rendezvous[-] with the \nfreighter at [ffffff]Waypoint Beta[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "You'll be flying [ffffff]solo[-] again[p0.4]. \nThe [ffffff]other Junebugs[-] are [ffffff]down \nfor repairs[-][p0.2], and our other \nfighters aren't [ffffff]fast enough[-] to \nkeep up with you." });
		yield return this.StartCoroutine("Pause", 0.5f);
		// Appending the name to slidePath gives
		// Story/Briefings/TutorialMission/BriefingMission52Tyranno. This slide stays up for the
		// four warning lines and the closing line.
		this.SetSlide(slidePath + "BriefingMission52Tyranno", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "One more word of [ffffff]caution[-][p0.4]: You \nmay have heard that there is \nat least one [ffffff][p0.2]Tyrannofortress[-] \nactive in this system." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Should you encounter it, you \nneed to [ffffff]shoot it down[-][p0.3]. I don't \nwant that thing [ffffff]following[-] you \nto the [ffffff]Morning Star[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Tyrannofortresses have [ffffff]three[-] \nmoveable laser [ffffff]turrets[-] to the \n[ffffff]front[-][p0.4]. Don't [ffffff]play chicken[-] \nwith that!" });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Use your [ffffff]turbo[-] to get \n[ffffff]behind it[-] as fast as you can[p0.4]. \nThen keep a [ffffff]safe distance[-][p0.2], to \navoid any [ffffff]mines[-] it launches \nyour way." });
		yield return this.StartCoroutine("Pause", 0.2f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Any [ffffff]questions[-][p0.6]? Good[p0.2]. You need \nto [ffffff]go[-] then[p0.3]. Good luck!" });
		this.DimmerOff();
		this.SetSlide(null, true);
		this.RemoveCharacter(DialogueCharacter.RUTH, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		// A 0.5 second wait separates FadeOut from ShowSummary, and EndStory runs only after the
		// summary coroutine finishes.
		this.FadeOut();
		yield return this.StartCoroutine("Pause", 0.5f);
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		yield return this.StartCoroutine("ShowSummary");
		this.EndStory();
	}
}
