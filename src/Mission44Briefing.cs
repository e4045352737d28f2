/*
 * Runs a slide-based briefing as one coroutine. It loads the briefing environment, finds and
 * resets the slide texture in that environment, and fades in. It then alternates timed Say and
 * Pause steps with slide and portrait changes, tears the stage down and shows the summary. Each
 * yielded StartCoroutine call blocks the script until the named coroutine ends, so slide swaps and
 * emotion changes made without yield are already in place when the next line is spoken. The player
 * joins for one exchange only and is removed again before Ruth continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission44Briefing : BaseBriefing
{
	public Mission44Briefing() : base()
	{
	}
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		yield return this.StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		// Runs only after SetEnvironment has finished, because it searches currentEnvironmentGO.
		// That object must have a child at BGPanel/Slide carrying a UITexture; otherwise
		// Transform.Find returns null and GetComponent throws.
		this.briefingSlide = this.currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Puts the slide material in a known state, with _Progress at 0 and no texture, before the
		// first SetSlide call.
		this.briefingSlide.material.SetFloat("_Progress", 0f);
		this.briefingSlide.material.mainTexture = null;
		string slidePath = "Story/Briefings/TutorialMission/";
		this.SetSlide(null, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeIn();
		yield return this.StartCoroutine("Pause", 0.5f);
		// Slide names are appended to slidePath, so this resolves to
		// Story/Briefings/TutorialMission/BriefingTutorialLogo.
		this.SetSlide(slidePath + "BriefingTutorialLogo", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.NONE, "Tau Ceti, 19:00 hours" });
		yield return this.StartCoroutine("Pause", 1f);
		this.CreateCharacter(DialogueCharacter.RUTH, "Slot1", true, string.Empty);
		yield return this.StartCoroutine("Pause", 0.5f);
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Good evening, Proton Riders[p0.4]. \nI'm happy to report that we're \nstill in [ffffff]one piece[-][p0.2], and that our \nwork here is [ffffff]coming to its end[-]." });
		this.SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Intel has pinpointed one [ffffff]final \ngroup[-] of bogeys deep in the \nnebula[p0.2], and we're currently \n[ffffff]moving[-] into [ffffff]strike position[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "In the meantime[p0.2], there are \nabout a [ffffff]dozen[-] enemy [ffffff]capital \nships[-] scattered across the \nbattlefield[p0.2], high, dry and \n[ffffff]half destroyed[-]." });
		this.SetSlide(slidePath + "BriefingMission44Waypoints", true);
		yield return this.StartCoroutine("Pause", 0.3f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Ace and Specter[p0.3], you'll find a \n[ffffff]cruiser and a freighter[-] \nwaiting for you at Waypoint \n[ffffff]Alpha[-][p0.2], and another [ffffff]pair of \ncruisers[-] at [ffffff]Beta[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "I'm assigning you a pair \nof [ffffff]Leghorn[-] heavy fighters[p0.4]. \nThese should get the job \ndone the [ffffff]fastest[-]." });
		// Every other CreateCharacter call in these briefings passes string.Empty as the fourth
		// argument. This one passes a portrait path, so the player appears with that portrait from
		// the start.
		this.CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.PLAYER, "Ma'am, wouldn't we need a \n[ffffff]bomber[-] to get through the \nThagomizers' [ffffff]blast shields[-]?" });
		this.SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "These craft have [ffffff]already[-] been \n[ffffff]severely damaged[-][p0.3], and their \n[ffffff]blast shields[-] are [ffffff]down[-]." });
		this.RemoveCharacter(DialogueCharacter.PLAYER, true);
		yield return this.StartCoroutine("Pause", 0.3f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "They probably still have an \n[ffffff]escort[-][p0.2], however[p0.2], and it's likely \nyou'll pass through another [ffffff]field[-] \nof [ffffff]broken ship parts[-] on the \nway to Waypoint Alpha..." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "...so I'd rather see you in \nsomething [ffffff]more maneuverable[-] \nthan a [ffffff]Tucan bomber[-]." });
		yield return this.StartCoroutine("Pause", 0.5f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "Any other questions[p0.6]? Good[p0.3]. You \ntwo can go[p0.3]. [ffffff]Enjoy[-] the [ffffff]fireworks[-]!" });
		// Teardown runs in this order: dimmer off, slide cleared and Ruth removed all at once, a
		// 0.1 second pause, then FadeOut followed by a 0.5 second wait. EndStory runs only after
		// ShowSummary has finished.
		this.DimmerOff();
		this.SetSlide(null, true);
		this.RemoveCharacter(DialogueCharacter.RUTH, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeOut();
		yield return this.StartCoroutine("Pause", 0.5f);
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		yield return this.StartCoroutine("ShowSummary");
		this.EndStory();
	}
}
