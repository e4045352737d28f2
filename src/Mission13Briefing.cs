/*
 * Plays the third tutorial mission's briefing. Ruth explains the jump trace and the shuttle
 * escort, introduces heat-seeking missiles and takes a question from Jacques, while slides change
 * from the logo through two jump points to the missile. Four characters are preloaded, and the
 * intern, the player and Jacques take Slot2 one after another, each removed before the next
 * arrives. One line about firing missiles is chosen by whether a joystick is connected. The
 * closing steps match the other briefings, with ShowSummary awaited before EndStory.
 */
using UnityEngine;
using System.Collections;
using Logger = PS.Utils.Logger;

/// <summary>
/// Special subclass of BaseDialogue to show briefings for missions.
/// </summary>
public class Mission13Briefing : BaseBriefing
{
	public Mission13Briefing() : base() {}
	
	override public IEnumerator BeginDialogue()
	{
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT_INTERN);
		// JACQUES is preloaded because he speaks in Slot2 near the end.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		briefingSlide.material.SetFloat("_Progress", 0f);
		briefingSlide.material.mainTexture = null;
		
		string slidePath = "Story/Briefings/TutorialMission/";

		// Nothing is showing yet, so this only blanks the texture.
		SetSlide(null);
		yield return StartCoroutine("Pause", .1f);
		FadeIn();
		yield return StartCoroutine("Pause", .5f);
		
		// The logo fades in over 0.2 s because no slide is current.
		SetSlide(slidePath + "BriefingTutorialLogo");
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.NONE, "New Galapagos system,\n17:00 hours"});
		
		yield return StartCoroutine("Pause", 1f);
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", true);
		yield return StartCoroutine("Pause", 0.5f);


		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Please settle in, Proton Riders,\n" +
			"we have [ffffff]no time to squander[-]!"});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Earlier today, our interns \n" +
			"have uncovered a [ffffff]dinosaur \n" +
			"battle group[-] sneaking \n" +
			"past our patrols."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Not only did these bogeys \n" +
			"know about the existence of \n" +
			"the New Galapagos system, \n" +
			"they also knew how to [ffffff]avoid[-] \n" +
			"our[ffffff]detection grid[-]."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Needless to say, we have \n" +
			"to [ffffff]find out[-] how, and [ffffff]where[-] \n" +
			"they [ffffff]jumped[-], so we can \n" +
			"[ffffff]kick their rumps![-]"});

		// Each jump point slide crossfades over 0.4 s with the projector sound, just before Ruth's
		// line about it.
		SetSlide(slidePath + "BriefingMission3JumpPoint1");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"This is the [ffffff]last known \n" +
			"position[-] of the battle group. \n" +
			"The [ffffff]jump signature[-] should \n" +
			"still be [ffffff]traceable[-]."});

		SetSlide(slidePath + "BriefingMission3JumpPoint2");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"We'll send out a [ffffff]shuttle[-] \n" +
			"to [ffffff]analyze the signature[-]..."});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"...while [ffffff]Sneaky Jacques[-] and \n" +
			"interns [ffffff]Ferrara[-] and [ffffff]Chen[-] \n" +
			"will fly [ffffff]close escort[-]."});

		// This call passes the starting expression path directly instead of making a separate
		// SetCharacterEmotion call.
		CreateCharacter(DialogueCharacter.HERBERT_INTERN, "Slot2", true,
		                "Story/StoryCharacters/StoryCharacterHerbertAgitated");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.HERBERT_INTERN,
			"Ma'am..[p0.6]. Us[p0.2], ma'am?"});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"You've demonstrated a [ffffff]nose[-]\n" +
			"for [ffffff]ion trails[-], intern. We [ffffff]could \n" +
			"use that[-] on this mission. \n" +
			"Are you [ffffff]up for it[-]?"});

		// The intern leaves Slot2 before the player is created there.
		RemoveCharacter(DialogueCharacter.HERBERT_INTERN, true);
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true,
		                "Story/StoryCharacters/StoryCharacterAceHappy");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"You'll see, ma'am, [ffffff]sniffing out \n" +
			"dinosaur rumps[-] is what \n" +
			"we're [ffffff]all about[-]!"});

		// The player drops back to the default expression right after the happy line.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true,
		                    "Story/StoryCharacters/StoryCharacterAceDefault");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Right[p0.5]. It's [ffffff]crucial[-] the [ffffff]shuttle[-] \n" +
			"finishes tracing the jump, \n" +
			"so make sure [ffffff]she stays safe[-]!"});

		// The player leaves before Ruth's missile explanation.
		RemoveCharacter(DialogueCharacter.PLAYER, true);

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"It's likely you'll [ffffff]encounter \n" +
			"hostiles[-], so we've [ffffff]armed[-] your \n" +
			"rocketships with [ffffff]missiles[-], \n" +
			"in addition to your ray guns."});

		// The heat-seeker slide stays up through the whole missile explanation and the questions
		// that follow.
		SetSlide(slidePath + "BriefingHeatSeeker");

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"They're standard [ffffff]heat-seekers[-][p0.5]. \n" +
			"Not quite enough to take out\n" +
			"a heavy fighter, but enough\n" +
			"to do a [ffffff]lot of damage[-]."});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"You can try to [ffffff]lock them[-] onto \n" +
			"an enemy, by keeping the \n" +
			"enemy [ffffff]in front[-] of you, until you \n" +
			"see the words [ffffff]MISSILE LOCK[-] \n" +
			"flash on your screen..."});

		// Without a joystick the shorter line is used. With one, a longer line adds a sentence
		// about firing that contains a { marker.
		if (!InputManager.Instance.JoystickConnected)
		{
			yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
				"Or you can fire them \n" +
				"[ffffff]without waiting[-] for a [ffffff]lock-on[-], \n" +
				"in which case they'll just fly \n" +
				"in a [ffffff]straight line[-]."});
		}
		else
		{
			yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
				"Or you can fire them [ffffff]without \n" +
				"waiting[-] for a [ffffff]lock-on[-], in \n" +
				"which case they'll just fly in a \n" +
				"[ffffff]straight line[-]. Either way, press\n" +
				"[ffffff]{[-] to fire a missile."});
		}

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Any [ffffff]questions[-]?"});

		// Jacques takes Slot2 once the player has left it.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot2", true);

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Once ze shuttle has ze \n" +
			"coordinates, should we [ffffff]jump[-] \n" +
			"and [ffffff]take a look around[-]?"});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"It's your call. In case you do \n" +
			"[ffffff]decide to hyperjump[-], your \n" +
			"ships' [ffffff]Lorentz Transformers[-] are \n" +
			"being [ffffff]fueled up[-] as we speak..."});

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"...so please make sure you take \n" +
			"your [ffffff]tumor pills[-][p0.5]. Anything else?"});

		// Jacques leaves before a short pause and Ruth's closing line.
		RemoveCharacter(DialogueCharacter.JACQUES, true);

		yield return StartCoroutine("Pause", 0.4f);

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH,
			"Good. [ffffff]Remember[-], you're there \n" +
			"to [ffffff]protect the shuttle[-]. Don't\n" +
			"leave her undefended to chase\n" +
			"after some fleeing dino-scouts.\n" +
			"Proton Riders, [ffffff]GO![-]"});

		// Dimmer, blank slide and Ruth's exit start together, before the fade to black 0.1 s
		// later.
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
