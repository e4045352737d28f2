/*
 * Plays the mission 41 briefing with Ruth and Specter as one coroutine. It follows the same setup
 * as the other briefings: preload, awaited environment switch, slide reset, fade-in and caption.
 * Ruth then stays in Slot1 throughout, switching between Default and Mad portraits. Specter enters
 * Slot2, leaves, and re-enters the same slot with a Mad portrait. Slides move from the cruiser
 * through the Tucan and two waypoint images, and the usual teardown, summary and EndStory close
 * the sequence.
 */
using System.Collections;
using UnityEngine;

public class Mission41Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		// Only RUTH and SPECTER are preloaded, matching the only characters created here.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));
		
		// Depends on the awaited SetEnvironment above; a missing BGPanel/Slide child makes Find
		// return null and GetComponent throw.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		briefingSlide.material.SetFloat("_Progress",0f);
		briefingSlide.material.mainTexture = null;
		
		
		// For example, slidePath+"BriefingMission41Tucan" resolves to
		// Story/Briefings/TutorialMission/BriefingMission41Tucan.
		string slidePath = "Story/Briefings/TutorialMission/";
		
		//black out
		SetSlide(null);
		yield return StartCoroutine(Pause(0.1f));

		FadeIn();
		yield return StartCoroutine(Pause(0.5f));

		SetSlide(slidePath+"BriefingTutorialLogo");
		// Caption spoken by NONE over the logo slide, followed by a 1 s hold.
		yield return StartCoroutine(Say(DialogueCharacter.NONE, "Tau Ceti, 15:00 hours"));
		yield return StartCoroutine(Pause(1f));
		
		CreateCharacter(DialogueCharacter.RUTH, "Slot1");
		yield return StartCoroutine(Pause(0.5f));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Welcome to [ffffff]Tau Ceti[-], Proton \nRiders[p0.5]! Rex has done us the \ngrace of moving their [ffffff]fleet[-] \nthrough [ffffff]Tau's nebula[-]..."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "...so that we can take them \napart [ffffff]piece by piece[-][p0.3], before \nthey realize what hit them."));
		// The Mad portrait covers a single line: it is set before this Say and restored to Default
		// right after it, before the slide change.
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "We'll be [ffffff]working[-] closely \nwith the [ffffff]Terran military[-][p0.5]. And \n[ffffff]don't[-] give me those [ffffff]looks[-][p0.3]. \nThey're instructed to stay \nout of your hair."));
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthDefault");
	
	
		// The cruiser slide is held for 0.3 s before Ruth's next line.
		SetSlide(slidePath+"BriefingMission41Cruiser");
		yield return StartCoroutine(Pause(0.3f));


		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Up first, intel has made out \nan isolated [ffffff]Thagomizer \ncruiser[-][p0.4]. [ffffff]Specter[-] has [ffffff]requested[-] \nto fly the bombing run with \n[ffffff]Ace Ferrara[-]."));

		// Specter is created after the line that names him, speaks once and is removed after a 0.2
		// s pause; the 0.1 s pause then separates his exit from the next slide change.
		CreateCharacter(DialogueCharacter.SPECTER, "Slot2");
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Should be a nice [ffffff]warm up[-], \nright[p0.4]? Torching a [ffffff]big bird[-]."));
		yield return StartCoroutine(Pause(0.2f));
		RemoveCharacter(DialogueCharacter.SPECTER);
		yield return StartCoroutine(Pause(0.1f));
		
		// The Tucan and Waypoints1 slides swap with no pause between them, each lasting as long as
		// the single Say that follows it.
		SetSlide(slidePath+"BriefingMission41Tucan");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The two of you will be flying \n[ffffff]Tucan bombers[-][p0.5]. Your mission \nwill start with a [ffffff]series of \njumps[-][p0.2], taking you [ffffff]into[-] the \n[ffffff]nebula[-]."));




		SetSlide(slidePath+"BriefingMission41Waypoints1");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The [ffffff]second jump[-] will take you \nclose to [ffffff]Waypoint Alpha[-]..."));

		// Ruth turns Mad here and stays Mad through Specter's reply; her Default reset comes only
		// after Waypoints2 is set.
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "...where you'll [ffffff]rendezvous[-] with \nyour [ffffff]escort[-], three [ffffff]military \nSparrows[-]-[p0.6]- [s1.2]Specter, if I see \nyou [ffffff]roll your eyes[-] one more \ntime, you're [ffffff]grounded[-]!"));

		// Slot2 is free again after the earlier RemoveCharacter, so Specter re-enters there with
		// his Mad portrait passed in directly.
		CreateCharacter(DialogueCharacter.SPECTER, "Slot2", true, "Story/StoryCharacters/StoryCharacterSpecterMad");
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "..."));
		yield return StartCoroutine(Pause(0.4f));
		// This slide change waits for the 0.4 s pause after Specter's silent line.
		SetSlide(slidePath+"BriefingMission41Waypoints2");
		
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Your orders are to take your \nescort to [ffffff]Waypoint Gamma[-], [ffffff]ice[-] \nthe [ffffff]cruiser[-] and [ffffff]jump back[-] \nhome[p0.4]. Plain and simple."));
		yield return StartCoroutine(Pause(0.2f));
		
		// Ruth switches to Mad for both closing lines and is not reset before teardown.
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[s1.2]And don't turn this into one of \nyour [ffffff]ceremonies[-] where you see \nhow many [ffffff]bits[-] you can [ffffff]blast \noff[-] the [ffffff]cruiser[-] without \ndestroying their [ffffff]life support[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The [ffffff]last thing[-] I need is \nanother [ffffff]tut-tut[-] from the \n[ffffff]admirals[-][p0.4]. Proton Riders [ffffff]GO[-]!"));

		DimmerOff();
		SetSlide(null);
		// Specter is on screen at this point because of his second CreateCharacter, so both
		// characters are removed here, Specter first.
		RemoveCharacter(DialogueCharacter.SPECTER);
		RemoveCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine(Pause(0.1f));
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		PS.Utils.Logger.Log("Ending Dialogue");
		// The summary is awaited, so EndStory is the final step.
		yield return StartCoroutine(ShowSummary());
		EndStory();
	}
}
