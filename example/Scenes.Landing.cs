// Not Unity's: the host's part. The scenes that show a card over the hangar: LandingScreen, which a
// mission's landing loads (MainGame.GoToLandingScreen), and MissionSummaryScreen, which a briefing's
// "Skip to summary" loads: the hangar behind a tinted overlay, and the root that the card goes under.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The scene named after its script T (LandingScreen or MissionSummaryScreen): the UI camera with
	/// the root that the card (MissionEndSummary, the summary card) goes under, the hangar background
	/// with its texture, and the overlay that fades the scene in.
	/// </summary>
	static void BuildCardScreen<T>() where T : MonoBehaviour
	{
		GameObject camera, anchor;
		GameObject root = UIScene(typeof(T).Name, out camera, out anchor);

		// The two scripts have the same fields and no common base.
		dynamic screen = root.AddComponent<T>();
		screen.uiRoot = anchor.transform;
		GameObject background = screen.background = Make("Background", anchor);
		Make("Texture", background).AddComponent<UITexture>();
		GameObject overlay = screen.tintedOverlay = Make("TintedOverlay", camera);
		overlay.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("Story/TintedOverlay") as Material;
		root.SetActive(true);
	}
}
