/*
 * Reads keyboard and joystick each frame and turns them into flight commands on the player's ship
 * and presses on in-game GUI buttons. One instance, kept across scene loads, is reached through
 * Instance, which creates it on demand; Awake installs the joystick bindings into the static
 * fields that Update reads. Update also polls for joystick connection changes and raises
 * onJoystickConnectionChanged, then returns early when there is no player ship or the GUI has
 * flight controls off.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public delegate void JoystickConnectionChangedHandler(bool connected);
    public event JoystickConnectionChangedHandler onJoystickConnectionChanged;

    private BaseFighter Ship;

    private static InputManager instance;

    #region Input Key Bindings
    //Joystick Bindings
    public static string JOYSTICK_ROLL_LEFT = "Axis 5";
    public static KeyCode JOYSTICK_ROLL_LEFT_ALT = KeyCode.JoystickButton0;
    public static string JOYSTICK_ROLL_RIGHT = "Axis 6";
    public static KeyCode JOYSTICK_ROLL_RIGHT_ALT = KeyCode.JoystickButton0;
    public static string JOYSTICK_STEERING_AXIS = "Axis 1";
    public static string JOYSTICK_ACCELERATION_AXIS = "Axis 2";
    public static KeyCode JOYSTICK_FIRE_MAIN = KeyCode.JoystickButton16;
    public static KeyCode JOYSTICK_TURBO = KeyCode.JoystickButton17;
	public static KeyCode JOYSTICK_FIRE_SECONDARY = KeyCode.JoystickButton18;
    public static KeyCode JOYSTICK_FFWD = KeyCode.JoystickButton19;
    public static KeyCode JOYSTICK_SKIP_BUBBLE = KeyCode.JoystickButton13;
    public static KeyCode JOYSTICK_LOCK_TARGET = KeyCode.JoystickButton14;
    public static KeyCode JOYSTICK_PAUSE = KeyCode.JoystickButton15;

    public static KeyCode JoystickSubmitKeyCode = KeyCode.JoystickButton16;
    public static KeyCode JoystickCancelKeyCode = KeyCode.JoystickButton17;
    #endregion

    public static InputManager Instance
    {
        get
        {
            // Creating the object runs Awake during AddComponent, which already stores the
            // instance; GetComponent then returns that same component.
            if (instance == null)
            {
                GameObject newGameObject = new GameObject("InputManager");
                newGameObject.AddComponent<InputManager>();
                instance = newGameObject.GetComponent<InputManager>();
            }
            return instance;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return instance != null;
        }
    }

    /// <summary>
    /// Stored as 1 or 0 under a PlayerPrefs key and saved at once, so the flag survives a restart;
    /// a missing key reads as false.
    /// </summary>
    public bool PlayerHasBeenTaughtJoypadControls
    {
        get
        {
            return PlayerPrefs.GetInt("JoypadControlsShown", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("JoypadControlsShown", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool PlayerHasBeenTaughtTouchControls
    {
        get
        {
            return PlayerPrefs.GetInt("TouchControlsShown", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("TouchControlsShown", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    
    #region [Gamepad Instance]
    public void InitializeForCurrentPlatform()
    {
    }
    #endregion

    /// <summary>
    /// Set only by the polling in Update, so it reads false before the first poll.
    /// </summary>
    public bool JoystickConnected
    {
        get
        {
            return joystickConnected;
        }
    }

    /// <summary>
    /// Reports the same value as JoystickConnected.
    /// </summary>
    public bool ExtendedJoystickConnected
    {
        get
        {
            return JoystickConnected;
        }
    }
    
    private void Awake()
    {        
        // The first copy registers itself as the static instance; a second copy only logs the error.
        if (instance != null && instance != this)
        {
            PS.Utils.Logger.LogError("More than one InputManager is present in the scene!");
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
        // These assignments replace the field initializers each time an InputManager wakes, so the
        // initial values above hold only until then.
        JOYSTICK_FIRE_MAIN = KeyCode.JoystickButton0;
        JoystickSubmitKeyCode = KeyCode.JoystickButton0;
        JoystickCancelKeyCode = KeyCode.JoystickButton1;
        JOYSTICK_TURBO = KeyCode.JoystickButton1;
        JOYSTICK_FFWD = KeyCode.JoystickButton3;
        JOYSTICK_FIRE_SECONDARY = KeyCode.JoystickButton2;
        JOYSTICK_STEERING_AXIS = "Axis 1";
        JOYSTICK_ACCELERATION_AXIS = "Axis 2";
        JOYSTICK_ROLL_LEFT = "Axis 7";
        JOYSTICK_ROLL_LEFT_ALT = KeyCode.JoystickButton8;
        JOYSTICK_ROLL_RIGHT = "Axis 8";
        JOYSTICK_ROLL_RIGHT_ALT = KeyCode.JoystickButton9;
        JOYSTICK_SKIP_BUBBLE = KeyCode.JoystickButton4;
        JOYSTICK_LOCK_TARGET = KeyCode.JoystickButton5;
        JOYSTICK_PAUSE = KeyCode.JoystickButton10;
    }
    
    void Start()
    {

    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only resuming (pauseStatus false) reports an app open to Upsight; going to the
        // background sends nothing.
        if (pauseStatus == false)
        {
            Upsight.requestAppOpen();
        }
    }

    private float joystickCounter;
    private bool joystickConnected;
    private void Update()
    {
        // Polls at most every 0.3 s of Unity frame time; joystickCounter starts at 0, so the first
        // frame polls at once, and the event fires only on a change.
        joystickCounter -= Time.smoothDeltaTime;
        if (joystickCounter < 0)
        {
            joystickCounter = 0.3f;
            var connected = Input.GetJoystickNames().Length > 0;
            if (connected != joystickConnected)
            {
                joystickConnected = connected;
                if (onJoystickConnectionChanged != null)
                {
                    onJoystickConnectionChanged(joystickConnected);
                }
            }
        }

        // When MainGame is absent, Ship keeps whatever it held before.
        if (MainGame.Instance != null) {
            Ship = MainGame.Instance.Player;
        }
        // Bubble skip and target lock are read before the null-ship check, so they work without a
        // player, and only where MainGame exists.
        if (MainGame.Instance != null && (Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(JOYSTICK_SKIP_BUBBLE)))
        {
            if (MainGame.Instance.InGameGUI.CurrentMessageBubble != null)
            {
                MainGame.Instance.InGameGUI.CurrentMessageBubble.OnPress(true);
            }
        }

        if (MainGame.Instance != null && (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(JOYSTICK_LOCK_TARGET)))
        {
            if (MainGame.Instance.InGameGUI.targetingScreen.BnLockGO.active)
            {
                MainGame.Instance.InGameGUI.targetingScreen.OnLockButtonPress(null, true);
            }
        }
        // These three early returns skip every flight control below, including turning, speed,
        // guns and pause.
        if (Ship == null)
        {
            return;
        }

        if (MainGame.Instance.InGameGUI.GuiState == InGameGUI.GUIState.Deactivated)
        {
            return;
        }

        if (MainGame.Instance.InGameGUI.shipControlsEnabled == false)
        {
            return;
        }
        float yawDesiderata = 0; //В какую сторону надо крутиться? -1 - вправо, 0 - не вращаться, 1 - влево
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            yawDesiderata += 1;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            yawDesiderata -= 1;
        }

        // The tractor beam follows the T key each frame: on while held, off otherwise.
        TraktorBeam tractorRepair = Ship.GetComponent<TraktorBeam>();
        if (tractorRepair != null)
        {
            if (Input.GetKey(KeyCode.T))
            {
             
                tractorRepair.turnedOn = true;
            }
            else
            {
                tractorRepair.turnedOn = false;
            }

        }

        // Keys and stick both add to TurnVelocityTarget, so an arrow key plus full stick the same
        // way adds twice TurnMaxSpeed in one frame.
        Ship.TurnVelocityTarget += yawDesiderata * Ship.TurnMaxSpeed;




        // Joypad sensitivity is raised to 0.75 and remapped through RangeToRange with bounds 0..1
        // and 4..0.5; the result is the exponent applied to stick deflection below.
        float responsivityPower = Mathf.Pow(GameStateManager.Instance.JoypadSensitivity, 0.75f);
        responsivityPower = MathUtils.RangeToRange(responsivityPower, 0, 1, 4, 0.5f, true);

        float yaw = -Input.GetAxis(JOYSTICK_STEERING_AXIS);

        // Shapes deflection while keeping its sign: with exponent 2 a deflection of 0.5 gives
        // 0.25, with exponent 0.5 it gives about 0.71, and full deflection stays 1.
        yaw = Mathf.Pow(Mathf.Abs(yaw), responsivityPower) * Mathf.Sign(yaw);
        Ship.TurnVelocityTarget += yaw * Ship.TurnMaxSpeed;




        // An axis counts as pressed above 0.3, or when its alternate button is held.
        bool rollLeft = Input.GetAxis(JOYSTICK_ROLL_LEFT) > 0.3f || Input.GetKey(JOYSTICK_ROLL_LEFT_ALT);
        bool rollRight = Input.GetAxis(JOYSTICK_ROLL_RIGHT) > 0.3f || Input.GetKey(JOYSTICK_ROLL_RIGHT_ALT);
        if (MainGame.Instance.inGameGUI.BarrelRollEnabled)
        {
            // The A and D keys roll regardless; the stick rolls only when one side alone is
            // pressed, since both together go to the hyperjump button below.
            if (Input.GetKey(KeyCode.A) || (rollLeft && !rollRight))
            {
                Ship.InitiateBarrelRoll(false);
            }
        }

        if (MainGame.Instance.inGameGUI.BarrelRollEnabled)
        {
            if (Input.GetKey(KeyCode.D) || (rollRight && !rollLeft))
            {
                Ship.InitiateBarrelRoll(true);
            }
        }

        // Holding both rolls presses the hyperjump button every frame while it stays active.
        if (rollLeft && rollRight && MainGame.Instance.InGameGUI.bnHyperjump.active)
        {
            MainGame.Instance.inGameGUI.OnPressed(MainGame.Instance.inGameGUI.bnHyperjump.gameObject, false);
        }

        if (Input.GetKey(KeyCode.Q))
        {
            Ship.InitiateUTurn(false);
        }

        if (Input.GetKey(KeyCode.E))
        {
            Ship.InitiateUTurn(true);
        }

        // Each held direction moves the target by twice SpeedMax per second, so with SpeedMax 50
        // and a 0.02 s frame it changes by 2; the stick must pass ±0.85.
        var speedDesiderata = Ship.SpeedTarget;
        var changedSpeedDesiderata = false;

        if (MainGame.Instance.inGameGUI.ChangeSpeedEnabled)
        {

            if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis(JOYSTICK_ACCELERATION_AXIS) <= -0.85f)
            {
                // Uses Unity's Time.smoothDeltaTime, not GlobalTime's, so the rate ignores
                // fast-forward.
                speedDesiderata -= Ship.SpeedMax * 2 * Time.smoothDeltaTime;
                changedSpeedDesiderata = true;
            }
        }

        if (MainGame.Instance.inGameGUI.ChangeSpeedEnabled)
        {

            if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis(JOYSTICK_ACCELERATION_AXIS) >= 0.85f)
            {
                speedDesiderata += Ship.SpeedMax * 2 * Time.smoothDeltaTime;
                changedSpeedDesiderata = true;
            }
        }

        // SpeedTarget is written back only after input, so values set elsewhere are left alone
        // when nothing is held; holding up and down together cancels out.
        if (changedSpeedDesiderata)
        {
            Ship.SpeedTarget = speedDesiderata;
        }

        if (MainGame.Instance.inGameGUI.GunsEnabled)
        {
            if (Input.GetKey(KeyCode.Space) ||
                Input.GetKey(JOYSTICK_FIRE_MAIN))
            {
                // Fire is called every frame the key is held, and the crosshair flashes only when
                // it returns true.
                if (Ship.Fire())
                {
                    MainGame.Instance.InGameGUI.FlashCrosshair();
                }
            }
        }

        // Fire secondary weapon
        if (Input.GetKeyDown(JOYSTICK_FIRE_SECONDARY))
        {
            MainGame.Instance.inGameGUI.OnPressed(MainGame.Instance.inGameGUI.bnFireRocket.gameObject, true);
        }

        // Fast-forward mirrors the button: press sends true, release sends false to the GUI
        // handler.
        if (Input.GetKeyDown(JOYSTICK_FFWD))
        {
            MainGame.Instance.inGameGUI.OnPressed(MainGame.Instance.inGameGUI.bnFFWD.gameObject, true);
        }

        if (Input.GetKeyUp(JOYSTICK_FFWD))
        {
            MainGame.Instance.inGameGUI.OnPressed(MainGame.Instance.inGameGUI.bnFFWD.gameObject, false);
        }

        if (MainGame.Instance.inGameGUI.TurboEnabled)
        {
            if(Input.GetKey(KeyCode.Tab) || Input.GetKey(JOYSTICK_TURBO))
            {
                Ship.StartAfterburner();
            }
        }

        // Pause fires on key release, not press.
        if (Input.GetKeyUp(InputManager.JOYSTICK_PAUSE))
        {
            MainGame.Instance.inGameGUI.Pause();
        }
    }

    void OnGUI()
    {
    }
}
