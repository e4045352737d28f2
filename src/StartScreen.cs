/*
 * Runs the title screen. Awake scales the menus, sends every button to one click handler chosen by
 * name, and hides Resume and Load when save slot 0 is empty. Start swaps the main buttons for the
 * difficulty buttons, and each difficulty creates a fresh game state and loads the intro story.
 * Back and the cancel keys undo that swap. The swaps use staggered iTween slides, chained by name
 * through Invoke and oncomplete, so the exit and entry of the two groups overlap in time.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class StartScreen : MonoBehaviour {

    public GameObject bnStart;
    public GameObject bnResume;
    public GameObject bnLoad;
    public GameObject bnDifficultyNormal;
    public GameObject bnDifficultyHard;
    public GameObject bnDifficultyExtreme;
    public GameObject bnDifficultyBack;
    public GameObject bnCredits;
    public GameObject bnMore;
    public GameObject bnGameCenter;

    public GameObject MainButtons;
    public GameObject DifficultyButtons;

    public GameObject bnDebug;

    public GameObject connectingOverlay;

    /// <summary>
    /// Resting local positions of the first three buttons of either group, 90 units apart. Every
    /// slide goes between these points and the same points shifted 200 units down.
    /// </summary>
    private Vector3 pos1 = new Vector3(0, -39, -50);
    private Vector3 pos2 = new Vector3(0, -129, -50);
    private Vector3 pos3 = new Vector3(0, -219, -50);
    /// <summary>
    /// Resting spot of the difficulty Back button. It stays zero until ActivateDifficultyButtons
    /// sets it, and DeactivateDifficultyButtons reads it, so that order has to hold.
    /// </summary>
    private Vector3 pos4;

    public Transform vignette;

    /// <summary>
    /// Used only for the Invoke delay that starts one group's entry after the other's exit: 0.13 +
    /// 0.05 * 2 = 0.23 s. buttonMoveDelay is also the stagger step between the 0.3 s tweens.
    /// </summary>
    private float buttonMoveTime = 0.13f;
    private float buttonMoveDelay = 0.05f;

    private void Awake() {

        AchievementsWrapper.Connect();

        connectingOverlay.SetActive(false);

        Logger.Log("iOS Model as String: " + DeviceSpecific.GetIOSModelString(), "default");
        Logger.Log("iOS Device has big retina screen: " + DeviceSpecific.HasLargeRetinaScreen, "default");
        Logger.Log("iOS Device Screen Size: " + DeviceSpecific.DeviceScreenSize, "default");

        // The menu roots and the parents of the side buttons all get the same device-specific
        // uniform scale.
        MainButtons.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
        bnCredits.transform.parent.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
        bnMore.transform.parent.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
        bnGameCenter.transform.parent.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
        DifficultyButtons.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);

	    // Every button shares OnButton, which tells the buttons apart by GameObject name, so
	    // renaming a button in the scene disconnects it.
	    UIEventListener.Get(bnDifficultyNormal).onClick += OnButton;
	    UIEventListener.Get(bnDifficultyHard).onClick += OnButton;
        UIEventListener.Get(bnDifficultyExtreme).onClick += OnButton;
        UIEventListener.Get(bnDifficultyBack).onClick += OnButton;

        UIEventListener.Get(bnStart).onClick += OnButton;
        UIEventListener.Get(bnResume).onClick += OnButton;
        UIEventListener.Get(bnLoad).onClick += OnButton;
        UIEventListener.Get(bnDebug).onClick += OnButton;
        UIEventListener.Get(bnCredits).onClick += OnButton;
        UIEventListener.Get(bnMore).onClick += OnButton;
        UIEventListener.Get(bnGameCenter).onClick += OnButton;
        bnGameCenter.GetComponentInChildren<UITexture>().mainTexture = Resources.Load("MainGUI/StartScreen/IconGooglePlay") as Texture2D;

        // With nothing in save slot 0 there is nothing to resume or load. Both buttons are hidden,
        // and key navigation goes straight from Start down to Credits.
        if (GameStateManager.Instance.GetState(0) == null) {
            bnResume.SetActive(false);
            bnLoad.SetActive(false);

            bnStart.GetComponent<UIButtonKeys>().selectOnDown = bnCredits.GetComponent<UIButtonKeys>();
            bnCredits.GetComponent<UIButtonKeys>().selectOnUp = bnStart.GetComponent<UIButtonKeys>();
        }

        Environment.System1.ApplyMaterials();

        MusicManager.Instance.PlayClip("Title", MusicManager.Alignment.None);

        // The debug button follows the debug flag, which Update checks again every frame. It takes
        // the place of the More button, which is hidden here.
        bnDebug.SetActive(Constants.DEBUG_ON);

        bnMore.SetActive(false);
        bnDebug.transform.localPosition = bnMore.transform.localPosition;

        // Up from Start and down from Credits point to each other, which closes the navigation
        // loop whatever the save check above decided.
        bnStart.GetComponent<UIButtonKeys>().selectOnUp = bnCredits.GetComponent<UIButtonKeys>();
        bnCredits.GetComponent<UIButtonKeys>().selectOnDown = bnStart.GetComponent<UIButtonKeys>();
    }

    private void Start() {
        UICamera.selectedObject = null;

        ActivateMainButtons();
    }

    private void OnDestroy() {

    }

    /// <summary>
    /// Click handler for every start-screen button, dispatched on the clicked object's name. Names
    /// not listed here do nothing.
    /// </summary>
    private void OnButton(GameObject go) {
        switch (go.name) {
            // The three difficulty cases differ only in difficulty. Each builds a new state with
            // mission -1, zero kills, the story marked as viewed and an empty flag list, makes it
            // current, then loads the intro story with Mission10.
            case "BnNormal":
                GameState normalState = new GameState();
                normalState.missionNumber = -1;
                normalState.difficulty = GameDifficulty.Normal;
                normalState.playerKills = 0;
                normalState.storyViewed = true;
                normalState.flags = new List<string>();
                GameStateManager.Instance.CurrentState = normalState;
                LoadingScreen.LoadStory(typeof(StoryIntro), "Mission10");
                break;
            case "BnHard":
                GameState hardState = new GameState();
                hardState.missionNumber = -1;
                hardState.difficulty = GameDifficulty.Hard;
                hardState.playerKills = 0;
                hardState.storyViewed = true;
                hardState.flags = new List<string>();
                GameStateManager.Instance.CurrentState = hardState;
                LoadingScreen.LoadStory(typeof(StoryIntro), "Mission10");
                break;
            case "BnExtreme":
                GameState extremeState = new GameState();
                extremeState.missionNumber = -1;
                extremeState.difficulty = GameDifficulty.Extreme;
                extremeState.playerKills = 0;
                extremeState.storyViewed = true;
                extremeState.flags = new List<string>();
                GameStateManager.Instance.CurrentState = extremeState;
                LoadingScreen.LoadStory(typeof(StoryIntro), "Mission10");
                break;
            // Back reverses the Start swap. The difficulty buttons leave at once, and the main
            // buttons are brought in 0.23 s later, while the outgoing slide still runs until 0.45
            // s.
            case "BnBack":
                DeactivateDifficultyButtons();
                Invoke("ActivateMainButtons", buttonMoveTime + buttonMoveDelay * 2);
                break;
            // The main buttons slide out, and the difficulty buttons are scheduled by name for
            // 0.23 s later. The main group's parent is switched off only at 0.4 s.
            case "BnStart":
                DeactivateMainButtons();
                Invoke("ActivateDifficultyButtons", buttonMoveTime + buttonMoveDelay * 2);
                break;
            case "BnResume":
                // Resume restores slot 0 and goes to the mission hub. The button is hidden
                // whenever that slot is null.
                GameStateManager.Instance.LoadState((GameState)GameStateManager.Instance.GetState(0));
                LoadingScreen.LoadLevel("MissionHub");
                break;
            case "BnLoad":
                DeactivateMainButtons();
                // Opens the load panel from Resources and hands it this screen's connecting
                // overlay. When the panel closes, the main buttons slide back in.
                var obj = (GameObject)Instantiate(Resources.Load("MainGUI/LoadAndSavePanel"));
                obj.GetComponent<LoadAndSavePanel>().onWindowCloses += (delegate {
                    ActivateMainButtons();
                });
                obj.GetComponent<LoadAndSavePanel>().IsLoadPanel = true;
                obj.GetComponent<LoadAndSavePanel>().connectingOverlay = connectingOverlay;
                // The panel is parented under the first UIAnchor below the UI camera and reset to
                // identity. The device scale is written last.
                obj.transform.parent = UICamera.mainCamera.GetComponentInChildren<UIAnchor>().transform;
                Utils.SetTransformToIdentity(obj);
                obj.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
                break;
            case "BnDebug":
                LoadingScreen.LoadLevel("DebugMenu");
                break;
            case "BnCredits":
                LoadingScreen.LoadStory(typeof(StoryCredits), string.Empty);
                break;
            case "BnMore":
                Logger.Log("Opening More Games", "default");
                Upsight.sendContentRequest("play_more", true, true, null);
                break;
            // The connecting overlay stays up until authentication reports back through
            // AndroidAuthComplete.
            case "BnGameCenter":
                connectingOverlay.SetActive(true);
                AchievementsWrapper.onAuthenticationComplete += AndroidAuthComplete;
                AchievementsWrapper.AuthenticateAndShowAchievements();
                break;
        }
    }

    /// <summary>
    /// Hides the overlay and unsubscribes itself, so one subscription serves one completion,
    /// whatever the result.
    /// </summary>
    private void AndroidAuthComplete(bool success) {
        connectingOverlay.SetActive(false);
        AchievementsWrapper.onAuthenticationComplete -= AndroidAuthComplete;
    }

    /// <summary>
    /// Slides Start, Resume and Load 200 units down with ease-in, bottom button first: Load at 0 s,
    /// Resume at 0.05 s, Start at 0.1 s. The side buttons vanish at once. Positions are snapped to
    /// rest first, so each slide starts from a known point even if an earlier tween was cut off.
    /// </summary>
    private void DeactivateMainButtons() {
        float yOffset = -200;

        bnCredits.SetActive(false);
        bnMore.SetActive(false);
        bnGameCenter.SetActive(false);
        bnStart.transform.localPosition = pos1;
        bnResume.transform.localPosition = pos2;
        bnLoad.transform.localPosition = pos3;

        float delay = buttonMoveDelay;

        // Only this tween starts last, so it also ends last, at 0.1 + 0.3 = 0.4 s. Its completion
        // callback therefore turns the group off after every button has left. iTween finds the
        // callback by name on this GameObject.
        iTween.MoveTo(bnStart, iTween.Hash(
            "position", pos1 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 2 * delay,
            "easetype", iTween.EaseType.easeInQuad,
            "oncomplete", "DeactivateMainButtonsCB_",
            "oncompletetarget", this.gameObject
            ));
        iTween.MoveTo(bnResume, iTween.Hash(
            "position", pos2 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 1 * delay,
            "easetype", iTween.EaseType.easeInQuad
            ));
        iTween.MoveTo(bnLoad, iTween.Hash(
            "position", pos3 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 0 * delay,
            "easetype", iTween.EaseType.easeInQuad
            ));
    }

    private void DeactivateMainButtonsCB_() {
        MainButtons.SetActive(false);
    }

    /// <summary>
    /// Mirror of the exit. Everything under MainButtons is switched on, the buttons are placed 200
    /// units low and eased up top button first: Start at 0 s, Resume at 0.05 s, Load at 0.1 s.
    /// Focus then goes to Start.
    /// </summary>
    private void ActivateMainButtons() {
        MainButtons.SetActiveRecursively(true);

        bnCredits.SetActive(true);
        bnGameCenter.SetActive(true);

        float yOffset = -200;

        bnStart.transform.localPosition = pos1 + new Vector3(0, yOffset, 0);
        bnResume.transform.localPosition = pos2 + new Vector3(0, yOffset, 0);
        bnLoad.transform.localPosition = pos3 + new Vector3(0, yOffset, 0);

        float delay = buttonMoveDelay;

        iTween.MoveTo(bnStart, iTween.Hash(
            "position", pos1,
            "islocal", true,
            "time", 0.3f,
            "delay", 0 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        iTween.MoveTo(bnResume, iTween.Hash(
            "position", pos2,
            "islocal", true,
            "time", 0.3f,
            "delay", 1 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        iTween.MoveTo(bnLoad, iTween.Hash(
            "position", pos3,
            "islocal", true,
            "time", 0.3f,
            "delay", 2 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));

        // SetActiveRecursively above also re-enabled Resume and Load, so they are hidden again
        // when slot 0 is empty.
        if (GameStateManager.Instance.GetState(0) == null) {
            bnResume.SetActive(false);
            bnLoad.SetActive(false);
        }

        UICamera.selectedObject = bnStart;
    }

    /// <summary>
    /// Same slide-out for four buttons, bottom first: Back at 0 s, Extreme at 0.05 s, Hard at 0.1
    /// s, Normal at 0.15 s. Normal's tween ends last, at 0.45 s, and switches the group off.
    /// </summary>
    private void DeactivateDifficultyButtons() {
        float yOffset = -200;
        
        bnDifficultyNormal.transform.localPosition = pos1;
        bnDifficultyHard.transform.localPosition = pos2;
        bnDifficultyExtreme.transform.localPosition = pos3;
        bnDifficultyBack.transform.localPosition = pos4;

        float delay = buttonMoveDelay;

        iTween.MoveTo(bnDifficultyNormal, iTween.Hash(
            "position", pos1 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 3 * delay,
            "easetype", iTween.EaseType.easeInQuad,
            "oncomplete", "DeactivateDifficultyButtonsCB_",
            "oncompletetarget", this.gameObject
            ));
        iTween.MoveTo(bnDifficultyHard, iTween.Hash(
            "position", pos2 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 2 * delay,
            "easetype", iTween.EaseType.easeInQuad
            ));
        iTween.MoveTo(bnDifficultyExtreme, iTween.Hash(
            "position", pos3 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 1 * delay,
            "easetype", iTween.EaseType.easeInQuad
            ));
        iTween.MoveTo(bnDifficultyBack, iTween.Hash(
            "position", pos4 + new Vector3(0, yOffset, 0),
            "islocal", true,
            "time", 0.3f,
            "delay", 0 * delay,
            "easetype", iTween.EaseType.easeInQuad
            ));
    }

    private void DeactivateDifficultyButtonsCB_() {
        DifficultyButtons.SetActive(false);
    }

    private void ActivateDifficultyButtons() {
        // Back rests where the hidden More button sits, converted from world space into the space
        // of Back's parent. This is the only place pos4 is written.
        pos4 = bnDifficultyBack.transform.parent.InverseTransformPoint(bnMore.transform.position);

        DifficultyButtons.SetActiveRecursively(true);

        float yOffset = -200;

        bnDifficultyNormal.transform.localPosition = pos1 + new Vector3(0, yOffset, 0);
        bnDifficultyHard.transform.localPosition = pos2 + new Vector3(0, yOffset, 0);
        bnDifficultyExtreme.transform.localPosition = pos3 + new Vector3(0, yOffset, 0);
        bnDifficultyBack.transform.localPosition = pos4 + new Vector3(0, yOffset, 0);

        float delay = buttonMoveDelay;

        // Entry goes top first with ease-out, from Normal at 0 s through Back at 0.15 s.
        iTween.MoveTo(bnDifficultyNormal, iTween.Hash(
            "position", pos1,
            "islocal", true,
            "time", 0.3f,
            "delay", 0 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        iTween.MoveTo(bnDifficultyHard, iTween.Hash(
            "position", pos2,
            "islocal", true,
            "time", 0.3f,
            "delay", 1 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        iTween.MoveTo(bnDifficultyExtreme, iTween.Hash(
            "position", pos3,
            "islocal", true,
            "time", 0.3f,
            "delay", 2 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        iTween.MoveTo(bnDifficultyBack, iTween.Hash(
            "position", pos4,
            "islocal", true,
            "time", 0.3f,
            "delay", 3 * delay,
            "easetype", iTween.EaseType.easeOutQuad
            ));

        UICamera.selectedObject = bnDifficultyNormal;
    }

    /// <summary>
    /// Corner codes of recent touch starts, kept to at most eight entries, the length of the
    /// pattern checked in Update.
    /// </summary>
    private List<int> debugTouches = new List<int>();

    private void Update() {

        bnDebug.SetActive(Constants.DEBUG_ON);
        // In debug mode, pressing C clears every saved PlayerPrefs key.
        if (Constants.DEBUG_ON && Input.GetKeyUp(KeyCode.C)) {
            PlayerPrefs.DeleteAll();
            Logger.Log("Player prefs deleted.", "default");
        }

        // Sized for a frame 640 units tall at the screen's aspect, plus 2. The maths is integer:
        // 1024x768 gives 1024 * 640 / 768 = 853, + 2 = 855, by 642.
        vignette.localScale = new Vector3(Screen.width * 640 / Screen.height + 2, 642, 1);


        // A cancel key acts only while the difficulty group is active, and it returns to the main
        // buttons just as Back does.
        if (Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey0)
            || Input.GetKeyUp(UICamera.mainCamera.GetComponent<UICamera>().cancelKey1)) {
            if (DifficultyButtons.active) {
                DeactivateDifficultyButtons();
                Invoke("ActivateMainButtons", buttonMoveTime + buttonMoveDelay * 2);
            }
        }

        foreach (var touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {

                // Codes are 0 bottom-left, 1 top-left, 2 bottom-right and 3 top-right, since touch
                // y grows upward. A touch outside the corners keeps -1, which never matches.
                int corner = -1;

                // Corner squares are 100 pixels wide, doubled to 200 on devices reporting a large
                // retina screen.
                int magicBorderDistance = 100;
                if (DeviceSpecific.HasLargeRetinaScreen) {
                    magicBorderDistance *= 2;
                }

                if (touch.position.x < magicBorderDistance) {
                    if (touch.position.y < magicBorderDistance) {
                        corner = 0;
                    }
                    else if (touch.position.y > Screen.height - magicBorderDistance) {
                        corner = 1;
                    }
                }

                if (touch.position.x > Screen.width - magicBorderDistance) {
                    if (touch.position.y < magicBorderDistance) {
                        corner = 2;
                    }
                    else if (touch.position.y > Screen.height - magicBorderDistance) {
                        corner = 3;
                    }
                }

                // Every touch start is recorded, corner or not. The oldest entry is dropped past
                // eight, so the list holds the last eight taps.
                debugTouches.Add(corner);
                // Pattern: top-left, top-right twice, top-left, top-right three times, top-left.
                List<int> touches = new List<int>() { 1, 3, 3, 1, 3, 3, 3, 1 };

                if (debugTouches.Count > touches.Count) {
                    debugTouches.RemoveAt(0);
                }

                // Matches only when the window holds exactly eight codes, each equal to the
                // pattern at the same position.
                bool equals = true;
                if (debugTouches.Count != touches.Count) equals = false;
                for (int i = 0; i < debugTouches.Count; i++) {
                    if (debugTouches[i] != touches[i]) equals = false;
                }

                // Each full match flips the debug flag. The first line of Update shows or hides
                // the debug button on the next frame.
                if (equals) { Constants.DEBUG_ON = !Constants.DEBUG_ON; }
            }
        }
    }
}

/// <summary>
/// Destroys the whole GameObject it sits on, not only this component.
/// </summary>
public class StartScreenAutoDestroy : MonoBehaviour {
    public void AutoDestroy() {
        Destroy(this.gameObject);
    }
}
