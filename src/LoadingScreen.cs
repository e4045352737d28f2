/*
 * Changes scenes in two steps through an intermediate LoadingScreen scene. LoadLevel and LoadStory
 * reset time and collisions, store the target in static fields and load LoadingScreen. Its Start
 * waits 0.05 s before unloading unused assets. The next Update then loads the stored scene, and
 * when a story was requested it adds that dialogue type to a new dialogue prefab.
 */
using UnityEngine;
using System;
using PS.Utils;

public class LoadingScreen : MonoBehaviour 
{
#region Private
	/// <summary>
	/// These statics outlive the scene load; StartScreen is the target if nothing was requested.
	/// </summary>
	private static string SceneToLoad = "StartScreen";
	private static Type StoryType = null;
	private static string NextSceneAfterStory = string.Empty;
	private static bool initializedLoading = false;
#endregion

#region Public
	public static void LoadLevel(string sceneToLoad)
	{
		Time.timeScale = 1.0f;
		GlobalTime.FFWD = false;
		CollisionMGR.Instance.CleanUp();

		Logger.Log("LoadLevel "+sceneToLoad);
		
		SceneToLoad = sceneToLoad;
		// Clears any story left from an earlier LoadStory, so a plain level load adds no dialogue.
		StoryType = null;
		NextSceneAfterStory = string.Empty;
		
		Application.LoadLevel("LoadingScreen");	
	}
	
	public static void LoadStory(Type storyType, string nextSceneAfterStory = "MissionHub")
	{
		Time.timeScale = 1.0f;
		GlobalTime.FFWD = false;
		CollisionMGR.Instance.CleanUp();
	
		Logger.Log("LoadStory");
		
		SceneToLoad = "StoryScene";
		StoryType = storyType;
		NextSceneAfterStory = nextSceneAfterStory;

		Application.LoadLevel("LoadingScreen");	
	}
#endregion
		
#region Private
	void Start() 
	{
		Logger.Log("Start");
		
		Time.timeScale = 1.0f;
		GlobalTime.FFWD = false;
		GraphicsSettings.CurrentFXLevel = (FXLevel) PlayerPrefs.GetInt("GFXLevel", (int) DeviceSpecific.GetDefaultFXLevel());
		DeviceSpecific.ReplaceStoryTextures();
		
		initializedLoading = false;
		
		Application.targetFrameRate = 60; 
		
		InputManager.Instance.InitializeForCurrentPlatform();
		
		// StartLoading is delayed slightly
		// This makes sure that the loading screen is shown;
		// otherwise Unity might be busy enough to freeze for a while.
		this.Invoke("StartLoading", 0.05f);
	}
	
	private void StartLoading() 
	{
		Resources.UnloadUnusedAssets();
		initializedLoading = true;
	}
	
	void Update()
	{
		if (initializedLoading)
		{
			Logger.Log("Loaded");

			System.GC.Collect();
			Application.LoadLevel(SceneToLoad);		
			
			if (StoryType != null)
			{
				GameObject go = Instantiate(Resources.Load("Story/DialoguePrefab")) as GameObject;
				// StoryType must derive from BaseDialogue, otherwise the as cast yields null.
				BaseDialogue dialogue = go.GetComponent<DialoguePersistentPrefab>().dialogueRoot.AddComponent(StoryType) as BaseDialogue;
				dialogue.nextScene = NextSceneAfterStory;
			}
		}
	}
#endregion
}
