/*
 * Plays one scripted story conversation as a coroutine: BeginDialogue preloads four characters,
 * waits for the quarters environment to be set, places two speakers, fades in, then steps through
 * a fixed sequence of Say, Pause, CreateCharacter and SetCharacterEmotion calls before clearing
 * the stage and ending the story. Each yielded step finishes before the next one starts, so the
 * order of lines in the method is the order on screen. Only BeginDialogue is overridden, so
 * startup and ending come from BaseDialogue's own Start and EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission62 : BaseDialogue {
	public override IEnumerator BeginDialogue() {
		Logger.Log("Starting Dialogue");
		
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		
		// The string form of StartCoroutine passes a single argument, here the environment enum;
		// yielding on it holds the script until SetEnvironment has finished.
		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.Quarters);
		
		// Jacques and Herbert are placed before FadeIn, so they are already in Slot6 and Slot3
		// when the scene appears; the later entrances pass an extra true argument and these two
		// don't.
		CreateCharacter(DialogueCharacter.JACQUES, "Slot6");
		CreateCharacter(DialogueCharacter.HERBERT, "Slot3");
		
		
		// FadeIn isn't yielded; the two pauses that follow (0.5 then 0.1, 0.6 in Pause arguments)
		// are what hold back the first line.
		FadeIn();
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Pause", 0.1f);
		
		// Speaker and text go in one object array because named StartCoroutine forwards only one
		// parameter. [ffffff]...[-] is NGUI colour markup that turns the span white and then
		// reverts, \n breaks the line, and tags like [p0.4] stay in the string for Say.
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.HERBERT,
			"...and it looks like [ffffff]Genghis \nand Ace[-] will fly your [ffffff]escort[-]."
		});
		
		yield return StartCoroutine("Pause", 0.4f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"An [ffffff]excellent choice[-][p0.4], I think."
		});
		
		yield return StartCoroutine("Pause", 0.2f);
		
		CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
		
		yield return StartCoroutine("Pause", 0.4f);
		
		// Jacques wears the Happy sprite for this one line and is set back to Default straight
		// after; the player's Confounded face and Jacques' Mad face below follow the same
		// set-then-reset pattern.
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesHappy", -1);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Aah, and [ffffff]speaking of which[-][p0.6]!\n I hear you and our \n[ffffff]communications officer[-] are \n[ffffff]speaking again[-]?"
		});
		
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault", -1);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"Yeah[p0.6]. I think she's [ffffff]over me[-]."
		});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Non[p0.2], my friend[p0.2], she is [ffffff]most \ncertainly not[-][p0.6]. But who knows, \nyour story has just begun[p0.5]. \nPerhaps [ffffff]one day[-], down the line..."
		});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1);
		
		yield return StartCoroutine("Pause", 0.7f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"You [ffffff]actually think[-] that \ncould [ffffff]happen[-][p0.2], don't you?"
		});
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Ze [ffffff]heart[-][p0.5], it is a [ffffff]funny \nthing[-], Ace[p0.6]. Always wants what \nit wants!"
		});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"No matter how [ffffff]outrageous[-] or\n[ffffff]stupid[-] or [ffffff]impossible[-][p0.4]. And \nwhen it wants something, it \n[ffffff]never shuts up[-]!"
		});
		
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesMad", -1);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Even when you're wrestling \n[ffffff]Antarian mindworms[-] or \nnavigating ze [ffffff]gravitational \nmaelstroms[-] of ze galactic \ncenter..."
		});
		
		SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault", -1);
		
		yield return StartCoroutine("Pause", 0.3f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"[ffffff]Maddening[-], it is[p0.3]. But you \n[ffffff]listen[-][p0.6]! You [ffffff]listen good[-][p0.2], or one \nday it just [ffffff]stops talking[-] to you."
		});
		
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.PLAYER,
			"You [ffffff]know a thing[-] or two \nabout the [ffffff]heart[-][p0.2], huh?"
		});
		
		yield return StartCoroutine("Pause", 0.3f);
		
		CreateCharacter(DialogueCharacter.SPECTER, "Slot5", true);
		
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"[ffffff]Many[-] things."
		});
		
		yield return StartCoroutine("Pause", 0.3f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.SPECTER,
			"It's [ffffff]time[-]."
		});
		
		yield return StartCoroutine("Pause", 0.4f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.JACQUES,
			"Good[p0.6]. Let's go [ffffff]ice[-] ourselves \na [ffffff]dreadnought[-]!"
		});
		
		// DimmerOff, then all four characters on stage (Herbert, Jacques, player, Specter) are
		// removed before the 0.1 pause and FadeOut; a 0.5 pause separates FadeOut from EndStory.
		DimmerOff();
		
		RemoveCharacter(DialogueCharacter.HERBERT, true);
		RemoveCharacter(DialogueCharacter.JACQUES, true);
		RemoveCharacter(DialogueCharacter.PLAYER, true);
		RemoveCharacter(DialogueCharacter.SPECTER, true);
		
		yield return StartCoroutine("Pause", 0.1f);
		
		FadeOut();
		
		yield return StartCoroutine("Pause", 0.5f);
		
		EndStory();
	}
	
	
}
