/*
 * Plays a two-character scene between the Dino Prince and Princess in the DinoShip environment, as
 * a timeline coroutine run by the BaseDialogue host. BeginDialogue loads the environment and waits
 * for it, tints its texture, and brings the characters in around FadeIn. It then runs awaited Say
 * and Pause coroutines. Before most lines the speaker's sprite is switched to an open-mouth or
 * gesture path and the listener's to a closed-mouth path, so the portraits follow who is talking.
 * The scene closes with DimmerOff, removal, FadeOut and EndStory.
 */
using System.Collections;
using UnityEngine;
using PS.Utils;

public class StoryMission34Dinos : BaseDialogue
	{
		public override IEnumerator BeginDialogue ()
		{
			Logger.Log("Starting Dialogue");

			// Both preloaded characters are the only two that CreateCharacter places in this
			// scene.
			DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCE);
			DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCESS);

			// Load and set both take the same DinoShip value. SetEnvironment is awaited, so
			// currentEnvironmentGO can be read on the line after it.
			LoadEnvironment(StoryEnvironment.DinoShip);
			yield return StartCoroutine("SetEnvironment", StoryEnvironment.DinoShip);
			// This needs a UITexture among the environment object's children. The first one found
			// has its material colour set to white before any character appears.
			currentEnvironmentGO.GetComponentInChildren<UITexture>().material.color = Color.white;

			yield return StartCoroutine ("Pause", 0.1f);
			// The Prince is created before FadeIn, so he is on stage as the fade starts.
			CreateCharacter (DialogueCharacter.DINO_PRINCE, "Slot3", false, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
			FadeIn ();

			yield return StartCoroutine ("Pause", 0.5f);
			// 0.5 + 0.6 gives a wait of 1.1 after FadeIn before the Princess enters.
			yield return StartCoroutine ("Pause", 0.6f);
			CreateCharacter (DialogueCharacter.DINO_PRINCESS, "Slot4", true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
				
			yield return StartCoroutine ("Pause", 0.3f);
			// The speaker gets the open-mouth sprite for the line. The swaps after it close his
			// mouth and open hers before she speaks.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
			yield return StartCoroutine("Say", new object[] { DialogueCharacter.DINO_PRINCE, "Finally[p0.4]! [ffffff]What[-] took you \n[ffffff]so long[-], sis?" });

			// Both portraits change before the next Say: the Princess's mouth opens for her line
			// and the Prince's closes while he listens.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");

			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "[s1.1]Ugh[p0.3]. This [ffffff]guy[-] tried to \n[ffffff][p0.4]maul[-] me on my way \npast the [ffffff]engine room[-]." });

			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
			// Confounded replaces MouthClosed for the Prince's reply. No Prince swap follows until
			// after the Princess's plan line, so he also speaks his next two lines with this
			// sprite.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "Yikes[p0.4]! I [ffffff]hate[-] when they [ffffff]do that[-]." });

				
			yield return StartCoroutine ("Pause", 0.2f);

			// The ArmsOut gesture covers this one line, and MouthClosed is restored right after
			// it.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "[s1.1][ffffff]Big acrocanthosaurus[-], too[p0.4]. \nWent straight for the jugular[p0.6]. \nSo what's the [ffffff]emergency[-], \nbrother? The [ffffff]pager[-] said \n\"come [ffffff]at once[-]\"!" });
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");

			yield return StartCoroutine ("Pause", 0.3f);
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "[s1.05]I want to know what the [ffffff]plan[-] \nis[p0.4]! Because you said you'd tell \nme the plan[p0.2], and [p0.3]y-y-you [ffffff]still \nhaven't told me[-] the plan!" });
				
			yield return StartCoroutine ("Pause", 0.5f);
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "I'm [ffffff]Co-Commander[-] in Chief, \ntoo, you know[p0.3]. [ffffff]Zeus[-] said \nyou have to [ffffff]share[-]!" });
				
			yield return StartCoroutine ("Pause", 0.2f);
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "Ah, yes[p0.6]. The plan[p0.6]. You know \nhow we [ffffff]always say[-] we're \ngoing to take back [ffffff]Earth[-] and \nrule it in [ffffff]tyranny[-]?" });
				
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "Haha, yes[p0.2], we say that \n[ffffff]all the time[-]!" });
				
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "Well, today we're going to \nbreak through [ffffff]terran defenses[-] \nat [ffffff]Tau Ceti[-] and take our \nfleet right to [ffffff]Sol[-]!" });
				
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "[p0.5]Carnivorous! [p0.4]But-- but [ffffff]wait[-][p0.6]! Isn't \nTau Ceti [ffffff]defended[-] by the \n[ffffff]Proton Riders[-][p0.3]? We can't go up \nagainst the Proton Riders, sis!" });

			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "Calm down, you [ffffff]mammal[-][p0.4]! \nThe Proton Riders [ffffff]won't[-] even \nbe in the [ffffff]same sector[-]." });

			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
				
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "They won't[p0.2]? Oh man[p0.2]! [p0.5]That's... \na [ffffff]shame[-][p0.4]. I [ffffff][p0.3]so wanted[-] to [ffffff]fight[-] \nthe Proton Riders[p0.4]. And maul \nthem[p0.6]. Man, we [ffffff]hate \nProton Riders[-], don't we?" });
				
			// Both swaps come before the Princess speaks. The Prince's short reply after the 0.6
			// pause has no swap of its own, so it is shown with this Confounded sprite.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "[ffffff]Oh no[-], sweet brother[p0.4], we hold \nthe [ffffff]Proton Riders[-] in [ffffff]high regard[-]!" });
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");

			yield return StartCoroutine ("Pause", 0.6f);
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "[p0.4]We-- we do?" });

			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "Why yes[p0.3]! They are an [ffffff][p0.3]excellent \nsource[-] of [ffffff]carbohydrates[-]!" });

				
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCE, "Ba-hahahaha, they are[p0.4]! More like \n[ffffff]\"Pretzel Riders\"[-], am I [ffffff]right[-], sis?" });
			// This closes the Prince's mouth. The Princess's last line has no swap before it, so
			// she speaks with the MouthClosed sprite set before his line.
			SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
				
			yield return StartCoroutine ("Pause", 0.2f);
				
			yield return StartCoroutine ("Say", new object[] { DialogueCharacter.DINO_PRINCESS, "Yes, yes, brother[p0.4]! As [ffffff]always[-]!" });
				
			// The dimmer is turned off before the cast leaves, and both characters are removed
			// together after a 0.2 pause.
			DimmerOff ();
			yield return StartCoroutine ("Pause", 0.2f);
			RemoveCharacter (DialogueCharacter.DINO_PRINCESS, true);
			RemoveCharacter (DialogueCharacter.DINO_PRINCE, true);
				
			// A 1.0 wait separates the removals from FadeOut, and EndStory runs only after the 0.5
			// pause that follows the fade.
			yield return StartCoroutine ("Pause", 1.0f);
			FadeOut ();
			yield return StartCoroutine ("Pause", 0.5f);
				
			Logger.Log("Ending Dialogue");
			EndStory ();
		}

		protected override void Start ()
		{
			base.Start ();
			// This runs after base.Start, so it replaces any skip button anchor that base.Start
			// may set.
			this.SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
		}

		protected override void Update ()
		{
			// This only forwards to base.Update, so the per-frame behaviour is the base class's.
			base.Update ();

		}

	}
