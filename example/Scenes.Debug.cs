// Not Unity's: the host's part. The debug menu's scene, as BnDebug on the title screen loads it.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>TestMenu lays its entry buttons out under buttonParent, on the UI camera.</summary>
	static void BuildDebugMenu()
	{
		GameObject root = Make("DebugMenu", null, false);
		GameObject camera = Make("Camera", root);
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject anchor = Make("Anchor", camera);
		anchor.AddComponent<UIAnchor>();
		root.AddComponent<TestMenu>().buttonParent = Make("Buttons", anchor).transform;
		root.SetActive(true);
	}
}
