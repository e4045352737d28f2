/*
 * Plays a scripted cutscene in which the player character meets Double-Doctor Proton and Ruth and
 * is offered a place as an Expendable. BeginDialogue is one coroutine that runs as a fixed script.
 * It preloads the three characters, loads the office environment and fades in. It then alternates
 * timed pauses, spoken lines and sprite swaps, and finally removes everyone, fades out and calls
 * EndStory. Start only anchors the skip button. Nearly every step is a nested coroutine that is
 * waited on, so the script's text order is exactly the order the player sees.
 */
using System;
using System.Collections;

using UnityEngine;

using PS.Utils;

/// <summary>
/// Scene script built on BaseDialogue, which supplies every staging helper used below (Say, Pause,
/// CreateCharacter, SetCharacterEmotion, fades, EndStory).
/// </summary>
public class StoryMission14Promotion : BaseDialogue
{	
	/// <summary>
	/// Empty on purpose: all setup for this scene happens in Start and BeginDialogue rather than
	/// here.
	/// </summary>
	public				StoryMission14Promotion()
	{
	}

	/// <summary>
	/// Each `yield return StartCoroutine(...)` suspends this coroutine until the named one
	/// finishes. A line therefore appears only after the previous line or pause is done, while the
	/// calls that are not yielded take effect immediately between them.
	/// </summary>
	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue");

		// Every character that appears later is preloaded here, before the environment loads and
		// before any CreateCharacter call for that character.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);

		// Load Dr Dr's office.
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.DrDrOffice);

		// A short pause between the finished environment load and the start of the fade.
		yield return StartCoroutine("Pause", 0.1f);

		// FadeIn is not waited on, so the two pauses after it are what hold back the caption: 0.5
		// + 0.8 = 1.3 of waiting before the first text.
		FadeIn();

		yield return StartCoroutine("Pause", 0.5f);

		yield return StartCoroutine("Pause", 0.8f);

		// Unity's string-based StartCoroutine passes a single argument, so speaker and text are
		// packed into one object array for Say. NONE as speaker gives an unattributed caption.
		// `\n` forces line breaks, and `[ffffff]...[-]` is NGUI colour markup that shows the
		// enclosed words in white.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.NONE,	"Double-Doctor Proton's office,\n 11:00 hours."		});

		yield return StartCoroutine("Pause", 0.3f);
	
		// Place the official.
		CreateCharacter(DialogueCharacter.DRDR,		"Slot4");

		yield return StartCoroutine("Pause", 0.05f);

		CreateCharacter(DialogueCharacter.RUTH,		"Slot6");

		yield return StartCoroutine("Pause", 0.5f);

		CreateCharacter(DialogueCharacter.PLAYER,	"Slot3", true, "Story/StoryCharacters/StoryCharacterAceHappy");
		
		// The other bracketed tags (`[p0.4]`, `[s2]`) stay inside the string and are handed to Say
		// unchanged, together with the colour tags.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"Ohmygosh[p0.4], ohmygosh, \nohmygosh[p0.4], [ffffff]OHMYGOSH...[-]"	});

		// From here on, the same pattern repeats: set a sprite just before a character's line and
		// restore the Default sprite right after it. If you insert a line, keep these pairs
		// balanced or the wrong expression carries over.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Pause", 0.7f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"Is that the guy?"					});

		yield return StartCoroutine("Pause", 0.4f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"Well then. Pleasure to \n[ffffff]meet you[-], son! I am \n[ffffff]Double-Doctor Proton[-].",	});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"You're..[p0.5]. [ffffff]him[-]!"			});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,		"And here we [ffffff]go[-][p0.4]! Get it \nout of your [ffffff]system[-]!"		});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[s2]Sir[p0.5], is it true you have an \n[ffffff]IQ[-] of [ffffff]273?[-]"			});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		// The player is reset first and Dr Dr set to happy second, so at no point do both show the
		// happy sprite during Dr Dr's reply.
		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"... point six!"					});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[s2]Is it true you once [ffffff]golfed[-] \n[ffffff]38 under par[-], including [ffffff]11 \nhole in ones[-]?"										});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"It's [ffffff]easy[-] once you [ffffff]think[-] \nof spacetime as [ffffff]saddle-shaped[-].",	});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[s2]Is it true you were the \n[ffffff]first human[-] to learn the \n[ffffff]dinosaur tongue[-]?"		});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"Eh, mostly [ffffff]growls[-], really.",	});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[s2]Is it true you [ffffff]completely \nunderstand[-] your own \n[ffffff]subconsciousness[-]?"								});
		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthMad", -1);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", 0.8f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,		"I think that's [ffffff]quite enough[-], \nMr. Ferrara!"												});
		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", 0.5f);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"Of course, well[p0.4], anyway..[p0.4]. \nRuth here told me about [ffffff]your \nexploits[-][p0.3], and how your \n[ffffff]internship[-] is about to [ffffff]run out[-]...",	});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"...and we decided, we would \nlike to keep you [ffffff]on board[-] \nfor a bit [ffffff]longer[-][p0.70]. If you [ffffff]wish[-] to \n[ffffff]stay[-], that is!"});
		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);

		yield return StartCoroutine("Pause", 0.6f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[audioOff]..[p0.4]."									});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[audioOff][p0.5].[p0.5].[p0]."							});

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"...haa..[p0.7]. aa..[p0.5]. aaah.."					});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,		"Of course, you need to realize, \nyou'd be [ffffff]considered expendable[-] \nfor the [ffffff]foreseeable future[-]..."	});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"So I'm..[p0.4]. I'm [ffffff]not[-] an [ffffff]intern[-] \n[ffffff]anymore[-]! I'm going to be..[p0.5]. \nan [ffffff]Expendable[-]!"								});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"[s1.3]That's right[p0.4]. Our Expendables \nare the [ffffff]backbone[-] of the \n[ffffff]Proton Riders[-][p0.4]. They're sent out \nto get the job done when [ffffff]no \none else can...[-]"	});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,	"[s2]I [ffffff]accept![-]"							});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.DRDR,		"...be [ffffff]spared[-].",							});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);

		yield return StartCoroutine("Pause", 0.6f);

		// Ruth's Sweet sprite is never reset to Default; she keeps it until she is removed.
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.RUTH,		"[s1.3]Jolly[p0.4]! If all is in order, why \ndon't you [ffffff]stop by[-] in \n[ffffff]wardrobe[-] and pick up your \n[ffffff]badge and ray gun[-]?"		});

		// Tear-down order: dimmer off, every character removed, a 0.1 pause, FadeOut, then a 0.5
		// pause. EndStory therefore runs only after the removals and the fade have both been
		// started.
		DimmerOff();

		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.DRDR, true);
		RemoveCharacter(DialogueCharacter.RUTH, true);

		yield return StartCoroutine("Pause", 0.1f);

		FadeOut();

		yield return StartCoroutine("Pause", 0.5f);

		EndStory();
	}

	/// <summary>
	/// base.Start runs first, so BaseDialogue's own startup is finished before this scene moves the
	/// skip button to the top-left corner.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
	}
}
