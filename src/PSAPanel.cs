/*
 * Runs the PSA panel's rate, Twitter and Facebook buttons. Each acts on release, logs an analytics
 * event, and then either asks for a rating or posts share text through SocialXT. The
 * post-completed handler is attached in Start and detached in OnDestroy.
 */
using UnityEngine;
using U3DXT.iOS.Social;
using PS.Utils;

public class PSAPanel : MonoBehaviour {
	
	public GameObject bnRate;
	public GameObject bnTwitter;
	public GameObject bnFB;
	protected virtual void Start() {
		CreateDirectServices();
		UIEventListener.Get(bnRate).onPress += this.OnButtonPressed;
		UIEventListener.Get(bnTwitter).onPress += this.OnButtonPressed;
		UIEventListener.Get(bnFB).onPress += this.OnButtonPressed;
	}
	
	/// <summary>
	/// Detaching from the static event stops it from calling this panel after the panel is
	/// destroyed.
	/// </summary>
	private void OnDestroy() {
		SocialXT.PostCompleted -= OnPostCompleted;
	}
	
	private void CreateDirectServices() {
		SocialXT.PostCompleted += OnPostCompleted;
	}
	
	private void OnPostCompleted(object sender, PostCompletedEventArgs e) {
		Logger.Log("Post completed: " + e.completed);
	}
	
	protected virtual void OnButtonPressed(GameObject bn, bool state) {
		
		
		string text = "Dinosaurs! Spaceships! Cybernetic cat-augmentation! Go check out \"Ace Ferrara And The Dino Menace\"! ";
		
		if( bn != null ){
			
			switch( bn.name ){
			case "BnRate":
				// onPress fires with true on press and false on release, so each action runs once,
				// on release.
				if( !state ){
					FlurryAgent.Instance.logEvent("PSA-Rate");
					Logger.Log("Rate");
					// The rating request is skipped when no UniRate instance exists.
					if( UniRate.Instance != null ){
						UniRate.Instance.RateIfNetworkAvailable();
					}
				}
				break;
			case "BnTwitter":
				if( !state ){
					FlurryAgent.Instance.logEvent("PSA-Twitter");
					Logger.Log("TW");
					SocialXT.Post("com.apple.social.twitter", text + " -", null, "http://www.dinogame.example", false);
					
				}
				break;
			case "BnFacebook":
				if( !state ){
					FlurryAgent.Instance.logEvent("PSA-Facebook");
					Logger.Log("FB");
					SocialXT.Post("com.apple.social.facebook", text + "", null, "http://www.dinogame.example", false);
				}
				break;
			default:
				break;
			}
		}
		
	}
}
