// Not Unity's: the host's part. The mission hub scene (MissionHub), built as Unity would load it:
// only the objects that MissionHub finds, named and wired as it finds them. The terminal and the
// panels that it opens are prefabs under Resources/MainGUI.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The hub: the UI camera with an anchor holding the hub picture with its buttons and arrows,
	/// the tip and the connecting overlay; the tinted overlay and the skybox camera. Buttons and
	/// arrows are told apart by name.
	/// </summary>
	static void BuildMissionHub()
	{
		GameObject camera, anchor;
		GameObject root = UIScene("MissionHub", out camera, out anchor);
		// As the HUD's: one unit one pixel, the panels in the camera's range, so that a touch
		// reaches the settings sliders' colliders where they are on the screen.
		root.AddComponent<UIRoot>();
		Camera uiCamera = camera.GetComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1f;
		uiCamera.nearClipPlane = -1f;
		MissionHub hub = root.AddComponent<MissionHub>();

		hub.hub = Make("Hub", anchor);
		Make("Simulator", hub.hub);
		hub.bnData = Make("BnData", hub.hub);
		hub.bnStory = Make("BnStory", hub.hub);
		hub.bnMission = Make("BnMission", hub.hub);
		hub.bnSimulator = Make("BnSimulator", hub.hub);
		hub.bnPSA = Make("BnPSA", hub.hub);
		hub.bnPSA.AddComponent<UIButtonKeys>();
		hub.arrowData = MakeArrow("ArrowData", hub.hub, 0.1f, Vector3.left);
		hub.arrowStory = MakeArrow("ArrowStory", hub.hub, 0.2f, Vector3.up);
		hub.arrowMission = MakeArrow("ArrowMission", hub.hub, 0.3f, Vector3.right);
		hub.arrowSimulator = MakeArrow("ArrowSimulator", hub.hub, 0.4f, Vector3.down);

		hub.tip = Make("Tip", anchor);
		hub.tipBackground = Make("TipBackground", hub.tip);
		hub.tipText = Make("TipText", hub.tip).AddComponent<UILabel>();
		hub.tipText.font = Resources.Load("MainGUI/Fonts/FontStory", typeof(UIFont)) as UIFont;
		hub.tipImage = Make("TipImage", hub.tip).AddComponent<UITexture>();
		hub.connectingOverlay = Make("ConnectingOverlay", anchor);

		hub.tintedOverlay = Make("TintedOverlay", camera);
		hub.tintedOverlay.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load("Story/TintedOverlay") as Material;
		GameObject skybox = Make("SkyboxCam", root);
		hub.skyboxCam = skybox.AddComponent<Camera>();
		skybox.AddComponent<Skybox>();
		root.SetActive(true);
	}

	/// <summary>An arrow: its label and picture as children, and key navigation.</summary>
	static MissionHubArrow MakeArrow(string name, GameObject parent, float appearDelay, Vector3 offsetDirection)
	{
		GameObject go = Make(name, parent);
		Make("Label", go).AddComponent<UILabel>();
		Make("Texture", go).AddComponent<UITexture>();
		go.AddComponent<UIButtonKeys>();
		MissionHubArrow arrow = go.AddComponent<MissionHubArrow>();
		arrow.appearDelay = appearDelay;
		arrow.offsetDirection = offsetDirection;
		return arrow;
	}
}
