/*
 * Plays a bar scene with the player, Herbert and Lady Felice as a timeline coroutine run by the
 * BaseDialogue host. All three characters are created before FadeIn, so they are on stage when the
 * fade begins. The dialogue then runs as awaited Say and Pause coroutines, each finishing before
 * the next statement runs. SetCharacterEmotion swaps before and after lines show reactions. Lady
 * Felice is removed partway through, and the other two are cleared before FadeOut and EndStory.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;


public class StoryMission41 : BaseDialogue
	{
		public override IEnumerator BeginDialogue ()
		{
			Logger.Log("Starting Dialogue");

			// These three preloads match the three characters created below.
			DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
			DialogueCharacter.PreloadCharacter(DialogueCharacter.LADYFELICE);
			DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);

			// The environment is awaited, so it is in place before the characters are created.
			// Coroutines started by name take one argument, which is why Say gets the speaker and
			// the text in a single object array.
			yield return StartCoroutine("SetEnvironment", StoryEnvironment.Bar);
			// All three CreateCharacter calls come before the first pause and FadeIn, unlike a
			// staggered entrance, so the whole cast is present from the first frame of the fade.
			CreateCharacter(DialogueCharacter.HERBERT, "Slot4", false, string.Empty);
			CreateCharacter(DialogueCharacter.PLAYER, "Slot1", false, string.Empty);
			CreateCharacter(DialogueCharacter.LADYFELICE, "Slot6", false, string.Empty);

			yield return StartCoroutine ("Pause", 0.1f);
			FadeIn ();
			// After the 0.1 wait before FadeIn, 0.5 + 0.4 gives a wait of 0.9 before Herbert's
			// first line.
			yield return StartCoroutine ("Pause", 0.5f);
				
			yield return StartCoroutine ("Pause", 0.4f);
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.HERBERT, "You hear that[p0.7]? The \n[ffffff]Lorentz transformers[-] are \n[ffffff]powering down[-]." });
				
			yield return StartCoroutine ("Pause", 0.2f);
			// Confounded lasts for this one line, and Default is restored straight after it.
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "Yes, regrettably[p0.3]. [ffffff]This place[-] \ngives me [ffffff]the orbits[-]!" });
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
				
			// Agitated is set for Herbert's line only and reset to Default right after, so Lady
			// Felice's next swap starts from his default portrait.
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertAgitated");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.HERBERT, "Wait until you see the [ffffff]inside[-] \nof the [ffffff]nebula[-][p0.3]. Because \nthat's where we're [ffffff]headed[-]!" });
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
				
			yield return StartCoroutine ("Pause", 0.2f);
				
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "Is this your spooky idea of \na [ffffff]joke[-][p0.5]? Surely the [ffffff]Captain[-] \nwould not consider such [ffffff]folly[-]!" });
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
				
				
			// The player keeps Smug through Lady Felice's reply and is only reset to Default
			// before his next line.
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSmug");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "[ffffff]Rex[-] is [ffffff]out there[-], Lady Felice[p0.4]. \nMankind needs us!" });
				
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "You are as [ffffff]courageous[-] as you \nare[ffffff]dashing[-][p0.4]. I just hope all this \nghastly business is [ffffff]over soon[-][p0.1], \nso the [ffffff]two of us[-] can \nmake time for [ffffff]ourselves[-]!" });
				
			// Both resets come before the player speaks, so neither Smug nor Purr carries into
			// this line.
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "Umm..[p0.5]. [ffffff]About that[-]..[p0.6]. Lady \nFelice[p0.3], you know I really \nappreciate all the [ffffff]mice[-] you \nleave on my [ffffff]doorstep[-]..." });
				
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFelicePurr");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "[ffffff]Lab rats[p0.4].[-] How I [ffffff]wish[-] they were \n[ffffff]mice[-][p0.2], but we are [ffffff]at war[-][p0.5]. \nYou understand." });
				
			// Lady Felice goes back to Default while the player switches to Confounded for his
			// next line, which has no swap of its own afterwards.
			SetCharacterEmotion(DialogueCharacter.LADYFELICE, true, "Story/StoryCharacters/StoryCharacterLadyFeliceDefault");
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "I-[p0.4]- uh, sure[p0.3]. But you know[p0.2], it's \ngetting a bit-[p0.5]- Well, you see, I \nkeep [ffffff]tripping over you[-] on my \nway to the [ffffff]hangar bay[-]..." });
				
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "... and between Commander \n[ffffff]Specter staring[-] at me and [ffffff]you \nmeowing[-] in my room [ffffff]all night[-][p0.3], \nI can [ffffff]hardly sleep[-] anymore!" });
				
			yield return StartCoroutine ("Pause", 0.4f);
			// No swap comes before this line, so Lady Felice speaks with the Default sprite set
			// before the player's earlier line.
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "That-[p0.6]- [s1.1]that was an \n[ffffff]implant malfunction[-]!" });
			// These swaps come after her line and before the player's, so Herbert's Agitated
			// sprite shows while the player speaks.
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertAgitated");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "Felice, what I'm trying to \nsay is..[p0.5]. could we maybe \n[ffffff]dial it back[-][p0.4]? [s1.1]Just a [ffffff]little bit[-]?" });
			// Only the player is reset here. Herbert stays Agitated through Lady Felice's first
			// reply and is reset before her next one.
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
				
				
				
			yield return StartCoroutine ("Pause", 0.4f);
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "[s0.9]Dial..[p0.4]. it back?" });
				
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
			// The player switches to Sad and stays that way through all three of Lady Felice's
			// closing lines, since no player swap happens until after Herbert's next line.
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "[s1.2]D-Do I [ffffff]look like a robot[-] to you[p0.5]? \nSome kind of [ffffff][p0.2]cat robot[-] with \nknobs and [ffffff]dials[-] to [ffffff]mute me[-] \nwhen I become a nuisance[p0.4]? \nIs that how you see me?" });
				
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "[s1.2]Most men would take [ffffff]delight[-] \nin my [ffffff]company[-][p0.2], I will have \nyou know[p0.6]. I [ffffff]turn down[-] \n[ffffff]treats[-] and expensive [ffffff]hams[-] \non a regular basis." });
				
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.LADYFELICE, "[s1.1]But fine[p0.2], you want me \n[ffffff]muted[-][p0.5]? From this day on[p0.2], \nI [ffffff]shan't speak[-] to you again[p0.2], \nyou-[p0.3]- you oaf!" });
				

			// Lady Felice is removed right after her last line. The rest of the scene has only
			// Herbert and the player, who are removed together at the end.
			RemoveCharacter(DialogueCharacter.LADYFELICE, true);
			yield return StartCoroutine ("Pause", 0.6f);
				
			// Smug lasts for Herbert's one line, and the next statement restores Default.
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.HERBERT, "Real smooth[p0.3], man!" });
				
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "Oh yeah[p0.5]? And what \nwould [ffffff]you[-] have [ffffff]done[-], \nExpendable Social Skills?" });
				
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");
			// Both are set before Herbert's line. Herbert is reset right after it, but the player
			// keeps Sad until he is removed.
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertMad");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.HERBERT, "Oh, I don't know[p0.4], tell her about \nmy [ffffff]allergies[-][p0.4]? And maybe not \ndo it [ffffff]in front[-] of [ffffff]other people[-]!" });
			SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault");
				
			yield return StartCoroutine ("Pause", 0.4f);
				
			// The dimmer goes off first, both remaining characters leave together, and FadeOut
			// follows a 0.1 pause. EndStory runs after the 0.5 pause that comes after the fade.
			DimmerOff ();
			RemoveCharacter (DialogueCharacter.PLAYER, true);
			RemoveCharacter (DialogueCharacter.HERBERT, true);
			yield return StartCoroutine ("Pause", 0.1f);
				
			FadeOut ();
			yield return StartCoroutine ("Pause", 0.5f);
				
			EndStory ();
		}

		protected override void Start ()
		{
			base.Start ();
			// This runs after base.Start, so it replaces any skip button anchor that base.Start
			// may set.
			this.SetSkipButtonAnchor(UIAnchor.Side.BottomLeft);
		}

	}
