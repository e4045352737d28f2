/*
 * Turns this object's forward axis toward a camera every frame. In Start it picks the first camera
 * it can find: the game's main camera transform, then the UI camera, then Unity's main camera, and
 * it logs when it falls back to the last one.
 */
using PS.Utils;
using UnityEngine;

public class Billboard : MonoBehaviour
{
	protected Transform myTransform;

	protected Transform camTransform;

	private void Start()
	{
		myTransform = base.transform;
		if (MainGame.Instance != null)
		{
			camTransform = MainGame.Instance.MainCameraTransform;
		}
		else if (UICamera.mainCamera != null)
		{
			camTransform = UICamera.mainCamera.transform;
		}
		else
		{
			camTransform = UnityEngine.Camera.mainCamera.transform;
			PS.Utils.Logger.Log("mainCam", "default");
		}
	}

	private void Update()
	{
		myTransform.LookAt(camTransform);
	}
}
