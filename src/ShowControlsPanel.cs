/*
 * Shows a picture of either the joypad or the touch controls, with buttons to switch between them
 * or close. SetDisplay picks the texture and labels the switch button with the other scheme. It
 * also marks the shown scheme as taught in InputManager. Both the close button and either cancel
 * key destroy the panel and raise onWindowCloses.
 */
using UnityEngine;

public class ShowControlsPanel : MonoBehaviour {
	
	public delegate void WindowClosesDelegate(GameObject go);
	public event WindowClosesDelegate onWindowCloses;
	
	public enum DisplayControls { Joypad, Touch };
	
	public UITexture imgTexture;
	public Texture2D texJoypad, texTouchscreen;
	public UILabel lblRevisit;
	
	public UIImageButton bnClose, bnSwitch;
	
	/// <summary>
	/// Holds the first enum value, Joypad, until SetDisplay runs. The switch button toggles based
	/// on it.
	/// </summary>
	DisplayControls currentDisplay;
	
	void Awake()
	{
		// The revisit label stays hidden unless HideAlternativeInputMethodButton is called.
		lblRevisit.gameObject.SetActive(false);
		UIEventListener.Get(bnSwitch.gameObject).onClick += OnButtonPressed;
		UIEventListener.Get(bnClose.gameObject).onClick += OnButtonPressed;
	}
	
	void Start()
	{
		UICamera.selectedObject = bnClose.gameObject;
	}
	
	void Update()
	{
		if(UICamera.selectedObject != null && UICamera.selectedObject.transform.IsChildOf(transform))
		{
			if(Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0) || 
				Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1))
			{
				// Unity's Destroy takes effect after the current update, so gameObject is still
				// valid when passed to listeners.
				GameObject.Destroy(gameObject);
				if(onWindowCloses != null)
				{
					onWindowCloses(gameObject);
				}
			}
		}
	}
	
	public void SetDisplay(DisplayControls display)
	{
		currentDisplay = display;
		if(display == DisplayControls.Joypad)
		{
			InputManager.Instance.PlayerHasBeenTaughtJoypadControls = true;
			imgTexture.mainTexture = texJoypad;
			bnSwitch.GetComponentInChildren<UILabel>().text = "Show Touch Controls";
		}
		else
		{
			InputManager.Instance.PlayerHasBeenTaughtTouchControls = true;
			imgTexture.mainTexture = texTouchscreen;
			bnSwitch.GetComponentInChildren<UILabel>().text = "Show Gamepad Controls";
		}
	}
	
	/// <summary>
	/// Removes the option to switch schemes by showing the revisit label, hiding the switch button,
	/// centering the close button horizontally and disabling its key navigation component.
	/// </summary>
	public void HideAlternativeInputMethodButton()
	{
		lblRevisit.gameObject.SetActive(true);
		bnSwitch.gameObject.SetActive(false);
		
		Vector3	v = bnClose.transform.localPosition;
		v.x = 0;
		bnClose.transform.localPosition = v;
		
		bnClose.GetComponent<UIButtonKeys>().enabled = false;
	}
	
	void OnButtonPressed (GameObject bn)
	{
		switch(bn.name)
		{
			case "BnClose":
				GameObject.Destroy(gameObject);
				if(onWindowCloses != null)
				{
					onWindowCloses(gameObject);
				}
				break;
			case "BnSwitch":
				if(currentDisplay == DisplayControls.Joypad)
				{
					SetDisplay(DisplayControls.Touch);
				}
				else
				{
					SetDisplay(DisplayControls.Joypad);
				}
				break;
		}
	}
}
