/*
 * Plays the freighter-strike briefing as one coroutine: preload, environment and slide reset,
 * fade-in and a narrated time stamp. Ruth's lines follow with slide changes, a question from
 * Jacques and one from the player, then the shared fade-out, summary and EndStory. Two
 * DialogueCharacter.NONE lines appear, one before Ruth enters and one in the middle of her
 * briefing. Jacques and the player take Slot2 one after the other, and each is removed before the
 * next is created.
 */
using System.Collections;
using UnityEngine;

//This call links this controller to handle a specific mission
public class Mission23Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		// Only the three characters who appear are preloaded; the NONE lines need no portrait.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		
		//Set the environment and show the intro slide
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		
		// This runs after SetEnvironment has completed and throws if the environment lacks a
		// UITexture at BGPanel/Slide.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        
        //Reset slide
        briefingSlide.material.SetFloat("_Progress", 0.0f);
		briefingSlide.material.mainTexture = null;
        string slidePath = "Story/Briefings/TutorialMission/";
        SetSlide(null);
        
		
		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);
		
		SetSlide(slidePath + "BriefingTutorialLogo");
        
        // The one-second pause after this time stamp comes before Ruth's portrait is created.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NONE, "Rigel system,\n10:00 hours" });
        
        yield return StartCoroutine("Pause", 1.0f);
        
		// Ruth is created with the sweet sprite for the opening good news and switched to the
		// default sprite before her next line.
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", true, "Story/StoryCharacters/StoryCharacterRuthSweet");
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Good news, Proton Riders[p0.4]! " +
		                                        	          "\nWe have [ffffff]pinpointed[-] the " +
		                                        	          "\n[ffffff]location[-] of the dinosaur " +
		                                        	          "\nbattle group!" });
		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We're going to [ffffff]take them out[-] " +
		                                        	          "\nbefore they can leave the " +
		                                        	          "\nsystem, starting with the " +
		                                        	          "\n[ffffff]smaller support ships[-]." });
		
		// This NONE line interrupts Ruth's speech while her portrait stays in Slot1.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.NONE, "The captain assigns strike " +
		                                        	          "\nmissions to all wings..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Sneaky Jacques and Ace " +
		                                        	          "\nFerrara [p0.3]- you will be [ffffff]attacking[-] " +
		                                        	          "\na [ffffff]pair of freighters[-] today!" });
		
		SetSlide(slidePath + "BriefingMission23Waypoints");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "You'll be flying through " +
		                                        	          "\n[ffffff]Waypoint Alpha[-]. Engage " +
		                                        	          "\nany [ffffff]enemy forces[-] you " +
		                                        	          "\nfind [ffffff]along the way[-]." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "The [ffffff]freighters[-] will be at " +
		                                        	          "\n[ffffff]Waypoint Omicron[-][p0.4]. They have " +
		                                        	          "\n[ffffff]no blast shields[-][p0.2], so you'll be " +
		                                        	          "\nable to destroy them with " +
		                                        	          "\nyour [ffffff]cannons and missiles[-]." });
		
		// The freighter slide stays up through both turret lines and the "Questions?" prompt.
		SetSlide(slidePath + "BriefingMission23Freighter");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Dinosaur freighters have [ffffff]gun " +
		                                        	          "\nturrets[-] to their [ffffff]aft and fore[-], " +
		                                        	          "\ncovering [ffffff]most[-] of the [ffffff]area[-] " +
		                                        	          "\naround the vessel." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "The [ffffff]turrets[-] are [ffffff]protected[-] by " +
		                                        	          "\nthe [ffffff]freighter's shields[-], so you " +
		                                        	          "\n[ffffff]can't[-] target them [ffffff]individually[-]." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Questions?"});
		
		CreateCharacter(DialogueCharacter.JACQUES, "Slot2");
		
		yield return StartCoroutine("Pause", 0.05f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "What kind of [ffffff]escort[-] will " +
		                                        	          "\nthey have?" });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We're [ffffff]not clear[-] on that[p0.2], " +
		                                        	          "\nunfortunately[p0.4]. We've had an" +
		                                        	          "\n increasing number of " +
		                                        	          "\n[ffffff]Terrordactyl[-] sightings, though." });
		
		RemoveCharacter(DialogueCharacter.JACQUES);
		
		// Slot2 is reused for the player once the Jacques portrait has been removed.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2");
		
		yield return StartCoroutine("Pause", 0.05f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "\"Terrordactyls\", ma'am?" });


		// The slide switches between two 0.3-second pauses, so the Terrordactyls picture appears
		// after the player's question and before Ruth's answer.
		yield return StartCoroutine("Pause", 0.3f);
		
		SetSlide(slidePath + "BriefingMission23Terrordactyls");
		
		yield return StartCoroutine("Pause", 0.3f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Small [-]bogeys that hunt [ffffff]in " +
		                                        	          "\npacks[-] and stay [ffffff]close[-] together."});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "They're [ffffff]pesky[-], but they're " +
		                                        	          "\n[ffffff]lightly armored[-], so they " +
		                                        	          "\n[ffffff]shouldn't[-] be too much of a " +
		                                        	          "\n[ffffff]challenge[-] for a Leghorn fighter." });
		
		// The player is removed before Ruth's closing line, which leaves only her portrait for the
		// teardown.
		RemoveCharacter(DialogueCharacter.PLAYER);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Anything else[p0.4]? Good hunting " +
		                                        	          "\nthen! [ffffff]Proton [p0.3]Riders GO![-]" });
		

		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		
		// Awaited so that EndStory runs only after the summary has finished.
		yield return StartCoroutine("ShowSummary");

		EndStory();
	}
}
