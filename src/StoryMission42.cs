/*
 * Plays one scripted bar conversation as a Unity coroutine. BeginDialogue preloads portraits, sets
 * the Bar environment and seats four characters in named slots before the fade-in. It then steps
 * through lines, pauses, expression swaps, entrances and exits. Every yield return
 * StartCoroutine(...) suspends BeginDialogue until the inner coroutine has finished, so each
 * spoken line and each pause completes before the next call runs. Expression changes mostly
 * bracket a Say call: they are set just before the line and returned to a default portrait just
 * after. The scene closes by turning the dimmer off, removing everyone still on stage, fading out
 * and calling EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

/// <summary>
/// The staging calls used below (Say, Pause, CreateCharacter, SetCharacterEmotion, RemoveCharacter,
/// FadeIn, FadeOut, DimmerOff, EndStory) are not declared in this class and come from BaseDialogue.
/// </summary>
public class StoryMission42 : BaseDialogue
{
    public StoryMission42() : base(){} 

	/// <summary>
	/// As an iterator, nothing here runs until the coroutine is first advanced. Then the log and
	/// the preloads run at once, up to the first yield at SetEnvironment.
	/// </summary>
	public override IEnumerator BeginDialogue ()
	{
		Logger.Log("Starting Dialogue", "default");
		
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PETERBOT);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);		
		
		// Characters are created only after the SetEnvironment coroutine has completed.
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Bar));
		
		// The opening cast all pass false as the third argument, while every character that enters
		// after FadeIn passes true.
		CreateCharacter(DialogueCharacter.LADYFELICE, "Slot6", false);
		CreateCharacter(DialogueCharacter.PETERBOT, "Slot3", false);
		CreateCharacter(DialogueCharacter.RUTH, "Slot4", false);
		CreateCharacter(DialogueCharacter.SPECTER, "Slot1", false);
		
		// With 0.1 s before FadeIn and 0.5 s after it, the first line starts about 0.6 s after the
		// cast is placed.
		yield return StartCoroutine(Pause(0.1f));
		
		
		FadeIn();
		
		yield return StartCoroutine(Pause(0.5f));

		// Three portraits change together for Ruth's song, and the three calls after her line put
		// them back to default.
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet");
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
		SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
		// The [ffffff]...[-] pairs are NGUI colour spans around highlighted words. The other
		// bracketed tags are left in the string for Say to handle, and \n breaks the text into
		// lines.
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "... for it's a [ffffff]jolly good fuel cell[-][p0.5], \nfor it's a jolly good fuel cell[p0.5]! \nWhich [ffffff]nobody can deny[-]!"));			

		// These resets pass 0f as a fourth argument, unlike the other emotion changes in this
		// scene, which use the default.
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault", 0f);		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", 0f);		
		SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault", 0f);				
		
		yield return StartCoroutine(Pause(0.2f));		
		
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterExcited");
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[ffffff]Happiness Level: 6[p0.7]![-] You guys[p0.6]! \nCannot..[p0.4]. process..[p0.5]. these \n[ffffff]emotions[-]!"));			
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterDefault");

		yield return StartCoroutine(Pause(0.5f));				
		
		// Peterbot leaves Slot3, and after a 0.3 s wait the player is created in that same slot.
		RemoveCharacter(DialogueCharacter.PETERBOT, true);

		yield return StartCoroutine(Pause(0.3f));						

		CreateCharacter(DialogueCharacter.PLAYER, "Slot3", true);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "You guys are having a [ffffff]party[-]?"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		
		yield return StartCoroutine(Pause(0.5f));				
		
		yield return StartCoroutine(Say(DialogueCharacter.LADYFELICE, "Oh[p0.2], neglectful me[p0.4]! Did I \nnot deliver the [ffffff]invites[-] \nto the [ffffff]brute deck[-]?"));						
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
		
		yield return StartCoroutine(Pause(0.2f));		
		
		RemoveCharacter(DialogueCharacter.LADYFELICE, true);

		yield return StartCoroutine(Pause(0.6f));		

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");				
		// Peterbot re-enters in Slot6, which Lady Felice has just left. Its starting portrait is
		// given as the fourth argument instead of a separate SetCharacterEmotion call.
		CreateCharacter(DialogueCharacter.PETERBOT, "Slot6", true, "Story/StoryCharacters/StoryCharacterPeterExcitedFlipped");		
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[s1.2]Did you see[p0.4]? Herbert got me a \nset of [ffffff]backup capacitors[-][p0.4]! No \nmore [ffffff]mid-air reboots[-]!"));			
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterDefault");		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet");
        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "That's [ffffff]great[-], dearie[p0.5]! \nGo try them on!"));
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");
		
		yield return StartCoroutine(Pause(0.3f));								
		
		RemoveCharacter(DialogueCharacter.PETERBOT, true);
		
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Wait[p0.3], isn't his [ffffff]birthday[-] \nin [ffffff]October[-]?"));					
		
		// The Ranger is on stage only during Specter's next line and is removed right after it
		// without speaking. This frees Slot6 again for DRDR.
		CreateCharacter(DialogueCharacter.RANGER, "Slot6", true);
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "That's when [ffffff]Double-Doctor \nProton assembled[-] him[p0.4]. I think \nhis [ffffff]fuel cells[-] are a few \nmonths [ffffff]older[-]."));
		
		RemoveCharacter(DialogueCharacter.RANGER, true);		
		
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "Peter throws a [ffffff]shindig[-] for \n[ffffff]each[-] of his [ffffff]components[-][p0.4]. \nIt's what we get [ffffff]instead[-] \nof a weekly [ffffff]jour fixe[-]!"));

		yield return StartCoroutine(Pause(0.1f));

		CreateCharacter(DialogueCharacter.DRDR, "Slot6", true);

		yield return StartCoroutine(Pause(0.3f));											


		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Sir[p0.5]! Did you [ffffff]get him the--[-]"));	
		// This is the only Say in this scene that passes SPECIAL_INTERRUPT. The text ends in a
		// dash where the line breaks off.
		yield return StartCoroutine(Say(DialogueCharacter.DRDR, "No[p0.5]. I [ffffff]tried[-][p0.4], I really did[p0.4]. I \n[ffffff]don't think[-] it can be--", SPECIAL_INTERRUPT));							
		
		// Specter leaves Slot1 and Peterbot is created in it. After Peterbot is removed, Specter
		// is created in Slot1 again.
		RemoveCharacter(DialogueCharacter.SPECTER, true);
		
		CreateCharacter(DialogueCharacter.PETERBOT, "Slot1", true);
		
		yield return StartCoroutine(Pause(0.3f));	
		
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterExcited");		
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "[ffffff]Creator[-] detected[p0.6]! You [ffffff]came[-]!"));			
		SetCharacterEmotion(DialogueCharacter.PETERBOT, true, "Story/StoryCharacters/StoryCharacterPeterDefault");	
		// DRDR's Happy portrait is set while Peterbot's reset happens, so both changes appear
		// together before DRDR answers.
		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy");						
		yield return StartCoroutine(Say(DialogueCharacter.DRDR, "I [ffffff]sure did[-][p0.4]! And I [ffffff]got you[-][p0.1].[p0.1].[p0.4]. a \nbrand new [ffffff]science module[-]!"));
		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault");						
		yield return StartCoroutine(Say(DialogueCharacter.PETERBOT, "Oh[p0.6]. [ffffff]Not[-] the [ffffff]hair[-] then[p0.5]? I mean-[p0.3]- \n[ffffff]statement[-][p0.4]: this is [ffffff]great[-][p0.4]. \n[s0.9]I can use this to measure \n[ffffff]gravitational waves[-][p0.4]. Or..[p0.4]. or...")); 		
		yield return StartCoroutine(Say(DialogueCharacter.DRDR, "I'm [ffffff]sorry[-], champ[p0.5]! I know you \n[ffffff]really wanted[-] the [ffffff]hair[-][p0.3], but \nyou know how it is with [ffffff]gamma \nradiation[-][p0.7]. Maybe next week!"));
		
		yield return StartCoroutine(Pause(0.1f));		
		RemoveCharacter(DialogueCharacter.PETERBOT, true);
		
		yield return StartCoroutine(Pause(0.3f));				
		
		CreateCharacter(DialogueCharacter.SPECTER, "Slot1", true);

		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Poor guy[p0.4]. \nIt's [ffffff]all[-] he [ffffff]thinks about[-]."));					
		yield return StartCoroutine(Say(DialogueCharacter.DRDR, "You [ffffff]never know[-] how they [ffffff]turn \nout[-][p0.5]! There you think [ffffff]using \nplutonium[-] for the skull is a \n[ffffff]smart move[-]..."));						
		yield return StartCoroutine(Say(DialogueCharacter.DRDR, "... and then[p0.2], [ffffff]bamm![-][p0.4], you [ffffff]get \none[-] that's [ffffff]obsessed[-] with \n[ffffff]filamentous biomaterial[-][p0.6]. No \nidea where he [ffffff]got that from[-]."));						
		yield return StartCoroutine(Say(DialogueCharacter.RUTH, "You know[p0.4], this is just a \n[ffffff]wild guess[-], but..."));						
		
		// Ruth's Mad portrait covers only this one line and is reset straight after it.
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");
        yield return StartCoroutine(Say(DialogueCharacter.RUTH, "[s1.2]It [ffffff]might help[-] if you [ffffff]buttoned up[-] \nyour [ffffff]coat[-] for once and wore a \n[ffffff]scrunchie[-][p0.2], the first time you \n[ffffff]switch[-] one of them [ffffff]on[-]."));						
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");
		
		// Closing order: dimmer off, a 0.2 s wait, then removal of the four characters still
		// present (Ruth, the player, Specter and DRDR), 0.1 s, then FadeOut.
		DimmerOff();
		
		yield return StartCoroutine(Pause(0.2f));
		
		RemoveCharacter(DialogueCharacter.RUTH, true);		
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.SPECTER, true);		
		RemoveCharacter(DialogueCharacter.DRDR, true);
		
		yield return StartCoroutine(Pause(0.1f));
		
		FadeOut();
		
		// The half-second after FadeOut mirrors the one after FadeIn, and EndStory is the last
		// call of the scene.
		yield return StartCoroutine(Pause(0.5f));
		
		EndStory();
	}

	/// <summary>
	/// base.Start runs first, so its setup is in place before this scene moves the skip button to
	/// the bottom-right anchor.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
