/*
 * Runs the player's in-flight heads-up display: Awake finds the anchored panels, buttons and
 * overlay containers by fixed child paths, scales them for the device and routes their press
 * events into OnPressed, and Start finishes the layout and begins with the UI slid off screen.
 * Update reads raw touches for speed drags, barrel-roll swipes and quick taps, and drives firing,
 * the crosshair pulse, the notification line and button states. LateUpdate then projects target
 * markers, the waypoint or target region and the crosshairs from world space into overlay space.
 * ActivateUI and DeactivateUI tween the anchors in and out and set guiState, which gates button
 * handling, gestures and marker display. Messages enter through ShowMessage and wait in a
 * first-in, first-out list, and each finished speech bubble's callback starts the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PS.Utils;




/// <summary>
/// Expects to sit on the GUI root alongside a UIRoot component, with the child hierarchy Awake
/// looks up by path, and needs MainGame.Instance.Player to exist by Awake.
/// </summary>
public class InGameGUI : MonoBehaviour
{
	// If this game object is non-null, we're running in "WeaponSystemSim mode" and this is the root of all of the gameplay-related GUI for the simulator scene
	public GameObject renderTextureParent;
	/// <summary>
	/// Selects the simulator target prefab, the pause button's panel and position, and the
	/// joypad-only left background; nothing else changes between the two modes.
	/// </summary>
	public bool SimulatorMode { get { return renderTextureParent != null; } }



	/// <summary>
	/// Called by InitiateNewMessage_ as its last step, after the bubble is created, placed and
	/// hooked up.
	/// </summary>
	public delegate void MessageShowingDelegate();
	/// <summary>
	/// Carries every ShowMessage argument except lowPriority, so a message that arrived while
	/// another bubble was up can be replayed unchanged by OnMessageComplete.
	/// </summary>
	private class StackMessage
	{
		public DialogueCharacter speaker;
		public Color? color;
		public string text;
		public bool waitForButton;
		public MessageShowingDelegate messageShowingCallback;
		public bool singleLine;
		public bool showInGameIcon;

		public StackMessage(DialogueCharacter speaker, string txt, Color? col, bool waitForButton, MessageShowingDelegate messageShowingCallback, bool singleLine, bool showInGameIcon)
		{
			this.speaker = speaker;
			this.text = txt;
			this.color = col;
			this.waitForButton = waitForButton;
			this.messageShowingCallback = messageShowingCallback;
			this.singleLine = singleLine;
			this.showInGameIcon = showInGameIcon;
		}
	}
	/// <summary>
	/// Used as a first-in, first-out queue: AddToStack appends at the end and OnMessageComplete
	/// takes index 0.
	/// </summary>
	List<StackMessage> msgStack = new List<StackMessage>();


	/// <summary>
	/// Advanced by smoothDeltaTime times the frequency and wrapped into [0,1) while missile lock is
	/// full; the "MISSILE LOCK!" text gets its markup prefix in the first half of each cycle, so
	/// with a frequency of 4 it alternates every 0.125 s.
	/// </summary>
	float bnFireRocketBlinkCounter = 0.0f;
	float bnFireRocketBlinkFrequency = 4.0f;



	/// <summary>
	/// Set to 0.999 by FlashCrosshair and lowered by 8 per second in Update, so one crosshair pulse
	/// lasts about 0.125 s; 0 means no pulse is running.
	/// </summary>
	private float crosshairCounter = 0.0f;

	/// <summary>
	/// Update switches crosshairs2 to 4 off on each frame and shows crosshairs1 only while a ship
	/// exists and the GUI is active; LateUpdate still positions all four.
	/// </summary>
	public Transform crosshairs1;
	public Transform crosshairs2;
	public Transform crosshairs3;
	public Transform crosshairs4;

	/// <summary>
	/// Found under the player in Start, so it stays null before then, which is why ActivateUI and
	/// DeactivateUI check it.
	/// </summary>
	GameObject crosshairBeam;

	/// <summary>
	/// Receives the comm orders; null hides the comm button in Update and makes those orders do
	/// nothing.
	/// </summary>
	private WingmanAIController wingman;
	/// <summary>
	/// When false, Update hides the comm button even if a wingman is present.
	/// </summary>
	private bool commEnabled = true;

	public GameObject CrosshairBeam { get { return crosshairBeam; } }
	public bool CommEnabled { get { return commEnabled; } set { commEnabled = value; } }


	/// <summary>
	/// The bubble currently on screen; while non-null, new messages are queued, or dropped when
	/// they are low priority.
	/// </summary>
	private SpeechBubble cMsg;
	/// <summary>
	/// Created in Awake under the top-left anchor, so bubbles move with that anchor's slide-in and
	/// slide-out tween.
	/// </summary>
	private Transform speechBubbleParent;

	public Radar radar;
	public TargetingScreen targetingScreen;
	public ShieldScreen shieldScreen;
	public SpeedDisplay speedDisplay;
	/// <summary>
	/// Set to 0.45 on each frame a touch changes speed and counted down afterwards, so the speed
	/// display stays up for about 0.45 s after the drag stops.
	/// </summary>
	float speedDisplayCounter = 0.0f;

	public UITexture vignette;

	/// <summary>
	/// Assigned in Start; _TargetPos projects through it and switches to a 640 by 480 space when it
	/// renders into a texture.
	/// </summary>
	Camera mainCam;
	public Camera renderTextureCam;
	private UILabel lblWaypoint;
	private TargetArrow waypointArrow;

	/// <summary>
	/// InitiateNewMessage_ reads this to push normal bubbles 40 units lower while the bar is
	/// showing.
	/// </summary>
	public bool ProgressBarActive { get { return progressBar.gameObject.activeSelf; } set { progressBar.gameObject.SetActive(value); } }

	InGameProgressBar progressBar;
	public InGameProgressBar ProgressBar { get { return progressBar; } }







	/// <summary>
	/// Points the HUD and the radar, shield and speed displays at another fighter; a null ship
	/// keeps the old playerTransform, and Update then hides the crosshairs and skips input.
	/// </summary>
	public void ChangeShip(BaseFighter newShip)
	{
		PS.Utils.Logger.LogWarning("Changing player in code. This has not been thoroughly tested!");
		ship = newShip;
		if(newShip != null)
			playerTransform = newShip.transform;
		radar.ChangeShip(newShip);
		shieldScreen.ChangeShip(newShip);
		speedDisplay.ChangeShip(newShip);
	}
	/// <summary>
	/// ChangeSpeedEnabled and BarrelRollEnabled gate the vertical-drag speed change and the
	/// horizontal-swipe barrel roll in Update's touch loop.
	/// </summary>
	public bool ChangeSpeedEnabled = true;
	public bool BarrelRollEnabled = true;
	public bool TurboEnabled = true;
	public bool GunsEnabled = true;

	/// <summary>
	/// When false, Update skips the speed and roll gestures, though quick taps still fire, and
	/// LateUpdate stops moving the crosshairs.
	/// </summary>
	public bool shipControlsEnabled = true;



	/// <summary>
	/// Flipped by each press of BnPrimaryWeapons; while true, Update calls ship.Fire on every frame
	/// the GUI is active.
	/// </summary>
	bool firing = false;
	public bool Firing { get { return firing; } }



	public UIImageButton bnAfterburner;
	/// <summary>
	/// The afterburner button's child sprite, shown by Update only while the afterburner is ready.
	/// </summary>
	UISprite bnAfterburnerSprite;
	/// <summary>
	/// Mirrors the press state of the afterburner button, and Update keeps starting the afterburner
	/// while it is true; DeactivateUI clears it because OnPressed ignores the release that arrives
	/// while deactivated.
	/// </summary>
	bool bnAfterburnerPressed = false;

	/// <summary>
	/// Awake replaces these with children of the top-left panel, and SetForInputDevice chooses
	/// between the touch and joypad versions.
	/// </summary>
	public GameObject leftSideBG;
	public GameObject leftSideBGTouch;
	public GameObject leftSideBGJoypad;
	
	public UIImageButton bnFire;
	public UIImageButton bnFireRocket;
	/// <summary>
	/// Both labels are written by SetMissileDisplay after each rocket is fired; the gamepad one
	/// belongs to the display in the gamepad bottom-left anchor.
	/// </summary>
	public UILabel lblNumRockets, lblNumRocketsGamepad;
	public UISprite rocketDisplayGamepad;
	public UIImageButton bnFFWD;
	public UIImageButton bnPause;
	public UIImageButton bnComm;
	public UISprite bnFireSprite;
	public UIImageButton bnHyperjump;

	/// <summary>
	/// Pause and OnApplicationPause parent the pause screen here.
	/// </summary>
	public UIPanel CenterPanel
	{
		get
		{
			return centerPanel;
		}
	}

	/// <summary>
	/// commParent holds the four order buttons and is hidden until BnComm is pressed; the list
	/// order sets each button's slot in ShowCommButtons.
	/// </summary>
	GameObject commParent;
	GameObject commPanelBG;
	List<Transform> commButtons;
	
	/// <summary>
	/// UIAnimationHelper_ shifts all six anchors through relativeOffset to slide the HUD in and
	/// out.
	/// </summary>
	UIAnchor topLeftAnchor, topRightAnchor, bottomLeftAnchor, bottomLeftAnchorGamepad, bottomRightAnchor, bottomRightAnchorGamepad;
	UIPanel centerPanel;
	
	Transform topLeftPanel, topRightPanel, bottomLeftPanel, bottomRightPanel, bottomRightPanel2;
	
	/// <summary>
	/// 1 on phones and 1.5 elsewhere; it enlarges the top-left panel and the speech bubble parent.
	/// </summary>
	float radarScale;
	
	UILabel lblNotification;
	/// <summary>
	/// Button i slides from commButtonsYStart to commButtonsYStart plus 90 times i, so the four
	/// buttons end 0, 90, 180 and 270 units above the start.
	/// </summary>
	float commButtonsYStart;
	float commButtonsYSpacing = 90;
	float commButtonsX = -195.0943f;
	
	public enum GUIState { Deactivated, Activated }
	/// <summary>
	/// Starts Activated so that the DeactivateUI(false) call in Start passes its early-return check
	/// and snaps the anchors off screen.
	/// </summary>
	private GUIState guiState = GUIState.Activated;
	public GUIState GuiState { get { return guiState; } }

	private bool targetScreenActive = true;
	/// <summary>
	/// Toggles the targeting screen and the parent of all target markers together.
	/// </summary>
	public bool TargetScreenActive { get { return targetScreenActive; } set { targetScreenActive = value; targetingScreen.gameObject.SetActive(value); targetsParent.gameObject.SetActive(value);} }

    /// <summary>
    /// Start calls this on non-phone screen sizes; it shifts the joypad left by 60 units on large
    /// tablets and 20 elsewhere, doubled on large retina screens and times the DPI factor, so a
    /// large retina tablet at DPI factor 1 moves it by (-120, -16).
    /// </summary>
    private void RearrangeGUIForIPad()
    {
        if(DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.LargeTablet)
        {
            joypad.transform.localPosition += new Vector3(-60, -8, 0) * (DeviceSpecific.HasLargeRetinaScreen ? 2 : 1) * DeviceSpecific.ScaleFactorForDPI;;
        }
        else
        {
            joypad.transform.localPosition += new Vector3(-20, 0, 0) * (DeviceSpecific.HasLargeRetinaScreen ? 2 : 1) * DeviceSpecific.ScaleFactorForDPI;;
        }

        // On large retina screens the missile display is first reset to scale 2; in both cases it
        // is then multiplied by the DPI factor.
        if(DeviceSpecific.HasLargeRetinaScreen)
            bottomLeftAnchorGamepad.transform.FindChild("Panel/GamepadMissileDisplay").transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);

        bottomLeftAnchorGamepad.transform.FindChild("Panel/GamepadMissileDisplay").transform.localScale *= DeviceSpecific.ScaleFactorForDPI;

        Vector3 offset;

        offset = new Vector3(50, 300, 0);
        // This arrow is repositioned only when the fast-forward button exists; the variable is
        // then reused for the arrow under the top-right panel.
        Transform tutorialArrow = bottomLeftPanel.Find("TutorialArrow");
        if(bnFFWD != null)
        {
            bnFFWD.transform.parent = bottomLeftPanel.transform;
            bnFFWD.transform.localPosition = offset;
            tutorialArrow.transform.localPosition = bnFFWD.transform.localPosition + new Vector3(59, 6, 0);
        }
        offset = new Vector3(50, 430, 0);
        // In simulator mode Awake already took the pause button from the bottom-right panel, so it
        // is moved only in normal mode.
        if(!SimulatorMode)
        {
            bnPause.transform.parent = bottomLeftPanel.transform;
            bnPause.transform.localPosition = offset;
        }

        
        // The targeting screen moves into the gamepad bottom-right panel, and its tutorial arrow
        // follows at a fixed offset, turned -85 degrees to point at it.
        Transform targetingScreenTr = targetingScreen.transform;
        targetingScreenTr.parent = bottomRightPanel2.transform;
        targetingScreenTr.localPosition = new Vector3(-100, 475, 0);
        
        tutorialArrow = topRightPanel.Find("TutorialArrow");
        tutorialArrow.transform.parent = bottomRightPanel2.transform;
        tutorialArrow.transform.localPosition = targetingScreenTr.transform.localPosition + new Vector3(-108, 32, 0);
        tutorialArrow.transform.localEulerAngles = new Vector3(0, 0, -85);

        // The hyperjump button moves from the top-left panel into the same gamepad bottom-right
        // panel.
        offset = new Vector3(-125, 256, 0);
        bnHyperjump.transform.parent = bottomRightPanel2.transform;
        bnHyperjump.transform.localPosition = offset;
    }




    /// <summary>
    /// Must finish before anything projects overlays, since overlaysParentScale divides every
    /// projected position; it also throws if a child path below is missing, because each lookup is
    /// used without a null check.
    /// </summary>
    private void Awake()
    {
        radarScale = DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.Phone ? 1.0f : 1.5f;

        speedDisplay.gameObject.SetActive(false);

        // Example: a large retina tablet at DPI factor 1 gives 1 times 2 times 1 times 0.7 = 1.4,
        // and a non-retina phone at factor 1 stays at 1.
        overlaysParentScale = 1.0f;
        if(DeviceSpecific.HasLargeRetinaScreen) overlaysParentScale *= 2.0f;
        overlaysParentScale *= DeviceSpecific.ScaleFactorForDPI;
        if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone) overlaysParentScale *= 0.7f;
        // Target arrow, waypoint arrow and waypoint label are looked up under this same parent
        // further down.
        overlaysParent = targetsParent.parent;
        overlaysParent.localScale = MathUtils.ScaleVector3(overlaysParentScale);

        vhsStripes.SetActive(false);

        progressBar = transform.FindChild("Camera/TopLeftAnchor/Panel/ProgressBar").GetComponent<InGameProgressBar>();
        ProgressBarActive = false;

        topLeftPanel = transform.FindChild("Camera/TopLeftAnchor/Panel");
        topRightPanel = transform.FindChild("Camera/TopRightAnchor/Panel");
        bottomLeftPanel = transform.FindChild("Camera/BottomLeftAnchor/Panel");
        bottomRightPanel = transform.FindChild("Camera/BottomRightAnchor/Panel");
        bottomRightPanel2 = transform.FindChild("Camera/BottomRightAnchorGamepad/Panel");

        // Both backgrounds start active; SetForInputDevice in Start then turns off the one that
        // does not match the input device.
        leftSideBG = topLeftPanel.FindChild("LeftSideBackground").gameObject;
        leftSideBGJoypad = topLeftPanel.FindChild("LeftSideBackgroundJoypad").gameObject;
        leftSideBGTouch = topLeftPanel.FindChild("LeftSideBackgroundTouch").gameObject;

        leftSideBG.SetActive(true);
        leftSideBGJoypad.SetActive(true);

        // The top-left panel alone also takes radarScale on top of the common UI scale.
        topLeftPanel.localScale = MathUtils.ScaleVector3(DeviceSpecific.InGameUIScale) * radarScale;
        topRightPanel.localScale = MathUtils.ScaleVector3(DeviceSpecific.InGameUIScale);
        bottomLeftPanel.localScale = MathUtils.ScaleVector3(DeviceSpecific.InGameUIScale);
        bottomRightPanel.localScale = MathUtils.ScaleVector3(DeviceSpecific.InGameUIScale);
        bottomRightPanel2.localScale = MathUtils.ScaleVector3(DeviceSpecific.InGameUIScale);

        // On tablets the bottom panels move 20 units inwards, bottom-left to the right and the
        // bottom-right ones to the left; a large retina screen at DPI factor 1 moves them 40.
        if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone)
        {
            Vector3 scrollAmount = new Vector3(20, 0, 0);
            if(DeviceSpecific.HasLargeRetinaScreen) scrollAmount *= 2;
            scrollAmount *= DeviceSpecific.ScaleFactorForDPI;
            bottomLeftPanel.transform.localPosition = Vector3.zero + scrollAmount;
            bottomRightPanel.transform.localPosition = Vector3.zero - scrollAmount;
            bottomRightPanel2.transform.localPosition = Vector3.zero - scrollAmount;
        }

        topLeftAnchor = transform.FindChild("Camera/TopLeftAnchor").GetComponent<UIAnchor>();
        lblNotification = bottomLeftPanel.Find("LblNotification").GetComponent<UILabel>();
        // Placeholder text; the first SetNotification call from Update replaces or hides it.
        lblNotification.text = "TestLabel";

        // The parent starts at identity with the overlay scale; large tablets replace that scale
        // with 0.65, doubled on retina and times DPI, and all cases then multiply by radarScale,
        // so a non-retina large tablet at factor 1 ends at 0.65 times 1.5 = 0.975.
        speechBubbleParent = new GameObject("SpeechBubbleParent").transform;
        speechBubbleParent.parent = topLeftAnchor.transform;
        Utils.SetTransformToIdentity(speechBubbleParent);
        speechBubbleParent.localScale = MathUtils.ScaleVector3(overlaysParentScale);

        if(DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.LargeTablet)
        {
            float scale = 0.65f;
            float offset = 0.0f;
            if(DeviceSpecific.HasLargeRetinaScreen)
            {
                scale *= 2;
                offset *= 2;
            }

            offset *= DeviceSpecific.ScaleFactorForDPI;
            scale *= DeviceSpecific.ScaleFactorForDPI;
            speechBubbleParent.localScale = MathUtils.ScaleVector3(scale);
            speechBubbleParent.localPosition = new Vector3(offset, 0);
        }
        speechBubbleParent.localScale *= radarScale;
        speechBubbleParent.localPosition *= radarScale;

        topRightAnchor = transform.FindChild("Camera/TopRightAnchor").GetComponent<UIAnchor>();

        bottomLeftAnchor = transform.FindChild("Camera/BottomLeftAnchor").GetComponent<UIAnchor>();
        bottomLeftAnchorGamepad = transform.FindChild("Camera/BottomLeftAnchorGamepad").GetComponent<UIAnchor>();
        bottomRightAnchor = transform.FindChild("Camera/BottomRightAnchor").GetComponent<UIAnchor>();
        bottomRightAnchorGamepad = transform.FindChild("Camera/BottomRightAnchorGamepad").GetComponent<UIAnchor>();

        centerPanel = transform.FindChild("Camera/CenterPanel").GetComponent<UIPanel>();
    	
    	GameObject go;
        go = transform.FindChild("Camera/BottomRightAnchor/Panel/BnAfterburner").gameObject;
    	UIEventListener.Get(go).onPress += OnPressed;
    	bnAfterburner = go.GetComponent<UIImageButton>();
        bnAfterburnerSprite = bnAfterburner.GetComponentInChildren<UISprite>();
        // The hyperjump button starts hidden; its label is chosen once from the joystick state at
        // Awake and is not updated when a joystick connects later.
        go = transform.FindChild("Camera/TopLeftAnchor/Panel/BnHyperjump").gameObject;
        UIEventListener.Get(go).onPress += OnPressed;
        bnHyperjump = go.GetComponent<UIImageButton>();
        UILabel txt = go.GetComponentInChildren<UILabel>();
        go.SetActive(false);
        if(InputManager.Instance.JoystickConnected)
            txt.text = "Hyperjump! (L+R)";
        else
            txt.text = "Hyperjump!";
        go = transform.FindChild("Camera/BottomRightAnchor/Panel/BnPrimaryWeapons").gameObject;
    	UIEventListener.Get(go).onPress += OnPressed;
    	bnFire = go.GetComponent<UIImageButton>();
        bnFireSprite = bnFire.GetComponentInChildren<UISprite>();
    	go = transform.FindChild("Camera/BottomRightAnchor/Panel/BnRocket").gameObject;
    	UIEventListener.Get(go).onPress += OnPressed;
    	bnFireRocket = go.GetComponent<UIImageButton>();
    	lblNumRockets = go.transform.FindChild("LblNumRockets").GetComponent<UILabel>();
    	lblNumRocketsGamepad = bottomLeftAnchorGamepad.transform.FindChild("Panel/GamepadMissileDisplay/LblMissiles").GetComponent<UILabel>();
    	rocketDisplayGamepad = bottomLeftAnchorGamepad.transform.FindChild("Panel/GamepadMissileDisplay/GamepadMissileDisplayBG").GetComponent<UISprite>();
    	lblNumRocketsGamepad.gameObject.SetActive(true);

    	// The fast-forward button is optional; bnFFWD stays null when the child is missing, and
    	// later code checks for that.
    	Transform bnFFWD_Transform = transform.FindChild("Camera/BottomLeftAnchor/Panel/BnFFWD");
    	if(bnFFWD_Transform != null)
    	{
    		go = bnFFWD_Transform.gameObject;
    		UIEventListener.Get(go).onPress += OnPressed;
    		bnFFWD = go.GetComponent<UIImageButton>();
    	}

        // The pause button sits in a different panel in simulator mode, and RocketsEnabled moves
        // it only in that mode.
        if(!SimulatorMode)
    	   go = transform.FindChild("Camera/TopRightAnchor/Panel/BnPause").gameObject;
        else go = transform.FindChild("Camera/BottomRightAnchor/Panel/BnPause").gameObject;
    	UIEventListener.Get(go).onPress += OnPressed;
    	bnPause = go.GetComponent<UIImageButton>();

    	go = transform.FindChild("Camera/BottomRightAnchor/Panel/BnComm").gameObject;
    	UIEventListener.Get(go).onPress += OnPressed;
    	bnComm = go.GetComponent<UIImageButton>();

    	commParent = transform.FindChild("Camera/BottomRightAnchor/Panel/CommButtonsParent").gameObject;
    	commPanelBG = transform.FindChild("Camera/BottomRightAnchor/Panel/CommButtonsParent/Background").gameObject;
    	commButtons = new List<Transform>();
    	// The list order Cancel, Attack, Help, Damage is the bottom-to-top order ShowCommButtons
    	// slides them into.
    	commButtons.Add(commParent.transform.FindChild("BnCancel"));
    	commButtons.Add(commParent.transform.FindChild("BnAttackMyTarget"));
    	commButtons.Add(commParent.transform.FindChild("BnHelp"));
    	commButtons.Add(commParent.transform.FindChild("BnDamage"));
    	foreach(Transform commButton in commButtons)
    	{
			UIEventListener.Get(commButton.gameObject).onPress += OnPressed;
		}
		commParent.SetActive(false);

        joypad = transform.FindChild("Camera/BottomLeftAnchor/Panel/Joypad").GetComponent<Joypad>();

        // RegisterObject also creates the list and prefab lazily, so the null check keeps any list
        // it has already built.
        if(targets == null) targets = new List<TargetObject>();
        // Simulator mode uses its own marker prefab; RegisterObject's fallback load takes the
        // normal one.
        if(SimulatorMode)
            targetPrefab = Resources.Load("InGameGUI/Overlays/InGameTargetSimulator") as GameObject;
        else targetPrefab = Resources.Load("InGameGUI/Overlays/InGameTarget") as GameObject;

        ship = MainGame.Instance.Player;

		// UpdateTargets shows the lock indicator only while the lock counter is above this cutoff,
		// so torpedoes show it from any progress above zero and other rockets only above 0.2.
		if(ship.RocketPrefabType is Torpedo)
			missileLock.visibilityCutoff = 0.0f;
		else missileLock.visibilityCutoff = 0.2f;

		// Assigning through the property runs its setter, which places the rocket, fire and pause
		// buttons.
		RocketsEnabled = true;
		targetArrow = overlaysParent.FindChild("TargetArrow").GetComponent<TargetArrow>();
		// Only a starting colour; UpdateTargets copies the selected ring's colour into the arrow
		// each frame.
		targetArrow.color = Constants.ENEMY_COLORS[0];

		waypointArrow = overlaysParent.FindChild("WaypointArrow").GetComponent<TargetArrow>();
		waypointArrow.color = Constants.WAYPOINT_COLOR;
		lblWaypoint = overlaysParent.FindChild("LblWaypoint").GetComponent<UILabel>();
    }

    /// <summary>
    /// At zero the gamepad count is wrapped in markup tags and the disabled background is set; for
    /// other counts the background sprite is left to Update, which sets it every frame.
    /// </summary>
    void SetMissileDisplay()
    {
        lblNumRockets.text = "" + ship.NumRockets;
        if(ship.NumRockets != 0)
    	   lblNumRocketsGamepad.text = "" + ship.NumRockets;
        else
        {
            lblNumRocketsGamepad.text = "[ff0000]" + ship.NumRockets + "[-]";
            rocketDisplayGamepad.spriteName = "GamepadMissileDisplayDisabled";
        }
    }

    /// <summary>
    /// Order matters: crosshairBeam must exist before DeactivateUI(false) so the beam gets hidden,
    /// and the joystick callback is removed again in OnDestroy.
    /// </summary>
    void Start()
    {
        crosshairBeam = ((MainGame.Instance.Player.transform.Find("CrosshairSecondary") as Transform).gameObject);
        mainCam = MainGame.Instance.MainCamera;
        UpdateFireButton();
        SetMissileDisplay();
        if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone)
            RearrangeGUIForIPad();

        // Snaps the HUD off screen without a tween, so some later caller must run ActivateUI to
        // show it.
        DeactivateUI(false);

        // This is needed so that positional anchors properly update when they move the UI elements down initially (this is necessary so
        // that they can't tap UI elements while they're still loading)
        GetComponent<UIRoot>().SendMessage("Update");

        UpdateWingman();

        SetForInputDevice(InputManager.Instance.JoystickConnected);
        InputManager.Instance.onJoystickConnectionChanged += SetForInputDevice;
    }

    /// <summary>
    /// Unsubscribes only while the input manager instance still exists, so destruction order
    /// between the two does not matter.
    /// </summary>
    void OnDestroy()
    {
        if(InputManager.HasInstance)
            InputManager.Instance.onJoystickConnectionChanged -= SetForInputDevice;
    }

    /// <summary>
    /// Unity's overloaded == reports a destroyed component as null, so the first check stops a late
    /// connection callback from touching destroyed objects.
    /// </summary>
    void SetForInputDevice(bool joystickConnected)
    {
        if(this == null || gameObject == null) return;
        if(SimulatorMode)
        {
            leftSideBGTouch.SetActive(false);
            leftSideBGJoypad.SetActive(true);
        }
        else
        {
            leftSideBGTouch.SetActive(!joystickConnected);
            leftSideBGJoypad.SetActive(joystickConnected);
        }

        // With a joystick the touch anchors and the pause button are hidden and the gamepad anchor
        // shown; without one, the reverse.
        bottomLeftAnchor.gameObject.SetActive(!joystickConnected);
        bottomRightAnchor.gameObject.SetActive(!joystickConnected);
        bottomLeftAnchorGamepad.gameObject.SetActive(joystickConnected);
        bnPause.gameObject.SetActive(!joystickConnected);
    }

    /// <summary>
    /// Takes the first member of the player's wing group that is not the player; the loop stops at
    /// that member whether or not it has a WingmanAIController, and wingman stays null if it has
    /// none.
    /// </summary>
    public void UpdateWingman()
    {
        wingman = null;

        List<BaseShip> members = WingGroupManager.Instance.GetMembers(WingGroupManager.Instance.GetGroupForMember(MainGame.Instance.Player));
        PS.Utils.Logger.Log("UpdateWingman - Number of members of player group: " + members.Count);
        for(int i = 0; i < members.Count; i++)
        {
            if(members[i] != MainGame.Instance.Player)
            {
                if(members[i].GetComponent<WingmanAIController>() != null)
                    wingman = members[i].GetComponent<WingmanAIController>();

                break;
            }
        }
    }





    //MISSILES



    bool rocketsEnabled = true;
    /// <summary>
    /// Setting true parks the rocket button at y 73.9 and false moves it to y -100; in simulator
    /// mode the pause button moves from x -555 to -393 so it stands closer to the fire button.
    /// </summary>
    public bool RocketsEnabled
    {
    	get
    	{
    		return rocketsEnabled;
    	}
    	set
    	{
    		rocketsEnabled = value;
	        bottomLeftAnchorGamepad.transform.FindChild("Panel/GamepadMissileDisplay").gameObject.SetActive(rocketsEnabled);
    		if(rocketsEnabled)
    		{
    			bnFireRocket.transform.localPosition = new Vector3(-423.0f, 73.88722f, 0.0f);
    			if(SimulatorMode) bnPause.transform.localPosition = new Vector3(-555.0f, 67.83131f, 0.0f);
                bnFire.transform.localPosition = new Vector3(-275.0f, 67.83131f, 0.0f);
    		}
    		else
    		{
				bnFireRocket.transform.localPosition = new Vector3(-423.0f, -100.0f, 0.0f);
                if(SimulatorMode) bnPause.transform.localPosition = new Vector3(-393.0f, 67.83131f, 0.0f);
    			bnFire.transform.localPosition = new Vector3(-275.0f, 67.83131f, 0.0f);
    		}
    	}
    }


    /// <summary>
    /// Cached state so EnableBnRocket changes sprites only when the requested state differs.
    /// </summary>
    bool bnFireRocketEnabled = true;





	/// <summary>
	/// Adds a PSUIRoot if none is present before sliding the HUD in.
	/// </summary>
	public void ActivateUI()
    {
        if(gameObject.GetComponent<PSUIRoot>() == null)
            gameObject.AddComponent<PSUIRoot>();

        ActivateUI(true);
	}
	/// <summary>
	/// Does nothing when already active; otherwise it stops any running tween so the in and out
	/// slides cannot overlap, then tweens progress from 1 to 0 over 0.4 s, calling
	/// UIAnimationHelper_ by name. guiState flips at once, so buttons respond during the slide.
	/// </summary>
	public void ActivateUI(bool animated)
	{
        PS.Utils.Logger.Log("ACTIVATING UI");
		if(guiState == GUIState.Activated) return;
		
		iTween.Stop(gameObject);

		if(animated)
		{
			if(guiState != GUIState.Activated)
			{
				iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.4f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "UIAnimationHelper_"));
			}
		}
		else
		{
			UIAnimationHelper_(0);
		}
        guiState = GUIState.Activated;
        if(crosshairBeam != null)
            crosshairBeam.SetActive(true);
	}
    public void DeactivateUI()
    {
        DeactivateUI(true);
    }
	/// <summary>
	/// The steps before the state check run even when already deactivated: fast-forward stops,
	/// stripes and beam hide, the afterburner is released and the comm panel closes.
	/// </summary>
	public void DeactivateUI(bool animated)
	{
        GlobalTime.FFWD = false;
        MainGame.Instance.inGameGUI.vhsStripes.SetActive(false);
        if(crosshairBeam != null)
            crosshairBeam.SetActive(false);
        bnAfterburnerPressed = false;
        PS.Utils.Logger.Log("DEACTIVATING UI");

        HideCommButtons();
        if(guiState == GUIState.Deactivated) return;
		iTween.Stop(gameObject);
		
		if(animated)
		{
			if(guiState != GUIState.Deactivated)
			{
				// Slides out faster than ActivateUI slides in, 0.3 s from progress 0 to 1.
				iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easetype", iTween.EaseType.easeInCubic, "onupdate", "UIAnimationHelper_"));
			}
		}
		else
		{
			UIAnimationHelper_(1);
		}
        guiState = GUIState.Deactivated;

        lblWaypoint.gameObject.SetActive(false);
        waypointArrow.gameObject.SetActive(false);
        missileLockTransform.gameObject.SetActive(false);
	}



	/// <summary>
	/// Progress 0 puts the HUD in place and 1 pushes the top anchors up and the bottom ones down by
	/// fractions of screen height; with a height of 768 at DPI factor 1 and no retina, progress 1
	/// gives 0.495 up and 0.547 down, doubled on large retina screens.
	/// </summary>
	void UIAnimationHelper_(float progress)
	{
		float topOffset = progress * (380.0f / Screen.height) * DeviceSpecific.ScaleFactorForDPI;
		float bottomOffset = -progress * (420.0f / Screen.height) * DeviceSpecific.ScaleFactorForDPI;
		if(DeviceSpecific.HasLargeRetinaScreen)
		{
			topOffset *= 2.0f;
			bottomOffset *= 2.0f;
		}

		topLeftAnchor.relativeOffset = new Vector2(0, topOffset);
		topRightAnchor.relativeOffset = new Vector2(0, topOffset);
		bottomLeftAnchor.relativeOffset = new Vector2(0, bottomOffset);
        bottomLeftAnchorGamepad.relativeOffset = new Vector2(0, bottomOffset);
		bottomRightAnchor.relativeOffset = new Vector2(0, bottomOffset);
        bottomRightAnchorGamepad.relativeOffset = new Vector2(0, bottomOffset);
	}





	/// <summary>
	/// Returns at once if the game is already paused; otherwise pauses and builds the pause screen
	/// at identity under CenterPanel.
	/// </summary>
	public void Pause()
	{
		if(MainGame.Instance.Paused) return;
        MainGame.Instance.Pause();
        GameObject menu = (GameObject)Instantiate(Resources.Load("InGameGUI/PauseScreen/PauseScreen"));
        menu.transform.parent = MainGame.Instance.InGameGUI.CenterPanel.transform;
        Utils.SetTransformToIdentity(menu); 

        Constants.TMP = true; // Disables an unnecessary shader render pass for performance (this is a pretty insane optimization, it turns 20 FPS into 30 FPS some of the time!!)
	}

    /// <summary>
    /// Receives both press (true) and release (false) from the buttons hooked in Awake and does
    /// nothing while deactivated; pause, hyperjump and comm orders act on release, fast-forward and
    /// afterburner follow the held state, and the rest act on press.
    /// </summary>
    public void OnPressed(GameObject go, bool state)
    {
		if(guiState == GUIState.Deactivated) return;
		
		// Toggles: a release while paused resumes, otherwise it opens the pause screen.
		if(go.name == "BnPause"  &&  state == false)
		{
            if(MainGame.Instance.Paused)
            {
                MainGame.Instance.Unpause();
            }
            else
            {
                Pause();
            }
		}
		// Fast-forward lasts only while the button is held, with the stripes overlay shown as long
		// as it is on.
		if(go.name == "BnFFWD")
		{
            if(state) // Now on
            {
                PS.Utils.Logger.Log("FFWD ON");

                GlobalTime.FFWD = true;

                MainGame.Instance.inGameGUI.vhsStripes.SetActive(true);
            }
            else              // Now off
            {
                PS.Utils.Logger.Log("FFWD OFF");
                
                GlobalTime.FFWD = false;

                MainGame.Instance.inGameGUI.vhsStripes.SetActive(false);
            }
		}
		// Starts the jump only when a ship exists, and hides the button afterwards.
		if(go.name == "BnHyperjump"  &&  state == false)
		{
			PS.Utils.Logger.Log("Jump");
            if(ship != null)
            {
                HyperjumpPlayer.Get();
                bnHyperjump.gameObject.SetActive(false);
            }
		}
		// Order buttons act only while the panel is open; each closes it first, and a missing
		// wingman makes the order a no-op.
		if(commButtonsHidden == false  &&  state == false)
		{
			switch(go.name)
			{
				case "BnCancel":
					HideCommButtons();
                    PS.Utils.Logger.Log("Cancel");
                    if(wingman != null) wingman.RevertToNormalOps();
				break;
				case "BnHelp":
					HideCommButtons();
                    PS.Utils.Logger.Log("Help");
                    if(wingman != null) wingman.RequestStayClose(MainGame.Instance.Player);
				break;
				case "BnDamage":
					HideCommButtons();
                    PS.Utils.Logger.Log("Damage Report");
                    if(wingman != null) wingman.RequestStatus();
				break;
				case "BnAttackMyTarget":
					HideCommButtons();
					PS.Utils.Logger.Log("Attack my target");
                    // The as-cast gives null when the current target is not a BaseShip.
                    if(wingman != null) wingman.RequestAttackTarget(targetingScreen.Target as BaseShip);
				break;
			}
		}
	

        if(go.name == "BnAfterburner")
        {
            bnAfterburnerPressed = state;
        }
        // Everything below reacts to the press only, never to the release.
        if(state == false) return;

		switch(go.name)
		{
			case "BnPrimaryWeapons":
                firing = !firing;
                UpdateFireButton();
			break;
            case "BnComm":
                if(commButtonsHidden)
                    ShowCommButtons();
                else
                    HideCommButtons();
            break;
			// Refuses with a red message when out of rockets, or when a torpedo has less than full
			// lock (RocketTargetCounter exactly 1); after firing, the rocket gets the locked
			// target, or keeps no target when lock was not full.
			case "BnRocket":
				if(ship != null)
				{
                    if(ship.NumRockets == 0)
                    {
                        MainGame.Instance.InGameGUI.ShowMessage(DialogueCharacter.NONE, "No missiles left!", Color.red, false, true);
                        return;
                    }
					if(ship.RocketPrefabType is Torpedo && ship.RocketTargetCounter != 1)
					{
						MainGame.Instance.InGameGUI.ShowMessage(DialogueCharacter.NONE, "Torpedo needs to [ffffff]lock[-]\non target!", Color.red, false, true);
						return;
					}
                    BaseRocket new_rocket = ship.FireRocket();
                    if(ship.NumRockets == 0) EnableBnRocket(false);
					SetMissileDisplay();
					
					Combatant target = null;
					if(ship.RocketTargetCounter == 1)
					{
						target = ship.RocketTarget;
					}
					
					if(target != null) new_rocket.Target = target.transform;

				}
			break;
		}
    }

    /// <summary>
    /// Unity calls this with false when the application resumes, so returning to a running,
    /// unpaused, launched mission that is not over lands on the pause screen.
    /// </summary>
    void OnApplicationPause(bool pauseState)
    {
        if(pauseState == false && !MainGame.Instance.Paused && MainGame.Instance.Launched && !MainGame.Instance.Mission.GameOver)
        {
            MainGame.Instance.Pause();
            GameObject menu = (GameObject)Instantiate(Resources.Load("InGameGUI/PauseScreen/PauseScreen"));
            menu.transform.parent = MainGame.Instance.InGameGUI.CenterPanel.transform;
            Utils.SetTransformToIdentity(menu);
        }
    }



    /// <summary>
    /// Starts true to match commParent being hidden in Awake.
    /// </summary>
    bool commButtonsHidden = true;

    /// <summary>
    /// The sprite swap only happens while the button is active in the hierarchy; the enabled flag
    /// is stored either way.
    /// </summary>
    void EnableBnRocket(bool enabled)
    {
        if(bnFireRocketEnabled == enabled) return;

        bnFireRocketEnabled = enabled;
        if(bnFireRocket.gameObject.activeInHierarchy)
        {
            if(enabled)
            {
                bnFireRocket.normalSprite = "BnRocket_off";
                bnFireRocket.hoverSprite = "BnRocket_press";
                bnFireRocket.pressedSprite = "BnRocket_press";
                
                bnFireRocket.GetComponentInChildren<UISprite>().spriteName = "BnRocket_off";
            }
            else
            {
                bnFireRocket.normalSprite = "BnRocket_disabled";
                bnFireRocket.hoverSprite = "BnRocket_disabled";
                bnFireRocket.pressedSprite = "BnRocket_disabled";
                
                bnFireRocket.GetComponentInChildren<UISprite>().spriteName = "BnRocket_disabled";
            }
        }
    }

    /// <summary>
    /// Safe to call repeatedly; DeactivateUI and each order button rely on that.
    /// </summary>
    void HideCommButtons()
    {
		if(commButtonsHidden) return;
        commButtonsHidden = true;
		HideCommButtonsHelper_();
    }

	void HideCommButtonsHelper_()
	{
		commParent.SetActive(false);
	}

    /// <summary>
    /// Each button is reset to the start height with z of i times 5 and tweened up in 0.25 s with
    /// overshoot, while the background's y scale grows from 1 to 375 over the same time.
    /// </summary>
    void ShowCommButtons()
    {
		if(!commButtonsHidden) return;

        commButtonsHidden = false;
        commParent.SetActive(true);

        float bgStartY = 1.0f;
        for(int i = 0; i < commButtons.Count; i++)
        {
            commButtons[i].transform.localPosition = new Vector3(commButtonsX, commButtonsYStart, i * 5);
            iTween.MoveTo(commButtons[i].gameObject, iTween.Hash("position", new Vector3(commButtonsX, commButtonsYStart + commButtonsYSpacing * i, i * 5), "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
        }

        float finalScale = 375;
                
        Vector3 scale = commPanelBG.transform.localScale;
        scale.y = bgStartY;
        commPanelBG.transform.localScale = scale;

        scale.y = finalScale;
        iTween.ScaleTo(commPanelBG, iTween.Hash("scale", scale, "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// All three button states get the same sprite, so the button shows the firing toggle rather
    /// than whether a finger is on it.
    /// </summary>
    void UpdateFireButton()
    {
        if(firing)
        {
            bnFire.normalSprite = "BnPrimaryWeapons_on";
            bnFire.hoverSprite = "BnPrimaryWeapons_on";
            bnFire.pressedSprite = "BnPrimaryWeapons_on";

            if(bnFireSprite != null)
            {
                bnFireSprite.spriteName = "BnPrimaryWeapons_on";
            }
        }
        else
        {
            bnFire.normalSprite = "BnPrimaryWeapons_off";
            bnFire.hoverSprite = "BnPrimaryWeapons_off";
            bnFire.pressedSprite = "BnPrimaryWeapons_off";

            if(bnFireSprite != null)
            {
                bnFireSprite.spriteName = "BnPrimaryWeapons_off";
            }
        }
    }
    /// <summary>
    /// An empty string hides the label and resets the pulse counter, so the next notification
    /// starts its grey ramp from black.
    /// </summary>
    public void SetNotification(string notificationString)
    {
        if(notificationString == string.Empty)
        {
            lblNotification.text = string.Empty;
            lblNotification.enabled = false;
            lblNotificationCounter = 0;
        }
        else
        {
            lblNotification.enabled = true;
            lblNotification.text = notificationString;
        }
    }

    float lblNotificationCounter = 0;
    /// <summary>
    /// Runs in this order: scale the render-texture root, clear UI selection, place and pulse the
    /// notification, refresh rocket and comm buttons, then, only with a ship, handle afterburner,
    /// touches, crosshair, firing, steering and the notification text.
    /// </summary>
    private void Update()
    {
        if(renderTextureParent != null)
        {
            // Scales to cover a 1136 by 768 reference using the larger ratio; a 2048 by 1536
            // screen gives max(1.80, 2.0) = 2.0.
            renderTextureParent.transform.localScale = MathUtils.ScaleVector3(Mathf.Max(Screen.width / 1136.0f, Screen.height / 768.0f));
        }

        // While playing, the UI camera keeps no selected element from frame to frame; during pause
        // or game over selection is left alone.
        if(!MainGame.Instance.Paused && !MainGame.Instance.Mission.GameOver) UICamera.selectedObject = null;

		// Takes the rocket button's x at height 68 in the bottom-right panel, moves it through
		// world space into bottom-left panel space, and centres the label between it and the
		// joypad; a joypad at x 100 and a rocket point at 900 put the label at 500.
		Vector3 p = bnFireRocket.transform.localPosition;
		p.y = 68;
		p = bottomRightPanel.TransformPoint(p);
		p = bottomLeftPanel.transform.InverseTransformPoint(p);
		lblNotification.transform.localPosition = new Vector3((joypad.transform.localPosition.x + p.x)/2, p.y, 0.0f);
        // Base scale 27, times 1.5 on large retina screens, then times the DPI factor; recomputed
        // each frame from scratch so the factors never compound.
        lblNotification.transform.localScale = new Vector3(27, 27, 1);
        if(DeviceSpecific.HasLargeRetinaScreen)
        {
            lblNotification.transform.localScale = new Vector3(27, 27, 1) * 1.5f;
        }
        lblNotification.transform.localScale = lblNotification.transform.localScale * DeviceSpecific.ScaleFactorForDPI;

        // The counter wraps once per second, so the label ramps from black to white and jumps back
        // to black every second.
        if(lblNotification.enabled)
        {
            lblNotificationCounter += GlobalTime.smoothDeltaTime;
            lblNotificationCounter %= 1.0f;
            lblNotification.color = new Color(lblNotificationCounter, lblNotificationCounter, lblNotificationCounter, 1.0f);
        }

        // A torpedo's button is enabled only with full lock and rockets left; other rockets depend
        // on CanFireRocket, and the gamepad display shows the locked sprite when lock is full.
        if(ship != null && ship.RocketPrefabType is Torpedo)
        {
            if(ship.RocketTargetCounter == 1 && ship.NumRockets > 0)
            {
                EnableBnRocket(true);
                rocketDisplayGamepad.spriteName = "GamepadMissileDisplayLocked";
            }
            else
            {
                EnableBnRocket(false);
                rocketDisplayGamepad.spriteName = "GamepadMissileDisplayDisabled";
            }
        }
        else if(ship != null)
        {
            if(ship.CanFireRocket())
            {
                if(ship.RocketTargetCounter == 1)
                {
                    rocketDisplayGamepad.spriteName = "GamepadMissileDisplayLocked";
                }
                else
                {
                    rocketDisplayGamepad.spriteName = "GamepadMissileDisplayNormal";
                }
            }
            else rocketDisplayGamepad.spriteName = "GamepadMissileDisplayDisabled";
        }

        // The comm button appears only when comm is enabled and a wingman exists whose object is
        // active.
        if(!commEnabled || wingman == null || !wingman.gameObject.active)
        {
            bnComm.gameObject.SetActive(false);
        }
        else
        {
            bnComm.gameObject.SetActive(true);
        }

		vignette.transform.localScale = new Vector3(Screen.width, Screen.height, 1.0f);

        // Without a ship, the crosshairs hide and the rest of Update, including gestures and
        // firing, is skipped.
        if(ship == null)
        {
            crosshairs1.gameObject.SetActive(false);
            crosshairs2.gameObject.SetActive(false);
            crosshairs3.gameObject.SetActive(false);
            crosshairs4.gameObject.SetActive(false);
            return;
        }
        // Checked every frame, so holding the button restarts the afterburner whenever it becomes
        // ready again.
        if(bnAfterburnerPressed && ship.AfterburnerReady()) // Touch-screen afterburner
        {
            ship.StartAfterburner();
        }
        bool shipSpeedChangeByTouch = false;
        // Only touches not claimed by a UI element are read as flight gestures.
        for(int i = 0; i < Touches.touchCount; i++)
		{
			GUITouch touch = Touches.touches[i];
            if(touch.assignedElement == null)
			{
				// The drag since touch start is scaled per device and the limits adjusted to
				// match; on a non-retina large tablet a 30-pixel drag counts as 60, the left limit
				// becomes 60 and the phone margin -50.
				Vector2 p2 = touch.position - touch.startPosition;
				float buttonDistance = 120.0f;
				float bnXPos = -100.0f;
                if(DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.LargeTablet)
				{
					p2 *= 2;
					buttonDistance /= 2.0f;
					bnXPos /= 2.0f;
				}
				else if(DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.SmallTablet)
				{
					p2 *= 1.2f;
					buttonDistance /= 2.0f;
					bnXPos /= 2.0f;
				}
				if(DeviceSpecific.HasLargeRetinaScreen)
				{
					p2 /= 2.0f;
					buttonDistance *= 2.0f;
					bnXPos *= 2.0f;
				}
				buttonDistance *= DeviceSpecific.ScaleFactorForDPI;
				bnXPos *= DeviceSpecific.ScaleFactorForDPI;
                // Off phones the right limit is the full screen width; on a non-retina phone at
                // DPI factor 1 touches count only if they start between x 120 and width minus 100.
                if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone) bnXPos = 0.0f;
				bnXPos += Screen.width;
				
				float ySpeedMin = 150;
				if(bnAfterburner != null)
				{
					ySpeedMin = 0;
				}
				else
				{ySpeedMin = 0;}
				if(touch.startPosition.x >= buttonDistance && touch.startPosition.x <= bnXPos)
                {
					// A touch starting over an active collider on layers 19 or 20 is left to that
					// object and skipped.
					Ray r = UICamera.mainCamera.ScreenPointToRay(new Vector3(touch.startPosition.x, touch.startPosition.y, 100));
                    RaycastHit hit;
                	
					Physics.Raycast(r, out hit, 1000, (1 << 19) | (1 << 20));
					if(hit.collider != null && hit.collider.gameObject != null && hit.collider.gameObject.active)
					{
						continue;
					}
                	
					// The horizontal band starts 130 pixels right of the joypad and ends 90 left
					// of the first visible rocket or fire button, 100 left of the afterburner, or
					// at the right limit.
					float joypad_min_x = UICamera.mainCamera.WorldToScreenPoint(joypad.transform.position).x + 130;
                    float joypad_max_x;
                    if(bnFireRocket.gameObject.active)
                        joypad_max_x = UICamera.mainCamera.WorldToScreenPoint(bnFireRocket.transform.position).x - 90;
                    else if(bnFire.gameObject.active)
                        joypad_max_x = UICamera.mainCamera.WorldToScreenPoint(bnFire.transform.position).x - 90;
                    else if(bnAfterburner != null)
                        joypad_max_x = UICamera.mainCamera.WorldToScreenPoint(bnAfterburner.transform.position).x - 100;
                    else joypad_max_x = bnXPos;
                    if(touch.startPosition.y >= ySpeedMin || (touch.startPosition.x >= joypad_min_x && touch.startPosition.x <= joypad_max_x))
                    {
                        // A quick tap is a touch that ended with no gesture tag after moving under
                        // 14 pixels within 0.2 s, or under 7 within 0.4 s; 10 pixels in 0.3 s
                        // fails both. It also presses the current speech bubble.
                        if(touch.phase == TouchPhase.Ended && touch.data == null)
                        {
                            if( (p2.magnitude < 14 && touch.totalDuration < 0.2f) || (p2.magnitude < 7 && touch.totalDuration < 0.4f) )
                            {
                                if(onQuickTap != null) onQuickTap(touch);

                                if(CurrentMessageBubble != null)
                                {
                                    CurrentMessageBubble.OnPress(true);
                                }
                            }
                        }
                        
                        if(shipControlsEnabled && MainGame.Instance.InGameGUI.GuiState != GUIState.Deactivated)
                        {
                            // touch.data tags the gesture: a roll tag blocks speed changes, and
                            // once tagged as a speed change the drag keeps changing speed whatever
                            // its direction.
                            if(ChangeSpeedEnabled && (string)touch.data != "roll")
                            {    
                                if(Mathf.Abs(p2.y) > Mathf.Abs(p2.x) || (string)touch.data == "speedChange")
                                {
                                    // A fresh drag becomes a speed change only when mostly
                                    // vertical and more than 20 pixels long.
                                    if(Mathf.Abs(p2.y) > 20 || (string)touch.data == "speedChange")
                                    {
                                        shipSpeedChangeByTouch = true;
                                        
                                        float speedScale = overlaysParentScale;
                                        Vector3 speedOffset = Vector3.zero;
                                        if(DeviceSpecific.DeviceScreenSize == DeviceSpecific.ScreenSize.Phone)
                                        {
                                            speedOffset.x = -100.0f;
                                        }
                                        else speedScale *= 1.2f;
                                        // The speed display follows the finger in centre-origin
                                        // coordinates, moved 100 units left on phones and drawn
                                        // 1.2 times larger elsewhere.
                                        speedDisplay.transform.localPosition = new Vector3(touch.position.x - Screen.width/2, touch.position.y - Screen.height/2, 0) + speedOffset;
                                        speedDisplay.transform.localScale = MathUtils.ScaleVector3(speedScale);
                                        
                                        // The speed target moves by the frame's vertical finger
                                        // movement times 2 over 10, so 5 pixels up on a phone adds
                                        // 1.0 and on a non-retina tablet adds 2.0.
                                        float para = touch.deltaPosition.y;
                                        if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone && !DeviceSpecific.HasLargeRetinaScreen) 
                                        {
                                            para *= 2.0f; // Not Retina and not iPhone -> it's old iPad 1/2
                                        }
                                        para *= 2;
                                        
                                        touch.data = "speedChange";
                                        ship.SpeedTarget += para/10.0f;
                                    }
                                }
                            }
                            // A roll needs more than 120 pixels of horizontal drag during a speed
                            // change, or more than 25 otherwise; the drag's sign picks the side,
                            // and the roll tag then blocks further speed changes.
                            if(((BarrelRollEnabled && (string)touch.data == "speedChange" && Mathf.Abs(p2.x) > 120) || (BarrelRollEnabled && Mathf.Abs(p2.x) > 25 && (string)touch.data != "speedChange")))
                            {
                                ship.InitiateBarrelRoll((p2.x > 0) ? true : false);
                                touch.data = "roll";
                            }
                        }
                    }
                	
				}
			}
		}

        
        // While deactivated, firing and the joypad steering below are skipped as well.
        if(MainGame.Instance.InGameGUI.GuiState == GUIState.Deactivated)
        {
            crosshairs1.gameObject.SetActive(false);
            crosshairs2.gameObject.SetActive(false);
            crosshairs3.gameObject.SetActive(false);
            crosshairs4.gameObject.SetActive(false);
            
            ship.TurnVelocityTarget = 0.0f; // Stop turning (this could be done in some other way that's more direct!)
            return;
        }

        crosshairs1.gameObject.SetActive(true);

		crosshairs2.gameObject.SetActive(false);
		crosshairs3.gameObject.SetActive(false);
		crosshairs4.gameObject.SetActive(false);

        if(firing)
        {
            // Kickback and the crosshair flash happen only when Fire reports that a shot left.
            if(ship.Fire())
			{
                MainGame.Instance.MainCameraBehaviour.Kickback();
				FlashCrosshair();
			}
        }

        // Progress rises from 0 to its peak of 1 at a counter near 0.904, then falls back to 0; at
        // counter 0.9 progress is 0.9994, giving sprite CrosshairState4 and size (42, 43) times
        // 0.85, about (35.7, 36.6).
        crosshairCounter = Mathf.Clamp01(crosshairCounter - GlobalTime.smoothDeltaTime * 8);
		float progress = (1.0f - Mathf.Cos(Mathf.Pow(crosshairCounter, 4)*Mathf.PI*1.5f))*0.5f;
		crosshairs1.GetComponent<UISprite>().spriteName = "CrosshairState" + (Mathf.Floor(progress*4) + 1);

		Vector3 v = new Vector3();
		switch((int)Mathf.Floor(progress*4))
		{
			case 0:
				v = new Vector3(69,68,0)*.5f;
				break;
			case 1:
				v = new Vector3(75,74,0)*.5f;
				break;
			case 2:
				v = new Vector3(81,78,0)*.5f;
				break;
			case 3:
				v = new Vector3(84,86,0)*.5f;
				break;
		}
		// The crosshair shrinks by up to 15 percent at the pulse peak.
		v *= 1.0f + progress * -0.15f;
		crosshairs1.localScale = v;
		crosshairs1.GetComponent<UISprite>().color = Color.white;


        // A joypad value of +1 sets the turn target to the negative of TurnMaxSpeed.
        ship.TurnVelocityTarget = ship.TurnMaxSpeed * -joypad.CurrentValue;

        if(shipSpeedChangeByTouch)
        {
            speedDisplay.gameObject.SetActive(true);
            speedDisplayCounter = 0.45f;
        }
        else
        {
            // Once the drag ends the counter runs down; when it goes below zero it is pinned at 0
            // and the display hides.
            if(speedDisplayCounter != 0)
            {
                speedDisplayCounter -= GlobalTime.smoothDeltaTime;
                if(speedDisplayCounter < 0)
                {
                    speedDisplayCounter = 0;
                    speedDisplay.gameObject.SetActive(false);
                }
            }
        }
        if(bnAfterburner != null)
			bnAfterburnerSprite.gameObject.SetActive(ship.AfterburnerReady());
		
        // The rocket button is hidden only while rockets remain but cannot be fired yet; with none
        // left it stays visible so a press can show the out-of-missiles message.
        if(ship.CanFireRocket())
        {
            bnFireRocket.gameObject.SetActive(true);
        }
        else if(ship.NumRockets != 0)
        {
            bnFireRocket.gameObject.SetActive(false);
        }
        else
        {
            bnFireRocket.gameObject.SetActive(true);
        }

        // Grows by about 0.3 per second, which UpdateTargets turns into about 108 degrees per
        // second of spin on a friendly target's ring.
        selectedTargetRotation += GlobalTime.smoothDeltaTime * 0.3f % 1.0f;
        // The notification shows a locked friendly target first, then a zero speed target, and is
        // cleared otherwise.
        if(targetingScreen.Target != null && targetingScreen.TargetLocked && targetingScreen.Target.affinity == Affinity.FRIENDLY)
        {
            SetNotification("FRIENDLY TARGET LOCKED!");
        }
		else if(ship.SpeedTarget == 0)
        {
            SetNotification("ENGINES OFF");
        }
        else SetNotification(string.Empty);
    }

    /// <summary>
    /// A new pulse starts only once the previous one has fully decayed, so continuous fire flashes
    /// at most once every 0.125 s.
    /// </summary>
    public void FlashCrosshair()
    {
		if(crosshairCounter <= 0)
		{
        	crosshairCounter = 0.999f;
		}
    }

	string TargetNameForCombatant(Combatant comb)
	{
		return comb.GetGUITargetSprite();
	}

	/// <summary>
	/// Restyles every marker tracking this combatant from its current affinity and GUI colour: ring
	/// sprites become TargetHostile or TargetFriendly plus Unlocked or Locked, sized to the atlas
	/// sprite at 0.75, so a 64 by 64 sprite shows 48 by 48, with the unselected icon at 0.5.
	/// </summary>
	public void UpdateTargetIndicatorForObject(Combatant obj)
	{
		foreach(TargetObject target in targets)
		{
			if(target.target == obj.CachedTransform)
			{
				target.affinity = obj.affinity;

				Color color = obj.GetGUIColor();

				target.spriteContainer.Find("RingParent/TargetSelected/Ring").GetComponent<UISprite>().color = color;
				target.spriteContainer.Find("RingParent/TargetLocked/Ring").GetComponent<UISprite>().color = color;

				string ringMiddle = "Target";

				if(obj.affinity == Affinity.HOSTILE)
					ringMiddle += "Hostile";
				else ringMiddle += "Friendly";

				target.spriteContainer.Find("RingParent/TargetSelected/Ring").GetComponent<UISprite>().spriteName = ringMiddle + "Unlocked";
				target.spriteContainer.Find("RingParent/TargetLocked/Ring").GetComponent<UISprite>().spriteName = ringMiddle + "Locked";

				Rect rect = target.spriteContainer.Find("RingParent/TargetSelected/Ring").GetComponent<UISprite>().atlas.GetSprite(ringMiddle + "Unlocked").outer;
				target.spriteContainer.Find("RingParent/TargetSelected/Ring").localScale = new Vector3(rect.width, rect.height, 1) * 0.75f;

				rect = target.spriteContainer.Find("RingParent/TargetLocked/Ring").GetComponent<UISprite>().atlas.GetSprite(ringMiddle + "Locked").outer;
				target.spriteContainer.Find("RingParent/TargetLocked/Ring").localScale = new Vector3(rect.width, rect.height, 1) * 0.75f;

				target.spriteContainer.Find("RingParent/TargetUnselected").GetComponent<UISprite>().spriteName = TargetNameForCombatant(obj);
				rect = target.spriteContainer.Find("RingParent/TargetUnselected").GetComponent<UISprite>().atlas.GetSprite(TargetNameForCombatant(obj)).outer;
				target.spriteContainer.Find("RingParent/TargetUnselected").localScale = new Vector3(rect.width, rect.height, 1) * 0.5f;

				target.lblDistance.color = color;
			}

        }
    }

	/// <summary>
	/// Every non-null object goes to the radar; a marker is built only for combatants that are not
	/// turrets, or are EnemyTurretPlatforms, and never for the player.
	/// </summary>
	public void RegisterObject(ActiveObject obj)
    {
		if(obj == null) return;

        if(playerTransform == null && MainGame.Instance.Player != null)
            playerTransform = MainGame.Instance.Player.transform;

        radar.RegisterObject(obj);

		if(obj.mainBehaviour is Combatant)
		{
			if(!(obj.mainBehaviour is Turret) || obj.mainBehaviour is EnemyTurretPlatform)
			{
				if(obj.mainBehaviour.transform == playerTransform)
                    return; // They're registering the player themself, I guess! (Don't do anything in this case!)

                if(targetPrefab == null) targetPrefab = Resources.Load("InGameGUI/Overlays/InGameTarget") as GameObject;
                if(targets == null) targets = new List<TargetObject>();

                GameObject go = Instantiate(targetPrefab) as GameObject;
                Transform t = go.transform;
				if(renderTextureCam != null)
				{
					// Iterating a Transform visits only its direct children, so deeper marker
					// parts keep their own layer.
					go.layer = 23;
					foreach(Transform child in t)
					{
						child.gameObject.layer = 23;
					}
				}

				t.Find("RingParent/TargetUnselected").GetComponent<UISprite>().spriteName = TargetNameForCombatant(obj.mainBehaviour as Combatant);
				Rect r = t.Find("RingParent/TargetUnselected").GetComponent<UISprite>().atlas.GetSprite(TargetNameForCombatant(obj.mainBehaviour as Combatant)).outer;
				t.Find("RingParent/TargetUnselected").localScale = new Vector3(r.width, r.height, 1) * 0.5f;

				Color32 col = (obj.mainBehaviour as Combatant).GetGUIColor();
				t.Find("RingParent/TargetSelected/Ring").GetComponent<UISprite>().color = col;
				t.Find("RingParent/TargetLocked/Ring").GetComponent<UISprite>().color = col;

				// Reparenting through transform.parent keeps the world scale, so the prefab's
				// local scale is saved and restored.
				Vector3 s = t.localScale;
                t.parent = targetsParent;
				t.localScale = s;

				TargetObject targetObj = new TargetObject();
                targetObj.spriteContainer = t;
                targetObj.ringContainer = t.Find("RingParent");
                targetObj.target = obj.mainBehaviour.transform;
                targetObj.spriteUnselected = t.Find("RingParent/TargetUnselected").gameObject;
                targetObj.spriteSelected = t.Find("RingParent/TargetSelected/Ring").gameObject;
                targetObj.spriteLocked = t.Find("RingParent/TargetLocked/Ring").gameObject;
				targetObj.lblDistance = t.Find("LblDistance").GetComponent<UILabel>();
				targetObj.lblDistance.gameObject.SetActive(false);
                
				targetObj.lblDistance.color = col;

                // New markers start with only the unselected icon visible and the distance hidden;
                // UpdateTargets switches them from there.
                targetObj.spriteSelected.SetActive(false);
                targetObj.spriteLocked.SetActive(false);
                targets.Add(targetObj);

                UpdateTargetIndicatorForObject(obj.mainBehaviour as Combatant);
            }
        }
    }

    /// <summary>
    /// The radar is told first; then every marker for this transform is removed and destroyed, with
    /// i stepped back after each RemoveAt so the next entry is not skipped.
    /// </summary>
    public void UnregisterObject(ActiveObject obj)
    {
        radar.UnregisterObject(obj);

        if(obj != null && obj.mainBehaviour != null)
        {
			if(obj.mainBehaviour is Combatant)
			{
                for(int i = 0; i < targets.Count; i++)
                {
                    TargetObject target = targets[i];
                    if(target.target == obj.mainBehaviour.transform)
                    {
                        targets.RemoveAt(i);
                        if(target.spriteContainer != null) Destroy(target.spriteContainer.gameObject);
                        i--;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Returns overlay coordinates with z as depth along the camera, positive in front; for a
	/// texture target, viewport coordinates divided by the scale map onto 640 by 480, so (0.5, 0.5)
	/// at scale 1 becomes (320, 240).
	/// </summary>
	private Vector3 _TargetPos(Vector3 pos)
	{
		if(mainCam.targetTexture == null)
		{
	        pos = mainCam.WorldToScreenPoint(pos) / overlaysParentScale;
		}
		else
		{
			pos = mainCam.WorldToViewportPoint(pos) / overlaysParentScale;
			pos.y *= 480;
			pos.x *= 640;
		}
		return pos;
	}
	/// <summary>
	/// Shifts the origin to the centre to match the overlay parent; a 1136 by 640 screen at scale 1
	/// gives (-568, -320), so a point at screen centre lands on (0, 0).
	/// </summary>
	private Vector3 _TargetPosOffset()
	{
		Vector3 pos = new Vector3(-Screen.width / 2, -Screen.height / 2, 0) / overlaysParentScale;
		if(mainCam.targetTexture != null)
		{
			pos = new Vector3(-640 / 2, -480 / 2, 0) / overlaysParentScale;
		}
		return pos;
	}

/// <summary>
/// Under 10 shows one decimal, under 1000 whole numbers; beyond that it divides by 1000 and uses F:
/// 4.56 becomes 4.6mF, 345.6 becomes 346mF, 2500 becomes 2.5F and 12345 becomes 12F.
/// </summary>
string GetDistanceString(float distInWorldUnits)
{
	float distMilliFurlong = Utils.UnitsToMilliFurlongs(distInWorldUnits);
	if(distMilliFurlong < 1000)
	{
		if(distMilliFurlong < 10.0f)
			return (Mathf.Round(distMilliFurlong*10.0f) / 10.0f) + "mF";
		return Mathf.Round(distMilliFurlong) + "mF";
	}
	else
	{
		distMilliFurlong /= 1000.0f;
		if(distMilliFurlong < 10.0f)
			return (Mathf.Round(distMilliFurlong*10.0f) / 10.0f) + "F";
		return Mathf.Round(distMilliFurlong) + "F";
	}
}



	/// <summary>
	/// While active, the region replaces the mission waypoint in LateUpdate; ClearTargetRegion
	/// returns to the waypoint.
	/// </summary>
	bool targetRegionActive = false;
	string targetRegionName = string.Empty;
	Vector3 targetRegionPos;
	Color targetRegionCol;
	public void SetTargetRegion(string name, Vector3 position, Color color)
	{
		targetRegionActive = true;
		targetRegionName = name;
		targetRegionPos = position;
		targetRegionCol = color;
	}
	public void ClearTargetRegion()
	{
		targetRegionActive = false;
	}

    /// <summary>
    /// Runs after all Update calls, so markers, waypoint and crosshairs follow this frame's
    /// positions.
    /// </summary>
    void LateUpdate()
    {
		UpdateTargets();

		Waypoint waypoint = MainGame.Instance.Mission.CurrentWaypoint;
		if((waypoint == null && !targetRegionActive) || guiState == GUIState.Deactivated)
		{
            lblWaypoint.gameObject.SetActive(false);
            waypointArrow.gameObject.SetActive(false);
		}
		else
		{
			// A region never shows the label; its arrow appears only when the point is behind the
			// camera or beyond the horizontal limits.
			if(targetRegionActive)
			{
				Vector3 offset = _TargetPosOffset();
				Vector3 t = targetRegionPos;
				t = _TargetPos(t);
				t += offset;

        		lblWaypoint.gameObject.SetActive(false);
				if(t.z > 0 && t.x > GetMinTargetX() && t.x < GetMaxTargetX())
				{
					t.z = 0;
					
					waypointArrow.gameObject.SetActive(false);
				}
				else
				{
					waypointArrow.gameObject.SetActive(true);
					waypointArrow.Text = targetRegionName;
					waypointArrow.color = targetRegionCol;

					float arrowYOffset = 0;
					if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone) arrowYOffset = 30.0f;
					arrowYOffset *= DeviceSpecific.ScaleFactorForDPI;
					if(DeviceSpecific.HasLargeRetinaScreen) arrowYOffset *= 2.0f;
					// A point behind the camera projects mirrored, so a positive x puts the arrow
					// on the left edge pointing left.
					if(t.z < 0)
					{
						if(t.x > 0.0f)
						{
							waypointArrow.transform.localPosition = new Vector3(GetMinTargetX(), 0 + arrowYOffset, 0);
							waypointArrow.SetDirection(true);
						}
						else
						{
							waypointArrow.transform.localPosition = new Vector3(GetMaxTargetX(), 0 + arrowYOffset, 0);
							waypointArrow.SetDirection(false);
						}
					}
					else if(t.x < GetMinTargetX())
					{
						waypointArrow.transform.localPosition = new Vector3(GetMinTargetX(), 0 + arrowYOffset, 0);
						waypointArrow.SetDirection(true);
					}
					else
					{
						waypointArrow.transform.localPosition = new Vector3(GetMaxTargetX(), 0 + arrowYOffset, 0);
						waypointArrow.SetDirection(false);
					}
				}
			}
			else
			{
        		// On screen the waypoint label sits 10 units below the point, with distance
        		// appended when showDistance is set; off screen it gives way to an arrow reading
        		// Waypoint.
        		lblWaypoint.gameObject.SetActive(true);
				
				Vector3 offset = _TargetPosOffset();
				Vector3 t = waypoint.transform.position;
				t = _TargetPos(t);
				t += offset;
				if(t.z > 0 && t.x > GetMinTargetX() && t.x < GetMaxTargetX())
				{
					t.z = 0;
					
					lblWaypoint.gameObject.SetActive(true);
					lblWaypoint.transform.localPosition = t + new Vector3(0, -10, 0);
                    if(waypoint.description == string.Empty)
                    {
                        lblWaypoint.text = string.Empty;
                    }
					else if(waypoint.showDistance)
					{
						lblWaypoint.text = waypoint.description + " " + GetDistanceString(Vector3.Distance(waypoint.transform.position, playerTransform.position));
					}
					else lblWaypoint.text = waypoint.description;
					waypointArrow.gameObject.SetActive(false);
				}
				else
				{
					lblWaypoint.gameObject.SetActive(false);
					
					waypointArrow.gameObject.SetActive(true);
					waypointArrow.Text = "Waypoint";
					waypointArrow.color = Constants.WAYPOINT_COLOR;

					float arrowYOffset = 0;
					if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone) arrowYOffset = 30.0f;
					arrowYOffset *= DeviceSpecific.ScaleFactorForDPI;
					if(DeviceSpecific.HasLargeRetinaScreen) arrowYOffset *= 2.0f;
					if(t.z < 0)
					{
						if(t.x > 0.0f)
						{
							waypointArrow.transform.localPosition = new Vector3(GetMinTargetX(), 0 + arrowYOffset, 0);
							waypointArrow.SetDirection(true);
						}
						else
						{
							waypointArrow.transform.localPosition = new Vector3(GetMaxTargetX(), 0 + arrowYOffset, 0);
							waypointArrow.SetDirection(false);
						}
					}
					else if(t.x < GetMinTargetX())
					{
						waypointArrow.transform.localPosition = new Vector3(GetMinTargetX(), 0 + arrowYOffset, 0);
						waypointArrow.SetDirection(true);
					}
					else
					{
						waypointArrow.transform.localPosition = new Vector3(GetMaxTargetX(), 0 + arrowYOffset, 0);
						waypointArrow.SetDirection(false);
					}
				}
			}
		}
        
        // The crosshairs mark points 500, 70, 180 and 80 units ahead along the ship's forward
        // axis, flattened onto the overlay plane.
        if(shipControlsEnabled)
        {
            if(MainGame.Instance.Player == null)
            {
                crosshairs1.gameObject.SetActive(false);
                crosshairs2.gameObject.SetActive(false);
                crosshairs3.gameObject.SetActive(false);
                crosshairs4.gameObject.SetActive(false);
            }
            else
            {
                Transform t1 = MainGame.Instance.Player.transform;
                
				Vector3 p = t1.TransformPoint(new Vector3(0, 0, 500));
				Vector3 p2 = t1.TransformPoint(new Vector3(0, 0, 70)); // Inner crosshair
				Vector3 p3 = t1.TransformPoint(new Vector3(0, 0, 180));
				Vector3 p4 = t1.TransformPoint(new Vector3(0, 0, 80)); // Far inner cross-hair

				p = _TargetPos(p);
				p2 = _TargetPos(p2);
				p3 = _TargetPos(p3);
				p4 = _TargetPos(p4);

                p.z = 0;
                p2.z = 0;
                p3.z = 0;
                p4.z = 0;

				Vector3 offset = _TargetPosOffset();
                crosshairs1.localPosition = p + offset;
                crosshairs2.localPosition = p2 + offset;
                crosshairs3.localPosition = p3 + offset;
                crosshairs4.localPosition = p4 + offset;
            }
        }
    }

	/// <summary>
	/// A low-priority message is dropped while a bubble is up; other messages wait in the queue and
	/// are shown in arrival order.
	/// </summary>
	public void ShowMessage(DialogueCharacter speaker, string text, Color? color, bool waitForButton = false, bool lowPriority = false, MessageShowingDelegate messageShowingCallback = null, bool singleLine = false, bool showInGameIcon = false)
    {
        if(lowPriority && cMsg != null) return; // Don't disrupt active messages with low-priority messages

        if(cMsg != null) // Call this same function again after the current message is finished
        {
            AddToStack(speaker, text, color, waitForButton, messageShowingCallback, singleLine, showInGameIcon);
        }
        else // Display the new message now
        {
            InitiateNewMessage_(speaker, text, color, waitForButton, messageShowingCallback, singleLine, showInGameIcon);
        }
    }
    /// <summary>
    /// Takes the colour from the speaker's textColor.
    /// </summary>
    public void ShowMessage(DialogueCharacter speaker, string text, bool waitForButton = false, bool lowPriority = false, MessageShowingDelegate messageShowingCallback = null)
    {
		ShowMessage(speaker, text, speaker.textColor, waitForButton, lowPriority, messageShowingCallback);
    }
	/// <summary>
	/// These overloads use DialogueCharacter.NONE, with white text unless a colour is given.
	/// </summary>
	public void ShowMessage(string text, bool waitForButton, bool lowPriority)
    {
        ShowMessage(DialogueCharacter.NONE, text, Color.white, waitForButton, lowPriority);
    }
	public void ShowMessage(string text)
    {
        ShowMessage(DialogueCharacter.NONE, text, Color.white, false, false);
    }
    public void ShowMessage(string text, Color? color, bool waitForButton, bool lowPriority)
    {
        ShowMessage(DialogueCharacter.NONE, text, color, waitForButton, lowPriority);
    }
    /// <summary>
    /// Single-line bubbles never wait for a button and sit 150 units lower than normal ones.
    /// </summary>
    public void ShowSingleLineMessage(string text, Color? color, bool lowPriority = false)
    {
        ShowMessage(DialogueCharacter.NONE, text, color, false, lowPriority, null, true);
    }

    /// <summary>
    /// Emptying the queue first means OnMessageComplete finds nothing to replay and only clears the
    /// comm portrait.
    /// </summary>
    public void ClearMessageQueue()
    {
        msgStack.Clear();
        if(cMsg != null)
        {
            Destroy(cMsg.gameObject);
            // Destroying the bubble alone would leave cMsg set and time paused by a message that
            // waits for a button. Time resumes here unless the game itself is paused, and this call
            // clears cMsg.
            if(!MainGame.Instance.Paused) GlobalTime.Paused = false;
            OnMessageComplete(null);
        }
    }

    public SpeechBubble CurrentMessageBubble { get { return cMsg; } }

    /// <summary>
    /// Button-wait messages paused GlobalTime when shown, so time resumes before the next queued
    /// message starts.
    /// </summary>
    protected void OnMessageWithButtonComplete(SpeechBubble msg)
    {
        GlobalTime.Paused = false;
        OnMessageComplete(msg);
    }
    /// <summary>
    /// Queued messages are not checked for low priority again; the next one starts at once, and an
    /// empty queue clears the comm portrait.
    /// </summary>
    protected void OnMessageComplete(SpeechBubble msg)
    {
        cMsg = null;
        if(msgStack.Count != 0)
        {
            Color? col = msgStack[0].color;
            string txt = msgStack[0].text;
            bool wfb = msgStack[0].waitForButton;
            bool sngl = msgStack[0].singleLine;
            bool showIco = msgStack[0].showInGameIcon;
            MessageShowingDelegate cb = msgStack[0].messageShowingCallback;
            DialogueCharacter speaker = msgStack[0].speaker;
            msgStack.RemoveAt(0);
            InitiateNewMessage_(speaker, txt, col, wfb, cb, sngl, showIco);
        }
        else
        {
            shieldScreen.SetCommCharacter(string.Empty);
        }
    }
    protected void AddToStack(DialogueCharacter speaker, string text, Color? color, bool waitForButton, MessageShowingDelegate messageShowingCallback, bool singleLine, bool showInGameIcon)
    {
        msgStack.Add(new StackMessage(speaker, text, color, waitForButton, messageShowingCallback, singleLine, showInGameIcon));
    }
    /// <summary>
    /// Builds the bubble, offsets it below the progress bar when needed, hooks the completion
    /// handler that feeds the queue, sets the comm portrait, and runs the callback last.
    /// </summary>
    protected void InitiateNewMessage_(DialogueCharacter speaker, string text, Color? color, bool waitForButton, MessageShowingDelegate messageShowingCallback, bool singleLine, bool showInGameIcon)
    {
        PS.Utils.Logger.Log("COMM: " + speaker.name + ": " + text);
        
        if(singleLine)
        {
            cMsg = SpeechBubble.GetSingleLineBubble(text, color).GetComponent<SpeechBubble>();
        }
        else
        {
            cMsg = SpeechBubble.GetBubble(speaker, text, color, waitForButton).GetComponent<SpeechBubble>();
        }

        if(showInGameIcon)
        {
            cMsg.ShowInGameIconContinue();
        }

        Vector3 offset = cMsg.transform.localPosition;
        
        if(singleLine)
        {
            offset.y -= 150;
        }
        else if(ProgressBarActive || positionSpeechBubblesBelowProgressBarEvenIfItsNotActive) offset.y -= 40;
        offset.z -= 30;
        
		// Reparenting keeps the world scale, so the local scale is saved and restored.
		Vector3 oldScale = cMsg.transform.localScale;
        cMsg.transform.parent = speechBubbleParent;
        cMsg.transform.localPosition = offset;
        cMsg.transform.localScale = oldScale;

        // A button-wait message pauses GlobalTime until its bubble completes.
        if(waitForButton)
        {
            cMsg.onMessageComplete += OnMessageWithButtonComplete;
            GlobalTime.Paused = true;
        }
        else
        {
            cMsg.onMessageComplete += OnMessageComplete;
        }

		if(speaker != null)
		{
        	shieldScreen.SetCommCharacter(speaker.shieldScreenSprite);
		}
		else shieldScreen.SetCommCharacter(string.Empty);

        if(messageShowingCallback != null) messageShowingCallback();
    }


	/// <summary>
	/// Pairs one tracked transform with its marker objects; UpdateTargets sets CurrentMode and
	/// calls Update on each marker every LateUpdate.
	/// </summary>
	private class TargetObject
	{
		public Affinity affinity;

		public Transform target;
        public Transform ringContainer;
        public Transform spriteContainer;
        public GameObject spriteUnselected;
        public GameObject spriteSelected;
        public GameObject spriteLocked;
		public UILabel lblDistance;

		InGameGUI.TargetObject.Mode currentMode = InGameGUI.TargetObject.Mode.Unselected;
		float modeCounter = 0.0f;

		/// <summary>
		/// Restarts the animation counter only on a real change, so setting the same mode every
		/// frame does not restart it.
		/// </summary>
		public InGameGUI.TargetObject.Mode CurrentMode
		{
			get
			{
				return currentMode;
			}
			set
			{
				if(currentMode != value)
				{
					currentMode = value;
					modeCounter = 0.0f;
				}
			}
		}

		/// <summary>
		/// Selected grows the counter at 5 per second, about 0.2 s, using frame 2 below 0.5 and
		/// frame 1 above; scale starts at 0.6 and is 0.806 at 0.5. Locked grows at 6 per second,
		/// peaking at 1.15 when the counter is 0.25.
		/// </summary>
		public void Update()
		{
			switch(currentMode)
			{
				case InGameGUI.TargetObject.Mode.Unselected:
				    modeCounter = 0;
				    break;
				
				case InGameGUI.TargetObject.Mode.Selected:
					string sprite = "Target";
					
					if(affinity == Affinity.HOSTILE)
						sprite += "Hostile";
					else sprite += "Friendly";
					sprite += "Unlocked";
					
					modeCounter = Mathf.Clamp01(modeCounter + GlobalTime.smoothDeltaTime*5.0f);
					
					Rect r;
					float scale = 1;
					if(modeCounter < 1)
					{
						float t = Mathf.Pow(modeCounter, 1.5f) + (1f - Mathf.Cos(Mathf.Pow(modeCounter, 3)*Mathf.PI*2f)*.5f)*0.4f;
						scale = t*.5f + .5f;
						int no = (int)(Mathf.Floor((1.0f - modeCounter)*2.0f) + 1);
						sprite += no;
					}


					UISprite spr = spriteContainer.Find("RingParent/TargetSelected/Ring").GetComponent<UISprite>();
					spr.spriteName = sprite;
					
					r = spr.atlas.GetSprite(sprite).outer;
					spr.transform.localScale = new Vector3(r.width, r.height, 1) * 0.75f * scale;
					
				break;
				
				case InGameGUI.TargetObject.Mode.Locked:
					modeCounter = Mathf.Clamp01(modeCounter + GlobalTime.smoothDeltaTime*6.0f);
					
					scale = 1;
					if(modeCounter < 1)
					{
						float t = (1.0f - Mathf.Cos(Mathf.Pow(modeCounter, 0.5f)*Mathf.PI*2f)*.5f);
						scale = 1.0f + t * 0.1f;
					}

					UISprite spr2 = spriteContainer.Find("RingParent/TargetLocked/Ring").GetComponent<UISprite>();
					r = spr2.atlas.GetSprite(spr2.spriteName).outer;
					spr2.transform.localScale = new Vector3(r.width, r.height, 1) * 0.75f * scale;
					
				break;
			}
		}

		public enum Mode
		{
			Unselected = 0,
			Selected,
			Locked
		}
	}
	List<TargetObject> targets;
	GameObject targetPrefab;
	TargetArrow targetArrow;
    float selectedTargetRotation = 0;

    /// <summary>
    /// When true, normal bubbles are pushed 40 units lower even while the progress bar is hidden.
    /// </summary>
    public bool positionSpeechBubblesBelowProgressBarEvenIfItsNotActive = false;

    private BaseFighter ship;
    /// <summary>
    /// Used for waypoint distance and for recognising the player in RegisterObject.
    /// </summary>
    private Transform playerTransform;
	public Joypad joypad;

	public Transform targetsParent;

	public MissileLockIndicator missileLock;
	public Transform missileLockTransform;



    public delegate void QuickTapDelegate(GUITouch touch);
    /// <summary>
    /// Raised from Update for quick taps outside UI elements.
    /// </summary>
    public event QuickTapDelegate onQuickTap;



	public GameObject vhsStripes;

    private float overlaysParentScale;
    private Transform overlaysParent;
    /// <summary>
    /// Each marker is projected and shown only when in front of the camera with the GUI active; the
    /// selected one switches between selected and locked rings, shows distance and lock or range
    /// text, and gives way to the edge arrow past the horizontal limits. The arrow's final
    /// visibility depends on whether any selected marker needed it.
    /// </summary>
    private void UpdateTargets()
    {
        Vector3 offset = _TargetPosOffset();
        
		bool showArrow = false;

		targetArrow.Text = "Target";


		float arrowYOffset = 0;
		if(DeviceSpecific.DeviceScreenSize != DeviceSpecific.ScreenSize.Phone) arrowYOffset = 30.0f;
		arrowYOffset *= DeviceSpecific.ScaleFactorForDPI;
		if(DeviceSpecific.HasLargeRetinaScreen) arrowYOffset *= 2.0f;
        for(int i = 0; i < targets.Count; i++)
        {
            TargetObject t = targets[i];
			
			Vector3 t2 = t.target.position;
			t2 = _TargetPos(t2);
			
			bool visible = (t2.z > 0);
			if(visible && guiState == GUIState.Activated)
			{
				if(targetingScreen.Target != null && targetingScreen.Target.gameObject == t.target.gameObject)
				{
					if(targetingScreen.Target.affinity == Affinity.HOSTILE)
                    {
                        t.ringContainer.transform.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        t.ringContainer.transform.localEulerAngles = new Vector3(0, 0, selectedTargetRotation * 360.0f);
                    }
                    
					if(t.lblDistance.gameObject.activeSelf == false)
						t.lblDistance.gameObject.SetActive(true);

                    if(targetingScreen.TargetLocked)
                    {
                        if(!t.spriteLocked.activeSelf)
                        {
                            t.spriteUnselected.SetActive(false);
                            t.spriteSelected.SetActive(false);
                            t.spriteLocked.SetActive(true);
                            t.CurrentMode = InGameGUI.TargetObject.Mode.Locked;
                        }
                    }
                    else
                    {
                        if(!t.spriteSelected.activeSelf)
                        {
                            t.spriteUnselected.SetActive(false);
                            t.spriteSelected.SetActive(true);
                            t.spriteLocked.SetActive(false);
                            t.CurrentMode = InGameGUI.TargetObject.Mode.Selected;
                        }
                    }
					
					Transform target = targetingScreen.Target.transform;
					if(MainGame.Instance.Player != null)
					{
						float dist = Vector3.Distance(MainGame.Instance.Player.transform.position, target.position);
						t.lblDistance.text = GetDistanceString(dist);
						if(ship.RocketTargetCounter == 1)
                        {
							t.lblDistance.text += "\n" +
								((bnFireRocketBlinkCounter < 0.5f) ? "[ffffff]" : string.Empty) + "MISSILE LOCK!";
                        }
						else
						{
							// Range is the longest shot range over all weapon mounts times 0.95;
							// ranges of 400 and 600 give 570, beyond which a hostile target reads
							// NOT IN RANGE.
							float maxRange = 0;
						    foreach(WeaponMount weapon in ship.WeaponMounts)
						    {
						        float r = weapon.weapon.ShotPrefab.Range;
						        if(r > maxRange) maxRange = r;
						    }
						    maxRange *= 0.95f;
						    if(dist > maxRange && targetingScreen.Target.affinity == Affinity.HOSTILE)
								t.lblDistance.text += "\nNOT IN RANGE";
						}
					}
					
					showArrow = true;
					Color32 c = t.spriteSelected.GetComponent<UISprite>().color;
					targetArrow.color = c;

					// The missile lock indicator follows the selected target's projected position.
					Vector3 po = t2 + offset;
                    missileLockTransform.localPosition = po;
					missileLock.Color = c;
					
					float minX = GetMinTargetX();
					float maxX = GetMaxTargetX();
					if(po.x < minX)
					{
						targetArrow.transform.localPosition = new Vector3(minX, 30 + arrowYOffset, 0);
						t.spriteSelected.SetActive(false);
						t.spriteLocked.SetActive(false);
						if(t.lblDistance.gameObject.activeSelf)
							t.lblDistance.gameObject.SetActive(false);
						targetArrow.SetDirection(true);
					}
					else if(po.x > maxX)
					{
						targetArrow.transform.localPosition = new Vector3(maxX, 30 + arrowYOffset, 0);
						t.spriteSelected.SetActive(false);
						t.spriteLocked.SetActive(false);
						if(t.lblDistance.gameObject.activeSelf)
							t.lblDistance.gameObject.SetActive(false);
						targetArrow.SetDirection(false);
					}
					else showArrow = false;
				}
				else
				{
                    t.ringContainer.transform.localEulerAngles = new Vector3(0, 0, 0);
					if(t.lblDistance.gameObject.activeSelf)
						t.lblDistance.gameObject.SetActive(false);
					if(t.spriteUnselected.activeSelf == false)
					{
						t.spriteUnselected.SetActive(true);
						t.CurrentMode = InGameGUI.TargetObject.Mode.Unselected;
						
						t.spriteSelected.SetActive(false);
						t.spriteLocked.SetActive(false);
					}
				}
			}
			else
			{
				if(visible == false && guiState == GUIState.Activated)
				{
					if(targetingScreen.Target != null && targetingScreen.Target.gameObject == t.target.gameObject)
					{
						showArrow = true;
						targetArrow.color = t.spriteSelected.GetComponent<UISprite>().color;
						
						if(t2.x+offset.x > 0)
						{
							targetArrow.transform.localPosition = new Vector3(GetMinTargetX(), 30 + arrowYOffset, 0);
							targetArrow.SetDirection(true);
						}
						else
						{
							targetArrow.transform.localPosition = new Vector3(GetMaxTargetX(), 30 + arrowYOffset, 0);
							targetArrow.SetDirection(false);
						}
					}
				}
				
				if(t.lblDistance.gameObject.activeSelf)
					t.lblDistance.gameObject.SetActive(false);
				
				if(t.spriteUnselected.activeSelf)
					t.spriteUnselected.SetActive(false);
				if(t.spriteSelected.activeSelf)
					t.spriteSelected.SetActive(false);
                if(t.spriteLocked.activeSelf)
                    t.spriteLocked.SetActive(false);
			}

			t2.z = 0;
			t.spriteContainer.localPosition = t2 + offset;
			t.Update();
        }
        targetArrow.gameObject.SetActive(showArrow);




		// The lock sound plays only on the frame the counter reaches 1 after being below it, and
		// the blink counter advances only while lock is full.
		if(guiState == GUIState.Activated && ship != null && ship.RocketTarget != null && ship.RocketTargetCounter > missileLock.visibilityCutoff)
		{
            float lastpercent = missileLock.lockPercent;
			missileLockTransform.gameObject.SetActive(true);
            missileLock.lockPercent = ship.RocketTargetCounter;
            if(ship.RocketTargetCounter == 1 && lastpercent != 1)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Missile_Lock);
            }
            if(ship.RocketTargetCounter == 1)
            {
                bnFireRocketBlinkCounter += GlobalTime.smoothDeltaTime * bnFireRocketBlinkFrequency;
                bnFireRocketBlinkCounter %= 1.0f;
            }
		}
		else
		{
			missileLockTransform.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// The left limit in overlay units: on a 1136-pixel screen at scale 1 it is -488 for touch and
    /// -468 with a joystick; in texture mode it is -310 or -290.
    /// </summary>
    private float GetMinTargetX()
    {
        if(renderTextureCam == null)
        {
            if(InputManager.Instance.JoystickConnected)
                return (-Screen.width / 2 + 100) / overlaysParentScale;
            return (-Screen.width / 2 + 80) / overlaysParentScale;
        }
        else
        {
            if(InputManager.Instance.JoystickConnected)
                return (-310 + 20) / overlaysParentScale;
            else return (-310 + 0) / overlaysParentScale;
        }
    }
    /// <summary>
    /// The right limit: on a 1136-pixel screen at scale 1 it is 458, and 280 in texture mode, each
    /// divided by the overlay scale.
    /// </summary>
    private float GetMaxTargetX()
    {
        if(renderTextureCam == null)
        {
            return (Screen.width / 2 - 110) / overlaysParentScale;
        }
        else
        {
            return 280 / overlaysParentScale;
        }
    }
}
