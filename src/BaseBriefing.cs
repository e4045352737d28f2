/*
 * Runs a scripted mission briefing as a coroutine on top of the BaseDialogue machinery. The
 * dialogue switches to the briefing room and looks up the slide texture there, then alternates
 * spoken lines with SetSlide calls. SetSlide and SetSlideAnimationHelper share currentSlide,
 * nextSlide and the last tween value. With them they fade slides in, or fade one slide out and the
 * next in, through an iTween value tween that drives the material's _Progress. The mission
 * subclasses end with ShowSummary, which removes the skip controls, moves to the hangar and waits
 * for the summary window's close callback before the story ends. Releasing the skip button instead
 * loads the mission summary scene.
 */
using UnityEngine;
using System.Collections;
using Logger = PS.Utils.Logger;

/// <summary>
/// Special subclass of BaseDialogue to show briefings for missions.
/// </summary>
public class BaseBriefing : BaseDialogue
{
	protected UITexture briefingSlide;
	/// <summary>
	/// Texture currently on the slide. Null means nothing is showing, and that makes SetSlide fade
	/// straight in instead of crossfading.
	/// </summary>
	protected Texture2D currentSlide;
	/// <summary>
	/// Resource path that is swapped in at the crossfade's midpoint. A null or empty value there
	/// leaves the slide blank.
	/// </summary>
	protected string nextSlide;

	/// <summary>
	/// Length of one half of a crossfade. A fresh slide fades in over 0.2 s, while a replacement
	/// takes 0.4 s, out and then in.
	/// </summary>
	protected float slideFadeDuration = 0.2f;
	/// <summary>
	/// Tween value from the previous update. It is primed to -1 for a crossfade so the helper can
	/// spot the update where the value turns non-negative.
	/// </summary>
	protected float slideAnimationHelperLastProgress;

	private MissionStartSummary missionSummary;
	/// <summary>
	/// Set by the summary window's close callback and never cleared in this class. ShowSummary
	/// polls it.
	/// </summary>
	private bool summaryDone;

	protected bool skippingToSummary = false;

	public BaseBriefing() : base() {}
	
	override public IEnumerator BeginDialogue()
	{
		Logger.Log("Starting Dialogue");
		// The Slide lookup below reads currentEnvironmentGO, so the environment switch is awaited
		// first.
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Briefing);
		briefingSlide = currentEnvironmentGO.transform.Find("BGPanel/Slide").GetComponent<UITexture>();
		// Starts the slide blank, with _Progress 0 and no texture, until the first SetSlide call.
		briefingSlide.material.SetFloat("_Progress", 0f);
		briefingSlide.material.mainTexture = null;
		yield return StartCoroutine("Pause", .1f);
		FadeIn();
		yield return StartCoroutine("Pause", .5f);

		yield return StartCoroutine("Pause", 1f);
		CreateCharacter(DialogueCharacter.RUTH, "Slot1", true);
		yield return StartCoroutine("Pause", 0.5f);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "Good morning, ladies & gentlemen![p1.0] \n" +
															"[s0.5]This is a test-briefing."});
		SetSlide("Story/Briefings/TestBriefing/Slide1", true);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "See that slide?"});
		SetSlide("Story/Briefings/TestBriefing/Slide3", true);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "Here's another one."});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "We'll show all kinds of slides here."});
		SetSlide("Story/Briefings/TestBriefing/Slide2", true);
		
		yield return StartCoroutine("Silence", new object[]{DialogueCharacter.RUTH, 0.3f});
		SetSlide("Story/Briefings/TestBriefing/Slide3", true);
		yield return StartCoroutine("Silence", new object[]{DialogueCharacter.RUTH, 0.3f});
		SetSlide("Story/Briefings/TestBriefing/Slide1", true);
		yield return StartCoroutine("Silence", new object[]{DialogueCharacter.RUTH, 0.3f});
		SetSlide("Story/Briefings/TestBriefing/Slide2", true);
		yield return StartCoroutine("Silence", new object[]{DialogueCharacter.RUTH, 0.3f});
		SetSlide("Story/Briefings/TestBriefing/Slide3", true);
		yield return StartCoroutine("Silence", new object[]{DialogueCharacter.RUTH, 0.3f});
		
		yield return StartCoroutine("Pause", .5f);

		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "Questions?"});
		
		CreateCharacter(DialogueCharacter.HERBERT, "Slot2", true);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.HERBERT, "Can you show us another one?"});
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "Sure thing, buddy!"});
		SetSlide("Story/Briefings/TestBriefing/Slide4", true);
		
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.RUTH, "How you like that?"});
		yield return StartCoroutine("Say", new object[]{DialogueCharacter.HERBERT, "Amazeballs."});

		RemoveCharacter(DialogueCharacter.RUTH, true);
		RemoveCharacter(DialogueCharacter.HERBERT, true);
		// Slide4 is still current, so this takes the crossfade path to blank. No projector sound
		// plays because the name is null.
		SetSlide(null, true);
		
		// We're done here.
		yield return StartCoroutine("Pause", .1f);
		FadeOut();
		yield return StartCoroutine("Pause", 0.5f);
		
		Logger.Log("Ending Dialogue");
		// This base script ends without ShowSummary; the mission briefings insert it before
		// EndStory.
		EndStory();
	}
	
	
	/// <summary>
	/// Picks a path by currentSlide. With a slide showing, it stores name as nextSlide and tweens
	/// -1 to 1 over 0.4 s, so _Progress runs 1→0→1 and the texture swaps at 0. With nothing
	/// showing, a named slide loads at once and fades in 0→1 over 0.2 s. A null or empty name keeps
	/// the slide blank with no tween. The projector sound plays only for a non-empty name with
	/// withSound set.
	/// </summary>
	virtual public void SetSlide(string name, bool withSound = true)
	{
		if (withSound && name != null && name != string.Empty)
			SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Projector);
		
		// Stops any running slide tween so two tweens never feed SetSlideAnimationHelper at once.
		// If SetSlide is called again mid-animation, the newest name wins.
		iTween.StopByName(gameObject, "BriefingSlide");
		if (currentSlide != null)
		{
			nextSlide = name;
			// Primes the midpoint test so the swap fires on the first update whose value is at
			// least 0.
			slideAnimationHelperLastProgress = -1f;
			iTween.ValueTo(gameObject, iTween.Hash("name", "BriefingSlide", "from", -1, "to", 1, "time", slideFadeDuration * 2,
				"onupdate", "SetSlideAnimationHelper"));
		}
		else
		{
			if (name == null || name == string.Empty)
				currentSlide = null;
			else
			{
				// Resources.Load yields null for a missing path, so a bad name leaves the slide
				// empty while the 0→1 tween still runs.
				currentSlide = Resources.Load(name) as Texture2D;

				iTween.ValueTo(gameObject, iTween.Hash("name", "BriefingSlide", "from", 0, "to", 1, "time", slideFadeDuration,
					"onupdate", "SetSlideAnimationHelper"));
			}
			briefingSlide.material.mainTexture = currentSlide;
		}
	}
	
	/// <summary>
	/// Called by iTween on each update. Example: crossfade values -0.6, -0.1, 0.2 give _Progress
	/// 0.6, 0.1, 0.2, and the step from -0.1 to 0.2 swaps the texture. On a plain fade-in the
	/// stored value is not negative, so no swap happens.
	/// </summary>
	protected void SetSlideAnimationHelper(float progress)
	{
		if (slideAnimationHelperLastProgress < 0 && progress >= 0) // We just passed the middle.
		{
			currentSlide = null;
			if (nextSlide != null && nextSlide != string.Empty)
				currentSlide = Resources.Load(nextSlide) as Texture2D;
			briefingSlide.material.mainTexture = currentSlide;
			nextSlide = null;
		}
		// The absolute value folds the -1..1 crossfade into a dip from 1 to 0 and back to 1.
		briefingSlide.material.SetFloat("_Progress", Mathf.Abs(progress));
		slideAnimationHelperLastProgress = progress;
	}
	
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	
	protected override void Start()
	{
		base.Start();
		SetSkipButtonAnchor(UIAnchor.Side.TopRight);
		
		// The only difference between the two labels is the trailing $ shown when a joystick is
		// connected.
		if (InputManager.Instance.JoystickConnected)
		{
			SetSkipButtonText("Skip to summary $");
		}
		else
		{
			SetSkipButtonText("Skip to summary");
		}
	}

	/// <summary>
	/// Hook used by ShowSummary. It switches to the hangar, fades in and waits out about 0.6 s of
	/// pauses. Subclasses may override it.
	/// </summary>
	protected virtual IEnumerator PrepareSummaryEnvironment()
	{
		yield return StartCoroutine("SetEnvironment", StoryEnvironment.Hangar);
		yield return StartCoroutine("Pause", .1f);
		FadeIn();
		yield return StartCoroutine("Pause", .5f);
	}

	protected virtual IEnumerator ShowSummary()
	{
		// Marks the story as ended. The skip button and click handler are then destroyed, so
		// neither can act while the summary is up.
		storyEnded = true;
		Destroy(transform.FindChild("Controls/BnSkipAnchor/BnSkip").gameObject);

		GameObject clickHandler = transform.Find("ClickHandler").gameObject;
		Destroy(clickHandler);

		yield return StartCoroutine("PrepareSummaryEnvironment");

		// The summary card is parented to the hangar environment and reset to an identity
		// transform.
		GameObject ms = Instantiate(Resources.Load("MainGUI/SummaryCard/MissionStartSummary")) as GameObject;
		
		ms.transform.parent = environmentParent.transform;
		Utils.SetTransformToIdentity(ms);
		
		missionSummary = ms.GetComponent<MissionStartSummary>();
		
		MissionReport cr = GameStateManager.Instance.currentMissionReport;
		// The card's text and image come from the mission data for the current mission number.
		string image = GameStateManager.Instance.GetMissionData(
			GameStateManager.Instance.CurrentState.missionNumber).missionSummaryImage;
		string text = GameStateManager.Instance.GetMissionData(
			GameStateManager.Instance.CurrentState.missionNumber).missionSummaryText;
		missionSummary.SetContent(text, image);
		missionSummary.onWindowCloses += OnSummaryCloses; // Set delegate to this class's function.
		// The card stays inactive until SetSummaryActive runs 0.7 s later.
		ms.gameObject.SetActive(false);
		
		Invoke("SetSummaryActive", .7f);

		// Polled once per frame at end of frame. The coroutine returns only after OnSummaryCloses
		// sets summaryDone, which holds back the caller's EndStory.
		while (!summaryDone)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	protected override void StartMusic()
	{
		MusicManager.Instance.PlayClip("Briefing", MusicManager.Alignment.Beat);
	}		

	protected void SetSummaryActive()
	{
		missionSummary.gameObject.SetActive(true);
	}
	
	
	private void OnSummaryCloses(GameObject go)
	{
		summaryDone = true;
	}


	/// <summary>
	/// The skip button acts on release (state false). It loads the summary scene and destroys this
	/// dialogue 0.05 s later. Every other button is handled by BaseDialogue.
	/// </summary>
	protected override void OnButtonPressed(GameObject bn, bool state)
	{
		if (bn.name == "BnSkip")
		{
			if (state == false)
			{
				LoadingScreen.LoadLevel("MissionSummaryScreen");  // Use LoadingScreen.LoadLevel()
				Destroy(gameObject, .05f);
			}
		}
		else
		{
			base.OnButtonPressed(bn, state);
		}
	}
}
