/*
 * Plays a single-scene briefing as a Unity coroutine. Ruth, joined briefly by Neena and Ranger,
 * describes a scouting patrol and a new ship over a few slides, and then the summary is shown and
 * the story ends. It uses the same opening and closing steps as Mission24Briefing: preload, load
 * the briefing environment, find and reset the slide texture, fade in, talk, then dim and fade
 * out. It does not override PrepareSummaryEnvironment, so BaseBriefing's version applies.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Mission31Briefing : BaseBriefing
{
	/// <summary>
	/// Advances only while driven as a coroutine; EndStory runs after ShowSummary completes.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter( DialogueCharacter.RUTH );
		// Only the two characters created below are preloaded; the player is never created in this
		// briefing.
		DialogueCharacter.PreloadCharacter( DialogueCharacter.NEENA_AND_RANGER );
		
		
		yield return StartCoroutine( SetEnvironment( StoryEnvironment.Briefing ) );
		
		// Transform.Find yields null without a BGPanel/Slide child, and GetComponent on that null
		// throws, so the briefing environment must provide that path with a UITexture.
		briefingSlide = currentEnvironmentGO.transform.Find( "BGPanel/Slide" ).GetComponent<UITexture>();
		
		// Starts the slide blank with _Progress at 0 before the first SetSlide.
		briefingSlide.material.SetFloat( "_Progress", 0.0f );
		briefingSlide.material.mainTexture = null;

		string slidePath = "Story/Briefings/TutorialMission/";
		
		SetSlide( null, true );
		
		yield return StartCoroutine( Pause(0.1f));
		FadeIn();

		yield return StartCoroutine( Pause(0.5f) );
				
		SetSlide( slidePath + "BriefingTutorialLogo", true );
		
		// NONE speaks the place-and-time caption without creating a character.
		yield return StartCoroutine( Say ( DialogueCharacter.NONE, "Heymann's Star system,\n9:00 hours" ));
		
		yield return StartCoroutine( Pause(1.0f) );
		
		CreateCharacter( DialogueCharacter.RUTH, "Slot1", true );
		
		yield return StartCoroutine( Pause(0.5f) );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Good morning, Proton Riders[p0.3]. \nWe have just completed the \n[ffffff]hyperjump[-] to [ffffff]Heymann's Star[-][p0.2], \na type 1a [ffffff]supergiant[-]." ));
		
		// Ruth is Mad for exactly one line and is set back to Default before the next.
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad", -1.0f );

		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "[ffffff]Intel[-] has asked me to keep \nour [ffffff]exact mission parameters[-] \n[ffffff]confidential[-][p0.2], while we move \nthrough this system..." ));
		
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "So let me just say that \nwe're taking [ffffff]this route[-] \nbecause Heymann's Star's \n[ffffff]radiation[-] will make it \nvery [ffffff]difficult [-]to [ffffff]detect [-]us." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Unfortunately, this means \nwe're [ffffff]just as blind[-] to any \n[ffffff]dinosaur [-]activity in the system." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Our first order of business \nwill be to [ffffff]scout the area[-][p0.3], \ndestroying [ffffff]any enemy ships[-] \nyou encounter." ));
		
		SetSlide( slidePath + "BriefingMission31Waypoints", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Mr. Ferrara[p0.2], you'll fly a \n[ffffff]two point[-] patrol with our \nyoungest Proton Rider[p0.2], \n[ffffff]Commander Neena[-]!" ));

		// Neena and Ranger are one combined character in Slot2, created after Ruth names Neena and
		// removed before Ruth's warning to the player.
		CreateCharacter( DialogueCharacter.NEENA_AND_RANGER, "Slot2", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.NEENA_AND_RANGER, "Neat-o! Can [ffffff]Ranger[-] come?" ));
		
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Sure[p0.2], if you can [ffffff]remember[-] to \npack an [ffffff]extra oxygen tank[-][p0.4]! \nCan you do that, Neena?" ));
		
		// Two expression changes in one frame: Ruth returns to Default while Neena switches to
		// Wink for her reply.
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1.0f );
		SetCharacterEmotion( DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerWink", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.NEENA_AND_RANGER, "Done and [ffffff]DONE[-]!" ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "And will you also remember \nto [ffffff]stay[-] with your [ffffff]wingman[-]?"));
		
		SetCharacterEmotion( DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.NEENA_AND_RANGER, "Because of [ffffff]Dino Danger[-]?" ));
		
		// Neena is reset to Default before Ruth's answer, so she is neutral while Ruth speaks.
		SetCharacterEmotion( DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Because of Dino Danger." ));
		
		RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER, true);
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Mr. Ferrara[p0.2], Neena is an \nexcellent pilot[p0.2], but she's [ffffff]still \nlearning[-][p0.4]. It is your [ffffff]responsibility[-] \nto keep her [ffffff]safe[-]!" ));
		
		// Unlike the other slide changes here, which go straight to Say, this one is followed by a
		// 0.35 pause before Ruth speaks.
		SetSlide( slidePath + "BriefingMission31Sparrow", true );
		
		yield return StartCoroutine( Pause(0.35f));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "You'll be flying the new \n[ffffff]Sparrow MK2[-] in this mission." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "She's as [ffffff]fast and nimble[-] as \nthe [ffffff]original[-] design[p0.3], but her \n[ffffff]shields [-]almost match a \n[ffffff]Leghorn's[-], and she carries a \npair of [ffffff]proton cannons[-]." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "[ffffff]Proton blasts[-] are very \neffective at [ffffff]short range[-][p0.2], but \nthey don't travel very far[p0.4]. \nKeep that in mind, and \n[ffffff]stay close[-] to your [ffffff]target.[-]" ));
		
		SetSlide( slidePath + "BriefingTutorialLogo", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Any questions[p0.6]? Good[p0.4]. \n[ffffff]Remember[-]: Don't let any \n[ffffff]dinosaurs [-]see you and get \naway[p0.3]. And keep an eye on \n[ffffff]Neena's shields[-] at all times!" ));

		// After the fade out no environment change follows; the summary comes straight after.
		DimmerOff();
		
		SetSlide( null, true );
		
		RemoveCharacter(DialogueCharacter.RUTH, true);
		
		yield return StartCoroutine( Pause(0.1f));
		
		FadeOut();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		// EndStory is reached only after the ShowSummary coroutine finishes.
		PS.Utils.Logger.Log( "Ending Dialogue" );
		yield return StartCoroutine( ShowSummary() );
		
		EndStory();
	}
}
