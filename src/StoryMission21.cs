/*
 * Plays a hangar cutscene between the player and Genghis, who turns out to be the sister of the
 * officer the player had been talking to on comms. BeginDialogue preloads both characters, loads
 * the hangar and fades in. It places Genghis and then the player, and runs the exchange as a
 * sequence of waited-on Say and Pause coroutines with sprite swaps between them. It ends with the
 * same tear-down as the other scenes before EndStory. Start puts the skip button in the
 * bottom-right corner.
 */
using System.Linq;
using System.Collections;

using UnityEngine;

using PS.Utils;

public class StoryMission21 : BaseDialogue
{	
	public				StoryMission21()
	{
	}

	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue");

		// Both characters are preloaded before the environment loads and before either one is
		// created.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

		// Load hangar.
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);

		yield return StartCoroutine("Pause", 0.1f);

		FadeIn();

		yield return StartCoroutine("Pause", 0.5f);

		// Two consecutive 0.5 pauses after the unawaited FadeIn give 1.0 of waiting before Genghis
		// appears.
		yield return StartCoroutine("Pause", 0.5f);

		CreateCharacter(DialogueCharacter.GENGHIS, "Slot4");

		yield return StartCoroutine("Pause", 0.3f);

		CreateCharacter(DialogueCharacter.PLAYER, "Slot3");

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Commander, [ffffff]a minute[-], sir?"							});

		yield return StartCoroutine("Pause", 0.7f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Shouldn't you be [ffffff]irradiating[-] \na [ffffff][p0.15]deck[-] somewhere[p0.4], intern?"	});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"[ffffff]\"Expendable\"[-]! They \npromoted me!"						});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Didn't you hear?"												});

		yield return StartCoroutine("Pause", 0.5f);

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Well, I'm sure the expendability \nwas [ffffff]inside you[-] all along."	});

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Meanwhile, they let [ffffff]intern\nZephyre[-] go[p0.4]. And she gave \nthe [p0.2][ffffff]best[-] cuddles."						});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Hey, [ffffff]I cuddle[-][p0.5]! \nHere, let me [ffffff]show y--[-]"	});

		// Both sprite changes here pass 0 as the last argument, not -1. They are made right before
		// the line that cuts the player off.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", 0);
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad", 0);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Expendable, are you aware \nthat the [ffffff]human skin[-] is a mere \n[ffffff]3 millimeters[-] thick?",	SPECIAL_INTERRUPT});
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault", -1);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Anyway, I wanted to [ffffff]apologize[-] \nand ask you for a [ffffff]fresh start[-]... \nBut it seems we've been hitting \nit off [ffffff]really well lately[-]!"});

		yield return StartCoroutine("Pause", 0.5f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"And you would be referring to...?"								});

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"The [ffffff]comm[-][p0.5]! Sir, I'm so glad \nto see [ffffff]your face[-] on \nthe [ffffff]screen[-] whenever I \napproach the Discordia!"					});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"I even [ffffff]high-fived[-] the \n[ffffff]radio[-] once!"														});

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic", 0);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Wait-wait-[ffffff]wait![-]",															SPECIAL_INTERRUPT });

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"Let me get this straight[p0.5]: \nYou think I do [ffffff]comm-duty[-]?"	});
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"[s1.5]D[p0.5]-Do I strike you as [ffffff]someone[-] \nwho enjoys negotiating \n[ffffff]docking procedures[-] with every \n[p0.5]dunderhead they put at the \nhelm of a [ffffff]freighter?[-]"			});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"[s1.5]Or in the [ffffff]cockpit [-]of a [ffffff]Sparrow[-], \nfor that matter?"									});

		yield return StartCoroutine("Pause", 0.2f);

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1);
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"[audioOff]..."																					});
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"[s1.5]I know we probably all [ffffff]look \nthe same[-] to you, but you \nwere talking to my [ffffff]sister[-][p0.4], \nmonkey boy."	});

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS,	"And [ffffff]just in case[-] I have to spell \nit out[p0.4]: you [ffffff]stay away[-] from her!"					});

		// Same tear-down order as the other scenes: dimmer off, remove both characters, pause,
		// fade out, pause, then EndStory last.
		DimmerOff();

		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.GENGHIS, true);

		yield return StartCoroutine("Pause", 0.1f);

		FadeOut();

		yield return StartCoroutine("Pause", 0.5f);

		EndStory();
	}

	/// <summary>
	/// base.Start runs before the skip button is anchored, here to the bottom-right corner.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
