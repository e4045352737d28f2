// Stand-in for NGUI's UIAnchor: keeps its object at a side or corner of the UI camera's view,
// moved by relativeOffset (a fraction of the view). Each Update places it again.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update ()
	{
		Place();
	}

	internal void Place ()
	{
		Camera cam = FindCamera();
		if (cam == null) return;

		Vector3 v = Viewport(side);
		v.x += relativeOffset.x;
		v.y += relativeOffset.y;
		// Keeps the anchor's distance from the camera.
		v.z = cam.WorldToViewportPoint(transform.position).z;
		Vector3 pos = cam.ViewportToWorldPoint(v);
		if (transform.position != pos) transform.position = pos;
	}

	/// <summary>The set camera, else the one above the anchor, else UICamera.mainCamera.</summary>
	Camera FindCamera ()
	{
		if (uiCamera != null) return uiCamera;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			Camera cam = t.GetComponent<Camera>();
			if (cam != null) return cam;
		}
		return UICamera.mainCamera;
	}

	static Vector3 Viewport (Side side)
	{
		switch (side)
		{
			case Side.BottomLeft: return new Vector3(0f, 0f, 0f);
			case Side.Left: return new Vector3(0f, 0.5f, 0f);
			case Side.TopLeft: return new Vector3(0f, 1f, 0f);
			case Side.Top: return new Vector3(0.5f, 1f, 0f);
			case Side.TopRight: return new Vector3(1f, 1f, 0f);
			case Side.Right: return new Vector3(1f, 0.5f, 0f);
			case Side.BottomRight: return new Vector3(1f, 0f, 0f);
			case Side.Bottom: return new Vector3(0.5f, 0f, 0f);
			default: return new Vector3(0.5f, 0.5f, 0f);
		}
	}
}
