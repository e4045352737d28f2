// Stand-in for NGUI's UIRoot: the top of a UI hierarchy. Each Update scales it so one unit is one
// pixel of a screen manualHeight pixels high (the real screen's height when automatic), then
// places the anchors under it, so a script can send it "Update" to lay the UI out at once.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;

	void Update ()
	{
		int height = automatic ? Screen.height : manualHeight;
		if (height > 0)
		{
			float s = 2f / height;
			Vector3 scale = new Vector3(s, s, s);
			if (transform.localScale != scale) transform.localScale = scale;
		}
		foreach (UIAnchor anchor in GetComponentsInChildren<UIAnchor>())
			anchor.Place();
	}
}
