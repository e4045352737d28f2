/*
 * Drives the comm-relay strike briefing as one coroutine. It preloads three speakers, sets up the
 * briefing environment and slide texture, fades in and shows a narrated time stamp. It then walks
 * through slides on the target, its turrets, the mine field and the route while Ruth speaks. The
 * closing exchange brings in Jacques and the player and changes two portraits' emotions together,
 * then removes all three portraits before fading out. Every yield waits on a named coroutine, so
 * EndStory only runs after the summary coroutine returns.
 */
using System.Collections;
using UnityEngine;

//This call links this controller to handle a specific mission
public class Mission22Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		// Jacques and the player appear only near the end, but they are preloaded here with Ruth
		// before the environment changes.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);

		//Set the environment and show the intro slide
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		
		// This lookup depends on SetEnvironment having finished and on a UITexture under
		// BGPanel/Slide; without it, GetComponent on a null Find result throws.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        
        //Reset slide
        briefingSlide.material.SetFloat("_Progress", 0.0f);
		briefingSlide.material.mainTexture = null;
        // Each SetSlide below appends a slide name to this prefix, and null is passed to show no
        // slide.
        string slidePath = "Story/Briefings/TutorialMission/";
        SetSlide(null);
        
		
		// The 0.1-second pause before FadeIn and the 0.5-second pause after it match the pauses
		// around FadeOut at the end.
		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);
		
		SetSlide(slidePath + "BriefingTutorialLogo");
        
        // This is a DialogueCharacter.NONE line, spoken before any portrait exists, with a
        // one-second gap before Ruth is created.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NONE, "Rigel system,\n17:00 hours" });
        
        yield return StartCoroutine("Pause", 1.0f);
        
		CreateCharacter(DialogueCharacter.RUTH, "Slot1");

		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We're [ffffff]still analyzing[-] the data" +
		                                        	          "\nyou've gathered earlier today, " +
		                                        	          "\nbut [ffffff]long range imaging[-] " +
		                                        	          "\npicked up something " +
		                                        	          "\n[ffffff]interesting[-] in the meantime." });
		
		// Each SetSlide sits directly before the first line about its picture, so the slide
		// changes just as that line begins.
		SetSlide(slidePath + "BriefingMission22CommSat1");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "This installation appears to be " +
		                                        	          "\na [ffffff]communications relay[-][p0.4]. " +
		                                        	          "\nDinosaurs use a series of " +
		                                        	          "\nthese relays to [ffffff]radio[-] over " +
		                                        	          "\n[ffffff]vast distances[-]..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "...which can [ffffff]only mean[-] that " +
		                                        	          "\nthey are heading [ffffff]deeper " +
		                                        	          "\n[-]into [ffffff]our space[-]." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We believe Rex [ffffff]planned[-] to " +
		                                        	          "\n[ffffff]remain undetected[-] for a lot " +
		                                        	          "\n[p0.4]longer. We don't want their " +
		                                        	          "\n[ffffff]headquarters[-] to know we've" +
		                                        	          "\ndiscovered them so early..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Therefore the Proton Riders " +
		                                        	          "\nwill fly a [ffffff]swift strike[-] " +
		                                        	          "\nagainst the [ffffff]installation[-]." });
		
		SetSlide(slidePath + "BriefingMission22Schematic");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Comm relays tend to be " +
		                                        	          "\n[ffffff]heavily fortified[-][p0.3], usually by " +
		                                        	          "\n[ffffff]three automatic turrets[-] in a " +
		                                        	          "\n[ffffff]delta[-] formation." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "If your [ffffff]shields[-] are [ffffff]fully charged[-], " +
		                                        	          "\nyou can keep the [ffffff]turbo[-] on, " +
		                                        	          "\nuse your [ffffff]missiles[-] to take out " +
		                                        	          "\nthe relay, then [ffffff]get out[-] as fast " +
		                                        	          "\nas you can..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "But my advice would be to " +
		                                        	          "\nplay it [ffffff]safe[-][p0.5], take out [ffffff]a turret " +
		                                        	          "\nor two[-] and keep well " +
		                                        	          "\n[ffffff]out of range[-] of the rest." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Rex has also deployed a [ffffff]mine " +
		                                        	          "\nfield[-] in the surrounding area." });
		
		// The mine slide replaces the schematic only after Ruth has introduced the mine field in
		// the previous line.
		SetSlide(slidePath + "BriefingMission22Mine");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "These [ffffff]proximity mines[-] lie " +
		                                        	          "\n[ffffff]waiting[-] until a rocketship " +
		                                        	          "\nenters their [ffffff]trigger area[-]..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Then they [ffffff]thrust towards[-] that " +
		                                        	          "\nship. They cause [ffffff]considerable " +
		                                        	          "\ndamage[-] if they collide." });
		
		// The waypoint and jump-out slides cover the route in order: entry at the minefield edge,
		// the relay, then Jump Point Beta.
		SetSlide(slidePath + "BriefingMission22Waypoints");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Your strike will start with an " +
		                                        	          "\n[ffffff]in-system hyperjump[-] to the [ffffff]" +
		                                        	          "\nedge of the minefield.[-]" });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Once you've navigated through," +
		                                        	          "\nyou will take out the [ffffff]comm " +
		                                        	          "\nrelay[-][p0.4]. Whether or not you " +
		                                        	          "\ndestroy any of the [ffffff]defense " +
		                                        	          "\nturrets[-] is [ffffff]up to you[-]." });
		
		SetSlide(slidePath + "BriefingMission22JumpOut");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "You can't make a [ffffff]safe " +
		                                        	          "\nhyperjump[-] home so close to a " +
		                                        	          "\nminefield, so we need you to " +
		                                        	          "\nmove to [ffffff]Jump Point Beta[-] after " +
		                                        	          "\nyou've [ffffff]destroyed the relay[-]." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Sneaky Jacques[-] will lead the " +
		                                        	          "\nmission. The [ffffff]Vandenberg Triplets[-] " +
		                                        	          "\nwill be flying cover." });
		
		// Jacques goes into Slot4, which leaves Slot2 free for the player who enters two lines
		// later.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot4");
		yield return StartCoroutine("Pause", 0.05f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Ma'am, I [ffffff]request[-] that " +
		                                        	          "\n[ffffff]Ace Ferrara[-] flies this " +
		                                        	          "\nmission with me." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Do[-] you[p0.3], now[p0.5]? " +
		                                        	          "\nYou believe he's [ffffff]ready[-]?" });
		
		
		// The player enters already showing the smug sprite through the optional emotion
		// arguments.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, "Story/StoryCharacters/StoryCharacterAceSmug");
		yield return StartCoroutine("Pause", 0.05f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Ha, a bunch of [ffffff]dumb " +
		                                        	          "\nrobot turrets[-] are [ffffff]no match[-] " +
		                                        	          "\nfor a Proton Rider!" } );
		
		// After a 0.7-second beat following the boast, both portraits change sprite with no yield
		// between the two calls, so Ruth and the player switch together before her reply.
		yield return StartCoroutine("Pause", 0.7f);
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Mr. Ferrara[p0.5], these turrets are " +
		                                        	          "\n[ffffff]armored[-][p0.3], and they can [ffffff]target[-] " +
		                                        	          "\nyou anywhere within their " +
		                                        	          "\n[ffffff]weapons range[-][p0.3], which is [ffffff]no " +
		                                        	          "\nsmaller[-] than your own." });
		
		// Ruth keeps the mad sprite through the remaining lines, since no call sets it back before
		// teardown.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "I would advise you to take " +
		                                        	          "\n[p0.3]them [ffffff][p0.3]very seriously[-]!" });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Jacques, it's [ffffff]your choice[-], but " +
		                                        	          "\nmake sure your wingman " +
		                                        	          "\ndoesn't do anything [ffffff]daft[-][p0.5]. " +
		                                        	          "\nProton Riders [ffffff]GO[-]!" } );
		
		// All three portraits are still present here, so each one is removed explicitly and back
		// to back before the pause and fade-out.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		RemoveCharacter(DialogueCharacter.PLAYER);
		RemoveCharacter(DialogueCharacter.JACQUES);
		
		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		
		// The summary is awaited so that EndStory is the last step.
		yield return StartCoroutine("ShowSummary");

		EndStory();
	}
}
