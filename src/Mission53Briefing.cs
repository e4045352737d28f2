/*
 * Runs a short, urgent briefing in the briefing environment with Ruth alone. It opens directly on
 * a waypoint slide instead of a logo and moves through three slides over five lines. Each yielded
 * step waits for its named coroutine, so a slide changed just before a Say is in place when that
 * line begins. It ends by clearing the stage, fading out, showing the summary and calling
 * EndStory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission53Briefing : BaseBriefing
{
	public Mission53Briefing() : base()
	{
	}
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		yield return this.StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		// Must follow the yielded SetEnvironment, because it searches the loaded environment for
		// BGPanel/Slide. Without that child, Find returns null and GetComponent throws.
		this.briefingSlide = this.currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Clears the slide material to _Progress 0 with no texture before the first slide is set.
		this.briefingSlide.material.SetFloat("_Progress", 0f);
		this.briefingSlide.material.mainTexture = null;
		string slidePath = "Story/Briefings/TutorialMission/";
		this.SetSlide(null, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeIn();
		yield return this.StartCoroutine("Pause", 0.5f);
		// The path is slidePath plus the name, giving
		// Story/Briefings/TutorialMission/BriefingMission53WP. It covers the caption and Ruth's
		// first two lines.
		this.SetSlide(slidePath + "BriefingMission53WP", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.NONE, "Halcyon System, \n11:00 hours" });
		yield return this.StartCoroutine("Pause", 1f);
		this.CreateCharacter(DialogueCharacter.RUTH, "Slot1", true, string.Empty);
		yield return this.StartCoroutine("Pause", 0.5f);
		// Every Ruth line in this briefing starts with the same [s1.1] tag, which goes into Say as
		// part of the text.
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Our [ffffff]defense patrol[-] has just \n[ffffff]crash-landed[-][p0.3]. Response teams \nare still on the flight deck[p0.2], \nbut we need our [ffffff]next wing[-] in \nthe air [ffffff]now[-]!" });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Specter and Ace, we have your \n[ffffff]Junebugs[-] ready for launch[p0.4]. Now \nthat they [ffffff]found[-] us[p0.2], they'll throw \n[ffffff]everything they have[-] at us." });
		this.SetSlide(slidePath + "BriefingMission53Boats", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]As usual, the [ffffff]Triferocious \ntorpedo-boats[-] are your \n[ffffff]priority targets[-][p0.4]. Destroy them \nall before they can take out \nour [ffffff]blast shields[-]." });
		this.SetSlide(slidePath + "Briefing53MediumElite", true);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]However[p0.3], you should know that \ntheir attack is [ffffff]headed[-] by the \n[ffffff]Horrendous Sisters[-][p0.3], a pair of \n[ffffff]elite pilots[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]They're flying [ffffff]modified \nTackycephalos medium fighters[-][p0.3], \nupgraded with [ffffff]stronger shields[-] \nand [ffffff]armor[-][p0.2], as well as a pair \nof [ffffff]proton cannons[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Don't [ffffff]lose track[-] of them, as \nyou attack the enemy \n[ffffff]torpedo-boats[-]-[p0.4]- they are \n[ffffff]extremely dangerous[-][p0.4]! \nProton Riders GO!" });
		this.DimmerOff();
		this.SetSlide(null, true);
		this.RemoveCharacter(DialogueCharacter.RUTH, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		this.FadeOut();
		yield return this.StartCoroutine("Pause", 0.5f);
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		// EndStory waits for the summary coroutine to finish.
		yield return this.StartCoroutine("ShowSummary");
		this.EndStory();
	}
}
