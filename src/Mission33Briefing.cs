/*
 * Plays the mission 33 briefing as one timed coroutine. It preloads the two speakers, waits for
 * the briefing environment and clears its slide, then fades in. It then runs a fixed sequence of
 * slides, character entries, portrait swaps and spoken lines, and finally tears the scene down
 * before handing off to the summary. Each yielded StartCoroutine call holds the sequence until
 * that nested coroutine finishes. SetSlide, CreateCharacter, SetCharacterEmotion and
 * RemoveCharacter run between those waits and are not awaited here.
 */
using System.Collections;
using UnityEngine;

public class Mission33Briefing : BaseBriefing
{
	/// <summary>
	/// Returns an IEnumerator, so the body advances only as it is iterated, and each yield splits
	/// it into steps that resume after the awaited coroutine completes.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		// Preloading covers both characters this method later creates; the NONE speaker used for
		// the caption is not preloaded.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		// The slide lookup below reads currentEnvironmentGO, so it comes after this awaited
		// environment switch rather than beside it.
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Briefing));
		
		// Transform.Find resolves the relative path BGPanel/Slide under the environment root; if
		// that child is missing, Find returns null and GetComponent throws before any dialogue
		// plays.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Zeroing _Progress and clearing mainTexture leaves the slide empty until the first
		// SetSlide call.
		briefingSlide.material.SetFloat("_Progress",0f);
		briefingSlide.material.mainTexture = null;
		
		
		// Each slide name is appended to this prefix, so "BriefingMission33Ace1" becomes
		// Story/Briefings/TutorialMission/BriefingMission33Ace1; the trailing slash separates the
		// folder from the name.
		string slidePath = "Story/Briefings/TutorialMission/";
		
		//black out
		SetSlide(null);
		// Keeps the blank slide up for 0.1 s before FadeIn starts.
		yield return StartCoroutine(Pause(0.1f));

		FadeIn();
		yield return StartCoroutine(Pause(0.5f));

		SetSlide(slidePath+"BriefingTutorialLogo");
		// The caption is spoken by DialogueCharacter.NONE, so no character has to be created for
		// it; each \n starts a new text line.
		yield return StartCoroutine(Say(DialogueCharacter.NONE, "Heymann's Star System, \n11:00 hours"));
		yield return StartCoroutine(Pause(1f));
		
		// Genghis enters Slot1 with no emotion argument; the Mad portrait is applied half a second
		// later, just before his first line.
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot1");
		yield return StartCoroutine(Pause(0.5f));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisMad");
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Alright, humans, sit and listen[p0.4]! \n[ffffff]Captain Rogers[-] has the \n[ffffff]sniffles[-][p0.2], so [ffffff]I'm handing out[-] \nthe [ffffff]missions[-] today."));
		
		// Portrait swaps are not awaited, so each takes effect at once and holds until the next
		// SetCharacterEmotion; placing one right before a Say ties that face to that line.
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisDefault");
		yield return StartCoroutine(Pause(0.2f));
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Let's go in order of \n[ffffff]expendability[-][p0.3].[p0.3].[p0.4]. Ace Ferrara[p0.4]! \nYour mission will be-[p0.6]- [ffffff]no, \nwait[-], this one's [ffffff]way too \nimportant[-] for you!"));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisSarcastic");
        yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]This one's [ffffff]too safe[-]..[p0.2]. That's \n[ffffff]too much fun[-]..[p0.2]. and this \none is-[p0.5]- [ffffff]perfect![-]"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisDefault");
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "One of our [ffffff]shuttles[-] is going \nto [ffffff]hyperjump out[-] of the \nsystem[p0.4]. Let's see if I can [ffffff]find \na slide[-] with the map..."));
		// The map slide changes right after the line that asks for it, and the 0.2 s pause shows
		// it before the next line starts.
		SetSlide(slidePath+"BriefingMission33Ace1");
		yield return StartCoroutine(Pause(0.2f));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Oh[p0.3]! Oh no, [ffffff]how[-] did that \n[ffffff]get in there?[-]"));
		SetSlide(slidePath+"BriefingMission33Ace2");
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Oh [p0.2]no, I'm [ffffff]not good[-] \nwith [ffffff]projectors[-]!"));
		// Ace1, Ace2 and Waypoints replace one another through SetSlide; only Waypoints stays up
		// for the route lines that follow.
		SetSlide(slidePath+"BriefingMission33Waypoints");
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisDefault");
		
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Oh[p0.3]. Oh alright then, there we \ngo[p0.6]. So, the [ffffff]shuttle[-] needs to \ntake the [ffffff]direct route[-] to the \njump point[p0.3]. Problem is[p0.2], there's \na [ffffff]mine field in between[-]."));
		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "You'll fly a Leghorn [ffffff]alongside[-] \nthe [ffffff]shuttle[-] and [ffffff]clear out[-] \nany [ffffff]mines[-] in its path."));
		
		// The player is created in Slot2 through the overload that takes an emotion path, so no
		// separate SetCharacterEmotion call is needed for it.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Sir[p0.3], [ffffff]just how[-] do you suppose \nI [ffffff]get rid[-] of those [ffffff]mines[-]?"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.2]Well, [ffffff]ram[-] them, obviously!"));
		yield return StartCoroutine(Pause(0.5f));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisMad");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.1]Although the [ffffff]mission outline \nrequires[-] me to state that you \ncan[p0.2], in fact[p0.2], [ffffff]also shoot[-] them \nwith your [ffffff]ray guns[-]."));
		
		// Only the player leaves here; Genghis stays in Slot1 for the closing lines.
		RemoveCharacter(DialogueCharacter.PLAYER);
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisDefault");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "One more thing..[p0.4]. All this \ntime, I've been trying to \nput my paw on [ffffff]just what[-] is \n[ffffff]so annoying[-] about you..."));
		SetCharacterEmotion(DialogueCharacter.GENGHIS,true,"Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "...and this mission gave me an\nepiphany[p0.6]: You are [ffffff][p0.5]literally[-] a \n[ffffff]vacuum cleaner[-][p0.6]! Get it[p0.4]? Okay, \nthat's all I got for you[p0.4]! [ffffff]Scram![-]"));

		// Teardown order: dimmer off, slide cleared and the remaining character removed, then a
		// 0.1 s gap, FadeOut, and a 0.5 s wait before the summary.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.GENGHIS);
		yield return StartCoroutine(Pause(0.1f));
		FadeOut();
		yield return StartCoroutine(Pause(0.5f));
		
		PS.Utils.Logger.Log("Ending Dialogue");
		// EndStory runs only after the summary coroutine completes, making it the last step.
		yield return StartCoroutine(ShowSummary());
		EndStory();
	}
}
