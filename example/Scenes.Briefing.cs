// Not Unity's: the host's part. The scene that a briefing's "Skip to summary" loads.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// MissionSummaryScreen: the UI camera with the root that the summary card goes under, the
	/// hangar background with its texture, and the overlay that fades the scene in.
	/// </summary>
	static void BuildMissionSummaryScreen()
	{
		GameObject camera, anchor;
		GameObject root = UIScene("MissionSummaryScreen", out camera, out anchor);

		MissionSummaryScreen screen = root.AddComponent<MissionSummaryScreen>();
		screen.uiRoot = anchor.transform;
		screen.background = Make("Background", anchor);
		Make("Texture", screen.background).AddComponent<UITexture>();
		screen.tintedOverlay = Make("TintedOverlay", camera);
		screen.tintedOverlay.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("Story/TintedOverlay") as Material;
		root.SetActive(true);
	}
}
