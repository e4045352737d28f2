/*
 * Drives the mission report card. SetContent fills the labels, stars, background and signature,
 * and lays the card out for the intern or regular variant. Start slides the card in from below.
 * Continue slides it out, and the tween's completion callback hides the card, raises
 * onWindowCloses and destroys it. The share buttons post the flattened lesson text through
 * SocialXT and log an analytics event, though Start hides both. The post-completed handler is
 * attached in Start and removed in OnDestroy.
 */
using UnityEngine;
using System;
using U3DXT.iOS.Social;
using U3DXT;
using PS.Utils;

public class MissionEndSummary : MonoBehaviour 
{
	public enum Signature { Ruth = 0, Peterbot = 1 };

	public delegate void WindowClosesDelegate(GameObject go);
	public event WindowClosesDelegate onWindowCloses;
	
	public UILabel lblName;
	public UILabel lblMission;
	public UILabel lblKills;
	public UILabel lblReport;
	public UILabel lblLesson;
	public GameObject stars;
	public GameObject bnContinue;
	public GameObject bnTwitter;
	public GameObject bnFacebook;
	public UITexture background;
	public UITexture signatureTex;


	void Start()
	{
		CreateDirectServices();
		UIEventListener.Get(bnTwitter).onClick += OnClick;
		UIEventListener.Get(bnFacebook).onClick += OnClick;
		UIEventListener.Get(bnContinue).onClick += OnClick;
		
		// Starts 500 units below and tilted 20 degrees so that MoveIn can swing it to the origin.
		transform.localPosition = new Vector3(0, -500, 0);
		transform.localEulerAngles = new Vector3(0, 0, 20);
		MoveIn();
		
		UICamera.selectedObject = bnContinue;
	
		// The share buttons are hidden after their handlers are attached, leaving only Continue
		// usable.
		bnTwitter.SetActive(false);
		bnFacebook.SetActive(false);
	}

	void OnDestroy()
	{
		SocialXT.PostCompleted -= OnPostCompleted;
	}

	void CreateDirectServices()
	{
		SocialXT.PostCompleted += OnPostCompleted;
	}
	
	private void OnPostCompleted(object sender, PostCompletedEventArgs e)
	{
		Logger.Log("Post completed: " + e.completed);
	}
	
	private void MoveIn()
	{
		gameObject.SetActiveRecursively(true);
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_PageInOut, true);	
		
		stars.SetActive(false);
		
		// Move and rotate take 0.4 s. Scale squashes to 90% width over the first 0.12 s and
		// returns to full over the remaining 0.28 s, all times the device UI scale.
		float overshoot = 0.4f;
		float scale = DeviceSpecific.MainUIScale;
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", overshoot, "easetype", iTween.EaseType.easeOutCubic));
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "islocal", true, "time", overshoot, "easetype", iTween.EaseType.easeOutCubic));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f, 1.0f, 1.0f) * scale, "islocal", true, "time", overshoot * 0.3f, "easetype", iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f) * scale, "islocal", true, "time", overshoot * 0.7f, "delay", overshoot * 0.3f, "easetype", iTween.EaseType.easeInOutQuad));
	}	
	
	private void MoveOut()
	{
		float time = 0.3f;
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_GUI_PageInOut, true);	

		float scale = DeviceSpecific.MainUIScale;
		// Only the move tween has oncomplete, so MoveOutCallback fires after 0.3 s, when the card
		// reaches 500 units up.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 500, 0), "islocal", true, "time", time, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "MoveOutCallback"));
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, -20), "islocal", true, "time", time, "easetype", iTween.EaseType.easeInCubic));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f, 1.0f, 1.0f) * scale, "islocal", true, "time", time * 0.7f, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f) * scale, "islocal", true, "time", time * 0.3f, "delay", time * 0.7f, "easetype", iTween.EaseType.easeInOutQuad));
	}
		
	private void MoveOutCallback()
	{
		// Hides the card before raising onWindowCloses, so listeners see it inactive; Destroy
		// takes effect at the end of the frame.
		gameObject.SetActive(false);
		if (onWindowCloses != null) onWindowCloses(gameObject);
		Destroy(gameObject);
	}
	
	private void PositionElements(bool intern)
	{
		float nameX = -303;
		float missionX = -162;
		float reportX = -394;
		float lessonX = -394;
		float starsX = -115;
		float tweetsX = -132;

		float tweetsY = -54;

		// The intern layout uses the base Y values. The other layout shifts the labels up 18 and
		// moves the share buttons from -162 to -155, while the stars stay at -210.
		if (intern)
		{
			lblName.transform.localPosition = new Vector3(nameX, 154, 0);
			lblMission.transform.localPosition = new Vector3(missionX, 112, 0);
			lblKills.transform.localPosition = new Vector3(380, 112, 0);
			lblReport.transform.localPosition = new Vector3(reportX, 48, 0);
			lblLesson.transform.localPosition = new Vector3(lessonX, -77, 0);
			stars.transform.localPosition = new Vector3(starsX, -210, 0);
			bnTwitter.transform.localPosition = new Vector3(-268, -162, 0);
			bnFacebook.transform.localPosition = new Vector3(-185, -162, 0);

		}
		else
		{
			float addedY = 18;
			lblName.transform.localPosition = new Vector3(nameX, 154 + addedY, 0);
			lblMission.transform.localPosition = new Vector3(missionX, 112 + addedY, 0);
			lblKills.transform.localPosition = new Vector3(380, 112 + addedY, 0);
			lblReport.transform.localPosition = new Vector3(reportX, 48 + addedY, 0);
			lblLesson.transform.localPosition = new Vector3(lessonX, -77 + addedY, 0);
			stars.transform.localPosition = new Vector3(starsX, -210, 0);
			bnTwitter.transform.localPosition = new Vector3(-268, -155, 0);
			bnFacebook.transform.localPosition = new Vector3(-185, -155, 0);
		}
	}
	
	public void SetContent(bool intern, string name, string mission, string kills, string report, string lesson, int numStars, Signature signature)
	{
		if (intern)
		{
			background.mainTexture = Resources.Load("MainGUI/ReportCard/ReportCardBGInternAndroid") as Texture2D;
		}
		else
		{
			background.mainTexture =  Resources.Load("MainGUI/ReportCard/ReportCardBGRiderAndroid") as Texture2D;	
		}

		lblName.text = name;
		lblMission.text = mission;
		lblKills.text = kills;
		lblReport.text = report;
		lblLesson.text = lesson;
		
		// Star i is lit while i is at most numStars, so numStars 2 lights Star1 and Star2 and dims
		// Star3. Values above 3 light all three, and 0 or less lights none.
		for (int i = 1; i <= 3; i++)
		{
			UISprite tex = stars.transform.Find("Star" + i).GetComponent<UISprite>();
			
			if (i <= numStars)
			{
				tex.spriteName = "ReportCardStarOn";
			}
			else
			{
				tex.spriteName = "ReportCardStarOff";
			}
		}
		
		PositionElements(intern);

		// A signature outside the enum leaves the current texture unchanged.
		switch (signature)
		{
		case Signature.Ruth:
			signatureTex.mainTexture = Resources.Load("MainGUI/ReportCard/SignatureRuth") as Texture2D;
			break;
		case Signature.Peterbot:
			signatureTex.mainTexture = Resources.Load("MainGUI/ReportCard/SignaturePeter") as Texture2D;
			break;
		}
	}
	
	private void OnClick(GameObject bn)
	{
		// Flattens the lesson to one line: newlines become spaces, and one pass collapses double
		// spaces, so three spaces end up as two.
		string lessonText = lblLesson.text.Replace("\n", " ");
		lessonText = lessonText.Replace("  ", " ");

		// Dispatch goes by the clicked GameObject's name, so renaming a button object disconnects
		// its action.
		switch (bn.name)
		{
		case "BnTwitter":
			FlurryAgent.Instance.logEvent("Mission-Twitter", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
			SocialXT.Post("com.apple.social.twitter", lessonText, (Texture2D)null, "http://www.game.example", false);
			break;
		case "BnFacebook":
			FlurryAgent.Instance.logEvent("Mission-Facebook", "Mission", string.Empty + (GameStateManager.Instance.CurrentState.missionNumber + 1));
			SocialXT.Post("com.apple.social.facebook", lessonText, (Texture2D)null, "http://www.game.example", false);
			break;
		case "BnContinue":
			MoveOut();
			break;
		}
	}
}
