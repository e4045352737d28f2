/*
 * Plays a bar cutscene in which Jacques and Herbert talk with the player about Herbert's new
 * posting and the Leghorn Heavy Fighter. BeginDialogue preloads three characters and loads the
 * bar. It places Jacques and Herbert before fading in, and brings the player in afterwards. The
 * conversation is a sequence of waited-on Say and Pause coroutines, with SetCharacterEmotion calls
 * that switch a speaker's sprite before a line and usually restore it after. The scene closes with
 * dimmer off, removal of all three characters, fade out and EndStory. Start anchors the skip
 * button to the bottom-left.
 */
using System.Collections;

using UnityEngine;

using PS.Utils;

public class StoryMission22 : BaseDialogue
{	
	public				StoryMission22()
	{
	}

	public override IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue");

		// All three characters are preloaded before the environment loads and before any of them
		// is created.
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);

		// Load bar.
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Bar);

		// Jacques and Herbert are created before FadeIn, with `false` as a third argument, so they
		// are already in place when the bar becomes visible. The player arrives only after the 0.1
		// + 0.5 + 0.6 of pauses that follow.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot4", false);

		CreateCharacter(DialogueCharacter.HERBERT, "Slot6", false);

		yield return StartCoroutine("Pause", 0.1f);

		FadeIn();

		yield return StartCoroutine("Pause", 0.5f);

		yield return StartCoroutine("Pause", 0.6f);

		// The player takes Slot1, away from the two regulars in Slot4 and Slot6.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot1");

		yield return StartCoroutine("Pause", 0.3f);

		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,	"Aah, zee Expendable Ferrara! \nHave a glass of [ffffff]peppermint \nlemonade[-]!"								});

		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Herbert[p0.3]! I thought you were \n[ffffff]packing[-], man!"												});

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"I was[p0.4]. They offered me \nsomething [ffffff]less[-]..[p0.4]. [ffffff]explodey[-] \nthan a [ffffff]fighter cockpit[-]."	});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"[audioOff][p0.2].[p0.2].[p0]."																	});

		// Herbert's Smug/Default toggling brackets each of his evasive lines. Moving a Say call
		// without its pair leaves him smug during the next speaker's line.
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"...and I [p0.3]can [ffffff][p0.4]NOT[-] talk about it."										});
	
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1);

		yield return StartCoroutine("Pause", 0.4f);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Are you in [ffffff]intelligence[-], Herbert?"							});

		yield return StartCoroutine("Pause", 0.3f);

		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"[audioOff][p0.2].[p0.2].[p0]."													});
		
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1);

		// The `\"` escapes put literal quotation marks around the course names inside the string
		// passed to Say.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Come on[p0.3]! You were the [ffffff]only \none[-] in our class who [ffffff]liked[-] intel[p0.6]! \n\"Counter-[ffffff]Impersonation[-]\"[p0.4], \n\"X-Ray [ffffff]Detection[-]\"[p0.4],\n [ffffff]\"Xeno-Relations 201\"[-]..."	});
		
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"You [ffffff]do know[-] that[p0.4], if I were an\n[ffffff]intelligence analyst[-] second \nclass, [ffffff]specialized[-] in image\nprocessing[p0.4], I'd totally have to \n[ffffff]kill[-] you if I [ffffff]told[-] you?"				});

		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1);
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"Herbert, if you're in intel, \ndon't tell me..[p0.6]. Just [ffffff]stop boring[-] \nme with the details!"											});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Pause", 0.2f);

		// Jacques speaks two lines in a row with no sprite change between them. The second line is
		// a separate Say call, so it appears only after the first one finishes.
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,	"Mr. Ferrara[p0.3], Mr. Chen and\nI were discussing your\n[ffffff]new rocketship[-]...",				});

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,	"Tell me what you [ffffff]think[-] of \nze [ffffff]Leghorn Heavy Fighter[-]!"								});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"She's..[p0.3]. [ffffff]powerful[-][p0.2], I suppose[p0.4]? \n[ffffff]Maybe[-]..[p0.3]. Maybe a [ffffff]little bulky[-]."					});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);
		
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesMad", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES,	"Please, Mr. Ferrara, [ffffff]speak \nyour mind[-][p0.5]! She handles like \na [ffffff]bus[-], eh?"												});
		
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault", -1);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"What is..[p0.5]. a [ffffff]bus[-]?"															});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"[ffffff]Before[-] we [ffffff]discovered[-] cavorite,\npeople used to ride ground-\nbased [ffffff]vehicles[-][p0.4]. Ran on \n[ffffff]fossil fuels[-].",										});
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"[s0.5]Fossil fuels?"																			});
		
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug", -1);
		
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"Yeah, man[p0.3]. Back then, we \n[ffffff]literally[-] burned [ffffff]dinosaur \nremains[-] to get around[p0.6]!"											});

		// Herbert is reset and the player set to Happy with no Say call between them, so both
		// changes are in place before the player's next line.
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1);
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);
	
		yield return StartCoroutine("Say", new object[] { DialogueCharacter.PLAYER,		"That..[p0.4]. is the [ffffff][p0.2]raddest[-] thing \nI've heard [ffffff]all week[-]!"												});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT,	"Yeah[p0.4]. That must be why \nwe [ffffff]covered[-] it in \n[ffffff]\"Xeno-Relations 201\"[-]."										});

		// Same tear-down order as the other scenes: dimmer off, remove all three characters, a 0.1
		// pause, fade out, a 0.5 pause, then EndStory.
		DimmerOff();

		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.JACQUES, true);
		RemoveCharacter(DialogueCharacter.HERBERT, true);

		yield return StartCoroutine("Pause", 0.1f);

		FadeOut();

		yield return StartCoroutine("Pause", 0.5f);

		EndStory();
	}

	/// <summary>
	/// base.Start runs before the skip button is anchored, here to the bottom-left corner.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SetSkipButtonAnchor(UIAnchor.Side.BottomLeft);
	}
}
