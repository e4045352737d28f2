/*
 * Plays a bar conversation between Jacques, Ruth and Ace as one coroutine that waits on each Say
 * and Pause before taking the next step. The characters are preloaded before the environment is
 * set. Jacques and Ruth are placed before the fade-in, and Ace joins only after Ruth introduces
 * him. Jacques's sour face is set just before a remark and reset to default after it. The scene
 * ends by removing all three characters, fading out and calling EndStory, while Start moves the
 * skip button to the bottom-right after the base setup.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission13 : BaseDialogue
{
	public StoryMission13() : base()
	{
	}

	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue", "default");

		// The preload calls run before the environment coroutine is started.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.Bar);		// Bar environment

		// Jacques and Ruth are placed with false as the third argument before FadeIn, so both are
		// present when the scene fades in.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot4", false);
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", false);

		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);

		// With the pause above, 0.5 + 1.0 = 1.5 of pause separates FadeIn from Jacques's first
		// line.
		yield return StartCoroutine("Pause", 1.0f);

		// Jacques begins the dialogue
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"...in which regard ze [ffffff]mullet[-] \nis also [ffffff]superior[-] to zee \nother hairdos." });
		yield return StartCoroutine("Pause", 0.5f);

		// Ruth introduces Ace
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,
			"Mr. Ferrara! [ffffff]Join us[-], will you[p0.4]? \nLet me introduce you to \n[ffffff]Sneaky Jacques[-]!" });
		// Ace is created only after Ruth's line completes, because the Say above is yielded.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot3");		// Ace arrives next to Ruth.

		// 'Sneaky Jacques' - stroke your ego, fancy title
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_SOUR);
		// The sour face is set before this line and reset to default right after it, and the same
		// pattern is used for Jacques's later remarks.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"It ees [ffffff]just \n\"Jacques\"[-]. You are?" });
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);

		// Ace response
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER, 
			"Proton Intern [ffffff]Ace Ferrara[-], sir!" });

		// Jacques knows Ace already
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Aah, yes-[p0.4]- The intern who \n[ffffff]found[-] ze [ffffff]dinosaurs[-] hiding in \nNew Galapagos[p0.5]. Most [ffffff]unusual[-]." });
		// Ruth's explanation is split across three yielded Say calls, each of which waits for the
		// one before it to finish.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,
			"New Galapagos is a well kept\n[ffffff]secret[-]. There's the [ffffff]occasional[-] \nenemy rocketship that \n[ffffff]misjumps[-] and ends up here," });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,
			"But [ffffff]most[-] of our military \ninterns [ffffff]don't encounter[-] \nRex during their stay." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,
			"And those that do are \nusually brought back by \n[ffffff]Search and Rescue[-]. " });

		// Jacques
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_SOUR);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Because they are \n[ffffff]unprofessional[-] and [ffffff]unprepared[-]." });

		// calm Jacques
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,
			"Jacques." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Beh, am I wrong? The \n[ffffff]academy[-] has them memorize \na fancy [ffffff]textbook[-] with \n50 different [ffffff]maneuvers[-]... " });
		// Jacques is reset to default between two of his own consecutive lines, with no one else
		// speaking in between.
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);

		// as if Jacques is dragging Ruth into the fight too...
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"...and then they're off in \ntheir [ffffff]Sparrows[-], like [ffffff]yellow belt \njudokas[-] joining a [ffffff]ray gun fight[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Intern Ferrara, 'ave you \nlearned how to [ffffff]barrel roll[-]?" });

		// The confounded face is set before Ace's reply and is replaced by default right after it.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED);

		// Ace proud of barrel roll
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"Yes sir, I just did a \n[ffffff]bunch[-] of [ffffff]sweet rolls[-] today!" });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT);

		// Jacques approves
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Good. Your [ffffff]barrel roll[-] and \nyour [ffffff]turbo boost[-]-- those are \nzee [ffffff]only maneuvers[-] you \nshould [ffffff]practice[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"Forget ze [ffffff]Chattanooga \nCorkscrew[-] or zee \n[ffffff]Uranian Undertaker[-]..." });

		// Jacques gets a bit agitated again blabbing in Jergen technobabble that goes WAY over Ace's head...
		// but it makes him feel super confident
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_SOUR);
		// The sour face for this last remark is reset to default before teardown begins.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,
			"You [ffffff]turbo[-] to get [ffffff]close[-], \nand you [ffffff]barrel roll[-] well, \nyou can [ffffff]dance circles[-] \naround your enemy." });
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, DialogueCharacter.EMO_JACQUES_DEFAULT);

		// All three characters are still present here. Each is removed before the 0.1 pause,
		// FadeOut and the final 0.5 wait that come before EndStory.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.JACQUES, true);
		RemoveCharacter(DialogueCharacter.RUTH, true);

		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		EndStory();
	}

	protected override void Start()
	{
		// The base Start runs before the skip button anchor is moved to the bottom-right.
		base.Start();

		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
