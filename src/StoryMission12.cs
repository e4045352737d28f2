/*
 * Plays a scripted bar scene as one coroutine: BeginDialogue sets the environment, preloads and
 * places the characters, then steps through the lines one at a time. It yields on each Say and
 * Pause coroutine, so each step starts only after the one before it finishes. Emotion changes and
 * slot moves are made between lines, so they are in place before the line that follows. The scene
 * ends by removing the remaining characters, fading out and calling EndStory, and Start moves the
 * skip button to the bottom-right after the base setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PS.Utils;

public class StoryMission12 : BaseDialogue
{
	public StoryMission12() : base()
	{
	}

	/// <summary>
	/// Each yield return on StartCoroutine waits for the named coroutine to complete, so lines play
	/// strictly in the order written. Plain calls such as FadeIn, CreateCharacter or MoveCharacter
	/// are not waited on by this coroutine.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue", "default");

		// Yielded so that character creation below starts only after SetEnvironment has completed.
		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.Bar);		// Bar environment

		// All three speakers are preloaded up front, including Ace and Herbert, who are only
		// created later in the scene.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT_INTERN);

		// Genghis is created in Slot3 with false as the third argument, unlike the later
		// CreateCharacter calls, which use the default.
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot3", false);		// Genghis 
		yield return StartCoroutine("Pause", 0.1f);

		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);

		// Together with the pause above, FadeIn is followed by 0.5 + 0.7 = 1.2 of pause before
		// Herbert is created.
		yield return StartCoroutine("Pause", 0.7f);

		CreateCharacter(DialogueCharacter.HERBERT_INTERN, "Slot5");		// Herbert starts off screen as Ace will clear outline of Genghis

		// Herbert gives 'Ace' a coffee, flick to slot 4
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"And here you go, sir..[p0.4]. \n[ffffff]Lactose-free[-], with two sugars..."});

		yield return StartCoroutine("Pause", 0.05f);		// Tripple R/S/A machine hit's flicky, so by waiting for .05 seconds, everything seems to work.
		// Herbert moves from Slot5 to Slot4 only after his first line has finished.
		MoveCharacter(DialogueCharacter.HERBERT_INTERN, "Slot4");

		yield return StartCoroutine("Pause", 0.5f);

		// Add Ace
		CreateCharacter(DialogueCharacter.PLAYER, "Slot1");
		// StartCoroutine by name passes a single argument, so the speaker and the text are packed
		// into one object array for Say.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"Hey Herbert, this seat [p0.7]free? \n[ffffff]Make room, [p0.5]kitty![-] Shoo!"});
		// Genghis indicates he hears it.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,
			"[audioOff][p0.3].[p0.3].[p0]."});

		// Mad Genghis
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, DialogueCharacter.EMO_GENGHIS_MAD);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,
			"[p0.7]Were... Were you looking for\nthe [ffffff]airlock[-], human?"});
		// Ace laughs it off
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_HAPPY, 0.0f);
		// SPECIAL_INTERRUPT is a third array element here and on Genghis's reply. The emotion set
		// just before, with 0.0f as its last argument, is in place when the line starts.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"[s1.3]Whoa- whoa- [p0.9]whoa, a \n[ffffff]talking cat![-]", SPECIAL_INTERRUPT});
		// Ace returns to his default face right after this line, before Genghis answers.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);
		// Genghis gives back what he got
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, DialogueCharacter.EMO_GENGHIS_SARCASTIC, 0.0f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,
			"Whoa- whoa- whoa, a talking\n[p0.6][ffffff]baboon![-] [s1.2]Get right out of town!", SPECIAL_INTERRUPT});

		// Mad Genghis
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, DialogueCharacter.EMO_GENGHIS_MAD);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,
			"Where in the [ffffff]world[-] do they\nkeep finding these [ffffff]imbeciles[-]?"});

		// Genghis is removed before Ace is moved into Slot3, the slot Genghis has held since the
		// start.
		RemoveCharacter(DialogueCharacter.GENGHIS, true);
		yield return StartCoroutine("Pause", 1.0f);

		// Spin Ace over
		MoveCharacter(DialogueCharacter.PLAYER, "Slot3");	// Ace

		// "Genghis?! - Herbert
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_AGITATED);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"Are you [ffffff]insane[-]?"});
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"You realize that was \n[ffffff]Commander Genghis[-], man?"});
		// "Genghis" - Ace
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_DEFAULT);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, 
			"You mean Commander \n[ffffff]Genghis[p0.5]'[-][p0], [ffffff][p0.7]apostrophe[-][p0], as in \n[ffffff]\"his cat\"[-], right?"});
		// "Ace, you just shooed..." - Herbert
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_MAD);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"Ace, you just [ffffff]shooed[-] \nthe Discordia's [ffffff]top pilot[-]."});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_SAD);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, "[ffffff]Eeek![-]" });

		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_DEFAULT);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"Why do you think they \nnever showed his [ffffff]face[-] in \nthe [ffffff]magazines[-]?"});
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"Classified [ffffff]implants[-], man!"});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, 
			"[p0.5]You... You think he'll be [ffffff]mad[-]?" });
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_SAD);
		// Ace's sad face is set before Herbert's closing line, so it shows while Herbert speaks.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"I think it was fun flying with\nyou, Ferrara." });

		// Only Ace and Herbert remain at this point. After they are removed come 0.1 of pause,
		// FadeOut, and 0.5 more, so EndStory runs only after the fade wait.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.HERBERT_INTERN, true);

		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		EndStory();
	}

	protected override void Start()
	{
		// The base Start runs first, so the inherited startup is done before the skip button
		// anchor is changed.
		base.Start();

		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
