/*
 * Plays a two-scene story sequence as one Unity coroutine. First comes a briefing-room scene in
 * which Ruth talks through slides for the cruiser mission. Then comes a hangar scene between the
 * player and Herbert, followed by the summary and the end of the story. Helpers started with yield
 * return StartCoroutine finish before the next line runs, while SetSlide, CreateCharacter,
 * RemoveCharacter, SetCharacterEmotion, FadeIn, FadeOut and DimmerOff are called without waiting.
 * The briefingSlide field is looked up once, after the briefing environment loads, and
 * PrepareSummaryEnvironment is overridden to do nothing.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Takes every dialogue, slide, character and environment helper it calls from BaseBriefing and
/// supplies only this mission's script.
/// </summary>
public class Mission24Briefing : BaseBriefing
{
	/// <summary>
	/// Runs as a coroutine, so the scene plays out over many frames and only advances while it is
	/// being driven, for example by StartCoroutine. EndStory is reached only after ShowSummary has
	/// completed.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		// Every character created later in this method (Ruth, the player, Jacques and Herbert) is
		// in this preload list, requested before any environment is set.
		DialogueCharacter.PreloadCharacter( DialogueCharacter.RUTH );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.PLAYER );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.JACQUES );
		DialogueCharacter.PreloadCharacter( DialogueCharacter.HERBERT );
		
		
		// The wait matters because the next line reads currentEnvironmentGO and searches it for
		// the slide.
		yield return StartCoroutine( SetEnvironment( StoryEnvironment.Briefing ) );
		
		// Transform.Find returns null when there is no BGPanel/Slide child, and calling
		// GetComponent on that null reference throws, so the briefing environment must contain
		// that path with a UITexture on it.
		briefingSlide = currentEnvironmentGO.transform.Find( "BGPanel/Slide" ).GetComponent<UITexture>();
		
		// Sets the slide shader's _Progress to 0 and clears its texture, so the slide starts blank
		// before any SetSlide call.
		briefingSlide.material.SetFloat( "_Progress", 0.0f );
		briefingSlide.material.mainTexture = null;

		// Slide names below are appended to this folder, e.g. slidePath + "BriefingMission24A"
		// gives "Story/Briefings/TutorialMission/BriefingMission24A".
		string slidePath = "Story/Briefings/TutorialMission/";
		
		// A null slide name is used here and again at the end of the briefing scene to show no
		// slide.
		SetSlide( null, true );

		// A 0.1 pause sits between each scene change and the fade that follows it, both here and
		// before FadeOut and the second FadeIn.
		yield return StartCoroutine( Pause(0.1f));
		FadeIn();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		
		SetSlide( slidePath + "BriefingTutorialLogo", true );

		// DialogueCharacter.NONE carries the place-and-time caption; no character is created for
		// it.
		yield return StartCoroutine( Say ( DialogueCharacter.NONE, "Rigel system,\n18:00 hours" ));
		
		yield return StartCoroutine( Pause(0.7f) );
		
		// Ruth is created in Slot1 only after the caption and a pause, and stays until the
		// briefing scene closes.
		CreateCharacter( DialogueCharacter.RUTH, "Slot1", true );
		
		yield return StartCoroutine( Pause(0.5f) );
		
		// [ffffff]...[-] is NGUI colour markup that draws the enclosed words in white and then
		// restores the previous colour, and \n breaks lines by hand; other bracket tags such as
		// [p0.2] stay in the text for Say to handle.
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Alright, Proton Riders[p0.2]. We \nneed to [ffffff]take out[-] the [ffffff]rest[-] of the \nbattle group [ffffff]before[-] any of \nthem can [ffffff]jump away[-][p0.2], so we're \non a tight schedule." ));
		
		// Each SetSlide changes the picture before the next line is spoken; the order is cruiser,
		// A, B, Defense, C, D, then back to the logo.
		SetSlide( slidePath + "BriefingMission24Cruiser", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Ace Ferrara and Sneaky \nJacques[p0.2], you'll go up against a \n[ffffff]Thagomizer class cruiser[-]! " ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "[ffffff]Jacques[-] will fly a [ffffff]Tucan \nbomber[-][p0.2], Mr. [ffffff]Ferrara[-] will provide \ncover in his [ffffff]Leghorn[-]." ));
		
		SetSlide( slidePath + "BriefingMission24A", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Intel has made out the [ffffff]position[-] \nof the cruiser at [ffffff]Waypoint Beta[-][p0.3]. \nUnfortunately there's a [ffffff]mine \nfield[-] between us and the enemy." ));
		
		SetSlide( slidePath + "BriefingMission24B", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "We [ffffff]won't risk[-] flying a bomber\nthrough those mines[p0.3]. [ffffff]Detour[-] \nvia [ffffff]Waypoint Alpha[-] instead." ));
		
		SetSlide( slidePath + "BriefingMission24Defense", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Once you've found the \ncruiser[p0.2], Sneaky [ffffff]Jacques [-]will \nwait just [ffffff]outside[-] the [ffffff]attack \nrange[-] of its [ffffff]escort[-]." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Mr. [ffffff]Ferrara[-][p0.2], your job is to go in \nand [ffffff]destroy[-] whatever [ffffff]fighters[-] \nmay be [ffffff]defending[-] that cruiser." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Jacques will be counting on you \nto [ffffff][p0.2]defend[-] him against any \nfighters you encounter [ffffff]along the \nway[-], too[p0.4]. Those [ffffff]bombers aren't \nmade[-] to fight [ffffff]small bogeys[-]." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "And [ffffff]don't bother[-] shooting at \nthe [ffffff]cruiser[-] itself[p0.3]. Its [ffffff]blast \n[p0.2]shields[-] won't let any of your \nweapons through." ));
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "[ffffff]Jacques[p0.4],[-] you're sure your \nwingman can [ffffff]handle this[-]?" ));

		// Jacques joins in Slot2 for his single reply and is removed right after it, leaving Ruth
		// alone again.
		CreateCharacter( DialogueCharacter.JACQUES, "Slot2", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.JACQUES, "Yes.[p0.4] I have [ffffff]trained[-] him [ffffff]myself[-]." ));
		
		RemoveCharacter( DialogueCharacter.JACQUES, true );
		
		SetSlide( slidePath + "BriefingMission24C", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Good[p0.4]. Once you've [ffffff]taken out[-] \nthe cruiser[p0.2], [ffffff]Sneaky Jacques[-] will \n[ffffff]hyperjump[-] to Waypoint Delta[p0.2], \nwhere [ffffff]another cruiser[-] is \nwaiting for a good bombing." ));
		
		SetSlide( slidePath + "BriefingMission24D", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Mr. [ffffff]Ferrara[-] will head \n[ffffff]straight home[-][p0.3]. He should be \nable to [ffffff]handle the mine field[-] \nin his Leghorn." ));
		
		SetSlide( slidePath + "BriefingTutorialLogo", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.RUTH, "Any [ffffff]questions[-][p0.4]? Good[p0.2], you \ncan [ffffff]go then[-][p0.3]. [ffffff]Up next[-][p0.2], Specter \nand the Vandenberg Triplets..." ));
		
		// Closing order for the briefing scene: dimmer off, slide cleared, Ruth removed, short
		// pause, FadeOut, then a 0.5 wait before the environment switches.
		DimmerOff();
		
		SetSlide( null, true );
		
		RemoveCharacter(DialogueCharacter.RUTH, true);
		
		yield return StartCoroutine( Pause(0.1f));
		
		FadeOut();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		// Swaps to the hangar while the screen is faded out; briefingSlide is not looked up again
		// and no SetSlide follows.
		yield return StartCoroutine( SetEnvironment( StoryEnvironment.Hangar ) );
		
		yield return StartCoroutine( Pause(0.1f));
		
		FadeIn();
		
		yield return StartCoroutine( Pause(0.5f) );
		
		// The hangar scene reopens with the same pause, FadeIn and pause pattern, and places the
		// player in Slot1, the slot Ruth held before.
		CreateCharacter( DialogueCharacter.PLAYER, "Slot1", true );
		
		yield return StartCoroutine( Pause(0.5f) );
		
		CreateCharacter( DialogueCharacter.HERBERT, "Slot6", true );
		
		yield return StartCoroutine( Say ( DialogueCharacter.HERBERT, "Hey Ace, sssshhht[p0.4]! [ffffff]Over here![-]" ));
		
		// An expression is set before the line it should accompany and lasts until the next call,
		// so Herbert and the player are each switched back to Default explicitly; the trailing
		// -1.0f is the same in every call.
		SetCharacterEmotion( DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.PLAYER, "[p0.2]Wha-- Man[p0.2], don't [ffffff]startle[-] me \nlike that!" ));
		
		SetCharacterEmotion( DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.HERBERT, "I need a favor[p0.2], and [ffffff]no \nquestions asked[-][p0.4]! I need you \nto [ffffff]scan[-] that [ffffff]cruiser[-] before \nyou take it out!" ));
		
		SetCharacterEmotion( DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1.0f );
		
		yield return StartCoroutine( Pause(0.3f) );
		
		
		SetCharacterEmotion( DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.PLAYER, "Herbert[p0.1].[p0.1].[p0.4]. [ffffff]Why[-] do you need \nme to [ffffff]scan[-] that [ffffff]cruiser[-]?" ));
		
		// Both expressions change in the same frame, just before Herbert's next line.
		SetCharacterEmotion( DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1.0f );
		SetCharacterEmotion( DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertMad", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.HERBERT, "[s1.1]Hey, whoa-whoa-whoa[p0.3]! [ffffff]Quiet[p0.3]![-] \nOkay[p0.2], if you must know[p0.2], they've \nbeen [ffffff]warming[-] up their [ffffff]Lorentz \nTransformers[-] to [ffffff]hyperjump \n[-]out of the system..." ));
		
		SetCharacterEmotion( DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.HERBERT, "...and I have a [ffffff]hunch[-] [ffffff]where[-] \nthey were [ffffff]going [-][ffffff]next[-][p0.3]. With \na [ffffff]close scan[-] of their engines, \nI think I can [ffffff]prove[-] it." ));
		
		yield return StartCoroutine( Pause(0.2f));
		
		SetCharacterEmotion( DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.HERBERT, "And [ffffff]don't tell[-] anybody--" ));
		
		SetCharacterEmotion( DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1.0f );
		
		yield return StartCoroutine( Say ( DialogueCharacter.PLAYER, "--that you're Discordia's [ffffff]Top \nSpook[-][p0.3]. Got it[p0.3]. Proton Riders [ffffff]GO![-]" ));
		
		// A 1.0 pause holds the last line before DimmerOff.
		yield return StartCoroutine( Pause(1.0f));
		
		DimmerOff();
		
		// Both hangar characters are removed together; unlike the briefing scene, no FadeOut
		// precedes the summary.
		RemoveCharacter( DialogueCharacter.PLAYER, true );
		RemoveCharacter( DialogueCharacter.HERBERT, true );
		
		yield return StartCoroutine( Pause(0.1f));
		
		// EndStory runs only once the ShowSummary coroutine has finished.
		PS.Utils.Logger.Log( "Ending Dialogue" );
		yield return StartCoroutine( ShowSummary() );
		
		EndStory();
	}
	
	/// <summary>
	/// The override does not call base and ends at once with yield break, so nothing is prepared
	/// here before the summary.
	/// </summary>
	protected override IEnumerator PrepareSummaryEnvironment() 
	{
		yield break;
	}
}
