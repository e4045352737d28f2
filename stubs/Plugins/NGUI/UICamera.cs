// Stand-in for NGUI's UICamera: the component on a UI camera that turns input into UI events.
// Events are messages sent to the object (and copied to genericEventHandler): a mouse or touch
// press on a collider sends OnPress(true) and selects it, a touch that moves sends OnDrag(delta)
// to what it pressed, the release sends OnPress(false) and, over the same object, OnClick; while a
// touch's press or drag is sent, currentCamera and lastTouchPosition tell where it is (UISlider
// reads them); the arrow keys send OnKey(key) to the selected object (which UIButtonKeys and
// UISlider act on); a submit key presses and clicks the selected object. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();
	static GameObject mSelected;

	/// <summary>Receives a copy of every event sent through Notify.</summary>
	public static GameObject genericEventHandler;

	/// <summary>The camera sending a pointer's OnPress or OnDrag, else null.</summary>
	public static Camera currentCamera;

	/// <summary>The screen position of the pointer whose event was sent last.</summary>
	public static Vector2 lastTouchPosition;

	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.JoystickButton0;
	public KeyCode cancelKey0 = KeyCode.Escape;
	public KeyCode cancelKey1 = KeyCode.JoystickButton1;

	// Object pressed by each pointer: -1 is the mouse, else the touch's fingerId.
	[System.NonSerialized] Dictionary<int, GameObject> mPressed = new Dictionary<int, GameObject>();

	static readonly KeyCode[] navigationKeys =
		{ KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

	/// <summary>The camera of the first active UICamera.</summary>
	public static Camera mainCamera
	{
		get
		{
			UICamera first = First();
			return first != null ? first.GetComponent<Camera>() : null;
		}
	}

	/// <summary>
	/// The object that keys act on. Changing it sends OnSelect(false) to the old object and
	/// OnSelect(true) to the new one.
	/// </summary>
	public static GameObject selectedObject
	{
		get { return mSelected != null ? mSelected : null; }
		set
		{
			GameObject old = selectedObject;
			if (old == value) return;
			if (old != null) Notify(old, "OnSelect", false);
			mSelected = value;
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	/// <summary>Whether the object is the one selected or held under a pointer.</summary>
	public static bool IsHighlighted (GameObject go)
	{
		if (go == null) return false;
		if (go == selectedObject) return true;
		foreach (UICamera cam in mList)
			if (cam != null && cam.mPressed.ContainsValue(go)) return true;
		return false;
	}

	/// <summary>Sends the event to the object, and a copy to genericEventHandler.</summary>
	public static void Notify (GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		GameObject handler = genericEventHandler;
		if (handler != null && handler != go)
			handler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static UICamera First ()
	{
		mList.RemoveAll(c => c == null);
		foreach (UICamera cam in mList)
			if (cam.enabled && cam.gameObject.activeInHierarchy) return cam;
		return null;
	}

	void Awake ()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDestroy ()
	{
		mList.Remove(this);
	}

	void Update ()
	{
		ProcessPointers();
		// Keys go to the selection once a frame, whatever the number of UI cameras.
		if (First() == this) ProcessKeys();
	}

	void ProcessKeys ()
	{
		GameObject sel = selectedObject;
		if (sel == null) return;

		if (Input.GetKeyDown(submitKey0) || Input.GetKeyDown(submitKey1))
			Notify(sel, "OnPress", true);

		if (Input.GetKeyUp(submitKey0) || Input.GetKeyUp(submitKey1))
		{
			Notify(sel, "OnPress", false);
			Notify(sel, "OnClick", null);
			return;
		}

		foreach (KeyCode key in navigationKeys)
		{
			if (!Input.GetKeyDown(key)) continue;
			Notify(sel, "OnKey", key);
			sel = selectedObject;
			if (sel == null) return;
		}
	}

	void ProcessPointers ()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began)
					PointerDown(touch.fingerId, touch.position);
				else if (touch.phase == TouchPhase.Moved)
					PointerMove(touch.fingerId, touch.position, touch.deltaPosition);
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					PointerUp(touch.fingerId, touch.position, touch.phase == TouchPhase.Ended);
			}
			return;
		}
		if (Input.GetMouseButtonDown(0)) PointerDown(-1, Input.mousePosition);
		if (Input.GetMouseButtonUp(0)) PointerUp(-1, Input.mousePosition, true);
	}

	void PointerDown (int id, Vector3 screenPos)
	{
		GameObject go = Raycast(screenPos);
		if (go == null) return;
		mPressed[id] = go;
		selectedObject = go;
		NotifyAt(go, "OnPress", true, screenPos);
	}

	void PointerMove (int id, Vector3 screenPos, Vector2 delta)
	{
		GameObject go;
		if (mPressed.TryGetValue(id, out go) && go != null)
			NotifyAt(go, "OnDrag", delta, screenPos);
	}

	/// <summary>Sends a pointer's event with currentCamera and lastTouchPosition set while it goes.</summary>
	void NotifyAt (GameObject go, string funcName, object obj, Vector3 screenPos)
	{
		lastTouchPosition = screenPos;
		currentCamera = GetComponent<Camera>();
		Notify(go, funcName, obj);
		currentCamera = null;
	}

	void PointerUp (int id, Vector3 screenPos, bool canClick)
	{
		GameObject go;
		if (!mPressed.TryGetValue(id, out go)) return;
		mPressed.Remove(id);
		if (go == null) return;
		Notify(go, "OnPress", false);
		if (canClick && Raycast(screenPos) == go) Notify(go, "OnClick", null);
	}

	/// <summary>The nearest collider under the screen point, on the layers this camera draws.</summary>
	GameObject Raycast (Vector3 screenPos)
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null || !cam.enabled) return null;
		Ray ray = cam.ScreenPointToRay(screenPos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, cam.farClipPlane, cam.cullingMask))
			return hit.collider.gameObject;
		return null;
	}
}
