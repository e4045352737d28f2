/*
 * Plays the closing hangar scene and then hands off to the end credits. BeginDialogue preloads
 * eleven characters, sets the Hangar environment and runs a roll call in which speakers enter and
 * leave through a few slots, with each newcomer from Jacques onward taking the slot just freed.
 * Once four remain, it removes them one by one, fades out and calls EndStory. This class overrides
 * EndStory to load StoryEndCredits and destroy its own game object instead of running
 * BaseDialogue's version. Start puts the skip button at the bottom-left.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission63Ending : BaseDialogue {
	public override IEnumerator BeginDialogue() {
		Logger.Log("Starting Dialogue");
		
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RUTH);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.NEENA);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.RANGER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DRDR);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.HERBERT);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.LADYFELICE);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PETERBOT);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.JACQUES);
		
		yield return StartCoroutine("SetEnvironment", BaseDialogue.StoryEnvironment.Hangar);
		
		// Ruth alone is on stage when the screen fades in; the player enters in Slot1 afterwards,
		// already showing the Smug sprite passed as CreateCharacter's fourth argument.
		CreateCharacter(DialogueCharacter.RUTH, "Slot4");
		
		// Here a 0.1 pause comes before FadeIn, followed by 0.5 and 0.1 after it, before the
		// player appears.
		yield return StartCoroutine("Pause", 0.1f);
		FadeIn();
		
		yield return StartCoroutine("Pause", 0.5f);

		yield return StartCoroutine("Pause", 0.1f);

		CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true, "Story/StoryCharacters/StoryCharacterAceSmug");
	
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.PLAYER, 
			"Ace Ferrara [ffffff]reporting back[-] \nfrom combat duty, ma'am[p0.7]! This \ndinosaur dreadnought [ffffff]won't be \ndestroying Earth[-] today!"});

		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);

		CreateCharacter(DialogueCharacter.NEENA, "Slot6", true);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.NEENA, 
			"[s1.1]Neat-o, you [ffffff]did it[-][p0.4]! What was \nthe [ffffff]trick[-][p0.4]? I bet you [ffffff]barrel \nrolled[-] a lot, huh?"});

		yield return StartCoroutine("Say",new object[]{DialogueCharacter.PLAYER, 
			"Only [ffffff][p0.3]ALL THE TIME[-]!"});
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.RUTH, 
			"[ffffff]Exceptional[-] work, Proton \nRider[p0.7]! Unfortunately, the \n[ffffff]hardest part[-] is [ffffff]still ahead[-]!"});


		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceConfounded", -1);
		
		yield return StartCoroutine("Pause", 0.5f);

		yield return StartCoroutine("Say",new object[]{DialogueCharacter.PLAYER, 
			"Errr-[p0.4]- it [ffffff]is[-]?"});
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault", -1);
		
		// Ranger appears in Slot5 for one bark and is removed before Ruth's next line, leaving
		// Slot5 empty for the rest of the scene.
		CreateCharacter(DialogueCharacter.RANGER, "Slot5", true);

		SetCharacterEmotion(DialogueCharacter.RANGER, true, "Story/StoryCharacters/StoryCharacterRangerWink", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.RANGER, 
			"Rrraff!"});
		
		SetCharacterEmotion(DialogueCharacter.RANGER, true, "Story/StoryCharacters/StoryCharacterRangerDefault", -1);

		SetCharacterEmotion(DialogueCharacter.NEENA, true, "Story/StoryCharacters/StoryCharacterNeenaWink", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.NEENA, 
			"That's right, Ranger[p0.4]! He \n[ffffff]doesn't even know[-]!"});
	
		SetCharacterEmotion(DialogueCharacter.NEENA, true, "Story/StoryCharacters/StoryCharacterNeenaDefault", -1);
	
		RemoveCharacter(DialogueCharacter.RANGER, true);
		
		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthSweet", -1);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.RUTH, 
			"[ffffff]Every holocam[-] on Earth \nwas looking at that [ffffff]battle[-][p0.5]. \nI'd say you have about [ffffff]20 \nminutes[-] before the \n[ffffff]magazines[-] start [ffffff]calling[-]!"});

		SetCharacterEmotion(DialogueCharacter.RUTH, true, "Story/StoryCharacters/StoryCharacterRuthDefault", -1);
			
		CreateCharacter(DialogueCharacter.SPECTER, "Slot3", true);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.SPECTER, 
			"She's right[p0.5]. [ffffff]Get used[-] to \npeople wearing [ffffff]your face[-] \non a [ffffff]T-shirt[-]..."});
	
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.NEENA, 
			"...and being on [ffffff]TV shows[-] for \n[ffffff]little kids[-]!"});
	
		// Slot trace: Specter leaves Slot3 for Jacques, Neena leaves Slot6 for Lady Felice, then
		// Jacques gives Slot3 to PeterBot, Lady Felice gives Slot6 to DrDr, Ruth gives Slot4 to
		// Genghis, and PeterBot gives Slot3 to Herbert. Each RemoveCharacter runs before the
		// matching CreateCharacter, so this script never assigns two characters to one slot at
		// once.
		RemoveCharacter(DialogueCharacter.SPECTER, true);
	
		CreateCharacter(DialogueCharacter.JACQUES, "Slot3", true, "Story/StoryCharacters/StoryCharacterJacquesMad");
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.JACQUES, 
			"Posing for [ffffff]calendars[-][p0.5]. Promoting \n[ffffff]peppermint lemonade[-][p0.5]. \nAutographing people's [ffffff]katanas[-]."});
		
		RemoveCharacter(DialogueCharacter.NEENA, true);
		CreateCharacter(DialogueCharacter.LADYFELICE, "Slot6", true);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.LADYFELICE, 
			"Endless [ffffff]dinner parties[-] with \nthe [ffffff]Mayor[-] of Earth and his \n[ffffff]dreadful wife[-]!"});

		RemoveCharacter(DialogueCharacter.JACQUES, true);
		CreateCharacter(DialogueCharacter.PETERBOT, "Slot3", true);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.PETERBOT, 
			"There will be [ffffff]animatronic \nstatues[-] of you..."});
		
		RemoveCharacter(DialogueCharacter.LADYFELICE, true);
		CreateCharacter(DialogueCharacter.DRDR, "Slot6", true);
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DRDR, 
			"...which [ffffff]sounds[-] like a pretty \n[ffffff]sweet[-] deal[p0.4], [ffffff]until[-] one of them \nbecomes [ffffff]sentient[-]!"});
	
		RemoveCharacter(DialogueCharacter.RUTH, true);
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot4", true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.GENGHIS, 
			"And they'll probably give you \n[ffffff]interns of your own[-][p0.5]. You will \n[ffffff]hate[-] their faces."});

		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault", -1);
		
		RemoveCharacter(DialogueCharacter.PETERBOT, true);
		CreateCharacter(DialogueCharacter.HERBERT, "Slot3", true, "Story/StoryCharacters/StoryCharacterHerbertSmug");
		
		yield return StartCoroutine("Say",new object[]{DialogueCharacter.HERBERT, 
			"Sounds like [ffffff]such a bummer[-][p0.3], \nright, Ace?"});
	
		SetCharacterEmotion(DialogueCharacter.HERBERT, true, "Story/StoryCharacters/StoryCharacterHerbertDefault", -1);

		// Unlike the earlier set-then-reset swaps, the player keeps the Happy sprite from here
		// until being removed at the end.
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy", -1);

		yield return StartCoroutine("Pause", 0.9f);

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrHappy", -1);

		yield return StartCoroutine("Say",new object[]{DialogueCharacter.DRDR, 
			"Eh[p0.2], I bet this one will feel \nlike a [ffffff]snoutfish[-] in a [ffffff]methane \ncloud[-][p0.5]! Always had a [ffffff]good \nfeeling[-] about the kid."});

		SetCharacterEmotion(DialogueCharacter.DRDR, true, "Story/StoryCharacters/StoryCharacterDrDrDefault", -1);
			
	
		
		yield return StartCoroutine("Pause", 0.3f);

		// The four characters still on stage (Herbert, DrDr, Genghis, player) are removed in that
		// order, with Pause arguments 0.01, 0.01, 0.3 and 0.4 between steps, then FadeOut and 0.5
		// before EndStory: 1.22 in total after DimmerOff.
		DimmerOff();

		RemoveCharacter(DialogueCharacter.HERBERT, true);
			
		yield return StartCoroutine("Pause", 0.01f);
	
		RemoveCharacter(DialogueCharacter.DRDR, true);
		
		yield return StartCoroutine("Pause", 0.01f);

		RemoveCharacter(DialogueCharacter.GENGHIS, true);

		yield return StartCoroutine("Pause", 0.3f);

		RemoveCharacter(DialogueCharacter.PLAYER, true);
			
		yield return StartCoroutine("Pause", 0.4f);
		
		FadeOut();

		yield return StartCoroutine("Pause", 0.5f);

		EndStory();
	}
	
	/// <summary>
	/// Replaces BaseDialogue's EndStory without calling it. It sets storyEnded, asks LoadingScreen
	/// to load the StoryEndCredits story by its Type, and uses Unity's delayed Destroy to remove
	/// this object 0.05 seconds later.
	/// </summary>
	protected override void EndStory () {
		storyEnded = true;
		
		LoadingScreen.LoadStory(typeof(StoryEndCredits));
		
		Destroy(gameObject, 0.05f);
	}
	
	/// <summary>
	/// Same startup as the mission scene, but with the skip button anchored BottomLeft.
	/// </summary>
	protected override void Start () {
		base.Start();
		
		SetSkipButtonAnchor(UIAnchor.Side.BottomLeft);
	}
}
