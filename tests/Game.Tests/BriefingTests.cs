using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Job 5: a briefing plays, its summary card shows the mission, and the mission's scene is requested.</summary>
public class BriefingTests
{
	const float Frame = Play.Frame;

	/// <summary>Starts the program, sets the campaign at the mission and starts its briefing as the hub's Mission button does.</summary>
	static GameStateManager.MissionData StartBriefing(int missionNumber)
	{
		Play.StartProgram();
		GameStateManager.Instance.LoadState(new GameState { missionNumber = missionNumber, storyViewed = true, flags = new List<string>() });
		GameStateManager.MissionData mission = GameStateManager.Instance.GetMissionData(missionNumber);
		LoadingScreen.LoadStory(mission.briefing, mission.missionSceneID);
		Host.Run(0.5f, Frame);
		Assert.Equal("StoryScene", Application.loadedLevelName);
		return mission;
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += Frame)
			Host.Step(Frame);
	}

	/// <summary>Waits for the card to slide in, checks it shows the mission and presses Continue.</summary>
	static void ContinueFromCard(GameStateManager.MissionData mission, string image)
	{
		RunUntil(() => GameObject.Find("BnContinue") != null, 5f);
		Host.Run(0.5f, Frame);
		MissionStartSummary card = (MissionStartSummary)UnityEngine.Object.FindObjectOfType(typeof(MissionStartSummary));
		Assert.Equal(Vector3.zero, card.transform.localPosition);
		Assert.Equal(mission.missionSummaryText, card.lblMission.text);
		Assert.Equal(image, card.missionImage.mainTexture.name);

		Play.Touch(card.bnContinue);
		Host.Run(1f, Frame);
		Assert.True(card == null);
		Assert.Equal(mission.missionSceneID, Application.loadedLevelName);
		Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
	}

	[Fact]
	public void Mission12sBriefingPlaysItsSlidesAndLinesThenItsCardAndContinueRequestsMission12()
	{
		GameStateManager.MissionData mission = StartBriefing(1);
		// Each line waits for a tap; the slides change between them.
		List<string> slides = new List<string>();
		for (int i = 0; i < 100 && GameObject.Find("ClickHandler") != null; i++)
		{
			Texture slide = GameObject.Find("Slide").GetComponent<UITexture>().material.mainTexture;
			if (slide != null && (slides.Count == 0 || slides[slides.Count - 1] != slide.name))
				slides.Add(slide.name);
			Play.Touch("ClickHandler");
			Host.Run(0.5f, Frame);
		}
		Assert.Equal(new[] { "BriefingTutorialLogo", "BriefingSatellite", "BriefingMission2Waypoint" }, slides);
		Assert.Equal(15, Host.Log.FindAll(line => line.Contains(" Says: ")).Count);

		ContinueFromCard(mission, "SummaryImageM12");
	}

	[Fact]
	public void SkipToSummaryGoesThroughMissionSummaryScreenToTheSameMission()
	{
		GameStateManager.MissionData mission = StartBriefing(0);
		Host.Run(2f, Frame);
		Play.Touch("BnSkip");
		RunUntil(() => Application.loadedLevelName == "MissionSummaryScreen", 2f);
		Assert.Equal("MissionSummaryScreen", Application.loadedLevelName);

		ContinueFromCard(mission, "SummaryImageM11");
	}
}
