// Not Unity's: the host's part. The debug menu's scene, as BnDebug on the title screen loads it.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>TestMenu lays its entry buttons out under buttonParent, on the UI camera.</summary>
	static void BuildDebugMenu()
	{
		GameObject camera, anchor;
		GameObject root = UIScene("DebugMenu", out camera, out anchor);
		root.AddComponent<TestMenu>().buttonParent = Make("Buttons", anchor).transform;
		root.SetActive(true);
	}
}
