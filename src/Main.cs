using UnityEngine;

public class main : MonoBehaviour {
	
	private string FLURRY_API = "YOUR_FLURRY_API_KEY";
    
	// Use this for initialization
	void Start ()
	{
		FlurryAgent.Instance.onStartSession(FLURRY_API);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Logs a test event every 300 frames while the session is open.
		if(Time.frameCount % 300 == 0){
			FlurryAgent.Instance.logEvent("test update");	
		}
	}
	
	/// <summary>
	/// Ends the session begun in Start.
	/// </summary>
	void OnDestroy() {
		FlurryAgent.Instance.onEndSession();
		
	}
}
