// Stand-in for NGUI's UIButtonKeys: keyboard and gamepad navigation between buttons. When its
// object is selected and receives OnKey(arrow) from UICamera, the selection moves to the
// neighbour set for that direction.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;

	void OnKey (KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;

		UIButtonKeys next = null;
		switch (key)
		{
			case KeyCode.UpArrow: next = selectOnUp; break;
			case KeyCode.DownArrow: next = selectOnDown; break;
			case KeyCode.LeftArrow: next = selectOnLeft; break;
			case KeyCode.RightArrow: next = selectOnRight; break;
		}
		if (next != null) UICamera.selectedObject = next.gameObject;
	}
}
