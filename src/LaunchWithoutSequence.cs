/*
 * Initializes the game without the launch tube on the first frame, then removes itself.
 */
using UnityEngine;
using PS.Utils;

public class LaunchWithoutSequence : MonoBehaviour
{
	void Update()
	{
		Logger.Log("Initializing without launch sequence!");
		
		MainGame.Instance.InitializeWithoutLaunchTube();
		
		Destroy(this);
	}
}
