/*
 * Plays a scene in the quarters with Herbert, Ace and Specter as one coroutine, waiting on each
 * Say and Pause before moving on. Herbert starts on screen already agitated, Ace joins after the
 * fade-in, and Specter appears midway. Emotions change between lines, some of them with an
 * explicit trailing float of 0.0f, 0.4f or -1.0f. Near the end, a red fade and an alert sound
 * start without being waited on. Then the scene removes all three characters, fades out and calls
 * EndStory. No Start override is declared, so the inherited Start runs unchanged.
 */
using UnityEngine;
using System;
using System.Collections;
using PS.Utils;

public class StoryMission14 : BaseDialogue
{
	public StoryMission14() : base()
	{
	}

	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue", "default");

		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT_INTERN);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);

		// The Quarters environment is awaited before Herbert is created.
		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.Quarters);

		// Herbert is created with false and an initial emotion in one call, so he already has the
		// agitated emotion when FadeIn runs.
		CreateCharacter(DialogueCharacter.HERBERT_INTERN, "Slot6", false, DialogueCharacter.EMO_HERBERT_AGITATED);

		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);

		// FadeIn is followed by 0.5 + 1.0 = 1.5 of pause before Ace is created, then 0.05 more
		// before Ace's first line.
		yield return StartCoroutine("Pause", 1.0f);

		CreateCharacter(DialogueCharacter.PLAYER, "Slot1");
		yield return StartCoroutine("Pause", 0.05f);

		// Intro dialogue
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"There you are[p0.6]! You've \ngot [ffffff]Telex-duty[-], buddy!" });

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"I..[p0.4]. I don't know, man[p0.5]. \nI [ffffff]don't think[-] I can [ffffff]do[-] it."});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_HAPPY);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"What are you talking about,\nHerbert? [ffffff]Everybody[-] can \n[ffffff]work a Telex![-]" });

		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_DEFAULT);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"[ffffff][-]Ace..[p0.4]. Being a [ffffff]Proton Rider[-] \nmay be the [ffffff]only item[-] you \never had on your [ffffff]bucket list[-]." });

		// mad
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_AGITATED);
		// Both emotions are set before Herbert's line, and Ace's call passes 0.0f as its trailing
		// value.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT,  0.0f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"Me, I'm not so keen on sitting \nin a [ffffff]tin can[-][p0.3], getting shot at \nby [ffffff]aliens[-] every day!"});
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
				"Strictly speaking,[ffffff]dinosaurs[-] \naren't ali--"});

		// Herbert's mad face with 0.0f and Ace's confounded face with 0.4f are set together before
		// Herbert's short line, which carries SPECIAL_INTERRUPT as a third array element.
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_MAD, 0.0f);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_CONFOUNDED, 0.4f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"Ace!", SPECIAL_INTERRUPT });

		yield return StartCoroutine("Pause", 0.3f);
		// After a 0.3 pause, both characters are set back with -1.0f as the trailing value before
		// Herbert goes on.
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_AGITATED, -1.0f);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT, -1.0f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"I'm trying to say, I don't think \nI'm [ffffff]cut out[-] for this..[p0.3]. [ffffff]ship[-]." });
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"And some of these people are \n[ffffff]downright scary![-]" });

		// Specter is created in Slot3, and 0.7 of pause passes before Herbert mentions her.
		CreateCharacter(DialogueCharacter.SPECTER, "Slot3");
		yield return StartCoroutine("Pause", 0.7f);

		// Herbert Comms Officer
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_DEFAULT);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
			"Commander [ffffff]Specter[-] here has \nbeen sitting there [ffffff]since I \nwoke up[-], just [ffffff]staring[-] at me!" });
		yield return StartCoroutine("Pause", 0.4f);

		// Specter - Long term comm officer
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER,
			"Quite a bit longer, actually." });

		// Ace points out the song is about Specter
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"Wait[p0.5]! \n\"Deadly with her shuriken[p0.4] /\nThe [ffffff]Specter[-] stalks the night![p0.8]\" \n[ffffff]That's you?[-]" });

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_HAPPY);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
			"No way!"});
	
		yield return StartCoroutine("Pause", 0.7f);
		// Specter's sweet face is set after a 0.7 pause. It is reset to default together with
		// Ace's default before Herbert's next line.
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, DialogueCharacter.EMO_SPECTER_SWEET);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER,
			"Way." });

		// Herbert tells Specter about Ace's knowledge of the songs.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_DEFAULT, 0.0f);
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, DialogueCharacter.EMO_SPECTER_DEFAULT);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"Ace knows [p0.3][ffffff]ALL[-] the songs."});
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER,
				"I know[p0.3]. He sings them \n[ffffff]in his sleep[-]."});

		// Ace again
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
				"Herbert, whenever [ffffff]I'm[-] in a rut,\nI think of something \n[ffffff]Double-Doctor Proton[-] says..."});
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
				"\"Sometimes you need a \n[ffffff]quantum leap[-] to get where\nyou're going!\"" });

		// real agitated
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_MAD, -1.0f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"Ace, what kind of advice is thi--" });

		// Alert!
		FadeTo(new Color(1.0f, 0.0f, 0.0f, 1.0f), 0.3f);
		// Resources.Load reads the asset by path from a Resources folder, and the as cast gives
		// null if that asset is missing or is not an AudioClip.
		SoundManager.Instance.PlaySound(Resources.Load("SFX/S14Alert") as AudioClip, false);
		SetCharacterEmotion(DialogueCharacter.HERBERT_INTERN, true, DialogueCharacter.EMO_HERBERT_AGITATED, -1.0f);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT_INTERN,
				"[ffffff]Yeaughh!![p0.5][-] What is it now?" });

		// Ace is there... Contextually it is helpful to add
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, DialogueCharacter.EMO_ACE_HAPPY);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,
				"[ffffff]Red alert[-][p0.4], Herbert!" });

		// Teardown removes all three characters, then waits 0.1, calls FadeOut and waits 0.5
		// before EndStory.
		DimmerOff();
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.HERBERT_INTERN, true);
		RemoveCharacter(DialogueCharacter.SPECTER, true);

		yield return StartCoroutine("Pause", 0.1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		EndStory();
	}
}
