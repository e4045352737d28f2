// Not Unity's: the host's part. The program's start: it does what Unity does when the game is
// launched - loads the first scene and steps frames at a fixed delta - and delivers the input
// given on the command line: presses on objects by name (as NGUI's camera delivers a touch),
// keys, touches at screen positions, OnGUI clicks and text, and the device's messages. Debug.Log lines are printed as they come; so is each scene as it loads.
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
  --hold KEY@T+D       at T seconds, hold a key down for D seconds
  --touch X,Y@T        at T seconds, a finger touches the screen at pixel X,Y and lifts
  --touch X,Y>X2,Y2@T+D  ... slides to X2,Y2 on the next frame, lifts after D seconds
  --gui TEXT@T         at T seconds, click the OnGUI button that reads TEXT
  --type TEXT@T        at T seconds, type TEXT into the OnGUI text area
  --memory-warning T   at T seconds, iOS warns the app (AppController) of low memory
  --background T+D     at T seconds, the app goes to the background for D seconds
  --scene NAME         start at scene NAME instead of the intro (AIArena, SpeechBubbleTest,
                       MissionTest1, MissionTest2)
  --tap-story [S]      every S seconds (default 1), tap the story's ClickHandler when it is there";

	class Cue
	{
		public float At;
		public string Kind;
		public string Name;
		public float For;
	}

	/// <summary>The finger on the screen (--touch).</summary>
	static Touch finger;

	/// <summary>The touches on objects due this frame, delivered in its Update phase as NGUI's camera delivers them.</summary>
	static readonly List<Action> uiEvents = new List<Action>();

	static int Main(string[] args)
	{
		float seconds = 60f;
		float tapStory = 0f;
		string first = Scenes.Intro;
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
					case "--hold":
					case "--touch":
					case "--gui":
					case "--type":
						int sep = args[++i].LastIndexOf('@');
						string[] at = { args[i].Substring(0, sep), args[i].Substring(sep + 1) };
						string[] span = at[1].Split('+');
						if (args[i - 1] == "--key" || args[i - 1] == "--hold")
							Enum.Parse(typeof(KeyCode), at[0], true);
						if (args[i - 1] == "--touch")
							Array.ConvertAll(at[0].Replace('>', ',').Split(','), Number);
						inputs.Add(new Cue { Kind = args[i - 1], Name = at[0], At = Number(span[0]),
							For = span.Length > 1 ? Number(span[1]) : 0f });
						break;
					case "--memory-warning":
					case "--background":
						string[] when = args[++i].Split('+');
						inputs.Add(new Cue { Kind = args[i - 1], Name = "", At = Number(when[0]),
							For = when.Length > 1 ? Number(when[1]) : 0f });
						break;
					case "--scene":
						first = args[++i];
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

		Host.BeforeUpdate += () =>
		{
			List<Action> due = new List<Action>(uiEvents);
			uiEvents.Clear();
			foreach (Action deliver in due)
				deliver();
		};
		Scenes.Start(first);
		string scene = null;
		float nextStoryTap = 0f;
		List<Action> releases = new List<Action>();
		int next = 0;
		for (int frame = 0; frame * Delta < seconds; frame++)
		{
			float now = frame * Delta;
			List<Action> due = new List<Action>(releases);
			releases.Clear();
			foreach (Action release in due)
				release();
			for (; next < inputs.Count && inputs[next].At <= now; next++)
			{
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] {1} {2}", now, inputs[next].Kind.Substring(2), inputs[next].Name));
				Deliver(inputs[next], releases, inputs);
			}
			if (tapStory > 0f && now >= nextStoryTap && GameObject.Find("ClickHandler") != null)
			{
				Deliver(new Cue { Kind = "--press", Name = "ClickHandler" }, releases, inputs);
				nextStoryTap = now + tapStory;
			}
			Host.Step(Delta);
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] scene {1}", now + Delta, scene));
			}
		}
		// The player quits: Unity tells every object.
		Host.SendToAll("OnApplicationQuit", null);
		return 0;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>Queues a cue that an earlier one leads to (a key let go, the app back in front).</summary>
	static void Later(List<Cue> inputs, Cue cue)
	{
		int i = inputs.FindIndex(c => c.At > cue.At);
		inputs.Insert(i < 0 ? inputs.Count : i, cue);
	}

	/// <summary>
	/// A key goes down now and up on the next frame, or after a span when held. A screen touch
	/// begins now, slides on the next frame if it has somewhere to go, ends on the next (or after
	/// its span) and is gone on the one after. A press goes as NGUI's camera delivers it, in the
	/// frame's Update phase (after the Start of what the last frame added): OnPress(true) in this
	/// frame, OnPress(false) and OnClick in the next.
	/// </summary>
	static void Deliver(Cue input, List<Action> releases, List<Cue> inputs)
	{
		switch (input.Kind)
		{
			case "--key":
			case "--hold":
			case "--release":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), input.Name, true);
				Host.SetKey(key, input.Kind != "--release");
				if (input.Kind == "--key")
					releases.Add(() => Host.SetKey(key, false));
				else if (input.Kind == "--hold")
					Later(inputs, new Cue { Kind = "--release", Name = input.Name, At = input.At + input.For });
				return;
			case "--touch":
				string[] path = input.Name.Split('>');
				float[] xy = Array.ConvertAll(path[0].Split(','), Number);
				finger = new Touch { fingerId = 0, position = new Vector2(xy[0], xy[1]), tapCount = 1, phase = TouchPhase.Began };
				Host.SetTouches(finger);
				Action lift = () => Deliver(new Cue { Kind = "--lift" }, releases, inputs);
				if (path.Length > 1)
				{
					float[] to = Array.ConvertAll(path[1].Split(','), Number);
					releases.Add(() =>
					{
						finger.deltaPosition = new Vector2(to[0], to[1]) - finger.position;
						finger.position = new Vector2(to[0], to[1]);
						finger.phase = TouchPhase.Moved;
						Host.SetTouches(finger);
						if (input.For <= 0f)
							releases.Add(lift);
					});
				}
				if (input.For > 0f)
					Later(inputs, new Cue { Kind = "--lift", Name = path[path.Length - 1], At = input.At + input.For });
				else if (path.Length == 1)
					releases.Add(lift);
				return;
			case "--lift":
				finger.phase = TouchPhase.Ended;
				Host.SetTouches(finger);
				releases.Add(() => Host.SetTouches());
				return;
			case "--gui":
				Host.ClickGUI(input.Name);
				return;
			case "--type":
				Host.TypeGUI(input.Name);
				return;
			case "--memory-warning":
				// iOS reaches the game through the object that its native side names.
				GameObject controller = GameObject.Find("AppController");
				if (controller != null)
					controller.SendMessage("iOSMemoryWarningReceiver", "low memory");
				return;
			case "--background":
			case "--foreground":
				Host.SendToAll("OnApplicationPause", input.Kind == "--background");
				if (input.Kind == "--background")
					Later(inputs, new Cue { Kind = "--foreground", Name = "", At = input.At + input.For });
				return;
		}
		uiEvents.Add(() =>
		{
			GameObject go = GameObject.Find(input.Name);
			if (go == null)
			{
				Console.WriteLine("(no active object " + input.Name + " to press)");
				return;
			}
			UICamera.Notify(go, "OnPress", true);
			releases.Add(() => uiEvents.Add(() =>
			{
				if (go == null)
					return;
				UICamera.Notify(go, "OnPress", false);
				UICamera.Notify(go, "OnClick", null);
			}));
		});
	}
}
