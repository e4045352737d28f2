/*
 * Plays a scripted bar conversation between the player, Jacques and Specter as a Unity coroutine
 * run by a BaseDialogue host. BeginDialogue preloads the cast, waits for the environment and fades
 * in. It then alternates awaited Say and Pause coroutines, so each line or wait finishes before
 * the next statement runs. Portrait sprites are swapped through SetCharacterEmotion around single
 * lines, and the scene ends by removing the cast, fading out and calling EndStory. Start only adds
 * the skip button placement.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;


public class StoryMission34 : BaseDialogue
	{
		/// <summary>
		/// Each yield return on a StartCoroutine result suspends this method until that coroutine
		/// completes, so the statements form a strict timeline. Calls made without yield, such as
		/// CreateCharacter, SetCharacterEmotion, FadeIn and RemoveCharacter, happen between those
		/// waits and add no delay of their own.
		/// </summary>
		public override IEnumerator BeginDialogue ()
		{
			Logger.Log("Starting Dialogue");

			// The three characters preloaded here are the same three that CreateCharacter places
			// later in this scene.
			DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
			DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
			DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);

			// Starting a coroutine by name lets Unity pass only one argument, which is why Say
			// later gets the speaker and the text packed into one object array. Because this call
			// is awaited, the environment is set before any character is created.
			yield return StartCoroutine("SetEnvironment", StoryEnvironment.Bar);
			CreateCharacter(DialogueCharacter.PLAYER, "Slot3", false, "Story/StoryCharacters/StoryCharacterAceSad");
			yield return StartCoroutine ("Pause", 0.1f);
			FadeIn ();

			// Back-to-back pauses add up: 0.5 + 0.7 gives a wait of 1.2 before Jacques and Specter
			// are created, while the player was already placed before FadeIn.
			yield return StartCoroutine ("Pause", 0.5f);
			yield return StartCoroutine ("Pause", 0.7f);
			CreateCharacter (DialogueCharacter.JACQUES, "Slot4", true, string.Empty);

			CreateCharacter (DialogueCharacter.SPECTER, "Slot6", true, string.Empty);
				
			// The array must keep the order speaker, then text. [ffffff]...[-] is NGUI colour
			// markup, and the other bracket tags in the text are passed unchanged to Say.
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.JACQUES, "You alright, kid?" });

			// The Mad sprite is set for the next line only and switched back to Default right
			// after it. The same set, speak, reset pattern repeats for Jacques and the player
			// below.
			SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterMad");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.SPECTER, "Look at him[p0.4]. [ffffff]Gloomier[-] than \n[p0.2]you when you've had a [ffffff]bottle \nof peppermint lemonade[-]." });
			SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Are you eating [ffffff]cookie \ndough[-] out of a snack-o-mat \n[ffffff]cartridge[-][p0.5], champ?"});

			yield return StartCoroutine("Pause", 0.3f);
				
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "I [ffffff]don't[-] wanna [ffffff]talk[-] about it..[p0.5]. sir!" });
			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesHappy");

			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Come on[p0.4]! Tell old Jacques \nwhat's [ffffff]stirring[-] your [ffffff]gas cloud[-]!"});
			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");

			yield return StartCoroutine("Pause", 0.6f);
				
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "It's..[p0.6]. [ffffff]Nobody[-] thinks I'm [ffffff]any \ngood[-], around here[p0.6]! Captain \nRogers sent me [ffffff]flying[-] with \na [ffffff]twelve year old[-]..." });
			SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceSad");

			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.PLAYER, "And..[p0.7]. Commander [ffffff]Genghis[-] \nstraight up [ffffff]hates[-] my face!" });

			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesHappy");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.JACQUES, "Ooh [ffffff]nonsense[-][p0.4]! I'm sure \nhe doesn't--"});
			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");

			yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER, "Yeah[p0.2]. He said [ffffff]just that[-][p0.5]. Look..[p0.8]. \nIf [ffffff]Captain Rogers[-] didn't think \nyou were [ffffff]good[-][p0.3], you think she'd \nsend you out with [ffffff]Neena[-]?" });

			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.SPECTER, "The void's [ffffff]dangerous[-] for \na child and a dog[p0.5]. Means the \nCaptain's started [ffffff]trusting[-] you." });

			yield return StartCoroutine("Pause", 0.3f);
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER, "And [ffffff]Genghis[-][p0.2].[p0.2].[p0.7].\n Yeah, you're screwed." });

			yield return StartCoroutine("Pause", 0.4f);
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "In a place like this[p0.4], you've got \nto take ze [ffffff]bad with ze good[-]." });

			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "When I first came over from \nthe Ganymede[p0.3], it's not like I said \n[s1.1][ffffff]\"Bonjour[p0.4]![-] I'm [ffffff]Sneaky Jacques!\"[-]" });

			// Jacques keeps the Mad sprite through Specter's reply and his next two lines, until
			// the Default reset after his silent line.
			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesMad");
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "They [ffffff]just started calling[-] me \nthat, before I even hung up \nmy katana sword[p0.4]. What in \nze [ffffff]world[-] is up with that?" });
			SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER, "[s1.1]Well, you [ffffff]ARE[-] sneaky." });
			SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");

			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "What, because I stole [ffffff][p0.3]ONE[-] \nof your [ffffff]French Fries?[-]" });
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.SPECTER, "\"Human Fries\"." });

			yield return StartCoroutine("Pause", 0.3f);
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "..."});
			SetCharacterEmotion(DialogueCharacter.JACQUES, true, "Story/StoryCharacters/StoryCharacterJacquesDefault");

			yield return StartCoroutine("Pause", 0.3f);
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Look[p0.4], I don't even care[p0.5]. \nBad with ze good." });
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.JACQUES, "Point is, you give it some [ffffff]time[-], \nAce[p0.4]. You did [ffffff]pretty good[-], so far." });

			yield return StartCoroutine("Pause", 0.3f);
			// Jacques and Specter leave together. The player stays through a 0.2 pause and the
			// dimmer change and is removed last.
			RemoveCharacter (DialogueCharacter.JACQUES, true);
			RemoveCharacter (DialogueCharacter.SPECTER, true);
			yield return StartCoroutine ("Pause", 0.2f);
			DimmerOff ();
			RemoveCharacter (DialogueCharacter.PLAYER, true);
				
			yield return StartCoroutine ("Pause", 0.1f);
			// EndStory runs only after the 0.5 pause that follows FadeOut has finished.
			FadeOut ();
			yield return StartCoroutine ("Pause", 0.5f);
				
			EndStory ();
		}

		protected override void Start ()
		{
			// The anchor is set after base.Start, so it replaces any skip button anchor that
			// base.Start may set.
			base.Start ();
			this.SetSkipButtonAnchor(UIAnchor.Side.TopLeft);
		}

	}
