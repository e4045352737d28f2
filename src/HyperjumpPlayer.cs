/*
 * Plays the player's hyperjump as a three-phase sequence driven from Update. Start plays the jump
 * sound and hides the in-game UI. It disables the player's colliders and prepares a screen effect
 * on the main camera, adding one if missing. Intro widens the view and builds the effect while
 * spawning streaks. Jumping fades the streaks in and flies the player forward, then fires
 * onHyperjumpChangeLocation, tears the effect down and informs the mission. PowerDown animates a
 * flash, after which FinishEffect restores the UI and colliders and destroys this object and the
 * flash.
 */
using UnityEngine;
using PS.Utils;

public class HyperjumpPlayer : MonoBehaviour
{
	public delegate void HyperjumpChangeLocationDelegate();
    public event HyperjumpChangeLocationDelegate onHyperjumpChangeLocation;
	
	private Camera mainCam;
	private Material effectMaterial;
	private HyperjumpImageEffect imageEffect;
	
	enum JumpState
	{
		Intro,
		Jumping,
		PowerDown,
	}
	
	/// <summary>
	/// Progress of the current phase from 0 to 1. Each phase clamps it to exactly 1.0 so the
	/// equality checks below fire, then resets it to 0 for the next phase.
	/// </summary>
	private float jumpCounter;
	private float initialCameraFOV;
	
	private Material streakMaterial;
	
	/// <summary>
	/// Captured in Start, so FinishEffect re-enables exactly the colliders that were disabled
	/// there.
	/// </summary>
	protected Collider[] collidersDeactivatedAtJump;
	
	protected GameObject jumpFlash;
	protected float flashScale;
	
	private JumpState state;
	
	/// <summary>
	/// Unity calls Start on the new component, which begins the sequence, so nothing else needs to
	/// be called.
	/// </summary>
	public static GameObject Get()
	{
		GameObject g = new GameObject("Hyperjump");
		g.AddComponent<HyperjumpPlayer>();
		return g;
	}
	
	void Start()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Hyperspace_Self, false);
		
		state = JumpState.Intro;
		
		mainCam = MainGame.Instance.MainCamera;
		imageEffect = mainCam.GetComponent<HyperjumpImageEffect>();
		
		// The component is destroyed at the end of Jumping, so later jumps take this path and load
		// the material again.
		if (imageEffect == null)
		{
			imageEffect = mainCam.gameObject.AddComponent<HyperjumpImageEffect>();
			imageEffect.mat = Resources.Load("FX/Hyperjump/HyperjumpImageEffectMaterial") as Material;
		}
		
		effectMaterial = imageEffect.mat;
		
		effectMaterial.SetFloat("_Intensity", 0.0f);
		effectMaterial.SetFloat("_Brightness", 0.0f);
		
		initialCameraFOV = mainCam.fov;
		
		MainGame.Instance.InGameGUI.DeactivateUI();
		
		collidersDeactivatedAtJump = MainGame.Instance.Player.GetComponentsInChildren<Collider>();
		foreach (Collider c in collidersDeactivatedAtJump)
			c.enabled = false;
		
		// Streak alpha starts at 0 and is raised during Jumping.
		streakMaterial = Resources.Load("FX/Hyperjump/HJStreakPlane") as Material;
			
		Color streakColor = streakMaterial.color;
		streakColor.a = 0.0f;
		streakMaterial.color = streakColor;
	}
	
	void Update()
	{
		Vector3 playerPosition = MainGame.Instance.Player.transform.position;
		Vector3 playerForward = MainGame.Instance.Player.transform.forward;
		float playerRadius = MainGame.Instance.Player.InnerBoundingRadius;
		
		if (state == JumpState.Intro)
		{
			// Over about 0.7 seconds, intensity rises as the counter squared. At counter 0.5 with
			// a starting field of view of 60, intensity is 0.25 and the view becomes (140 - 60) *
			// 0.25 + 60 = 80.
			jumpCounter += Time.smoothDeltaTime / 0.7f;
			if (jumpCounter > 1.0f)
				jumpCounter = 1.0f;
			
			float intensity = Mathf.Pow(jumpCounter, 2.0f);
			effectMaterial.SetFloat("_Intensity", intensity);
			
			float newCameraFOV = 140.0f;
			mainCam.fov = (newCameraFOV - initialCameraFOV) * intensity + initialCameraFOV;
			
			if (jumpCounter == 1.0f)
			{
				jumpCounter = 0.0f;
				state = JumpState.Jumping;
				
				GameObject particle = Resources.Load("FX/Hyperjump/Jumpstreak") as GameObject;
					
				float localAngle = 0.0f;
				Vector3 localAngles = MainGame.Instance.Player.transform.localEulerAngles;
				// Streaks take the player's yaw with zero pitch and roll.
				Vector3 localEulerAngles = new Vector3(localAngle, localAngles.y, 0.0f);
				
				Vector3 right = MainGame.Instance.Player.transform.right;
				Vector3 up = MainGame.Instance.Player.transform.up;
				
				// Spawns 200 streaks as children so they can be destroyed together later. Each
				// sits 0 to 500 units ahead of the player, offset in the player's right/up plane
				// by a MathUtils.RotateVector2 result scaled by 80.
				for (int i=0; i<200; i++)
				{
					GameObject g = Instantiate(particle) as GameObject;
				
					Transform t = g.transform;
					t.parent = transform;
				
					Vector2 angle = MathUtils.RotateVector2(Vector2.up, Random.Range(0.0f, 360.0f));
					angle *= 80;
						
					t.position = playerPosition + playerForward * Random.Range(0.0f, 500.0f) + 
						angle.x * right + angle.y * up;
					t.localEulerAngles = localEulerAngles;
				}
				
			}
		}
		else if (state == JumpState.Jumping)
		{
			jumpCounter += Time.smoothDeltaTime / 1.1f;
			if (jumpCounter > 1.0f)
				jumpCounter = 1.0f;
			
			float r = jumpCounter;
			
			Color streakColor = streakMaterial.color;
			// Streaks are fully opaque halfway through this 1.1 second phase (r = 0.5 gives alpha
			// 1). Meanwhile the player moves forward at 300 units per second and the brightness
			// follows r.
			streakColor.a = Mathf.Clamp01(r * 2.0f);
			streakMaterial.color = streakColor;
			
			Transform playerTransform = MainGame.Instance.Player.transform;
			Vector3 forward = playerTransform.forward;
			playerTransform.position += forward * Time.smoothDeltaTime * 300.0f;
			
			effectMaterial.SetFloat("_Brightness", r);
			
			if (jumpCounter == 1.0f)
			{
				// Subscribers hear of the change before the state switches and before the flash,
				// camera and mission updates below.
				if (onHyperjumpChangeLocation != null)
					onHyperjumpChangeLocation();
				
				jumpCounter = 0.0f;
				state = JumpState.PowerDown;
				
				Logger.Log("Instantiate Flash");
				jumpFlash = Instantiate(Resources.Load("FX/Hyperjump/HyperjumpFlash")) as GameObject;
				// The flash's target size is 6.4 player radii, for example 64 for a radius of 10.
				// It starts at 0.01 and is animated in PowerDown.
				flashScale = playerRadius * 2.0f * 3.2f;
				
				jumpFlash.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
				jumpFlash.transform.position = playerPosition;
				
				effectMaterial.SetFloat("_Brightness", 0.0f);
				
				// Removes the effect component from the camera; Start adds a new one on the next
				// jump.
				Destroy(imageEffect);
				
				mainCam.fov = initialCameraFOV;
				
				// Destroys the streaks spawned as children at the end of Intro.
				foreach (Transform t in transform)
					Destroy(t.gameObject);
				
				// Uses the player's position from the start of this frame, before this frame's
				// forward move, placing the camera 40 units behind it at y = 0.
				Vector3 lookAtPoint = playerPosition - playerForward * 40.0f;
				lookAtPoint.y = 0.0f;
				
				MainGame.Instance.MainCameraBehaviour.Position = lookAtPoint;
				
				MainGame.Instance.Mission.OnHyperjump();
			}
		}
		else if (state == JumpState.PowerDown)
		{
			jumpCounter += Time.smoothDeltaTime / 0.3f;
			if (jumpCounter > 1.0f)
				jumpCounter = 1.0f;
			
			float r = 1.0f - jumpCounter;
			
			// playerScale falls from 5 to 0, moving the flash from 9.9 radii ahead of the player
			// (counter 0) to 1.1 radii behind (counter 1).
			float playerScale = Mathf.Pow(r, 4.0f) * 5.0f;
			
			Vector3 position = playerPosition + playerForward * (playerRadius * 1.1f);
			position -= playerForward * (playerRadius * 1.1f) * (1.0f - playerScale) * 2.0f;
			
			jumpFlash.transform.position = position;
			
			// Size peaks at counter 0.5 and is 1 percent of flashScale at both ends of this 0.3
			// second phase.
			float flashScale = this.flashScale * 
				(Mathf.Pow(Mathf.Abs(Mathf.Sin(jumpCounter * Mathf.PI)), 0.4f) * 0.99f + 0.01f);
			
			jumpFlash.transform.localScale = new Vector3(flashScale, flashScale, flashScale);
			
			if (jumpCounter == 1.0f)
				FinishEffect();
		}
	}
	
	/// <summary>
	/// Undoes the UI and collider changes made in Start.
	/// </summary>
	private void FinishEffect()
	{
		MainGame.Instance.InGameGUI.ActivateUI();
		
		foreach (Collider c in collidersDeactivatedAtJump)
			c.enabled = true;
		
		Destroy(gameObject);
		// The flash was instantiated without a parent, so it does not go with this object and is
		// destroyed separately.
		Destroy(jumpFlash);
	}
}
