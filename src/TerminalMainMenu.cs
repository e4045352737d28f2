/*
 * An in-game menu that slides up into view on Awake and routes every button through one handler
 * chosen by name. Save, Load, Options and Controls each open a panel, hide this menu on a later
 * frame, and bring it back with its last focused button when that panel closes. Continue and the
 * cancel keys destroy the menu and raise onWindowCloses. Exit loads the start screen, and
 * Achievements shows a connecting overlay until authentication reports back.
 */
using UnityEngine;
using PS.Utils;

public class TerminalMainMenu : MonoBehaviour {

    public delegate void WindowClosesDelegate(GameObject go);
    public event WindowClosesDelegate onWindowCloses;
    public UIImageButton bnSave, bnLoad, bnOptions, bnControls, bnAchievements, bnExit;
    public UIImageButton bnContinue;

    public GameObject elementsParent;

    public GameObject connectingOverlay;

    /// <summary>
    /// Last button focused inside this menu. Update tracks it, and it is restored when a sub-panel
    /// closes.
    /// </summary>
    GameObject lastSelectedObject;

    void Awake() {
        UIEventListener.Get(bnSave.gameObject).onClick += OnButton;
        UIEventListener.Get(bnLoad.gameObject).onClick += OnButton;
        UIEventListener.Get(bnOptions.gameObject).onClick += OnButton;
        UIEventListener.Get(bnControls.gameObject).onClick += OnButton;
        UIEventListener.Get(bnAchievements.gameObject).onClick += OnButton;
        UIEventListener.Get(bnExit.gameObject).onClick += OnButton;
        UIEventListener.Get(bnContinue.gameObject).onClick += OnButton;

        // Starts 50 units low and eases up to rest in 0.3 s, with a slight overshoot from
        // easeOutBack.
        elementsParent.transform.localPosition = new Vector3(0, -50, 0);
        iTween.MoveTo(elementsParent, iTween.Hash(
            "position", Vector3.zero,
            "islocal", true,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutBack));

        UICamera.selectedObject = bnSave.gameObject;
    }

    /// <summary>
    /// Handler for every menu button, chosen by GameObject name, so scene names must match these
    /// cases.
    /// </summary>
    public void OnButton(GameObject go) {
        switch(go.name) {
            case "BnSave":
                // Save and Load share one panel prefab and are told apart by IsLoadPanel.
                var obj = (GameObject)Instantiate(Resources.Load("MainGUI/LoadAndSavePanel"));
                obj.GetComponent<LoadAndSavePanel>().onWindowCloses += OnLoadSaveCloses;
                obj.GetComponent<LoadAndSavePanel>().IsLoadPanel = false;
                obj.GetComponent<LoadAndSavePanel>().connectingOverlay = this.connectingOverlay;
                obj.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
                Utils.SetTransformToIdentity(obj);
                obj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);

                // The menu is switched off through a tiny Invoke rather than inline, so the
                // deactivation lands on a later frame, after this click has been handled.
                Invoke("DeactivateCB", 0.0001f);
                break;
            case "BnLoad":
                obj = (GameObject)Instantiate(Resources.Load("MainGUI/LoadAndSavePanel"));
                obj.GetComponent<LoadAndSavePanel>().onWindowCloses += OnLoadSaveCloses;
                obj.GetComponent<LoadAndSavePanel>().IsLoadPanel = true;
                obj.GetComponent<LoadAndSavePanel>().connectingOverlay = this.connectingOverlay;
                obj.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
                Utils.SetTransformToIdentity(obj);
                obj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);

                Invoke("DeactivateCB", 0.0001f);
                break;
            case "BnOptions":
                obj = (GameObject)Instantiate(Resources.Load("MainGUI/SettingsPanel"));
                // The settings and controls panels reuse OnLoadSaveCloses to bring the menu back.
                obj.GetComponent<SettingsScreen>().onWindowCloses += OnLoadSaveCloses;
                obj.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
                Utils.SetTransformToIdentity(obj);
                obj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);

                Invoke("DeactivateCB", 0.0001f);
                break;
            case "BnControls":
                obj = (GameObject)Instantiate(Resources.Load("MainGUI/ShowControls/ShowControlsPanel"));
                obj.GetComponent<ShowControlsPanel>().onWindowCloses += OnLoadSaveCloses;

                // Shows joypad controls when a joystick is connected and touch controls otherwise.
                if (InputManager.Instance.JoystickConnected) {
                    obj.GetComponent<ShowControlsPanel>().SetDisplay(ShowControlsPanel.DisplayControls.Joypad);
                }
                else {
                    obj.GetComponent<ShowControlsPanel>().SetDisplay(ShowControlsPanel.DisplayControls.Touch);
                }
                obj.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
                Utils.SetTransformToIdentity(obj);
                obj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);

                Invoke("DeactivateCB", 0.0001f);
                break;
            case "BnAchievements":
                connectingOverlay.SetActive(true);
                AchievementsWrapper.onAuthenticationComplete += AndroidAuthComplete;
                AchievementsWrapper.AuthenticateAndShowAchievements();
                break;
            case "BnExit":
                LoadingScreen.LoadLevel("StartScreen");
                break;
            case "BnContinue":
                // Destroy takes effect at the end of the frame, so listeners still receive a live
                // GameObject.
                Destroy(this.gameObject);
                if (onWindowCloses != null) onWindowCloses(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// Hides the overlay and removes itself, so it reacts to one authentication result.
    /// </summary>
    private void AndroidAuthComplete(bool success) {
        connectingOverlay.SetActive(false);
        AchievementsWrapper.onAuthenticationComplete -= AndroidAuthComplete;
    }

    void Update() {
        // Focus outside this menu neither updates lastSelectedObject nor lets a cancel key close
        // the menu.
        if(UICamera.selectedObject != null && UICamera.selectedObject.transform.IsChildOf(transform)) {
            lastSelectedObject = UICamera.selectedObject;
            // A cancel key acts like Continue.
            if(Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0)
                || Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1)) {
                Destroy(this.gameObject);
                if (onWindowCloses != null) onWindowCloses(this.gameObject);
            }
        }
    }

    private void DeactivateCB() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reactivates the menu and every child, then puts focus back where it was before the sub-panel
    /// opened.
    /// </summary>
    private void OnLoadSaveCloses(GameObject go) {
        this.gameObject.SetActiveRecursively(true);
        UICamera.selectedObject = lastSelectedObject;
    }
}
