/*
 * Shows a timed launch intro on split camera views, then grows the main view to full screen. Start
 * lays out a wide main strip and two small views, hiding the small views and deactivating the main
 * camera. It schedules the small views to start and the main camera to take over. A touch, click
 * or joystick submit skips ahead. Both the normal and skipped paths tween MainCameraAnimHelper_
 * from 0 to 1, which resizes the main view and finally removes the camera component and this
 * object.
 */
using UnityEngine;
using PS.Utils;

public class LaunchSequence : MonoBehaviour 
{
	public bool debugSkip;
	
	protected BuckRogersCamera mainCamera;
	
	public BuckRogersCamera smallCam1, smallCam2;
	public GameObject smallCamParent1, smallCamParent2;
	protected Camera backgroundCam;
	
	protected Vector2 mainCameraCenter;
	protected Vector2 mainCameraSize;
	
	/// <summary>
	/// Start and MainCameraAnimHelper_ resize the BuckRogersCamera cached here.
	/// </summary>
	protected void Awake()
	{
		backgroundCam = camera;
		backgroundCam.enabled = true;
		
		mainCamera = MainGame.Instance.MainCamera.GetComponent<BuckRogersCamera>();
	}
	
	protected virtual void Start()
	{
		// Goes straight to the full-screen layout. The helper at value 1 then destroys the camera
		// component and this object.
		if (debugSkip)
		{
			MainGame.Instance.InitializeLaunch();
			
			MainCameraAnimHelper_(1.0f);
			
			return;
		}
		
		// The main view is a strip 2/5 of the screen tall and 2.85 times as wide. On a 1080 pixel
		// tall screen that is 432 by 1231.2, with centre y 518.4 - 216 = 302.4.
		float height = Screen.height / 5.0f * 2.0f;
		float width = height * 2.85f;
		
		mainCameraSize = new Vector2(width, height);
		mainCameraCenter = new Vector2(Screen.width / 2.0f, 
			Screen.height * 0.48f - height / 2.0f);
		
		mainCamera.CenterX = mainCameraCenter.x;
		mainCamera.CenterY = mainCameraCenter.y;
		
		mainCamera.PixelWidth = mainCameraSize.x;
		mainCamera.PixelHeight = mainCameraSize.y;
		
		// Each small view is half the main width minus 0.02 screen heights. With their centres
		// either side of the middle, their inner edges are 0.04 screen heights apart.
		Vector2 smallCamSize = new Vector2(width / 2.0f - 0.02f * Screen.height, height);
		Vector2 smallCamCenter = new Vector2(smallCamSize.x / 2.0f + Screen.height * 0.02f, 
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
		
		// The small views start at 0.5 and 2.2 seconds and the main view takes over at 4 seconds.
		// SkipSequence cancels any of these still pending.
		Invoke("StartSmallCamera1", 0.5f);
		Invoke("StartSmallCamera2", 2.2f);
		Invoke("StartMainCamera", 4.0f);
		
		// Update sets this back to 10 on every frame.
		UICamera.mainCamera.farClipPlane = UICamera.mainCamera.nearClipPlane + 0.001f;
	}
	
	protected void Update()
	{
		UICamera.mainCamera.farClipPlane = 10.0f;
		
		for (int i=0; i<Touches.touchCount; i++)
		{
			GUITouch t = Touches.touches[i];
			
			if (t.phase == TouchPhase.Began)
			{
				SkipSequence();
				
				return;
			}
		}
		
		// The mouse check uses the held state, so it can fire every frame; SkipSequence returns
		// early once the main camera is active.
		if (Input.GetMouseButton(0))
			SkipSequence();
		
		if (Input.GetKeyDown(InputManager.JoystickSubmitKeyCode))
			SkipSequence();
	}
	
	protected void SkipSequence()
	{
		if (mainCamera.CameraActive)
			return;
		
		// Runs the same transition as StartMainCamera, but destroys the small cameras at once
		// rather than after the 1.3 second delay.
		CancelInvoke();
			
		mainCamera.CameraActive = true;
		
		MainGame.Instance.InitializeLaunch();
		
		float startTransitionIn = 1.3f;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, 
			"to", 1, 
			"time", 0.7f,
			"delay", startTransitionIn,
			"onupdate", "MainCameraAnimHelper_"));
			
		Destroy(smallCam1.gameObject);
		Destroy(smallCam2.gameObject);
	}
	
	protected void StartSmallCamera1()
	{
		smallCamParent1.gameObject.SetActive(true);
		
		// Plays every Animation under the parent just activated.
		Animation[] anims = smallCamParent1.GetComponentsInChildren<Animation>();
		foreach (Animation a in anims)
			a.Play();
	}
	
	protected void StartSmallCamera2()
	{
		smallCamParent2.gameObject.SetActive(true);
		
		Animation[] anims = smallCamParent2.GetComponentsInChildren<Animation>();
		foreach (Animation a in anims)
			a.Play();
	}
	
	protected void StartMainCamera()
	{
		mainCamera.CameraActive = true;
		
		MainGame.Instance.InitializeLaunch();
		
		float startTransitionIn = 1.3f;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, 
			"to", 1, 
			"time", 0.7f,
			"delay", startTransitionIn,
			"onupdate", "MainCameraAnimHelper_"));
			
		Destroy(smallCam1.gameObject, startTransitionIn);
		Destroy(smallCam2.gameObject, startTransitionIn);
	}
	
	/// <summary>
	/// Tween callback: value 0 gives the strip layout and value 1 gives full screen. At 0.5 on the
	/// 1080 example, centre y is halfway from 302.4 to 540, or 421.2. At exactly 1 it ends the
	/// sequence.
	/// </summary>
	protected void MainCameraAnimHelper_(float value)
	{
		Vector2 center = Vector2.Lerp(mainCameraCenter, 
			new Vector2(Screen.width / 2, Screen.height / 2), value);
		
		Vector2 size = Vector2.Lerp(mainCameraSize, 
			new Vector2(Screen.width, Screen.height), value);
		
		mainCamera.CenterX = center.x;
		mainCamera.CenterY = center.y;
		
		mainCamera.PixelWidth = size.x;
		mainCamera.PixelHeight = size.y;
		
		if (value == 1)
		{
			Destroy(mainCamera);
			
			Destroy(gameObject);
		}
	}
}
