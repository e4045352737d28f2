/*
 * Runs a longer briefing with four speakers as a single coroutine. After preloading them and
 * switching to the briefing environment, it resets the slide texture, fades in and shows a
 * narrated time stamp. It then steps through lines, slide swaps and portrait entries and exits in
 * a fixed order. Each yield on a named coroutine holds the script until that step completes, so
 * the position of every SetSlide, CreateCharacter and RemoveCharacter call decides which line it
 * appears with. Slot2 is emptied with RemoveCharacter before another speaker is placed in it. The
 * same teardown, summary and EndStory sequence closes it.
 */
using System.Collections;
using UnityEngine;

//This call links this controller to handle a specific mission
public class Mission21Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
		// All four speakers who appear later are preloaded up front, before the environment is
		// set.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		
		//Set the environment and show the intro slide
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		
		// This is looked up only after SetEnvironment completes; the material is then cleared to
		// no texture with _Progress at 0 before the fade-in.
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        
        //Reset slide
        briefingSlide.material.SetFloat("_Progress", 0.0f);
		briefingSlide.material.mainTexture = null;
        // Every slide here, including BriefingEmpty between the two Leghorn slides, is loaded by
        // appending a name to this folder prefix.
        string slidePath = "Story/Briefings/TutorialMission/";
        SetSlide(null);
        
		
		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);
        SetSlide(slidePath + "BriefingTutorialLogo");
        
        // Spoken by DialogueCharacter.NONE before any portrait is created; the one-second pause
        // that follows separates it from Ruth's entry.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.NONE, "Rigel system,\n9:00 hours" });
        
        yield return StartCoroutine("Pause", 1.0f);
        
		CreateCharacter(DialogueCharacter.RUTH, "Slot1");

		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Good morning, Proton Riders," +
		                                        	          "\nand welcome to the" +
		                                        	          "\n[ffffff]Rigel system[-]!" });
		
		// Tokens such as [p0.4] sit inside the text next to the colour tags and are passed to Say
		// as part of the same string.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Intel[-] is currently trying to get " +
		                                        	          "\na [ffffff]fix[-] on the [ffffff]dinosaur battle " +
		                                        	          "\ngroup[-][p0.4], so you will be their " +
		                                        	          "\neyes in the void today!" });
		
		SetSlide(slidePath + "BriefingMission21Waypoints");
		// The line ends with a dash for Jacques to cut in; his portrait is created only after this
		// Say has finished.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Up first, [ffffff]Ace Ferrara[-] and " +
		                                        	          "\n[ffffff]Sneaky Jacques[-]--" });
		
		// Jacques uses Slot2 for a single line and is removed again before the player takes the
		// same slot.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot2");
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Please[p0.3]! Just... [ffffff]\"Jacques\"[-]!" });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "You'll fly a standard [ffffff]three point " +
		                                        	          "\npatrol[-][p0.2], touching waypoints " +
		                                        	          "\n[ffffff]Alpha[-], [ffffff]Beta[-] and [ffffff]Gamma[-]." });
		
		RemoveCharacter(DialogueCharacter.JACQUES);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Our data on[ffffff] Alpha and Beta [-]is " +
		                                        	          "\nsketchy. We believe there may " +
		                                        	          "\nbe an [ffffff]asteroid field[-] out there, " +
		                                        	          "\nas well as [ffffff]hostile[-] rocket ships..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "...but Intel believes you will run " +
		                                        	          "\ninto [ffffff]light fighters[-] only." +
		                                        	          "[ffffff]Destroy[-] " +
		                                        	          "\nany enemies you encounter " +
		                                        	          "\nat the [ffffff]first two waypoints[-]." });
		
		SetSlide(slidePath + "BriefingMission21Gamma");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "The [ffffff]third waypoint[-] is a different " +
		                                        	          "\nmatter[p0.6]. Long range scanners " +
		                                        	          "\nshow a wing of [ffffff]Tackycephalos " +
		                                        	          "\nmedium fighters[-] there." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "And we need you to [ffffff]scan[-] " +
		                                        	          "\n[ffffff]each[-] of these [ffffff]rocketships[-] " +
		                                        	          "\nbefore destroying them, so " +
		                                        	          "\nwe can gather data on where " +
		                                        	          "\nthey came from." });
		
		SetSlide(slidePath + "BriefingMission21Medium");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "To be clear[p0.5]: this means you " +
		                                        	          "\nwill [ffffff]stay in close proximity[-] to " +
		                                        	          "\nthem for [ffffff]several seconds[-], " +
		                                        	          "\nbefore engaging." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Mr. Ferrara[-], do you think you " +
		                                        	          "\ncan do that?" });
		
		
		// Slot2 is free again because the Jacques portrait was removed after his one line.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2");
		yield return StartCoroutine("Pause", 0.05f);


		// The happy sprite is used only for this line and is reset to the default before Genghis
		// speaks.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Ma'am[p0.3], [ffffff]not only[-] can I [ffffff]do[-] it[p0.4], " +
		                                        	          "\nI [p0.4]can [ffffff]Ace it[-]!" });
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");

		
		// Genghis takes Slot3, so the player stays in Slot2 while he speaks; both are removed
		// before Ruth continues.
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot3");
		yield return StartCoroutine("Pause", 0.05f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "Ugh[p0.2]. Tell me that's not" +
		                                        	          "\nhis [ffffff]catch phrase[-]!" });
		RemoveCharacter(DialogueCharacter.GENGHIS);
		
		RemoveCharacter(DialogueCharacter.PLAYER);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Those dinosaurs will be [ffffff]firing[-]" +
		                                        	          "\nupon you well [ffffff]before[-] you " +
		                                        	          "\nenter [ffffff]scanning range[-]..." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "...so effective immediately, " +
		                                        	          "\nyou'll be [ffffff]flying[-] a [ffffff]Leghorn " +
		                                        	          "\nheavy fighter[-][p0.5]. Can we get " +
		                                        	          "\na slide on the Leghorn, Peter?" });
		
		// This stages a slide mix-up. The WrongSide slide is held for 0.5 seconds, and Ruth turns
		// mad for a line holding only an [audioOff] token and an ellipsis. BriefingEmpty then
		// shows for 0.2 seconds before the Leghorn slide appears and her default sprite returns,
		// with 0.6 seconds before she speaks again.
		SetSlide(slidePath + "BriefingMission21LeghornWrongSide");
		yield return StartCoroutine("Pause", 0.5f);

		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[audioOff]..." });
		SetSlide(slidePath + "BriefingEmpty");
		yield return StartCoroutine("Pause", 0.2f);
		SetSlide(slidePath + "BriefingMission21Leghorn");
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine("Pause", 0.6f);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "The Leghorn is [ffffff]slow[-], but she " +
		                                        	          "\nhas [ffffff]decent shields[-] to [ffffff]fore[-] " +
		                                        	          "\nand [ffffff]aft[-], and additional " +
		                                        	          "\nshielding to the [ffffff]sides[-]." });

		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "She also has a pair of " +
		                                        	          "\n[ffffff]laser cannons[-] to supplement " +
		                                        	          "\nyour [ffffff]ray guns[-]." });
		
		// The closing line returns to the logo slide that opened the briefing.
		SetSlide(slidePath + "BriefingTutorialLogo");
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Any [ffffff]questions[-][p0.5]? No[p0.3]? Off you " +
		            "\ngo then! [ffffff]Proton Riders..[p0.3]. GO![-]" });

		// Only Ruth is still on screen here, so hers is the only portrait removed before the
		// fade-out.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		PS.Utils.Logger.Log("Ending Dialogue", "default");
		
		// Awaited so that EndStory cannot run while the summary is still showing.
		yield return StartCoroutine("ShowSummary");

		EndStory();
	}
}
