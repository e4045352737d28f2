/*
 * Runs the mission 34 briefing as a single timed coroutine. Three speakers are preloaded, the
 * briefing environment is loaded and its slide cleared, and the scene fades in. Ruth, Genghis and
 * the player are then brought in one after another in Slot1, Slot2 and Slot4, while slides and
 * portraits change between awaited Say and Pause steps. All three characters are removed before
 * the fade-out, and EndStory closes the sequence only after the summary coroutine has finished.
 */
using System.Collections;
using UnityEngine;

public class Mission34Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		// Preloads each of the three characters created below, before the environment wait.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		// currentEnvironmentGO is used on the following line, so this switch is awaited first.
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));
		
		// If BGPanel/Slide is missing under the environment root, Find returns null and the
		// GetComponent call throws.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Starts the slide with _Progress at zero and no texture, so nothing is shown until
		// SetSlide.
		briefingSlide.material.SetFloat("_Progress",0f);
		briefingSlide.material.mainTexture = null;
		
		
		// With this prefix, slidePath+"BriefingMission34Waypoints" yields
		// Story/Briefings/TutorialMission/BriefingMission34Waypoints.
		string slidePath = "Story/Briefings/TutorialMission/";
		
		//black out
		SetSlide(null);
		// A 0.1 s gap on the blank slide before FadeIn, then 0.5 s for the fade before the
		// caption.
		yield return StartCoroutine(Pause(0.1f));

		FadeIn();
		yield return StartCoroutine(Pause(0.5f));

		SetSlide(slidePath+"BriefingTutorialLogo");
		yield return StartCoroutine(Say(DialogueCharacter.NONE, "Heyman's Star System, \n8:00 hours"));
		yield return StartCoroutine(Pause(1f));



        // Ruth enters with no emotion argument and keeps that portrait until the Mad swap near the
        // end.
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");
		yield return StartCoroutine(Pause(0.5f));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Good morning, Proton Riders[p0.4]! \nAs we're preparing to jump out \nof the system, I think it's time \nto [ffffff]reveal why[-] we are [ffffff]here[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Earlier this week[p0.2], Ace Ferrara \nand Herbert Chen have \n[ffffff]uncovered evidence[-] that the \n[ffffff]battle group[-] we destroyed was \npart of a [ffffff]larger ploy[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Rex is planning a large-scale \n[ffffff]invasion[-] of Terran space[p0.3], \nstarting with [ffffff]Tau Ceti[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Fortunately we will be able to \n[ffffff]intercept[-] them there[p0.2], and they \n[ffffff]don't know[-] that we're [ffffff]coming[-]."));

		// The waypoint slide goes up with no pause, so it appears as the next line starts.
		SetSlide(slidePath+"BriefingMission34Waypoints");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Our mission today will be to \n[ffffff]rendezvous[-] with the [ffffff]military[-] \nand [ffffff]transmit orders[-] for the \nbattle at Tau."));
		
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Mr. Ferrara[p0.3], you will fly through \nwaypoints [ffffff]Alpha[-] and [ffffff]Gamma[-][p0.2], \nmeeting various [ffffff]Terran craft[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "These will be unarmed ships \nlike [ffffff]freighters[-] and [ffffff]shuttles[-][p0.5]. \nYou'll need to [ffffff]fly close[-] to [ffffff]every[-] \nship to [ffffff]transmit[-] their orders."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "They will [ffffff]jump[-] out [ffffff]as soon[-] as \nyour transmission is [ffffff]complete[-][p0.4]. \nKeep that in mind, in case you \nencounter hostiles."));
		
		// Genghis is created straight into Slot2 with his Sarcastic portrait and switched back to
		// Default after his first line.
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot2", true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Oh neat[p0.3], are we p[p0.3]-putting all \nour [ffffff]eggs[-] in the [ffffff]Ferrara basket[-] \nnow[p0.5]? That sounds like a \n[ffffff]sensible[-] new thing to do!"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisDefault");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[s0.8]You're going [ffffff]with him[-][p0.4], \nGenghis."));
		
		// These plain waits bracket the stammering line and do nothing else.
		yield return StartCoroutine(Pause(0.5f));
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "..[p0.7]. B-[p0.5]- B[p0.2]-b[p0.4]-b--"));
		
		yield return StartCoroutine(Pause(0.3f));
		
		// The player takes Slot4, leaving Slot1 and Slot2 to Ruth and Genghis, and is given no
		// emotion argument.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot4");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Is..[p0.4]. Is he [ffffff]stuck[-][p0.5]? Do I give \nhis implants a slap?"));
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[p0.4]-B[p0.3]-b[p0.3]-b[p0.3]-b-[p0.3]but Captain...!"));
		
		// Ruth and then Genghis switch to Mad just before their lines; neither is reset, since
		// every character is removed right after.
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "I don't want to hear it[p0.5]. Not \nafter the [ffffff]stunt[-] you pulled \n[ffffff]yesterday[-][p0.4]. It's time you two \nlearn how to [ffffff]get along[-]!"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisMad");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]G-get [ffffff]ALONG[-][p0.3]? Have you \n[ffffff]smelled[-] him[p0.3]? Like a [ffffff]horse[-][p0.5]! \nThat the other horses won't go \nnear, because they can't \nstand how smelly he is!"));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[s1.2]I don't care if he smells like \na [ffffff]Venusian afternoon[-], you're \nflying with him and that's \nfinal[p0.4]! Proton Riders [ffffff]GO![-]"));

		// The three RemoveCharacter calls below match the three CreateCharacter calls above and
		// all run before the 0.1 s wait and FadeOut.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		RemoveCharacter(DialogueCharacter.GENGHIS);
		RemoveCharacter(DialogueCharacter.PLAYER);
		yield return StartCoroutine(Pause(0.1f));
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		
		PS.Utils.Logger.Log("Ending Dialogue");
		// ShowSummary is awaited, so EndStory runs only once the summary has finished.
		yield return StartCoroutine(ShowSummary());
		EndStory();
	}
}
