// Not Unity's: the host's part. The program's start: it does what Unity does when the game is
// launched - loads the first scene and steps frames at a fixed delta - and delivers the input
// given on the command line: presses on objects by name (as NGUI's camera delivers a touch),
// and keys. Debug.Log lines are printed as they come; so is each scene as it loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
	const float Delta = 1f / 60f;

	const string Usage =
@"usage: dotnet run --project example -- [options]
  --seconds N          stop after N seconds (default 60)
  --press NAME@T       at T seconds, touch the active object NAME (a title button)
  --key KEY@T          at T seconds, press and release a key (a KeyCode name)
  --tap-story [S]      every S seconds (default 1), tap the story's ClickHandler when it is there";

	class Cue
	{
		public float At;
		public string Kind;
		public string Name;
	}

	static int Main(string[] args)
	{
		float seconds = 60f;
		float tapStory = 0f;
		List<Cue> inputs = new List<Cue>();
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--seconds":
						seconds = Number(args[++i]);
						break;
					case "--press":
					case "--key":
						string[] at = args[++i].Split('@');
						if (args[i - 1] == "--key")
							Enum.Parse(typeof(KeyCode), at[0], true);
						inputs.Add(new Cue { Kind = args[i - 1], Name = at[0], At = Number(at[1]) });
						break;
					case "--tap-story":
						tapStory = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? Number(args[++i]) : 1f;
						break;
					default:
						throw new FormatException(args[i]);
				}
			}
		}
		catch (Exception)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		inputs.Sort((a, b) => a.At.CompareTo(b.At));

		Scenes.Start();
		string scene = null;
		float nextStoryTap = 0f;
		List<Action> releases = new List<Action>();
		int next = 0;
		for (int frame = 0; frame * Delta < seconds; frame++)
		{
			float now = frame * Delta;
			foreach (Action release in releases)
				release();
			releases.Clear();
			for (; next < inputs.Count && inputs[next].At <= now; next++)
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] {1} {2}", now, inputs[next].Kind.Substring(2), inputs[next].Name));
				Deliver(inputs[next], releases);
			}
			if (tapStory > 0f && now >= nextStoryTap && GameObject.Find("ClickHandler") != null)
			{
				Deliver(new Cue { Kind = "--press", Name = "ClickHandler" }, releases);
				nextStoryTap = now + tapStory;
			}
			Host.Step(Delta);
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] scene {1}", now + Delta, scene));
			}
		}
		return 0;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A key goes down now and up on the next frame. A touch goes as NGUI's camera delivers it:
	/// OnPress(true) now, OnPress(false) and OnClick on the next frame.
	/// </summary>
	static void Deliver(Cue input, List<Action> releases)
	{
		if (input.Kind == "--key")
		{
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), input.Name, true);
			Host.SetKey(key, true);
			releases.Add(() => Host.SetKey(key, false));
			return;
		}
		GameObject go = GameObject.Find(input.Name);
		if (go == null)
		{
			Console.WriteLine("(no active object " + input.Name + " to press)");
			return;
		}
		UICamera.Notify(go, "OnPress", true);
		releases.Add(() =>
		{
			if (go == null)
				return;
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
		});
	}
}
