// Not Unity's: the host's part. Builds, in code, the scenes that the program's start passes
// through, as Unity would load them: only the objects that the scripts find, named and wired as
// they find them. The example and the tests share these loaders; each part of the game builds its
// scenes in a file of its own (Scenes.*.cs).
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The first scene; no script loads it by name.</summary>
	public const string Intro = "IntroBranding";

	/// <summary>Registers the loaders and asks for the first scene (the intro unless named).</summary>
	public static void Start(string first = Intro)
	{
		Host.RegisterScene(Intro, BuildIntro);
		Host.RegisterScene("LoadingScreen", BuildLoadingScreen);
		Host.RegisterScene("StartScreen", BuildStartScreen);
		Host.RegisterScene("MissionHub", BuildMissionHub);
		// The dialogue prefab brings its own objects along (DialoguePersistentPrefab); the scene
		// holds nothing that the scripts look up.
		Host.RegisterScene("StoryScene", () => { });
		Host.RegisterScene("SpeechBubbleTest", BuildSpeechBubbleTest);
		Host.RegisterScene("DebugMenu", BuildDebugMenu);
		Host.RegisterScene("MissionSummaryScreen", BuildCardScreen<MissionSummaryScreen>);
		Host.RegisterScene("LandingScreen", BuildCardScreen<LandingScreen>);
		RegisterMissions();
		Application.LoadLevel(first);
	}

	static GameObject Make(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>A scene's root, built inactive to be wired before it wakes, with the UI camera and its centre anchor.</summary>
	static GameObject UIScene(string name, out GameObject camera, out GameObject anchor)
	{
		GameObject root = Make(name, null, false);
		camera = Make("Camera", root);
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		anchor = Make("Anchor", camera);
		anchor.AddComponent<UIAnchor>();
		return root;
	}

	/// <summary>IntroBranding jitters its panel and moves on to the loading screen.</summary>
	static void BuildIntro()
	{
		// Built inactive and wired before it wakes, as a loaded scene is.
		GameObject root = Make("IntroBranding", null, false);
		IntroBranding intro = root.AddComponent<IntroBranding>();
		intro.panel = Make("Panel", root).AddComponent<UIPanel>();
		root.SetActive(true);
		// It keeps itself across loads; iOS sends it memory warnings by its name.
		Make("AppController", null).AddComponent<AppController>();
	}

	static void BuildLoadingScreen()
	{
		Make("LoadingScreen", null).AddComponent<LoadingScreen>();
	}

	/// <summary>
	/// The title screen: the UI camera with the button groups and the corner buttons under
	/// anchors, and the StartScreen script wired to them. Buttons are told apart by name.
	/// </summary>
	static void BuildStartScreen()
	{
		GameObject camera, center;
		GameObject root = UIScene("StartScreen", out camera, out center);
		GameObject bottomLeft = Make("AnchorBottomLeft", camera);
		bottomLeft.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		GameObject bottomRight = Make("AnchorBottomRight", camera);
		bottomRight.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		GameObject topRight = Make("AnchorTopRight", camera);
		topRight.AddComponent<UIAnchor>().side = UIAnchor.Side.TopRight;

		StartScreen screen = root.AddComponent<StartScreen>();
		screen.MainButtons = Make("MainButtons", center);
		screen.bnStart = Make("BnStart", screen.MainButtons);
		screen.bnStart.AddComponent<UIButtonKeys>();
		screen.bnResume = Make("BnResume", screen.MainButtons);
		screen.bnLoad = Make("BnLoad", screen.MainButtons);
		// The difficulty group waits hidden until Start is pressed.
		screen.DifficultyButtons = Make("DifficultyButtons", center, false);
		screen.bnDifficultyNormal = Make("BnNormal", screen.DifficultyButtons);
		screen.bnDifficultyHard = Make("BnHard", screen.DifficultyButtons);
		screen.bnDifficultyExtreme = Make("BnExtreme", screen.DifficultyButtons);
		screen.bnDifficultyBack = Make("BnBack", screen.DifficultyButtons);
		screen.bnCredits = Make("BnCredits", bottomLeft);
		screen.bnCredits.AddComponent<UIButtonKeys>();
		screen.bnMore = Make("BnMore", bottomRight);
		screen.bnDebug = Make("BnDebug", bottomRight);
		screen.bnGameCenter = Make("BnGameCenter", topRight);
		screen.bnGameCenter.AddComponent<UITexture>();
		screen.connectingOverlay = Make("ConnectingOverlay", center);
		screen.vignette = Make("Vignette", center).transform;
		root.SetActive(true);
	}

	/// <summary>The speech bubble editor, a scene opened on its own: the preview bubble goes under bubbleParent.</summary>
	static void BuildSpeechBubbleTest()
	{
		GameObject root = Make("SpeechBubbleTest", null, false);
		root.AddComponent<SpeechBubbleTest>().bubbleParent = Make("BubbleParent", root).transform;
		root.SetActive(true);
	}
}
