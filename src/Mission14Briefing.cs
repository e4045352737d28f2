/*
 * Plays a scripted pre-mission briefing as one coroutine: it preloads portraits, switches to the
 * briefing environment, fades in, then steps through slide changes, character entries, emotion
 * swaps and spoken lines. It waits on each named coroutine before the next step, so the call order
 * is the on-screen order. The slide UITexture is looked up and reset once, and each later SetSlide
 * path is built from one shared folder prefix. Teardown runs in a fixed order that ends with the
 * summary and then EndStory.
 */
using System.Collections;
using UnityEngine;

//This call links this controller to handle a specific mission
public class Mission14Briefing : BaseBriefing
{
	public override IEnumerator BeginDialogue()
	{
        // Every character shown later in this briefing is preloaded here, ahead of the environment
        // change.
        DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
        DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
        
        //Set the environment and show the intro slide
        yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		
        // This runs only after the SetEnvironment coroutine has finished; if the environment
        // object has no BGPanel/Slide child, Find returns null and GetComponent throws before any
        // slide is set.
        briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
        
        //Reset slide
        briefingSlide.material.SetFloat("_Progress", 0.0f);
		briefingSlide.material.mainTexture = null;
        string slidePath = "Story/Briefings/TutorialMission/";
        SetSlide(null);
        
        
        yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);
        SetSlide(slidePath + "BriefingMission14Map");
        
        CreateCharacter(DialogueCharacter.RUTH, "Slot1");

        yield return StartCoroutine("Pause", 0.5f);

        // Say receives an object array holding the speaker and the text; [ffffff] and [-] are NGUI
        // colour tags that render the enclosed words in white, and \n breaks the line.
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "...we've already scrambled \nwing Beta, while wing Omicron \nis refuelling." });
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "We don't know [ffffff]how many \nwaves[-] they're sending, but \nthey seem bent on keeping \nus from [ffffff]jumping after[-] \ntheir [ffffff]battle group[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Sneaky Jacques[-] and [ffffff]Intern \nFerrara[-] will join the fray \nnext, as wing [ffffff]Gamma[-]." });
		SetSlide(slidePath + "BriefingMission14Boats");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "These Triferocious class \n[ffffff]torpedo ships[-] are the real \n[ffffff]threat[-] to the [ffffff]Discordia[-], and \nthey [ffffff]keep jumping in[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Your [ffffff]radars[-] will display them \nas [ffffff]orange blips[-]. Make sure \n[ffffff]none[-] of them stay around [ffffff]long \nenough[-] to do any real damage!" });
		
		
		// The optional arguments create the player portrait already showing the confounded sprite,
		// in Slot2 beside Ruth in Slot1.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot2", true, "Story/StoryCharacters/StoryCharacterAceConfounded");
		yield return StartCoroutine("Pause", 0.05f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "Ma'am, should we pursue \n[ffffff]other rocketfighters[-] as well?" });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "[ffffff]Defend[-] yourself as you see\nnecessary, but [ffffff]focus [-]your fire \non incoming [ffffff]torpedo boats[-]..." });
		
		SetSlide(slidePath + "BriefingMission14Shields");
		RemoveCharacter(DialogueCharacter.PLAYER);
		
		// The mad sprite lasts for this one line only and is set back to the default sprite
		// straight after it.
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "...because if their [ffffff]torpedoes[-] \ntake out our [ffffff]blast shields[-], we're \n[ffffff]vulnerable[-] to [ffffff]regular[-] lasers." });
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault");
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH, "Anything else? Good. \nWe're [ffffff]counting[-] on you. [ffffff]GO![-]" });

		// Teardown order: dimmer off, slide cleared, last portrait removed, then a 0.1-second
		// pause and the 0.5-second fade-out wait, mirroring the pauses around FadeIn.
		DimmerOff();
		SetSlide(null);
		RemoveCharacter(DialogueCharacter.RUTH);
		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
        
		PS.Utils.Logger.Log("Ending Dialogue", "default");
        
        // The summary coroutine is awaited, so EndStory runs only after it has finished.
        yield return StartCoroutine("ShowSummary");

        EndStory();
	}
}
