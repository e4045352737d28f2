/*
 * Plays a shorter bar conversation between Genghis, Specter and the player using the same
 * coroutine pattern. It preloads characters, sets the Bar environment, seats two characters, fades
 * in, then alternates Say calls with short pauses. Genghis's portrait is switched before most of
 * his lines and usually put back to default afterwards, while the player joins mid-scene in Slot1.
 * Each yielded StartCoroutine blocks BeginDialogue until that step ends, so the order of the calls
 * is the order shown on screen. Genghis exits before the closing exchange, and the scene ends with
 * the remaining two removed, the dimmer off, a fade-out and EndStory.
 */
using UnityEngine;
using System.Collections;
using PS.Utils;

public class StoryMission43 : BaseDialogue
{
    public StoryMission43() : base(){} 

	public override IEnumerator BeginDialogue ()
	{
		Logger.Log("Starting Dialogue", "default");
		
		DialogueCharacter.PreloadCharacter(DialogueCharacter.GENGHIS);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.PLAYER);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.SPECTER);
		
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Bar));
		
		// Only Genghis and Specter are on stage at the fade-in, and both are placed with false.
		// The player's later entrance uses true.
		CreateCharacter(DialogueCharacter.GENGHIS, "Slot3", false);
		CreateCharacter(DialogueCharacter.SPECTER, "Slot4", false);
		
		yield return StartCoroutine(Pause(0.1f));
		
		FadeIn();
		
		// These two back-to-back pauses add up to 0.7 s between FadeIn and Genghis's first line.
		yield return StartCoroutine(Pause(0.5f));
		
		yield return StartCoroutine(Pause(0.2f));
		
		// The sarcastic portrait lasts for this line only; the call after Say returns Genghis to
		// his default.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "And-and-and then you [ffffff]slice off[-] \ntheir [ffffff]Lorentz Transformers[-][p0.4]? Is \nthat [ffffff]right[-][p0.4]? You slice them \n[ffffff]right off?[-]"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "I [ffffff]like[-] when they know getting \nout is [ffffff]not an option[-]."));	
		
		// No portrait change brackets this line, so Genghis speaks in the default set just before.
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Huh[p0.3]. And[p0.2]-and[p0.3]-and do you take \nout their [ffffff]engines, too[-][p0.4]? You \ntake their engines, Specter?"));
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "If I [ffffff]feel like[-] it."));	
		
		yield return StartCoroutine(Pause(0.2f));
		
		// The player enters Slot1 after a 0.2 s beat, joining Genghis in Slot3 and Specter in
		// Slot4.
		CreateCharacter(DialogueCharacter.PLAYER, "Slot1", true);
		
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceHappy");
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "That looks [ffffff]delicious[-]!"));
		SetCharacterEmotion(DialogueCharacter.PLAYER, true, "Story/StoryCharacters/StoryCharacterAceDefault");
		
		// Genghis turns Mad before answering the player. Each portrait that follows is reset
		// before the next speaker talks.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "It's Neptunian [ffffff]snoutfish[-][p0.2], and \nyou [ffffff]can't have any[-][p0.5]. S[p0.2]-s[p0.3]-so \nwhat do you do [ffffff]next[-]?"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterSweet");
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "I zone out."));
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");		
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "You zone out[p0.2], huh?"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");		
		
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "I'm a [ffffff]raindrop[-] in the [ffffff]sea[-]."));
		
		yield return StartCoroutine(Pause(0.4f));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Oh wow, I bet that [ffffff]helps[-][p0.4]? \nW[p0.3]-with the [ffffff]prey[-]?"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "[ffffff]Soothes[p0.5].[-] So[p0.3], [ffffff]Ace[-][p0.4]! Got thoughts \non the [ffffff]Junebug[-]?"));				
		
		// Genghis's portrait changes before the player's line rather than his own, so his reaction
		// is visible while the player speaks.
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");		
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Man, those ships are [ffffff]the bomb[-]!"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");				
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "That's an [ffffff]ace analysis[-], buddy[p0.4]! \nYou wanna go [ffffff]write it down[-] for \n[ffffff]Captain Rogers[-][p0.4]? I bet they \nhave [ffffff]crayons[-] at the bar."));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");				
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "He [ffffff]sums it up[-], though[p0.4]. Wait \ntill you see a [ffffff]Junebug[-] in the \nhands of a [ffffff]pilot[-] who [ffffff]knows[-] \nwhat they're [ffffff]doing[-]."));
		
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Not much [ffffff]love[-] for the [ffffff]military[-] \naround [ffffff]here[-]."));
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "I'll put it this way[p0.4]: for all \ntheir [ffffff]rules and regulations[-][p0.3], \nyou'd think they had one about \n[ffffff]not[-] being [ffffff]complete amateurs[-]."));
		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisSarcastic");				
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "[s1.1]Ba-haha[p0.2]! Hey [ffffff]Ferrara[-][p0.2], is that \nwhere they [ffffff]taught[-] you how to \nbe a [ffffff]complete amateur[-][p0.4]? At \n[ffffff]military school[-]?"));
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisDefault");
		// Genghis's reset and Specter's Mad portrait are applied together, before Specter replies.
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterMad");		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "Genghis[p0.3]. Cut it out!"));
		SetCharacterEmotion(DialogueCharacter.SPECTER, true, "Story/StoryCharacters/StoryCharacterSpecterDefault");		
		SetCharacterEmotion(DialogueCharacter.GENGHIS, true, "Story/StoryCharacters/StoryCharacterGhengisMad");		
		// No reset follows this line. Genghis is removed while the Mad portrait is still set.
		yield return StartCoroutine(Say(DialogueCharacter.GENGHIS, "Okay, okay[p0.2], I was [ffffff]done \n[p0.3]anyway[-] and this [ffffff]fur[-] isn't going \nto [ffffff]lick itself[-][p0.4]. Toodles."));
		RemoveCharacter(DialogueCharacter.GENGHIS, true);
		
		// A 0.7 s gap after Genghis leaves, the longest pause in this scene.
		yield return StartCoroutine(Pause(0.7f));
		
		yield return StartCoroutine(Say(DialogueCharacter.SPECTER, "He's [ffffff]warming up[-] to you."));
		
		yield return StartCoroutine(Say(DialogueCharacter.PLAYER, "Yeah, [ffffff]big time[-][p0.4]. I expect him \nto [ffffff]stop[-] clawing [ffffff]holes[-] in my \n[ffffff]space suits[-] any day now."));
		
		yield return StartCoroutine(Pause(0.3f));
		
		// Both remaining characters are removed before DimmerOff here, whereas StoryMission42
		// turns the dimmer off first.
		RemoveCharacter(DialogueCharacter.SPECTER, true);
		RemoveCharacter(DialogueCharacter.PLAYER, true);		
		
		DimmerOff();
		
		// The 0.2 s and 0.1 s waits give 0.3 s between DimmerOff and FadeOut.
		yield return StartCoroutine(Pause(0.2f));
		
		yield return StartCoroutine(Pause(0.1f));
		
		FadeOut();
		
		yield return StartCoroutine(Pause(0.5f));
		
		EndStory();
	}

	/// <summary>
	/// base.Start runs before the skip button is anchored to the bottom-right, as in the other
	/// missions.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.BottomRight);
	}
}
