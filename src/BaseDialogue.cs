/*
 * Runs a scripted story scene in which characters stand in named slots over a swappable
 * background, speak through speech bubbles, and the viewer taps to advance, holds to fast-forward
 * or presses a skip button to leave. Awake sets up scaling and starts the BeginDialogue coroutine,
 * which subclasses override with their own script built from the Say, Silence, Pause,
 * SetEnvironment and character-staging calls. Those coroutines coordinate through shared flags
 * (currentlySkipping, currentlyPaused, touchAndHoldCounter) that OnButtonPressed and Update set
 * from touch and joystick input. Most waits poll for running iTween animations, so staging calls
 * start tweens and the following coroutine waits for them to finish. EndStory loads nextScene and
 * destroys this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PS.Utils;
using UnityEngine;

public class BaseDialogue : MonoBehaviour
{
    /// <summary>
    /// Backgrounds a script can switch to; each value except None has a prefab path in
    /// environmentPaths.
    /// </summary>
    protected enum StoryEnvironment
    {
        None,
        DinoShip,
        Bar,
        Briefing,
        ShuttleInterior,
        ShuttleExterior,
        ShuttleRotatingTape,
        DrDrOffice,
        Hangar,
        Quarters,
        QuartersIntro,
        Credits,
        PSA
    };

    #region Fields & Properties

    /// <summary>
    /// Optional third argument to Say: the new speaker does not wait for the previous speaker's
    /// tweens to finish.
    /// </summary>
    public const string SPECIAL_INTERRUPT = "interrupt";
    /// <summary>
    /// Optional third argument to Say: hides the bubble's arrow.
    /// </summary>
    public const string SPECIAL_NO_BUBBLE_ARROW = "no bubble arrow";

    protected GameObject overlayTint;
    protected GameObject dimmer;
    /// <summary>
    /// Seconds the tap area has been held; -1 means no press is in progress. Update adds time while
    /// it is not -1.
    /// </summary>
    protected float touchAndHoldCounter = -1;
    /// <summary>
    /// A release before this many seconds counts as a tap; holding longer fast-forwards (see
    /// Update).
    /// </summary>
    protected float touchAndHoldThreshold = .3f;
    /// <summary>
    /// Set by Say when a press is still down as a bubble finishes its intro, so the release of that
    /// press does not count as a new tap.
    /// </summary>
    protected bool ignoreNextTouchRelease = false;
    protected bool currentlySkipping = false;
    protected bool currentlyPaused = false;

    public string nextScene;

    protected List<StorySlot> storySlots;
    protected GameObject dialogueTexturePrefab;

    protected Dictionary<string, DialogueTexture> dialogueTextures;
    protected Dictionary<DialogueCharacter, GameObject> dialogueCharacters;

    protected bool speechBubbleCurrentlyActive;
    protected DialogueCharacter activeSpeaker;
    /// <summary>
    /// Local units a character is shifted off its slot when it enters or leaves with animation.
    /// </summary>
    protected float offStageOffset = 400;
    /// <summary>
    /// End value of the value tween run when someone becomes the active speaker; ClearActiveSpeaker
    /// tweens it back to 1.
    /// </summary>
    protected float backgroundTintOnActiveSpeaker = .5f;

    protected bool storyEnded = false;

    protected GameObject environmentParent;
    protected StoryEnvironment currentEnvironment;
    protected GameObject currentEnvironmentGO;
    /// <summary>
    /// Resource paths for each environment; None has no entry, so loading or switching to it throws
    /// KeyNotFoundException.
    /// </summary>
    protected Dictionary<StoryEnvironment, string> environmentPaths = new Dictionary<StoryEnvironment, string>
    {
        {StoryEnvironment.DinoShip, Constants.PREFAB_ENVIRONMENT_DINO_SHIP},
        {StoryEnvironment.Bar, Constants.PREFAB_ENVIRONMENT_BAR},
        {StoryEnvironment.ShuttleRotatingTape, "Story/Environments/EnvironmentShuttleRotatingTape"},
        {StoryEnvironment.ShuttleInterior, "Story/Environments/EnvironmentShuttleInterior"},
        {StoryEnvironment.ShuttleExterior, "Story/Environments/EnvironmentShuttleExterior"},
        {StoryEnvironment.Briefing, Constants.PREFAB_ENVIRONMENT_BRIEFING},
        {StoryEnvironment.DrDrOffice, Constants.PREFAB_ENVIRONMENT_DR_DR_OFFICE},
        {StoryEnvironment.Hangar, Constants.PREFAB_ENVIRONMENT_HANGAR},
        {StoryEnvironment.Quarters, Constants.PREFAB_ENVIRONMENT_QUARTERS},
        {StoryEnvironment.QuartersIntro, Constants.PREFAB_ENVIRONMENT_QUARTERS_INTRO},
        {StoryEnvironment.Credits, Constants.PREFAB_ENVIRONMENT_CREDITS},
        {StoryEnvironment.PSA, Constants.PREFAB_ENVIRONMENT_PSA},
    };
    private Dictionary<StoryEnvironment, GameObject> loadedEnvironments = new Dictionary<StoryEnvironment, GameObject>();
    /// <summary>
    /// First-seen local position of each foreground slot, so that repeated SetEnvironment calls
    /// apply the aspect-ratio offset to the original position instead of adding it again.
    /// </summary>
    private Dictionary<StorySlot, Vector3> slotBasePositions = new Dictionary<StorySlot, Vector3>();

    private UIAnchor.Side bnSkipAnchorSide;
    protected bool dimmerOn = false;
    /// <summary>
    /// Environment scale relative to this object's scale, computed in Awake.
    /// </summary>
    protected float parentScale;

    /// <summary>
    /// Seconds left before joystick submit input is read again; Update counts it down to zero.
    /// </summary>
    protected float joystickPressTimeOut = 0;

    #endregion

    #region Public Methods

    /// <summary>
    /// Resizes the skip button to its new text: the printed width in local units plus 70 becomes
    /// the background's x scale, e.g. a width of 100 gives 170. The collider takes the same size so
    /// the hit area matches, and the anchor is reapplied because its offset depends on the collider
    /// size.
    /// </summary>
    protected void SetSkipButtonText(string text)
    {
        Transform skipButton = transform.FindChild("Controls/BnSkipAnchor/BnSkip");
        UILabel skipLabel = skipButton.GetComponentInChildren<UILabel>();
        skipLabel.text = text;
        float width = skipLabel.font.CalculatePrintedSize(text, false, UIFont.SymbolStyle.None).x * skipLabel.transform.localScale.x;
        Transform skipLabelBackground = skipButton.Find("Background");
        Vector3 skipLabelBackgroundScale = skipLabelBackground.localScale;
        skipLabelBackgroundScale.x = width + 70;
        skipLabelBackground.localScale = skipLabelBackgroundScale;
        skipButton.GetComponent<BoxCollider>().size = skipLabelBackgroundScale;
        SetSkipButtonAnchor(bnSkipAnchorSide);
    }

    /// <summary>
    /// Anchors the skip button to a screen side and offsets it inward by half its collider plus a
    /// 20-unit margin. For TopRight with a 170x60 collider the offset is (105, 50), so the button
    /// sits at (-105, -50, -200). Left, Right, Top and Bottom move it along only one axis, and
    /// Center leaves it at the anchor.
    /// </summary>
    protected void SetSkipButtonAnchor(UIAnchor.Side side)
    {
        UIAnchor anchor = transform.FindChild("Controls/BnSkipAnchor").GetComponent<UIAnchor>();
        anchor.transform.localScale = MathUtils.ScaleVector3(DeviceSpecific.MainUIScale);
        anchor.side = side;
        bnSkipAnchorSide = side;

        Transform skipButton = transform.FindChild("Controls/BnSkipAnchor/BnSkip");
        Vector3 skipButtonPos = Vector3.zero;
        Vector3 skipButtonOffset = skipButton.GetComponent<BoxCollider>().size * .5f + new Vector3(20, 20, 0);

        switch (side)
        {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.BottomRight:
            case UIAnchor.Side.Bottom:
                skipButtonPos.y += skipButtonOffset.y;
                break;
            case UIAnchor.Side.TopLeft:
            case UIAnchor.Side.Top:
            case UIAnchor.Side.TopRight:
                skipButtonPos.y -= skipButtonOffset.y;
                break;
        }

        switch (side)
        {
            case UIAnchor.Side.BottomLeft:
            case UIAnchor.Side.Left:
            case UIAnchor.Side.TopLeft:
                skipButtonPos.x += skipButtonOffset.x;
                break;
            case UIAnchor.Side.TopRight:
            case UIAnchor.Side.Right:
            case UIAnchor.Side.BottomRight:
                skipButtonPos.x -= skipButtonOffset.x;
                break;
        }

        skipButtonPos.z = -200f;
        skipButton.localPosition = skipButtonPos;
    }

    /// <summary>
    /// Default script: a short test exchange between two characters. It preloads Bar and
    /// ShuttleInterior, fades in, has each character speak in turn, removes both, fades out and
    /// ends. StartCoroutine by name passes a single object, so each call packs its arguments into
    /// an object[] that becomes the coroutine's params array.
    /// </summary>
    public virtual IEnumerator BeginDialogue()
    {
        Logger.Log("Starting Dialogue", "default");
        LoadEnvironment(StoryEnvironment.Bar); //in case you start with this
		LoadEnvironment(StoryEnvironment.ShuttleInterior);//Exists in BaseBriefing, but TrainingMission has no briefing
		yield return StartCoroutine("SetEnvironment", new object[] { StoryEnvironment.Bar });
        yield return StartCoroutine("Pause", new object[] { .1f });
        FadeIn();
        yield return StartCoroutine("Pause", new object[] { .5f });
        CreateCharacter(DialogueCharacter.GENGHIS, "Slot5", true);
        CreateCharacter(DialogueCharacter.HERBERT, "Slot2", true);
        yield return StartCoroutine("Pause", new object[] { .8f });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "I'm a test-dialogue" });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "I'm a test-dialogue 2" });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "I'm a test-dialogue 3" });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "I'm a test-dialogue 4" });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.HERBERT, "I'm a test-dialogue 9" });
        yield return StartCoroutine("Say", new object[] { DialogueCharacter.GENGHIS, "I'm a test-dialogue 10" });
        RemoveCharacter(DialogueCharacter.GENGHIS, true);
        RemoveCharacter(DialogueCharacter.HERBERT, true);
        DimmerOff();
        yield return StartCoroutine("Pause", new object[] { .8f });
        FadeOut();
        yield return StartCoroutine("Pause", new object[] { .5f });
        Logger.Log("Ending Dialogue", "default");
        EndStory();
    }

    /// <summary>
    /// storyEnded stops Update from fast-forwarding after this point. The object is destroyed 0.05
    /// seconds later, and OnDestroy then resets the time scale.
    /// </summary>
    protected virtual void EndStory()
    {
        storyEnded = true;
        LoadingScreen.LoadLevel(nextScene);
        Destroy(gameObject, 0.05f);
    }

    /// <summary>
    /// Handles press (state true) and release (state false) on the full-screen tap area and the
    /// skip button. On the tap area a press starts the hold counter, and a release shorter than
    /// touchAndHoldThreshold either resumes a paused bubble or, if nothing is paused, sets
    /// currentlySkipping and finishes every running emotion change. A longer hold is handled by
    /// Update.
    /// </summary>
    protected virtual void OnButtonPressed(GameObject bn, bool state)
    {
        if (bn != null)
        {
            switch (bn.name)
            {
                case "ClickHandler":
                    if (state)
                    {
                        touchAndHoldCounter = 0.0f;
                    }
                    else
                    {
                        if (!ignoreNextTouchRelease)
                        {
                            if (currentlyPaused)
                            {
                                currentlyPaused = false;
                            }
                            else
                            {
                                if (touchAndHoldCounter < touchAndHoldThreshold)
                                {
                                    // Waiting coroutines read this flag to jump their current
                                    // tweens or bubble to the end.
                                    currentlySkipping = true;

                                    foreach (GameObject g in dialogueCharacters.Values)
                                    {
                                        DialogueCharacterEmotionChanger[] changers = g.GetComponents<DialogueCharacterEmotionChanger>();
                                        foreach (DialogueCharacterEmotionChanger changer in changers)
                                            changer.Complete();
                                    }
                                    Logger.Log("NOW SKIPPING", "default");
                                }
                            }
                        }
                    }
                    break;
                // The skip button acts when the press ends (state false). Update sends the same
                // call for the joystick cancel key.
                case "BnSkip":
                    if (!state) //pressed
                    {
                        Logger.Log("Skipping Dialogue", "default");
                        // Briefings log no analytics event here; other stories report
                        // missionNumber + 1.
                        if (!(this is BaseBriefing))
                            FlurryAgent.Instance.logEvent("Story-Skipped-Mid-Story", "Story", "" + (GameStateManager.Instance.CurrentState.missionNumber + 1));

                        EndStory();
                    }
                    break;
            }
        }
        // The release that ends a press resets the hold counter. When the release is flagged to be
        // ignored, only the flag is cleared, because Say has already reset the counter.
        if (!state && !ignoreNextTouchRelease)
            touchAndHoldCounter = -1.0f;
        if (!state && ignoreNextTouchRelease)
        {
            ignoreNextTouchRelease = false;
        }
    }

    /// <summary>
    /// Shows one line of dialogue: args[0] is the DialogueCharacter (NONE for a bubble with no
    /// speaker), args[1] the text, and optional args[2] SPECIAL_INTERRUPT or
    /// SPECIAL_NO_BUBBLE_ARROW. It stages the speaker, builds a bubble, waits for its intro, waits
    /// for a tap, then waits until the bubble reports completion. Skip taps at each stage jump that
    /// stage to its end.
    /// </summary>
    public virtual IEnumerator Say(params object[] args)
    {
        DialogueCharacter character = args[0] as DialogueCharacter;
        // A missing character only logs a warning here. Later lookups in dialogueCharacters for
        // that character throw.
        if (!dialogueCharacters.ContainsKey(character) && character != DialogueCharacter.NONE)
            Logger.LogWarning("Say() - Character doesn't exist: " + character.name);

        bool interruptPrevious = false;
        if (args.Length >= 3 && args[2] is string && (string)args[2] == BaseDialogue.SPECIAL_INTERRUPT)
        {
            interruptPrevious = true;
        }

        //make sure the previous bubble (if any) is gone. 
        //if the speakers are different, wait for the previous one to go away.
        if (character != activeSpeaker)
        {
            // When the speaker changes, the previous one is tweened back to its slot, and unless
            // interrupting, the new line waits for every running tween to finish.
            ClearActiveSpeaker();
            if (!interruptPrevious)
            {
                while (TweensRemaining())
                {
                    if (currentlySkipping)
                    {
                        Utils.CompleteAllITweens();
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            //pause a bit
            float pauseCounter = 0;
            // The same speaker continuing pauses 0.3 seconds of GlobalTime before the next bubble,
            // unless a skip tap is pending.
            while (pauseCounter < .3f && !currentlySkipping)
            {
                pauseCounter += GlobalTime.smoothDeltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        if (character != DialogueCharacter.NONE)
            SetActiveSpeaker(character);

        while (TweensRemaining())
        {
            if (currentlySkipping)
            {
                Utils.CompleteAllITweens();
            }
            yield return new WaitForEndOfFrame();
        }

        // The dimmer is left as it is for a speakerless bubble.
        if (character != DialogueCharacter.NONE)
            DimmerOn();

        string text = args[1] as string;

        Logger.Log("Char: " + character.name + " Says: " + text, "default");
        GameObject bubbleGO = SpeechBubble.GetBubble(character, text, character.textColor);
        SpeechBubble bubble = bubbleGO.GetComponent<SpeechBubble>();
        bubble.DeactivateColliders();
        bubbleGO.transform.parent = transform;
        Utils.SetTransformToIdentity(bubbleGO);

        if (character != DialogueCharacter.NONE)
        {
            // A negative x scale marks a character mirrored for a left-facing slot, so its bubble
            // is flipped to match.
            if (dialogueCharacters[character].transform.localScale.x < 0)
            {
                bubble.Flip();
            }
        }
        Vector3 bubblePos;
        if (character != DialogueCharacter.NONE)
        {
            bubblePos = dialogueCharacters[character].transform.localPosition;
            // The offset is mirrored with the bubble and scaled like the character. For example,
            // an offset of 120 at scale 1 on a flipped bubble moves it 120 to the left of the
            // character.
            bubblePos.x += character.speechBubbleOffsetX * (bubble.Flipped ? -1 : 1) * DeviceSpecific.DialogueCharacterScale;
        }
        else
            bubblePos = GetSlotPosition("SlotNone");
        // Moves the bubble 100 units along z from the character.
        bubblePos.z -= 100;
        bubble.transform.localPosition = bubblePos;
        bubble.transform.localScale *= DeviceSpecific.DialogueCharacterScale;

        if (args.Length >= 3 && args[2] is string && (string)args[2] == SPECIAL_NO_BUBBLE_ARROW)
        {
            bubble.Arrow.enabled = false;
        }

        // OnSpeechBubbleComplete clears speechBubbleCurrentlyActive, which ends the final wait
        // loop below.
        bubble.onMessageComplete += OnSpeechBubbleComplete;
        speechBubbleCurrentlyActive = true;
        // A tap that arrived during staging is used up here: the bubble goes straight past its
        // intro and then waits paused for a further tap.
        if (currentlySkipping)
        {
            Logger.Log("clearing tweens on bubble", "default");
            currentlySkipping = false;
            bubble.NextState();
            Utils.CompleteAllITweens(bubbleGO);
            currentlyPaused = true;
        }

        while (bubble.State == SpeechBubble.MessageState.Intro)
        {
            if (currentlySkipping)
            {
                currentlySkipping = false;
                bubble.NextState();
                Utils.CompleteAllITweens(bubbleGO);
                currentlyPaused = true;
            }
            yield return new WaitForEndOfFrame();
        }

		
        //check if touch
        Logger.Log("touched? " + touchAndHoldCounter, "default");
        // A press still held as the intro ends is turned into the pause, and its release is marked
        // to be ignored so it does not resume immediately.
        if (touchAndHoldCounter != -1) //touched
        {
            Logger.Log("touched!", "default");
            touchAndHoldCounter = -1;
            currentlyPaused = true;
            ignoreNextTouchRelease = true;
            Logger.Log("aftertouch!", "default");
        }
        currentlyPaused = true;
        currentlySkipping = false;
        if (currentlyPaused)
        {
            // While paused, the continue icon shows, the time scale is forced back to 1 and
            // GlobalTime is paused. Only a tap (currentlyPaused cleared) or a long hold in Update
            // ends the wait.
            bubble.ShowIconContinue();
            Time.timeScale = 1;
            touchAndHoldCounter = -1;
            GlobalTime.Paused = true;
            Logger.Log("Paused!", "default");

            while (currentlyPaused && !currentlySkipping)
            {
                yield return new WaitForEndOfFrame();
            }
            Logger.Log("Continuing", "default");
            GlobalTime.Paused = false;
            bubble.NextState();
        }

        // After the pause the bubble plays its remaining states. A tap during this phase advances
        // it and completes its tweens.
        while (speechBubbleCurrentlyActive || currentlyPaused)
        {
            //if user touches screen, clear the text, and allow speaking to end...
            if (currentlySkipping)
            {
                Logger.Log("CURRENTLY SKIPPING", "default");
                // If the bubble is somehow back in its intro while skipping, it is pushed past the
                // intro and waits for another tap before advancing.
                if (bubble.State == SpeechBubble.MessageState.Intro && currentlySkipping)
                {
                    Logger.Log("STATE INTRO " + touchAndHoldCounter, "default");
                    GlobalTime.Paused = true;
                    currentlyPaused = true;
                    touchAndHoldCounter = -1;
                    Time.timeScale = 1;
                    bubble.NextState();
                    bubble.ShowIconContinue();

                    while (currentlyPaused)
                        yield return new WaitForEndOfFrame();

                    GlobalTime.Paused = false;
                }
                currentlySkipping = false;
                bubble.NextState();
                Utils.CompleteAllITweens(bubbleGO);
            }
            yield return new WaitForEndOfFrame();
        }
        Logger.Log("cleared bubble!", "default");
    }

    void OnSpeechBubbleComplete(SpeechBubble msg)
    {
        speechBubbleCurrentlyActive = false;
    }

    /// <summary>
    /// Turns the stage to a character without a bubble: args[0] is the character and optional
    /// args[1] the seconds to hold (default 1.5). The current speaker is cleared first if it is
    /// someone else, and each staging step waits for all tweens.
    /// </summary>
    public virtual IEnumerator Silence(params object[] args)
    {
        DialogueCharacter character = args[0] as DialogueCharacter;
        if (character != activeSpeaker)
        {
            ClearActiveSpeaker();
        }
        while (TweensRemaining())
        {
            if (currentlySkipping)
            {
                Utils.CompleteAllITweens();
            }
            yield return new WaitForEndOfFrame();
        }
        SetActiveSpeaker(character);
        while (TweensRemaining())
        {
            if (currentlySkipping)
            {
                Utils.CompleteAllITweens();
            }
            yield return new WaitForEndOfFrame();
        }

        //then, wait a beat
        float counter = 0;
        float duration = 1.5f;
        if (args.Length >= 2)
        {
            // A boxed int cannot be unboxed as float, so int and float arguments are read
            // separately; for example 2 gives a duration of 2.0.
            if (args[1] is int)
                duration = (int) args[1];
            else
                duration = (float) args[1];
        }

        // The hold is measured with Time.smoothDeltaTime, so it runs faster under the 3x time
        // scale that holding sets. If already paused, the hold is replaced by waiting for a tap.
        if (!currentlyPaused)
        {
            while (counter < duration && !currentlySkipping)
            {
                counter += Time.smoothDeltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            currentlySkipping = false;
            while (currentlyPaused && !currentlySkipping)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Clears the active speaker, waits for tweens, then holds for args[0] seconds (default 1.5,
    /// int or float). It waits for a tap instead if the scene is already paused, like Silence.
    /// </summary>
    public virtual IEnumerator Pause(params object[] args)
    {
        //make sure the previous bubble (if any) is gone.
        ClearActiveSpeaker();
        while (TweensRemaining())
        {
            if (currentlySkipping)
            {
                Utils.CompleteAllITweens();
            }
            yield return new WaitForEndOfFrame();
        }
        //wait a beat
        float counter = 0;
        float duration = 1.5f;
        if (args.Length >= 1)
        {
            if (args[0] is int)
                duration = (int)args[0];
            else
                duration = (float)args[0];
        }

        if (!currentlyPaused)
        {
            while (counter < duration && !currentlySkipping)
            {
                counter += Time.smoothDeltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            currentlySkipping = false;
            while (currentlyPaused && !currentlySkipping)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Snaps the overlay to opaque black, then tweens it to white over 0.5 seconds. Any running
    /// overlay tween is stopped first so two fades do not compete.
    /// </summary>
    public void FadeIn()
    {
        overlayTint.renderer.sharedMaterial.color = new Color(0, 0, 0, 1);
        iTween.Stop(overlayTint);
        iTween.ColorTo(overlayTint, iTween.Hash("color", new Color(1, 1, 1, 1), "time", 0.5f));
    }

    public void FadeOut()
    {
        iTween.Stop(overlayTint);
        iTween.ColorTo(overlayTint, iTween.Hash("color", new Color(0, 0, 0, 1), "time", 0.5f));
    }

    public void FadeTo(Color col, float time = 0.3f)
    {
        iTween.Stop(overlayTint);
        iTween.ColorTo(overlayTint, iTween.Hash("color", col, "time", time));
    }

    /// <summary>
    /// The dimmerOn flag makes repeated calls do nothing, so an in-progress dim tween is not
    /// restarted on every line.
    /// </summary>
    public void DimmerOn()
    {
        if (dimmerOn)
            return;

        dimmerOn = true;
        iTween.Stop(dimmer);
        iTween.ColorTo(dimmer, iTween.Hash("color", Constants.SPEAKER_DIMMER_COLOR, "time", 0.3f));
    }

    public void DimmerOff()
    {
        if (!dimmerOn)
            return;
        dimmerOn = false;
        iTween.Stop(dimmer);
        iTween.ColorTo(dimmer, iTween.Hash("color", Color.white, "time", 0.3f));
    }

    /// <summary>
    /// Preloads an environment as an inactive child of environmentParent so SetEnvironment can
    /// switch to it without loading. An environment already loaded is skipped.
    /// </summary>
    protected virtual void LoadEnvironment(StoryEnvironment env)
    {
        if (loadedEnvironments.ContainsKey(env))
            return;
        
        GameObject loadedEnv = Instantiate(Resources.Load(environmentPaths[env])) as GameObject;
        loadedEnv.transform.parent = environmentParent.transform;
        Utils.SetTransformToIdentity(loadedEnv);
        loadedEnvironments[env] = loadedEnv;
        loadedEnv.SetActive(false);
		
		//Load Incoherence textures, so they are loaded in, and ready to use when the incoherence happens
        GameObject textureCopy = Instantiate(Resources.Load(environmentPaths[env])) as GameObject;
		Destroy(textureCopy);
        
	}
	
	/// <summary>
	/// Switches the background to args[0], a StoryEnvironment. Switching to the current one returns
	/// at once and leaves the stage as it is. Otherwise it clears the speaker, hides the old
	/// environment, shows the new one scaled by parentScale, rebuilds the slot list from the active
	/// environment, and destroys all characters and images, so scripts must recreate characters
	/// after a switch.
	/// </summary>
	protected virtual IEnumerator SetEnvironment(params object[] args)
	{
        StoryEnvironment env = (StoryEnvironment)(int)args[0];
        if (currentEnvironment == env)
            yield break;

        ClearActiveSpeaker();
        while (TweensRemaining())
        {
            if (currentlySkipping)
            {
                Utils.CompleteAllITweens();
            }
            yield return new WaitForEndOfFrame();
        }

        if (currentEnvironmentGO != null)
		    currentEnvironmentGO.SetActive(false);

	    currentEnvironment = env;
        if (loadedEnvironments.ContainsKey(env))
        {
            currentEnvironmentGO = loadedEnvironments[env];
        }
        else
        {
            currentEnvironmentGO = Instantiate(Resources.Load(environmentPaths[env])) as GameObject;
            currentEnvironmentGO.transform.parent = environmentParent.transform;
            Utils.SetTransformToIdentity(currentEnvironmentGO);
            loadedEnvironments[env] = currentEnvironmentGO;
        }
        currentEnvironmentGO.SetActive(true);
		currentEnvironmentGO.transform.localScale = MathUtils.ScaleVector3(parentScale);
	    // Strips the "(Clone)" suffix Unity adds to instantiated objects, e.g.
	    // "EnvironmentBar(Clone)" becomes "EnvironmentBar".
	    if (currentEnvironmentGO.name.IndexOf("(Clone)") != -1)
            currentEnvironmentGO.name = currentEnvironmentGO.name.Substring(0, currentEnvironmentGO.name.IndexOf("(Clone)"));
	    
        UITexture[] textures = environmentParent.GetComponentsInChildren<UITexture>();
        //for other aspect ratios, the dialogue characters may end up off-balance. offset them.
        float dialogueOffsetX = (1136f - ((float)Screen.width / (float)Screen.height) * 640f) / 2;
        storySlots = new List<StorySlot>();
        // Only active slots are collected, so slots in hidden environments are excluded.
        StorySlot[] allSlots = environmentParent.GetComponentsInChildren<StorySlot>(false); //because of all the pause menus
        foreach (StorySlot cSlot in allSlots)
        {
            if (!cSlot.isBackgroundSlot)
            {
                if (!slotBasePositions.ContainsKey(cSlot))
                    slotBasePositions[cSlot] = cSlot.transform.localPosition;
                Vector3 pos = slotBasePositions[cSlot];
                cSlot.transform.localPosition = pos;
                if (cSlot.facesRight)
                {
                    cSlot.transform.localPosition += new Vector3(dialogueOffsetX, 0, 0);
                }
                else
                {
                    cSlot.transform.localPosition -= new Vector3(dialogueOffsetX, 0, 0);
                }
            }

            // Background slots keep their position but are still added, so GetSlot can find them
            // by id.
            storySlots.Add(cSlot);
        }

        foreach (DialogueTexture dt in dialogueTextures.Values)
        {
            Destroy(dt.gameObject);
        }
        dialogueTextures = new Dictionary<string, DialogueTexture>();


        foreach (GameObject dc in dialogueCharacters.Values)
        {
            Destroy(dc);
        }
        dialogueCharacters = new Dictionary<DialogueCharacter, GameObject>();
    }

    /// <summary>
    /// Undoes SetActiveSpeaker: tweens the speaker back to its slot, resets the background zoom to
    /// z 500 and scale 1, and runs the tint value tween back to 1, all over 0.5 seconds.
    /// </summary>
    protected virtual void ClearActiveSpeaker()
    {
        if (activeSpeaker == null)
            return;

        GameObject activeCharacter = dialogueCharacters[activeSpeaker];
        StorySlot activeSlot = GetSlot(activeSpeaker);
        iTween.MoveTo(activeCharacter,
            iTween.Hash("position", activeSlot.transform.localPosition, "islocal", true, "time", 0.5f, "easetype",
                iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(environmentParent, iTween.Hash("position", new Vector3(0, 0, 500), "islocal", true, "time",
            0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.ScaleTo(environmentParent, iTween.Hash("scale", new Vector3(1, 1, 1), "islocal", true, "time", 0.5f,
            "easetype", iTween.EaseType.easeInOutQuad));
        iTween.ValueTo(gameObject,
            iTween.Hash("from", backgroundTintOnActiveSpeaker, "to", 1, "time", 0.5f, "onupdate",
                "BackgroundDimmingHelper"));
        activeSpeaker = null;
    }

    /// <summary>
    /// Zooms the environment by 1.1 about the given point. The new position is -0.1 times the
    /// point, so the point stays fixed on screen: a point at x 300 scales to 330, and the -30 shift
    /// brings it back to 300.
    /// </summary>
    protected virtual void ZoomBackgroundIn(Vector3 position)
    {
        float zoomScale = 1.1f;
        Vector3 newPos = -position*zoomScale + position;
        newPos.z = 500;
        Vector3 newScale = MathUtils.ScaleVector3(zoomScale);
        iTween.MoveTo(environmentParent, iTween.Hash("position", newPos, "islocal", true, "time", 0.5f, "easetype",
            iTween.EaseType.easeInOutQuad));
        iTween.ScaleTo(environmentParent, iTween.Hash("scale", newScale, "islocal", true, "time", 0.5f, "easetype",
            iTween.EaseType.easeInOutQuad));
    }

    protected virtual void BackgroundDimmingHelper(float progress)
    {
        UITexture[] textures = environmentParent.GetComponentsInChildren<UITexture>();
    }

    /// <summary>
    /// Steps a character forward by its slot's TalkOffsetX toward the side the slot faces, scaled
    /// for the device; for example, an offset of 50 on a left-facing slot at scale 1 moves it 50 to
    /// the left. The background then zooms toward that point.
    /// </summary>
    protected virtual void SetActiveSpeaker(DialogueCharacter c)
    {
        if (activeSpeaker == c)
            return;
        activeSpeaker = c;

        GameObject activeCharacter = dialogueCharacters[activeSpeaker];
        StorySlot activeSlot = GetSlot(activeSpeaker);

        Vector3 slotPos = activeSlot.transform.localPosition;
        slotPos.x += activeSlot.TalkOffsetX * (activeSlot.facesRight ? 1 : -1) * DeviceSpecific.DialogueCharacterScale;
        iTween.MoveTo(activeCharacter,
            iTween.Hash("position", slotPos, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.ValueTo(gameObject,
            iTween.Hash("from", 1, "to", backgroundTintOnActiveSpeaker, "time", 0.5f, "onupdate",
                "BackgroundDimmingHelper"));
        ZoomBackgroundIn(slotPos);
    }

    /// <summary>
    /// Places a new character in the named slot, scaled for the device and mirrored when the slot
    /// faces left. The slot records the character as its occupant, which GetSlot(character) relies
    /// on. The dictionary entry is added before SetCharacterEmotion because that method looks it
    /// up.
    /// </summary>
    public virtual void CreateCharacter(DialogueCharacter c, string slot, bool animated = true, string emotionPath = "")
    {
        Vector3 pos = GetSlotPosition(slot);
        GameObject character = Instantiate(Resources.Load(c.storyAssetPrefabPath)) as GameObject;
        character.transform.parent = transform;
        Utils.SetTransformToIdentity(character.transform);
        character.transform.localPosition = pos;
        StorySlot slotObj = GetSlot(slot);
        slotObj.occupant = character;
        character.transform.localScale *= DeviceSpecific.DialogueCharacterScale;
        if (!slotObj.facesRight)
        {
            Vector3 characterScale = character.transform.localScale;
            characterScale.x *= -1;
            character.transform.localScale = characterScale;
        }

        //Animate them onscreen, if needed
        if (animated)
        {
            // An animated entrance starts offStageOffset behind the facing direction, 400 to the
            // left for a right-facing slot, and tweens onto the slot over 0.5 seconds.
            character.transform.localPosition +=
                new Vector3(offStageOffset, 0, 0)*(slotObj.facesRight ? -1 : 1);
            iTween.MoveTo(character,
                iTween.Hash("position", pos, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
        }

        dialogueCharacters[c] = character;
        SetCharacterEmotion(c, false, emotionPath);
    }

    /// <summary>
    /// Takes a character off stage. If it was the active speaker, the background zoom is reset,
    /// either tweened or at once. The slot is freed immediately.
    /// </summary>
    public virtual void RemoveCharacter(DialogueCharacter c, bool animated = true)
    {
        if (!dialogueCharacters.ContainsKey(c))
        {
            Logger.LogWarning("Character not present (RemoveCharacter)! Character: " + c.name);
            return;
        }

        if (activeSpeaker == c)
        {
            activeSpeaker = null;
            if (animated)
            {
                iTween.MoveTo(environmentParent,
                    iTween.Hash("position", new Vector3(0, 0, 500), "islocal", true, "time", 0.5f, "easetype",
                        iTween.EaseType.easeInOutQuad));
                iTween.ScaleTo(environmentParent,
                    iTween.Hash("scale", new Vector3(1, 1, 1), "islocal", true, "time", 0.5f, "easetype",
                        iTween.EaseType.easeInOutQuad));
            }
            else
            {
                environmentParent.transform.localPosition = new Vector3(0, 0, 500);
                environmentParent.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        StorySlot slot = GetSlot(c);
        slot.occupant = null;

        if (animated)
        {
            GameObject character = dialogueCharacters[c];
            // The exit moves offStageOffset opposite the scale sign, so a mirrored (left-facing)
            // character leaves to the right. Its dictionary entry stays until the tween's
            // completion callback removes it.
            Vector3 endPos = character.transform.localPosition +
                             new Vector3(offStageOffset, 0, 0)*-Mathf.Sign(character.transform.localScale.x);
            iTween.MoveTo(character,
                iTween.Hash("position", endPos, "islocal", true, "time", 0.5f, "easetype",
                    iTween.EaseType.easeInQuad, "oncomplete", "RemoveCharacterCleanupCB", "oncompletetarget", gameObject, "oncompleteparams", c));
        }
        else
        {
            RemoveCharacterCleanupCB(c);
        }
    }

    /// <summary>
    /// Changes a character's face texture. An empty path selects the character's default, and large
    /// retina screens get the path with "HD" appended. Characters without a UITexture are ignored.
    /// </summary>
    public virtual void SetCharacterEmotion(DialogueCharacter c, bool animated, string emotionPath = "", float overrideDelay = -1)
    {
        if (!dialogueCharacters.ContainsKey(c))
        {
            Logger.LogWarning("Character not present (SetCharacterEmotion)! Character: " + c.name);
            return;
        }
        GameObject character = dialogueCharacters[c];
        if (character.GetComponentInChildren<UITexture>() == null)
            return;

        if (emotionPath == string.Empty)
            emotionPath = c.defaultStoryTexturePath;

        if (DeviceSpecific.HasLargeRetinaScreen)
        {
            emotionPath += "HD";
        }

        // Without animation the texture is swapped directly and the shader's _Blend is reset to 0.
        // With animation a new DialogueCharacterEmotionChanger component is added for each call;
        // OnButtonPressed finishes all of them on a skip tap.
        if (!animated)
        {
            character.GetComponentInChildren<UITexture>().material.mainTexture =
                Resources.Load(emotionPath) as Texture2D;
            character.GetComponentInChildren<UITexture>().material.SetFloat("_Blend", 0);
        }
        else
        {
            DialogueCharacterEmotionChanger changer = character.AddComponent<DialogueCharacterEmotionChanger>();
            float delay = 0;
            // Delay before the change: 0 for the active speaker, 0.35 when nobody is speaking, 0.7
            // when someone else is. An overrideDelay other than -1 replaces it.
            if (c != activeSpeaker)
            {
                if (activeSpeaker == null)
                {
                    delay = .35f;
                }
                else
                    delay = .7f;
            }
            
            if (overrideDelay != -1)
            {
                delay = overrideDelay;
            }
            changer.SetNextTexture(emotionPath, delay);
        }
    }

    /// <summary>
    /// Moves a character to another slot over 0.5 seconds. If it was the active speaker, only the
    /// field is cleared and the background zoom is left as it is.
    /// </summary>
    public virtual void MoveCharacter(DialogueCharacter c, string slot)
    {
        if (!dialogueCharacters.ContainsKey(c))
        {
            Logger.LogWarning("Character not present (MoveCharacter)! Character: " + c.name);
            return;
        }
        if (activeSpeaker == c)
        {
            activeSpeaker = null;
        }

        GameObject character = dialogueCharacters[c];
        StorySlot oldSlot = GetSlot(c);
        if (oldSlot != null)
            oldSlot.occupant = null;
        StorySlot newSlot = GetSlot(slot);
        newSlot.occupant = character;
        Vector3 pos = GetSlotPosition(slot);
        iTween.MoveTo(character,
            iTween.Hash("position", pos, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }

    /// <summary>
    /// Places a DialogueTexture showing texPath at a slot. The image is keyed by its path, which
    /// ClearImage uses to remove it.
    /// </summary>
    public virtual void SetImage(string slot, string texPath)
    {
        Vector3 pos = GetSlotPosition(slot);
        GameObject dt = Instantiate(dialogueTexturePrefab) as GameObject;
        dt.transform.parent = transform;
        Utils.SetTransformToIdentity(dt.transform);
        dt.transform.localPosition = pos;
        DialogueTexture image = dt.GetComponent<DialogueTexture>();
        image.SetTexture(Resources.Load(texPath) as Texture2D);
        dialogueTextures[texPath] = image;
    }

    public virtual void ClearImage(string texPath)
    {
        if (dialogueTextures.ContainsKey(texPath))
        {
            Destroy(dialogueTextures[texPath].gameObject);
            dialogueTextures.Remove(texPath);
        }
        else
        {
            Logger.LogWarning("Image not present! Path: " + texPath);
        }
    }

    /// <summary>
    /// Counts every active iTween in the scene, not only this dialogue's, so any running tween
    /// makes the coroutines wait.
    /// </summary>
    protected bool TweensRemaining()
    {
        UnityEngine.Object[] tweens = FindObjectsOfType(typeof (iTween));
        return (!(tweens.Length == 0));
    }

    /// <summary>
    /// Linear search by slot id; returns null if no slot in the current environment has that id.
    /// </summary>
    protected StorySlot GetSlot(string id)
    {
        foreach (StorySlot ss in storySlots)
        {
            if (ss.id == id)
                return ss;
        }

        return null;
    }

	/// <summary>
	/// Finds the slot whose occupant is the character's object; throws if the character is not in
	/// dialogueCharacters, and returns null if no slot holds it.
	/// </summary>
	protected StorySlot GetSlot(DialogueCharacter character)
	{
	    foreach (StorySlot ss in storySlots)
	    {
	        if (dialogueCharacters[character] == ss.occupant)
	            return ss;
	    }

	    return null;
	}

	protected Vector3 GetSlotPosition(string id)
	{
		StorySlot s = GetSlot(id);
        if (s == null)
            Logger.LogError("Story Slot " + id + " is null!"); 
		return s.transform.localPosition;
	}

	protected Vector3 GetSlotActivePosition(string id)
	{
		StorySlot s = GetSlot(id);
		if(s == null)
			Logger.LogError("Story Slot " + id + " is null!");
		return s.transform.localPosition + new Vector3(s.TalkOffsetX, 0, 0);
	}

    /// <summary>
    /// Completion target of the exit tween in RemoveCharacter, with the character as its parameter,
    /// and called directly for an unanimated removal.
    /// </summary>
    protected virtual void RemoveCharacterCleanupCB(object o)
    {
        DialogueCharacter c = (DialogueCharacter)o;
        Destroy(dialogueCharacters[c]);
        dialogueCharacters.Remove(c);
    }

	#endregion

	#region Unity lifecycle methods

	/// <summary>
	/// Wires the skip button and the tap area to OnButtonPressed, and sizes the tap area's collider
	/// to the whole screen in local units (Screen.width divided by this object's scale, e.g. 1136 /
	/// 1 at 1136x640). The skip button label depends on whether a joystick is connected.
	/// </summary>
	protected virtual void Start()
	{
		UIEventListener.Get(transform.Find("Controls/BnSkipAnchor/BnSkip").gameObject).onPress += OnButtonPressed;
		GameObject clickHandler = transform.Find("ClickHandler").gameObject;
		UIEventListener.Get(clickHandler).onPress += OnButtonPressed;
		clickHandler.GetComponent<BoxCollider>().size = new Vector3(Screen.width / transform.localScale.x,
			Screen.height / transform.localScale.y, 1);

	    SetSkipButtonAnchor(UIAnchor.Side.TopRight);

        if (InputManager.Instance.JoystickConnected)
        {
            SetSkipButtonText("Skip $");
        }
	    else
	    {
            SetSkipButtonText("Skip");
	    }
	}

	/// <summary>
	/// Sets up scene objects and dictionaries before the first frame, then starts the script. The
	/// object is scaled so a 640-unit design height fills the screen height.
	/// </summary>
	protected virtual void Awake()
	{
	    DialogueCharacter.InitializeCharacters();
		overlayTint = transform.Find("TintedOverlay").gameObject;
        overlayTint.renderer.material.color = Color.black;
		dimmer = transform.Find("Dimmer").gameObject;
        dimmer.renderer.material.color = Color.white;
		GlobalTime.Paused = false;
        Application.targetFrameRate = 60;
		environmentParent = transform.Find("EnvironmentParent").gameObject;
		dialogueTextures = new Dictionary<string, DialogueTexture>();
		dialogueCharacters = new Dictionary<DialogueCharacter, GameObject>();
		dialogueTexturePrefab = Resources.Load("Story/DialogueTexture") as GameObject;
		//fill the screen
		var minY = (float)Screen.height / 640f;
        transform.localScale = MathUtils.ScaleVector3(minY);

        // parentScale lets the environment cover the screen on either axis. At 1024x768, minY is
        // 1.2, the x and y ratios are 0.901 and 1.0, so parentScale is 1.0 / 1.2 ≈ 0.833; at
        // 1136x640 it is exactly 1.
        float scaleByX = Screen.width / 1136f;
        float scaleByY = Screen.height / 768f;
        parentScale = Math.Max(scaleByX, scaleByY) / minY;

        StartMusic();
		StartCoroutine("BeginDialogue");
	}

	protected virtual void StartMusic()
	{
	    MusicManager.Instance.PlayClip("Dialogue", MusicManager.Alignment.Beat);
	}

	/// <summary>
	/// Turns joystick keys into the same OnButtonPressed calls as touch, with a 0.05-second lockout
	/// after each submit release. It also advances the hold timer that sets the time scale.
	/// </summary>
	protected virtual void Update()
	{
        if (gameObject == null)
        {
            return;
        }

        if (transform.FindChild("Controls/BnSkipAnchor/BnSkip") != null && Input.GetKeyUp(InputManager.JoystickCancelKeyCode))
	    {
	        OnButtonPressed(transform.FindChild("Controls/BnSkipAnchor/BnSkip").gameObject, false);
	    }

	    joystickPressTimeOut = Mathf.Max(joystickPressTimeOut - Time.smoothDeltaTime, 0);

		if (transform.Find("ClickHandler") != null && joystickPressTimeOut <= 0)
		{
			if (Input.GetKeyDown(InputManager.JoystickSubmitKeyCode))
			{
				OnButtonPressed(transform.Find("ClickHandler").gameObject, true);
			}

			if (Input.GetKeyUp(InputManager.JoystickSubmitKeyCode))
			{
				OnButtonPressed(transform.Find("ClickHandler").gameObject, false);
                joystickPressTimeOut = .05f;
			}
		}

        GlobalTime.Process();

        if (touchAndHoldCounter != -1)
        {
            touchAndHoldCounter+= Time.smoothDeltaTime;
            // Holding longer than the threshold runs the game at 3x time scale and releases any
            // pause, so lines keep advancing while held. After the story has ended the scale stays
            // at 1.
            if (touchAndHoldCounter > touchAndHoldThreshold && !storyEnded)
            {
                Time.timeScale = 3;
                currentlyPaused = false;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        else
        {
            Time.timeScale = 1;
        }
    }
	
	/// <summary>
	/// Restores the normal time scale, which Update may have left at 3, and destroys this object's
	/// grandparent.
	/// </summary>
	protected virtual void OnDestroy()
	{
		Time.timeScale = 1;
        Destroy(transform.parent.parent.gameObject);
	}
	#endregion
}
