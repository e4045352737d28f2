/*
 * Story scenes are checked end to end: a cutscene's narrator caption, a character taking his slot
 * and the skip back to the hub; the credits rolling from the title screen and returning; and the
 * PSA panel's rate, share and skip buttons. Each test loads its scene, advances time with
 * Host.Run, and reads the scene graph and Host.Log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3, 12 and 15: a story cutscene, the credits, and the rate-and-share panel after its story.</summary>
public class StoryTests
{
	const float Frame = Play.Frame;

	/// <summary>The title screen, then a campaign at mission 23 (index 5), as the hub would have it.</summary>
	static void StartCampaign()
	{
		Play.StartProgram();
		GameStateManager.Instance.LoadState(new GameState { missionNumber = 5, flags = new List<string>() });
	}

	[Fact]
	public void AStoryShowsTheNarratorBringsCharactersIntoTheirSlotsAndTheSkipButtonEndsIt()
	{
		StartCampaign();
		LoadingScreen.LoadStory(typeof(StoryMission23), "MissionHub");
		Host.Run(3f, Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);

		// The narrator's caption: a bubble with no speaker's name.
		Assert.Contains("Char:  Says: Crew quarters, 4:00 am.", Host.Log);
		// The expected log line has two spaces where the empty speaker name sits, and the bubble's
		// BGSpeaker sprite is expected to be disabled.
		GameObject bubble = ((SpeechBubble)Object.FindObjectOfType(typeof(SpeechBubble))).gameObject;
		Assert.False(bubble.transform.Find("BGSpeaker").GetComponent<UISprite>().enabled);

		// A tap moves the line on; Ace walks into his slot and speaks.
		Play.Touch("ClickHandler");
		Host.Run(3f, Frame);
		Assert.StartsWith("Player", GameObject.Find("Slot4").GetComponent<StorySlot>().occupant.name);
		Assert.Contains(Host.Log, line => line.StartsWith("Char: Ace Ferrara Says: Commander Specter"));

		Play.Touch("BnSkip");
		Host.Run(0.5f, Frame);
		// The skip event reports Story=6 for this story, and then the scene named in LoadStory
		// comes back.
		Assert.Contains("Flurry: logEvent Story-Skipped-Mid-Story (Story=6)", Host.Log);
		Assert.Equal("MissionHub", Application.loadedLevelName);
	}

	[Fact]
	public void TheCreditsFromTheTitleScreenRollAndComeBackToIt()
	{
		Play.StartProgram();
		Play.Touch("BnCredits");
		Host.Run(1f, Frame);
		StoryCredits credits = (StoryCredits)Object.FindObjectOfType(typeof(StoryCredits));
		Transform environment = credits.transform.Find("EnvironmentParent/EnvironmentCredits");
		UITexture text = environment.Find("CreditsImages/TextPanel/Texture").GetComponent<UITexture>();
		UITexture background = environment.Find("BGPanel/Background").GetComponent<UITexture>();

		// The text panels follow each other while the background scrolls, then the title returns.
		List<string> panels = new List<string>();
		// The loop runs at most 100 one-second passes and ends as soon as the scene is no longer
		// StoryScene.
		for (int i = 0; i < 100 && Application.loadedLevelName == "StoryScene"; i++)
		{
			// Each texture name is recorded once, in the order it first appears; the null checks
			// skip a panel that has no texture yet.
			if (text != null && text.material.mainTexture != null && !panels.Contains(text.material.mainTexture.name))
				panels.Add(text.material.mainTexture.name);
			// After ten seconds, the background's uvRect.y must have moved off zero.
			if (i == 10)
				Assert.NotEqual(0f, background.uvRect.y);
			Host.Run(1f, Frame);
		}
		// The comparison checks order as well as names, and Credits2 is not expected among them.
		Assert.Equal(new[] { "Credits0", "Credits1", "Credits3", "Credits4", "Credits5", "Credits6", "Credits7", "Credits8", "Credits9" }, panels);
		Host.Run(0.5f, Frame);
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("BnCredits"));
	}

	[Fact]
	public void ThePSAPanelRatesSharesAndSkipsBack()
	{
		StartCampaign();
		LoadingScreen.LoadStory(typeof(StoryPSA), "MissionHub");
		Host.Run(1f, Frame);
		// Taps move the story on, half a second apart, until BnRate appears, for at most 100 taps.
		for (int i = 0; i < 100 && GameObject.Find("BnRate") == null; i++)
		{
			Play.Touch("ClickHandler");
			Host.Run(0.5f, Frame);
		}
		Host.Run(1f, Frame);

		Play.Touch("BnRate");
		Assert.Contains("UniRate: RateIfNetworkAvailable", Host.Log);
		Play.Touch("BnTwitter");
		Assert.Contains("Flurry: logEvent PSA-Twitter", Host.Log);
		Assert.Contains("Post completed: True", Host.Log);
		Play.Touch("BnFacebook");
		Assert.Contains("Flurry: logEvent PSA-Facebook", Host.Log);
		// Each share logs one completed post, so there are exactly two after Twitter and Facebook.
		Assert.Equal(2, Host.Log.FindAll(line => line == "Post completed: True").Count);

		Play.Touch("BnSkip");
		Host.Run(0.5f, Frame);
		Assert.Equal("MissionHub", Application.loadedLevelName);
	}
}
