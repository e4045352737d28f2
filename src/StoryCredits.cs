/*
 * Plays the credits as a dialogue scene. It scrolls a background texture and shows a timed series
 * of credit images loaded from Resources. It then either fades out to the start screen or, in the
 * end-credits variant, brings the two dinosaur characters on for a closing exchange. Awake sizes
 * and hides the image elements and chooses the music, Update drives the scroll and the final earth
 * and pod reveal each frame, and the BeginDialogue coroutine steps through the timeline. A short
 * tap on the click handler sets a shared skip flag that the coroutine checks before each step, and
 * IsEndCredits, overridden by StoryEndCredits, picks the ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PS.Utils;

public class StoryCredits : BaseDialogue
{
	private UITexture imgText;
	private UITexture imgTexture;
	private UITexture earthTex;
	private UITexture podTex;
	/// <summary>
	/// Vertical UV offset of the background. Update lowers it each frame and wraps it with %, which
	/// in C# keeps the sign, so it stays between -1 and 0.
	/// </summary>
	private float scrollValue = 0.0f;
	/// <summary>
	/// Seconds taken to ease the scroll to a halt and bring the earth and pod into place once
	/// StopScrolling runs.
	/// </summary>
	private float stopScrollingDuration = 2.5f;
	private bool stopScrolling = false;
	/// <summary>
	/// Seconds since StopScrolling. Update clamps it at stopScrollingDuration so the eased
	/// fractions end at exactly 1.
	/// </summary>
	private float stopScrollingCounter = 0.0f;
	/// <summary>
	/// Computed once in Awake in the environment's local units; scrH sets how far the earth and pod
	/// travel.
	/// </summary>
	private float scrW;
	private float scrH;				// Unscaled screen width/height
	/// <summary>
	/// Set by a short tap on the click handler. Each later step of the timeline checks it, so the
	/// rest is skipped, though a Pause already running still completes.
	/// </summary>
	private bool skippingCredits = false;
	/// <summary>
	/// Becomes true after the last end-credits page fades; until then OnButtonPressed ignores all
	/// input in the end-credits variant.
	/// </summary>
	private bool creditsOver = false;
	
    public override IEnumerator BeginDialogue()
    {
		Logger.Log("Starting Dialogue");
		
		// For end credits the click handler is switched off so the credits can't be skipped; it is
		// switched back on before the closing dialogue.
		GameObject clickHandler = transform.Find("ClickHandler").gameObject;
		
		if ( IsEndCredits )
			clickHandler.SetActive( false );
		
		// Preload characters
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCE);
		DialogueCharacter.PreloadCharacter(DialogueCharacter.DINO_PRINCESS);
		
		LoadEnvironment(StoryEnvironment.Credits);
		
		// Create the environment
		yield return StartCoroutine(SetEnvironment(StoryEnvironment.Credits));
		
		// Fade in environment
		FadeIn();
		
		// Pause
		yield return StartCoroutine(Pause(3.0f));
		
		// The text element was hidden in Awake and appears only after the environment has faded
		// in.
		imgText.gameObject.SetActive(true);
		
		FadeInTexture();
		
		// Each page is a texture swapped into the same text element, and the pause after it sets
		// how long it stays; the pages up to the next branch total 89 seconds. Each step is
		// guarded on its own, so a skip takes effect at the next step.
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits0");		
		if ( !skippingCredits ) FadeInText();
		if ( !skippingCredits ) yield return StartCoroutine(Pause(5.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits1");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(7.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits3");		
		if ( !skippingCredits ) yield return StartCoroutine(Pause(5.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits4");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(7.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits5");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(9.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits6");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(15.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits7");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(15.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits8");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(8.0f));
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits9");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(18.0f));
		
		// Ordinary credits end here with a fade, a half-second wait, and EndStory; yield break
		// stops the coroutine so the closing scene runs only for end credits.
		if ( !IsEndCredits ) {
			FadeOut();
			
			yield return StartCoroutine(Pause(0.5f));
			
			EndStory();
			
			yield break;
		}
		
		if ( !skippingCredits ) SetText("Story/EnvironmentAssets/Credits/Credits10");
		if ( !skippingCredits ) yield return StartCoroutine(Pause(6.0f));
		
		if ( !skippingCredits ) FadeOutText();
		
		if ( !skippingCredits ) yield return StartCoroutine(Pause(1.0f));
		
		// From here OnButtonPressed accepts input in the end-credits variant.
		creditsOver = true;
		
		// Stop scrolling
		StopScrolling();
		
		if ( !skippingCredits ) yield return StartCoroutine(Pause(5.0f));
		
		// Both credit elements are hidden before the characters appear, leaving the background,
		// earth and pod.
		imgText.gameObject.SetActive(false);
		imgTexture.gameObject.SetActive(false);
		
		MusicManager.Instance.PlayClip("Dialogue", MusicManager.Alignment.Beat);
		
		yield return StartCoroutine(Pause(0.5f));
		
		// Re-enables the click handler and its children so taps reach the closing dialogue.
		clickHandler.SetActiveRecursively(true);
		
		// Create princess
		CreateCharacter( DialogueCharacter.DINO_PRINCESS, "SlotRight", true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
		yield return StartCoroutine(Pause(0.5f));
		// Say returns only when its line is finished; the bracketed tags in the string are handled
		// by Say, and \n breaks lines.
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "This [ffffff]isn't over[-][p0.2], not by a long \nshot[p0.6]! You [ffffff]haven't seen[-] the [ffffff]last[-] \nof me, Proton Riders!"));
		
		// Create prince
		CreateCharacter( DialogueCharacter.DINO_PRINCE, "SlotLeft", true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthClosed");
		
		// Change princess emotions
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthClosed");
		
		// Before this exchange the prince gets the open-mouth sprite and the princess the closed
		// one; a similar swap comes before each change of speaker.
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "M-Me too[p0.4]! I'll be back, too[p0.4]! \nAnd-and we'll have a \n[ffffff]heinous old time![-]"));
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "That's all, everybody[p0.5]! \nThat's [ffffff]all we got for you![-]"));		
		
		// Change prince emotions
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceConfounded");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessArmsOut");
		
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCESS, "What the-[p0.4]- are you \n[ffffff]still videocasting[-] this?"));
		
		// Break
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCESS, true, "Story/StoryCharacters/StoryCharacterDinoPrincessMouthOpen");
		SetCharacterEmotion(DialogueCharacter.DINO_PRINCE, true, "Story/StoryCharacters/StoryCharacterDinoPrinceMouthOpen");
		
		// End
		yield return StartCoroutine(Say(DialogueCharacter.DINO_PRINCE, "Have a [ffffff]rad night[-], everybody[p0.4]! \nSee you [ffffff]next time[-][p0.4]! Don't get \n[ffffff]mauled[-] on the way home[p0.4]! \n[ffffff]Desastor out![-]"));

		// Both characters leave before the fade, then EndStory loads the start screen.
		RemoveCharacter( DialogueCharacter.DINO_PRINCESS, true );
		RemoveCharacter( DialogueCharacter.DINO_PRINCE, true );
		
		FadeOut();
		
		yield return StartCoroutine(Pause(0.5f));
		
		EndStory();
    }
	
	/// <summary>
	/// The skip button is hidden, so skipping works only through taps on the click handler in
	/// OnButtonPressed.
	/// </summary>
	protected override void Start() {
		base.Start();
		
		// Hide skip button
		Transform t = transform.FindChild("Controls/BnSkipAnchor/BnSkip");
		t.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Resetting the counter makes the ease-out in Update start from zero.
	/// </summary>
	private void StopScrolling() {
		stopScrollingCounter = 0.0f;
		stopScrolling = true;
	}
	
	protected override void Update () {
		base.Update();
		
		// The background is looked up by path every frame under the current environment.
		UITexture bg = currentEnvironmentGO.transform.Find("BGPanel/Background").GetComponent<UITexture>();
		
		// Fourth and square roots of the elapsed fraction, so both rise fast and settle at 1; e.g.
		// at 1.25 of 2.5 seconds, percent1 ≈ 0.84 and percent2 ≈ 0.71.
		float percent1 = Mathf.Pow((stopScrollingCounter)/(stopScrollingDuration),0.25f);
		float percent2 = Mathf.Pow((stopScrollingCounter)/(stopScrollingDuration),0.5f);
				
		if ( stopScrolling ) {
			stopScrollingCounter += Time.smoothDeltaTime;
			if ( stopScrollingCounter > stopScrollingDuration ) {
				stopScrollingCounter = stopScrollingDuration;
			}
		
			// Move up the earth
			{
				// The earth rises from one screen height below its final spot to y = -scrH/2; at
				// percent1 0.84 it is still 0.16·scrH short.
				earthTex.transform.localPosition = new Vector3(0.0f,-scrH/2 - ((scrH)*(1.0f-percent1)),0.0f);
			}
			
			// Reveal pod and move it into view
			{
				// The pod was hidden in Awake. It is shown here and slides up by scrH into its
				// fixed final position, following percent2.
				podTex.enabled = true;
				
				float finalYPosition = 58.86949f;
				float startYPosition = finalYPosition - scrH;
				float yPosition = Mathf.Lerp(startYPosition,finalYPosition,percent2);
				
				podTex.transform.localPosition = new Vector3(-127.0f,yPosition,-15.0f);
			}
		} else {
			// With no stop in progress the scroll runs at full speed.
			percent1 = 0.0f;
		}
		
		// Adjust the scroll amount
		scrollValue += (Time.smoothDeltaTime * (1.0f-percent1) * -0.02f);
		scrollValue = scrollValue%1.0f;
		
		// The window is half the texture's height, offset by scrollValue.
		bg.uvRect = new Rect(0,scrollValue, 1, 0.5f);
	}
	
	/// <summary>
	/// The as cast yields null when the asset is missing or is not a Texture2D.
	/// </summary>
	private void SetTexture( string path ) {
		imgTexture.material.mainTexture = Resources.Load(path) as Texture2D;
	}
	
	/// <summary>
	/// Tweens the image alpha from 0 to 1 over one second. iTween calls UpdateTexture by name on
	/// each step, so renaming that method breaks the fade.
	/// </summary>
	private void FadeInTexture() {
		iTween.ValueTo(
			this.gameObject, 
			iTween.Hash(
				"from", 0, 
				"to", 1,
				"time", 1.0f, 
				"onupdate", "UpdateTexture", 
				"onupdatetarget", this.gameObject
				)
			);
	}
	
	/// <summary>
	/// The reverse tween, alpha 1 to 0 through UpdateTexture.
	/// </summary>
	private void FadeOutTexture() {
		iTween.ValueTo(
			this.gameObject, 
			iTween.Hash(
				"from", 1, 
				"to", 0,
				"time", 1.0f, 
				"onupdate", "UpdateTexture", 
				"onupdatetarget", this.gameObject
				)
			);
	}
	
	private void UpdateTexture( float value ) {
		imgTexture.material.color = new Color(1.0f,1.0f,1.0f,value);
	}
	
	/// <summary>
	/// Same one-second fade as FadeInTexture, applied to the credit text through UpdateText.
	/// </summary>
	private void FadeInText() {
		iTween.ValueTo(
			this.gameObject, 
			iTween.Hash(
				"from", 0, 
				"to", 1,
				"time", 1.0f, 
				"onupdate", "UpdateText", 
				"onupdatetarget", this.gameObject
				)
			);
	}
	
	/// <summary>
	/// The reverse of FadeInText.
	/// </summary>
	private void FadeOutText() {
		iTween.ValueTo(
			this.gameObject, 
			iTween.Hash(
				"from", 1, 
				"to", 0,
				"time", 1.0f, 
				"onupdate", "UpdateText", 
				"onupdatetarget", this.gameObject
				)
			);
	}
	
	private void UpdateText( float value ) {
		imgText.material.color = new Color(1.0f,1.0f,1.0f,value);
	}
	
	/// <summary>
	/// Only the texture changes, so a new page keeps the text's current alpha.
	/// </summary>
	private void SetText( string path ) {
		imgText.material.mainTexture = Resources.Load(path) as Texture2D;
	}
	
	private static Dictionary<string,int> gi;
	/// <summary>
	/// Relies on base.Awake having set currentEnvironmentGO; every lookup below goes through it.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
		UITexture bg = currentEnvironmentGO.transform.Find("BGPanel/Background").GetComponent<UITexture>();
		// Dividing by the environment's y scale cancels that parent scaling on the background.
		bg.transform.localScale = bg.transform.localScale/currentEnvironmentGO.transform.localScale.y;
		
		// Get image element
		imgText = currentEnvironmentGO.transform.Find("CreditsImages/TextPanel/Texture").GetComponent<UITexture>();
		imgTexture = currentEnvironmentGO.transform.Find("CreditsImages/TexturePanel/Texture").GetComponent<UITexture>();
		
		// Get dimensions
		scrW = Screen.width/(this.transform.localScale.y * currentEnvironmentGO.transform.localScale.y);
		scrH = Screen.height/(this.transform.localScale.y * currentEnvironmentGO.transform.localScale.y);
		
		float padding = 25.0f;
		// The smaller of half the width and the full height, minus padding doubled on large retina
		// screens; e.g. scrW 1024, scrH 768 gives 512 - 50 = 462, or 412 on such screens.
		float imageWidth = Mathf.Min(scrW/2.0f, scrH) - 2 * padding * (DeviceSpecific.HasLargeRetinaScreen?2:1);
		
		imgTexture.material.color = Color.white;
		// Centred in the left half of the screen.
		imgTexture.transform.localPosition = new Vector3(-scrW/4.0f,0.0f,0.0f);
		imgTexture.transform.localScale = new Vector3(imageWidth,imageWidth,1.0f);
			
		// Get planets
		earthTex = currentEnvironmentGO.transform.Find("BGPanel/EarthTex").GetComponent<UITexture>();
		// Full screen width at a 1024:198 aspect; e.g. scrW 1024 gives a height of 198.
		earthTex.transform.localScale = new Vector3(scrW,198.0f * scrW/1024.0f);
		// Starts below the bottom edge by its own height, off view until Update raises it.
		earthTex.transform.localPosition = new Vector3(0.0f,-scrH/2 - earthTex.transform.localScale.y,0.0f);
		
		podTex = currentEnvironmentGO.transform.Find("BGPanel/EscapePodTex").GetComponent<UITexture>();
		podTex.enabled = false;
		
		// Get positions
		imgText.material.color = Color.white;		
		Vector3 scale;
		if ( IsEndCredits ) {
			imgText.transform.localPosition = new Vector3(0.0f, 0.0f,0.0f);
			// Both cases use a 3:4 image scaled so its height equals scrH; e.g. scrH 768 gives 576
			// × 768.
			scale = new Vector3(480.0f,640.0f,1.0f)*scrH/640.0f;
		} else {
			imgText.transform.localPosition = new Vector3(0.0f, 0.0f,0.0f);
			scale = new Vector3(480.0f,640.0f,1.0f)*scrH/640.0f;
		}
		
		imgText.transform.localScale = scale;
		
		imgText.gameObject.SetActive(false);
		imgTexture.gameObject.SetActive(false);
		
		// End credits play PressureOff; ordinary credits play BetweenBattles.
		if ( IsEndCredits ) {
			MusicManager.Instance.PlayClip("PressureOff", MusicManager.Alignment.None);
		} else {
			MusicManager.Instance.PlayClip("BetweenBattles", MusicManager.Alignment.None);
		}
	}
	
	/// <summary>
	/// In end credits every press is dropped before the base handler until creditsOver. A skip
	/// needs a release that isn't flagged to be ignored, happens while not paused, and ends a press
	/// shorter than the hold threshold, so a hold never skips.
	/// </summary>
	protected override void OnButtonPressed(GameObject bn, bool state) {
		
		if ( IsEndCredits && !creditsOver )
			return;
		
		if ( bn != null ) switch(bn.name) {
			case "ClickHandler":
				// Releasing
				if(!state && !ignoreNextTouchRelease && !currentlyPaused && (touchAndHoldCounter < touchAndHoldThreshold)) {
					skippingCredits = true;
				}
				break;
		}
		
		base.OnButtonPressed(bn, state);
	}
	
	/// <summary>
	/// False here; StoryEndCredits overrides it to true.
	/// </summary>
	protected virtual bool IsEndCredits {
		get {
			return false;	
		}
	}
	
	/// <summary>
	/// Sets storyEnded, loads the start screen, and destroys this object 0.05 seconds later rather
	/// than at once.
	/// </summary>
	protected override void EndStory() {
		storyEnded = true;
		
		LoadingScreen.LoadLevel("StartScreen");
		
		Destroy(this.gameObject,0.05f);
	}
}

/// <summary>
/// Its only change is IsEndCredits = true. That blocks skipping during the credits, adds the last
/// page and the closing dialogue, and picks the PressureOff track.
/// </summary>
public class StoryEndCredits : StoryCredits
{
		
	protected override bool IsEndCredits {
		get {
			return true;	
		}
	}
	
}
