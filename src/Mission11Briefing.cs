/*
 * Plays the first tutorial mission's briefing. After a narrator time stamp, Ruth introduces the
 * interns and the escort of a freighter, while tutorial slides change behind her and Ruth's and
 * the player's expressions are swapped. Both speaking characters are preloaded before the
 * environment is set. Each step waits on a Say or Pause coroutine before the next begins.
 * BaseBriefing supplies the slide crossfades, the skip button and the closing ShowSummary, which
 * must finish before EndStory.
 */
using UnityEngine;
using System.Collections;
using Logger = PS.Utils.Logger;

/// <summary>
/// Special subclass of BaseDialogue to show briefings for missions.
/// </summary>
public class Mission11Briefing : BaseBriefing
{
	public Mission11Briefing() : base() {}
	
	override public IEnumerator BeginDialogue()
	{
		// Ruth and the player are the only characters created later, so they are the only ones
		// preloaded.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		// Same slide setup as the base script. The Slide panel exists only once the briefing
		// environment has been set.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		briefingSlide.material.SetFloat("_Progress", 0f);
		briefingSlide.material.mainTexture = null;

		string slidePath = "Story/Briefings/TutorialMission/";

		// currentSlide is still null here, so this only keeps the texture blank, with no sound and
		// no tween.
		SetSlide(null);
		yield return StartCoroutine("Pause", .1f);
		FadeIn();
		yield return StartCoroutine("Pause", .5f);
		
		// The first real slide takes the 0.2 s fade-in path because nothing is showing. Each later
		// named slide crossfades over 0.4 s with the projector sound, since withSound defaults to
		// true.
		SetSlide(slidePath + "BriefingTutorialLogo");
		// The time stamp is spoken by NONE, and no character is created for it.
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.NONE, "New Galapagos system,\n9:00 hours"});
		
		yield return StartCoroutine("Pause", 1f);
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", true);
		yield return StartCoroutine("Pause", 0.5f);
		
		// The [ffffff]…[-] pairs are NGUI colour markup for highlighted words. The bracketed p and
		// s tags are passed through to Say unchanged.
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Top of the morning, ladies \n" +
			"and gentlemen[p0.4], and [ffffff]welcome[-]\nto our [ffffff]new military interns[-]!"});
	
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"I've already talked to some\nof you in person during last\nnight's [ffffff]Orientation & Cake[-]."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"For the timid among you[p0.3], I am \n[ffffff]Captain Rogers[-][p0.4], commander \n" +
			"of this vessel's [ffffff]Air Group[-]."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"We all know how important \nthe [ffffff]war effort[-] is[p0.3]. [ffffff]Double-Doctor \n" +
			"Proton[-] has asked me to express \nhis [ffffff]gratitude[-] for [ffffff]your part[-] in it!"});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"So, without further ado-[p0.4]- \nPeter[p0.2], [ffffff]slide[-], please?"});
		// The slide changes right after the line, so the 0.4 s crossfade overlaps the following
		// pause.
		SetSlide(slidePath + "BriefingTutorialAlpha");
		
		yield return StartCoroutine("Pause", .4f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Interns [ffffff]Chen and Ferrara[-]  will \nrocket out to [ffffff]Waypoint Gamma[-][p0.4], \n" +
			"where a Comet class \n[ffffff]freighter[-] is waiting for you."});
		
		SetSlide(slidePath + "BriefingTutorialCivet");
		yield return StartCoroutine("Pause", .3f);
		
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"Alright, [ffffff]escort mission[p0.4]![-] What \nare we escorting[p0.5]? [ffffff]Dinosaur \n" +
			"deserters[p0.4]? Power crystals?[-]"});
		
		yield return StartCoroutine("Pause", .8f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"The Civet is carrying [ffffff]3.2 tons \n" +
			"of coffee[-][p0.3]. Escort her here \nwithout delay!"});
		SetSlide(slidePath + "BriefingTutorialAlpha");
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "Questions?"});
		
		yield return StartCoroutine("Pause", .7f);

		// Changes the player's expression by resource path before the line that needs it.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true,
		                    "Story/StoryCharacters/StoryCharacterAceConfounded");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"Ma'am[p0.3], and if we [ffffff]encounter \ndinosaurs[-][p0.5], should we--"});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"[s1.1]Intern Ferrara, if you encounter\n" +
			"[ffffff]Rex[-] anywhere in the [ffffff]New\nGalapagos system[-],"});
		
		// Ruth's expression changes between her two halves of the answer.
		SetCharacterEmotion(DialogueCharacter.RUTH, true,
		                    "Story/StoryCharacters/StoryCharacterRuthSweet");
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"[s1.1]Be a dear and run a [ffffff]full\n" +
			"diagnostic[-] on your targeting \n" +
			"system[p0.5]. And make sure those\n" +
			" [ffffff]radar blips[-] are in fact [ffffff]red[-]."});
		
		// The player leaves before the send-off so only Ruth remains.
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		
		SetSlide(slidePath + "BriefingTutorialLogo");
		// Ruth goes back to her default expression as the logo slide returns.
		SetCharacterEmotion(DialogueCharacter.RUTH, true,
		                    "Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Anything else[p0.4]? Good[p0.4]. \n" +
			"[ffffff]Proton Riders..[p0.5]. GO![-]"});
		
		
		// Dimmer, blank slide and Ruth's exit all start together, before the fade to black 0.1 s
		// later.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH, true);
		
		// We're done here.
		yield return StartCoroutine("Pause", .1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		Logger.Log("Ending Dialogue");
		// Waits for the summary window to close. EndStory runs only afterwards.
		yield return StartCoroutine("ShowSummary");
		EndStory();
	}
}
