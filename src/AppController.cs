using UnityEngine;

public class AppController : MonoBehaviour
{
	/// <summary>
	/// Keeps this object across scene loads so memory warnings are still received.
	/// </summary>
	void Start()
	{
		//we dont want this to get destroyed when the next level loads. please...
		DontDestroyOnLoad(gameObject);
	}

	public void iOSMemoryWarningReceiver(string msg)
	{
		// Collects managed garbage first so that assets referenced only by dead objects can be
		// unloaded next.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		Debug.Log("Unity: received memory warning: " + msg);
	}
}
