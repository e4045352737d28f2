/*
 * Starts an analytics session, jitters the panel sideways every frame, and loads the LoadingScreen
 * scene after 6.2 seconds.
 */
using UnityEngine;

public class IntroBranding : MonoBehaviour 
{
	public UITexture texBulky;
	public UITexture texVellelio;
	public UIPanel panel;


	void Start () 
	{
		FlurryAgent.Instance.onStartSession("YOUR_FLURRY_API_KEY");
		this.Invoke("NextScene", 6.2f);
	}

	void Update () 
	{
		panel.transform.localPosition = new Vector3(Random.value * 0.01f, 0, 0);
	}

	void NextScene()
	{
		Application.LoadLevel("LoadingScreen");
	}
}
