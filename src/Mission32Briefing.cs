/*
 * Plays a single-scene briefing as a Unity coroutine. Ruth announces a search for a listening
 * post, and a short exchange among Neena and Ranger, the player and Genghis plays out in extra
 * slots. Ruth then warns about an enemy pilot before the summary and the end of the story. It
 * shares the opening and closing steps of the other briefings and, like Mission31Briefing, keeps
 * BaseBriefing's PrepareSummaryEnvironment. Here, though, characters are created with a starting
 * expression passed as a fourth argument to CreateCharacter.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Mission32Briefing : BaseBriefing
{
	/// <summary>
	/// Advances only while driven as a coroutine; EndStory runs after ShowSummary completes.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		// The four preloaded characters are exactly those created below.
		DialogueCharacter.PreloadCharacter( DialogueCharacter.RUTH );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.PLAYER );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.NEENA_AND_RANGER );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.GENGHIS );
		
		
		yield return StartCoroutine( SetEnvironment( StoryEnvironment.Briefing ) );
		
		// The briefing environment must contain BGPanel/Slide with a UITexture; otherwise Find
		// returns null and GetComponent on it throws.
		briefingSlide = currentEnvironmentGO.transform.Find( "BGPanel/Slide" ).GetComponent<UITexture>();
		
		// Clears the slide's texture and sets _Progress to 0 before the first SetSlide.
		briefingSlide.material.SetFloat( "_Progress", 0.0f );
		briefingSlide.material.mainTexture = null;

		string slidePath = "Story/Briefings/TutorialMission/";
		
		SetSlide( null, true );
		yield return StartCoroutine( Pause(0.1f));
		FadeIn();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		
		SetSlide( slidePath + "BriefingTutorialLogo", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.NONE, "Heymann's Star System,\n18:00 hours" ));
		
		yield return StartCoroutine( Pause(1.0f) );
		
		CreateCharacter( DialogueCharacter.RUTH, "Slot1", true );
		
		yield return StartCoroutine( Pause(0.5f) );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Please settle down, \nProton Riders[p0.4]. Intel has been \nmonitoring the [ffffff]comm chatter[-] \non [ffffff]dinosaur frequencies[-]..." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "...and it looks like [ffffff]Rex[-] is \ninstalling a [ffffff]listening post[-] \nnear our position." ));
		
		SetSlide( slidePath + "BriefingMission32LP", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "They haven't [ffffff]activated[-] the \ninstallation [ffffff]yet[-][p0.4]. If they do, they'll \n[ffffff]detect[-] us in a pulsar minute." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "There are [ffffff]a few likely locations[-] \nfor the listening post[p0.2]. We're \nsending out [ffffff]strike teams[-] to \ncover them [ffffff]all.[-]" ));
		
		// A NONE line in mid-briefing serves as a narration caption between Ruth's lines, with no
		// character created.
		yield return StartCoroutine( Say ( DialogueCharacter.NONE, "The captain assigns missions \nto all teams..." ));
				
		SetSlide( slidePath + "BriefingMission32Waypoints", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Neena and Ace Ferrara will be \nheading out to [ffffff]waypoints[-] \n[ffffff]Epsilon[-] and [ffffff]Sigma[-][p0.2], flying \n[ffffff]Leghorn[-] heavy fighters--" ));
		
		// The fourth argument gives the starting expression, so Neena appears already Confounded
		// without a separate SetCharacterEmotion call; she goes back to Default after Ruth's
		// reply.
		CreateCharacter( DialogueCharacter.NEENA_AND_RANGER, "Slot2", true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerConfounded" );
		yield return StartCoroutine( Say ( DialogueCharacter.NEENA_AND_RANGER, "Captain[p0.3], can I fly a [ffffff]Sparrow \nMK2[p0.4]?[-] I think I'd rather fly that." ));
		
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "[s0.8]If you think it's [ffffff]better for your \nmission[-]..[p0.2]. You're the [ffffff]wingleader[-], \nafter all[p0.2], aren't you?" ));
		
		// Both characters return to Default in the same frame, before the player is created.
		SetCharacterEmotion( DialogueCharacter.NEENA_AND_RANGER, true, "Story/StoryCharacters/StoryCharacterNeenaAndRangerDefault", -1.0f );
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1.0f );
		
		// Slots 2, 4 and 3 fill in turn as Neena, the player and Genghis join, so four characters
		// are on screen at once, with Ruth in Slot1.
		CreateCharacter( DialogueCharacter.PLAYER, "Slot4",  true, "Story/StoryCharacters/StoryCharacterAceConfounded" );
		yield return StartCoroutine( Say ( DialogueCharacter.PLAYER, "She's the..[p0.4]. [ffffff]what?[-]" ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Well, she does [ffffff]outrank[-] you." ));
				
		CreateCharacter( DialogueCharacter.GENGHIS, "Slot3", true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic" );
		yield return StartCoroutine( Say ( DialogueCharacter.GENGHIS, "[s1.2]Even [ffffff]her dog[-] outranks you, \nmonkey-face!" ));
		
		// All three guests are removed together right after Genghis's line, leaving only Ruth for
		// the rest of the briefing.
		RemoveCharacter(DialogueCharacter.NEENA_AND_RANGER, true);
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.GENGHIS, true);
		
		// Ruth is Mad for this one line and then back to Default.
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "That's [ffffff]enough[-][p0.4]! Listen up,\neverybody, there's [ffffff]something \nelse[-] you need to know..." ));
		
		SetCharacterEmotion( DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1.0f );
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "The messages we picked up \nindicate that [ffffff][p0.3]Baron [p0.3]Odious[-] is \nsomewhere [ffffff]in this system[-]." ));
		
		SetSlide( slidePath + "BriefingMission32Odious", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Here's a [ffffff]recent picture[-] of him, \ntaken in Geneva[p0.4]. Odious is a \n[ffffff]velociraptor noble[-], and one of \nthe enemy's [ffffff]top pilots[-]." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "He flies a [ffffff]modified Raptor[-], with \n[ffffff]re-inforced armor[-] and [ffffff]upgraded \nweaponry[-][p0.2]. Exercise [ffffff]extreme \ncaution[-], if you engage him." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "That's [ffffff]all[-] for today[p0.3]. Good luck \nfinding the [ffffff]listening post[-][p0.3]. \nProton Riders..[p0.3]. [ffffff]GO![-]" ));

		// Closing order: dimmer off, slide cleared, Ruth removed, short pause, FadeOut, then 0.5
		// before the summary.
		DimmerOff();
		
		SetSlide( null, true );
		
		RemoveCharacter(DialogueCharacter.RUTH, true);
		
		yield return StartCoroutine( Pause(0.1f));
		
		FadeOut();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		// EndStory runs only after the ShowSummary coroutine has finished.
		PS.Utils.Logger.Log( "Ending Dialogue" );
		yield return StartCoroutine( ShowSummary() );
		
		EndStory();
	}
}
