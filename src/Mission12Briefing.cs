/*
 * Plays the second tutorial mission's briefing. It has a narrator time stamp, Ruth's recap and the
 * satellite retrieval assignment, with the slide moving from the logo to the satellite and then
 * the waypoint. Three characters are preloaded, and the intern and the player use Slot2 in turn,
 * each removed before the next is created. Expressions change through SetCharacterEmotion, and
 * Ruth is reset to her default face before the send-off. As in the other briefings, the summary
 * window must close before EndStory runs.
 */
using UnityEngine;
using System.Collections;
using Logger = PS.Utils.Logger;

/// <summary>
/// Special subclass of BaseDialogue to show briefings for missions.
/// </summary>
public class Mission12Briefing : BaseBriefing
{
	public Mission12Briefing() : base() {}
	
	override public IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		// HERBERT_INTERN is preloaded too because the intern speaks later in Slot2.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT_INTERN);
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		briefingSlide.material.SetFloat("_Progress", 0f);
		briefingSlide.material.mainTexture = null;

		string slidePath = "Story/Briefings/TutorialMission/";
		
		// Nothing is showing yet, so this only blanks the texture, with no sound and no tween.
		SetSlide(null);
		yield return StartCoroutine("Pause", .1f);
		FadeIn();
		yield return StartCoroutine("Pause", .5f);
		
		// Fades in over 0.2 s. The slides after it crossfade over 0.4 s.
		SetSlide(slidePath + "BriefingTutorialLogo");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.NONE, "New Galapagos system,\n14:00 hours"});
		
		yield return StartCoroutine("Pause", 1f);
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", true);
		yield return StartCoroutine("Pause", 0.5f);


		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"All right, ladies and gentlemen,\n shall we get started?"});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"As you are aware, our \n[ffffff]rookies[-] ran into a bit of a \n" +
			"situation [ffffff]yesterday[-]."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"We believe there may be a \n" +
			"few more [ffffff]Raptor scouts[-] lost \n" +
			"in the [ffffff]asteroid belt[-], so we'll be \n" +
			"going after them today."});

		// A narrator line with no character, describing action between Ruth's lines.
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.NONE,
			"The commander assigns combat \n" +
			"patrols to all Proton Riders."});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Finally, interns [ffffff]Chen[-] and \n" +
			"[ffffff]Ferrara[-], we have an \n" +
			"[ffffff]assignment[-] for you as well!"});

		// The slide change starts just before the next Say, so the crossfade plays while that line
		// begins.
		SetSlide(slidePath + "BriefingSatellite");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"An XS-1 [ffffff]scientific satellite[-] has \n" +
			"been recording convection \ncurrents of a nearby gas giant."});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Our grad students need \n" +
			"someone to [ffffff]fly out[-] to the \nsatellite and [ffffff]retrieve the tape[-]."});

		SetSlide(slidePath + "BriefingMission2Waypoint");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Your route will lead you through \n" +
			"an [ffffff]asteroid field[-], so be extra \ncareful! Any questions?"});

		// Created only now, so the intern appears just as the question is asked.
		CreateCharacter(DialogueCharacter.HERBERT_INTERN, "Slot2", true);

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.HERBERT_INTERN,
			"Ma'am, [ffffff]how[-] do we [ffffff]pick up[-] \nthe data cassette?"});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Just do a [ffffff]close fly-by[-]. The \n" +
			"satellite will automatically start \n" +
			"the [ffffff]transfer[-]. Anything else?"});

		// The intern must be removed before the player is created, because both use Slot2.
		RemoveCharacter(DialogueCharacter.HERBERT_INTERN, true);
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true);
		// The player gets the smug expression as soon as they enter, before speaking.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true,
		                    "Story/StoryCharacters/StoryCharacterAceSmug");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"Ma'am, I'd like to [ffffff]volunteer[-] for\na [ffffff]combat[-] action mission!"});

		SetCharacterEmotion(DialogueCharacter.RUTH, true,
		                    "Story/StoryCharacters/StoryCharacterRuthMad");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Intern Ferrara, you can [ffffff]either[-] \n" +
			"accompany Intern Chen \n" +
			"on this [ffffff]assignment[-]..."});

		// The player's face changes between Ruth's two lines without a line of the player's own.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true,
		                    "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"...[ffffff]or[-] you can help [ffffff]unload[-] \n" +
			"coffee from the Civet's rear.\n" +
			"What's it going to be?"});

		// A half-second silence stands in for the player's answer.
		yield return StartCoroutine("Pause", .5f);

		RemoveCharacter(DialogueCharacter.PLAYER, true);

		// Ruth returns to default from the mad expression set earlier.
		SetCharacterEmotion(DialogueCharacter.RUTH, true,
		                    "Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"That's what I thought.\n" +
			" [ffffff]Proton Riders GO![-]"});

		// Dimmer, blank slide and Ruth's exit start together, before the fade to black.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH, true);


		// We're done here.
		yield return StartCoroutine("Pause", .1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		Logger.Log("Ending Dialogue");
		// EndStory waits until the summary window reports that it has closed.
		yield return StartCoroutine("ShowSummary");
		EndStory();
	}
}
