// Not Unity's: the host's part. The scene that a mission's landing loads (MainGame.GoToLandingScreen):
// the hangar behind a tinted overlay, and the root that the report card goes under.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// LandingScreen: the UI camera with the root that the report card (MissionEndSummary) goes
	/// under, the hangar background with its texture, and the overlay that fades the scene in.
	/// </summary>
	static void BuildLandingScreen()
	{
		GameObject camera, anchor;
		GameObject root = UIScene("LandingScreen", out camera, out anchor);

		LandingScreen screen = root.AddComponent<LandingScreen>();
		screen.uiRoot = anchor.transform;
		screen.background = Make("Background", anchor);
		Make("Texture", screen.background).AddComponent<UITexture>();
		screen.tintedOverlay = Make("TintedOverlay", camera);
		screen.tintedOverlay.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("Story/TintedOverlay") as Material;
		root.SetActive(true);
	}
}
