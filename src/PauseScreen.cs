/*
 * Runs the in-game pause menu. Start hides the HUD, routes all five buttons to OnClick, scales the
 * menu, and gives Continue the focus. Continue, or a cancel or joystick pause key, restores the
 * HUD, unpauses, and destroys the menu. Settings and Controls spawn a panel beside the menu and
 * then deactivate it. The panel's onWindowCloses event reactivates the menu and restores the last
 * focused button. Retry and Menu pass control to MainGame or the loading screen.
 */
using UnityEngine;
using PS.Utils;

public class PauseScreen : MonoBehaviour
{
    public GameObject bnContinue;
    public GameObject bnRetry;
    public GameObject bnMenu;
    public GameObject bnSettings;
    public GameObject bnControls;

    /// <summary>
    /// Update records this while focus is inside the menu, so OnSubPanelCloses can put the focus
    /// back where it was.
    /// </summary>
    private GameObject lastSelectedObject;

    // Use this for initialization
    void Start()
    {
        // hide HUD elements
        MainGame.Instance.InGameGUI.DeactivateUI();
        UIEventListener.Get(bnRetry.gameObject).onClick += OnClick;
        UIEventListener.Get(bnMenu.gameObject).onClick += OnClick;
        UIEventListener.Get(bnSettings.gameObject).onClick += OnClick;
        UIEventListener.Get(bnContinue.gameObject).onClick += OnClick;
        UIEventListener.Get(bnControls.gameObject).onClick += OnClick;

        // Scale combines the main UI scale and the DPI factor, doubled on large retina screens. z
        // -400 places the menu in front.
        transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale * (DeviceSpecific.HasLargeRetinaScreen ? 2 : 1) * DeviceSpecific.ScaleFactorForDPI);
        transform.localPosition = new Vector3(0, 0, -400);

        // Sets the starting focus for keyboard and joystick navigation.
        UICamera.selectedObject = bnContinue;

        // Forces a garbage collection when the pause menu opens.
        System.GC.Collect();
    }

    void OnClick(GameObject bn)
    {
        if (bn == bnRetry)
        {
            Logger.Log("retry mission");
            MainGame.Instance.RestartMission();
        }
        else if (bn == bnSettings)
        {
            // show the settings screen
            GameObject settingsObj = Instantiate(Resources.Load("MainGUI/SettingsPanel")) as GameObject;
            // Subscribing to onWindowCloses is what brings this menu back. The panel gets the same
            // parent and scale as the menu.
            settingsObj.GetComponent<SettingsScreen>().onWindowCloses += OnSubPanelCloses;
            settingsObj.transform.parent = transform.parent;
            Utils.SetTransformToIdentity(settingsObj);
            settingsObj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale * (DeviceSpecific.HasLargeRetinaScreen ? 2 : 1) * DeviceSpecific.ScaleFactorForDPI);

            // Deactivation is deferred through Invoke, which finds the method by its name string,
            // so DeactivateCB must keep that name.
            Invoke("DeactivateCB", 0.0001f);
        }
        else if (bn == bnControls)
        {
            // show the controls screen
            GameObject controlsObj = Instantiate(Resources.Load("MainGUI/ShowControls/ShowControlsPanel")) as GameObject;
            controlsObj.GetComponent<ShowControlsPanel>().onWindowCloses += OnSubPanelCloses;
            controlsObj.transform.parent = transform.parent;
            Utils.SetTransformToIdentity(controlsObj);
            controlsObj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale * (DeviceSpecific.HasLargeRetinaScreen ? 2 : 1) * DeviceSpecific.ScaleFactorForDPI);
            // Shows the joypad page when a joystick is connected and the touch page otherwise.
            if (InputManager.Instance.JoystickConnected)
            {
                controlsObj.GetComponent<ShowControlsPanel>().SetDisplay(ShowControlsPanel.DisplayControls.Joypad);
            }
            else
            {
                controlsObj.GetComponent<ShowControlsPanel>().SetDisplay(ShowControlsPanel.DisplayControls.Touch);
            }

            Invoke("DeactivateCB", 0.0001f);
        }
        else if (bn == bnMenu)
        {
            Logger.Log("go to menu");

            // kind of an awkwardness here with singletons
            if (GameStateManager.Instance.CurrentState.missionNumber == -1)
            {
                LoadingScreen.LoadLevel("StartScreen");
            }
            else
            {
                MainGame.Instance.GoToMainMenu();
            }


        }
        else if (bn == bnContinue)
        {
            // The same three steps as the cancel-key path in Update. Changes to one should be
            // matched in the other.
            MainGame.Instance.InGameGUI.ActivateUI();
            MainGame.Instance.Unpause();
            Destroy(gameObject);
        }
    }

    void DeactivateCB()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared close callback for both sub-panels. It reactivates the menu and restores the
    /// remembered focus.
    /// </summary>
    void OnSubPanelCloses(GameObject go)
    {
        gameObject.SetActive(true);
        UICamera.selectedObject = lastSelectedObject;
    }

    void Update()
    {
        // Cancel keys are acted on only while the UI focus is on this menu or one of its children.
        if (UICamera.selectedObject != null &&
            UICamera.selectedObject.transform.IsChildOf(transform))
        {
            lastSelectedObject = UICamera.selectedObject;
            
            if (Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0) ||
                Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1)  ||
                Input.GetKeyUp(InputManager.JOYSTICK_PAUSE))
            {
                MainGame.Instance.InGameGUI.ActivateUI();
                MainGame.Instance.Unpause();
                Destroy(gameObject);
            }
        }
    }
}
