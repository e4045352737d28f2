/*
 * Replaces the base class's Start with a different small-camera layout. The debug skip, the main
 * strip, the timings and the UI camera setting match LaunchSequence.
 */
using UnityEngine;
using PS.Utils;

public class LaunchSequenceM54 : LaunchSequence 
{
	protected override void Start () 
	{
		if (debugSkip)
		{
			MainGame.Instance.InitializeLaunch();
			
			MainCameraAnimHelper_(1.0f);
			
			return;
		}

		float height = Screen.height / 5.0f * 2.0f;
		float width = height * 2.85f;

		mainCameraSize = new Vector2(width, height);
		mainCameraCenter = new Vector2(Screen.width / 2.0f, 
		                               Screen.height * 0.48f - height / 2.0f);

		mainCamera.CenterX = mainCameraCenter.x;
		mainCamera.CenterY = mainCameraCenter.y;

		mainCamera.PixelWidth = mainCameraSize.x;
		mainCamera.PixelHeight = mainCameraSize.y;

		// Each small view is as large as the main strip, not half its width.
		Vector2 smallCamSize = new Vector2(width, height);

		// With x at 0, both small views are centred on the screen middle, so their rectangles
		// coincide.
		Vector2 smallCamCenter = new Vector2(0.0f, 
		                                     Screen.height * 0.52f + height / 2.0f);

		smallCam1.CenterX = Screen.width / 2.0f - smallCamCenter.x;
		smallCam1.CenterY = smallCamCenter.y;
		
		smallCam1.PixelWidth = smallCamSize.x;
		smallCam1.PixelHeight = smallCamSize.y;
		
		smallCam2.CenterX = Screen.width / 2.0f + smallCamCenter.x;
		smallCam2.CenterY = smallCamCenter.y;
		
		smallCam2.PixelWidth = smallCamSize.x;
		smallCam2.PixelHeight = smallCamSize.y;

		Logger.Log("sc dim " + smallCamSize);

		smallCamParent1.gameObject.SetActive(false);
		smallCamParent2.gameObject.SetActive(false);

		mainCamera.CameraActive = false;

		Invoke("StartSmallCamera1", 0.5f);
		Invoke("StartSmallCamera2", 2.2f);
		Invoke("StartMainCamera", 4.0f);

		UICamera.mainCamera.farClipPlane = UICamera.mainCamera.nearClipPlane + 0.001f;
	}

}
