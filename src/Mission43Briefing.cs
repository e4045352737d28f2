/*
 * Plays a short hangar briefing as a single coroutine. It preloads two characters, places them in
 * slots, runs a chain of timed Say and Pause steps with portrait changes, then clears the stage
 * and shows the summary before ending the story. Each step started with yield return
 * StartCoroutine waits for that named coroutine to finish, so lines play strictly in order. Calls
 * made without yield, such as CreateCharacter or SetCharacterEmotion, take effect at once, before
 * the next wait. No slide panel is used, and the summary environment step is overridden to do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission43Briefing : BaseBriefing
{
	public Mission43Briefing() : base()
	{
	}
	public override IEnumerator BeginDialogue()
	{
		// Both speakers are preloaded before the environment loads, ahead of the CreateCharacter
		// calls that put them on stage.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		yield return this.StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);
		string slidePath = "Story/Briefings/TutorialMission/";
		yield return this.StartCoroutine("Pause", 0.1f);
		this.CreateCharacter(DialogueCharacter.RUTH, "Slot6", false, string.Empty);
		this.FadeIn();
		yield return this.StartCoroutine("Pause", 0.5f);
		// Say gets a single object[] because the string-named StartCoroutine overload passes only
		// one parameter. Entry 0 is the speaker and entry 1 the text; NONE here gives a caption
		// with no speaker.
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.NONE, "13:00 hours" });
		yield return this.StartCoroutine("Pause", 1f);
		yield return this.StartCoroutine("Pause", 0.3f);
		this.CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true, string.Empty);
		// Bracketed tags such as [ffffff]...[-] are colour markup inside the text and reach Say
		// together with it.
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Good, you're here[p0.3]. Listen[p0.3]! Our \n[ffffff]defense patrol[-] was drawn into \na [ffffff]skirmish[-], and all other \nProton Riders are [ffffff]out on \nstrike missions[-]." });
		this.SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Four minutes ago[p0.2], a [ffffff]Thagomizer \ncruiser[-] jumped [ffffff]right on top[-] of \nus[p0.4]. They are currently loading \ntheir torpedo bay with [ffffff]Talon \nclass shipkillers[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]These torpedoes are [ffffff]extremely \ndangerous[-]. One hit takes out \nour blast shields. A [ffffff]second \nhit[-], and we're [ffffff]dust[-]." });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]You need to [ffffff]shoot down[-] any \n[ffffff]torpedoes[-] the cruiser launches[p0.4]. \nKeep an eye on the [ffffff]comm[-] \nand your [ffffff]radar[-][p0.2]. We'll try to alert \nyou when they fire a salvo." });
		yield return this.StartCoroutine("Pause", 0.3f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1][s1.1]And hold your [ffffff]distance[-] to \nthese [ffffff]torpedoes[-]. They can take \nout a capital ship. If they \nhit your [ffffff]MK1 Sparrow[-], they'll \n[ffffff]vaporize[-] you in an [ffffff]instant[-]." });
		this.SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.PLAYER, "A Sparrow [ffffff]MK1[-], ma'am?" });
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]Yes, an MK1[p0.3]. It's the [ffffff]only \nship[-] we have on a \n[ffffff]launch pad[-] right now." });
		yield return this.StartCoroutine("Pause", 0.3f);
		this.SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1f);
		yield return this.StartCoroutine("Say", new object[2]{ DialogueCharacter.RUTH, "[s1.1]You need to get moving[p0.3]. Hold \nthem off until [ffffff]reinforcements[-] \narrive[p0.4]. Proton Riders--" });
		this.SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1f);
		// The third entry, SPECIAL_INTERRUPT, appears in no other Say call in these briefings. It
		// pairs with Ruth's previous line, which breaks off with --, so the player's reply
		// finishes her sentence.
		yield return this.StartCoroutine("Say", new object[3]{ DialogueCharacter.PLAYER, "--[ffffff]GO[-]!", SPECIAL_INTERRUPT });
		this.DimmerOff();
		this.RemoveCharacter(DialogueCharacter.PLAYER, true);
		this.RemoveCharacter(DialogueCharacter.RUTH, true);
		yield return this.StartCoroutine("Pause", 0.1f);
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		// EndStory runs only after the ShowSummary coroutine has finished, because its start is
		// yielded.
		yield return this.StartCoroutine("ShowSummary");
		this.EndStory();
	}
	/// <summary>
	/// Yields nothing, so this step completes on its first iteration and adds no setup before the
	/// summary.
	/// </summary>
	protected override IEnumerator PrepareSummaryEnvironment()
	{
		yield break;
	}
}
