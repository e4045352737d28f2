/*
 * Runs the mission 42 briefing with Ruth as the only on-screen character. After the standard
 * environment setup and slide reset it fades in and shows a caption. Ruth then delivers a run of
 * awaited lines while the slides alternate between the waypoint map and the Junebug image, and the
 * same teardown, summary and EndStory steps close it. With just one speaker, only RUTH is
 * preloaded, created and removed.
 */
using System.Collections;
using UnityEngine;

public class Mission42Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));
		
		// Needs the environment from the awaited SetEnvironment; if BGPanel/Slide is absent, Find
		// returns null and GetComponent throws.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		briefingSlide.material.SetFloat("_Progress",0f);
		briefingSlide.material.mainTexture = null;
		
		
		// For example, slidePath+"BriefingMission42JBs" becomes
		// Story/Briefings/TutorialMission/BriefingMission42JBs.
		string slidePath = "Story/Briefings/TutorialMission/";
		
		//black out
		SetSlide(null);
		yield return StartCoroutine(Pause(0.1f));

		FadeIn();
		yield return StartCoroutine(Pause(0.5f));

		SetSlide(slidePath+"BriefingTutorialLogo");
		yield return StartCoroutine(Say(DialogueCharacter.NONE, "Tau Ceti, 9:00 hours"));
		yield return StartCoroutine(Pause(1f));
		
		
		CreateCharacter(DialogueCharacter.RUTH, "Slot1");
		yield return StartCoroutine(Pause(0.5f));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Good morning, Proton Riders[p0.4]! \nFirst, let me update you on \nour [ffffff]situation[-]."));
		// The Sweet portrait lasts for one line and is set back to Default before the next.
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthSweet");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "We have flown sorties all \nthrough the night[p0.2], and I'm \n[ffffff]pleased to say[-] that we have \nalready taken out [ffffff]substantial \nparts[-] of Rex' [ffffff]fleet[-]."));
		SetCharacterEmotion(DialogueCharacter.RUTH,true,"Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "However, our work here isn't \ndone until [ffffff]every single[-] enemy \nship has either been [ffffff]destroyed[-] \nor [ffffff]left[-] our space."));
		
		
		// The waypoint slide is shown, replaced by the JBs slide, then set again for the closing
		// lines; both waypoint switches are followed by a 0.2 s pause.
		SetSlide(slidePath+"BriefingMission42Waypoints");	
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Specter and Ace Ferrara [p0.4]- you'll \nbe flying a pair of [ffffff]Sparrow MK2s[-] \nagainst a [ffffff]convoy[-] of Sauropod \n[ffffff]freighters[-] today."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "There is some kind of [ffffff]debris \nfield[-] between us and \nWaypoint Alpha[p0.4]. Probably \n[ffffff]broken ships[-] from last night's \nbattles[p0.2]. Be careful."));
		
		SetSlide(slidePath+"BriefingMission42JBs");
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "You will team up with [ffffff]three \nmilitary pilots[-] at Waypoint \n[ffffff]Alpha[-][p0.3]. They will be flying \nprototypes of the [ffffff]Junebug[-][p0.2], an \n[ffffff]experimental medium fighter[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "The military wants our \n[ffffff]input[-] on these [ffffff]prototypes[-][p0.4]. \nThey will [ffffff]jump home[-] with you \nand [ffffff]land here[-] after the battle."));
		
		SetSlide(slidePath+"BriefingMission42Waypoints");
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "That's all I have for you two[p0.5]. \nKeep an eye on those [ffffff]Junebugs[-][p0.3]. \nI want to know how they \nperform before I put a [ffffff]Proton \nRider[-] in an [ffffff]unproven craft[-]."));
		yield return StartCoroutine(Pause(0.4f));

		// After this line the code goes straight to teardown, with no further slide or portrait
		// change.
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Up next[p0.3]: [ffffff]Neena[-] and [ffffff]Jacques[-] \nwill hit a pair of Thagomizers..."));
	
		// Dimmer off, slide cleared and Ruth removed, then 0.1 s, FadeOut and 0.5 s before the
		// summary.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine(Pause(0.1f));
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		PS.Utils.Logger.Log("Ending Dialogue");
		// EndStory waits for the summary coroutine to complete.
		yield return StartCoroutine(ShowSummary());
		EndStory();
	}
}
