/*
 * Redraws three VHS stripe sprites every frame to create flicker. The top and bottom stripes jump
 * to random heights above and below the centre, the middle one stays at the centre, all three span
 * the screen width at 1/20 of its height, and each gets a random sprite out of the six.
 */
using UnityEngine;

public class VHSStripes : MonoBehaviour {
	
	string[] spriteNames = {
		"vhs_stripes_1",
		"vhs_stripes_2",
		"vhs_stripes_3",
		"vhs_stripes_4",
		"vhs_stripes_5",
		"vhs_stripes_6"
	};
	
	public UISprite stripe1;
	public UISprite stripe2;
	public UISprite stripe3;
	
	Transform stripe1T;
	Transform stripe2T;
	Transform stripe3T;
	
	// Use this for initialization
	void Awake () {
		stripe1T = stripe1.transform;
		stripe2T = stripe2.transform;
		stripe3T = stripe3.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		// Example: a screen 1000 pixels tall puts the stripe between y = 350 and 375.
		stripe1T.localPosition = new Vector3(
			0,
			screenHeight * UnityEngine.Random.Range(0.7f, 0.75f) * 0.5f,
			0);
		
		stripe2T.localPosition = new Vector3(
			0,
			0,
			0);
		
		// Mirrors the top stripe below the centre, with its own random height.
		stripe3T.localPosition = new Vector3(
			0,
			-screenHeight * UnityEngine.Random.Range(0.7f, 0.75f) * 0.5f,
			0);
		
		// The stripes are sized in pixels, so the parent's scale has to map one unit to one pixel
		// for them to fill the width.
		stripe1T.localScale = new Vector3(
			screenWidth,
			screenHeight/20.0f,
			1);
		
		stripe2T.localScale = new Vector3(
			screenWidth,
			screenHeight/20.0f,
			1);
		
		stripe3T.localScale = new Vector3(
			screenWidth,
			screenHeight/20.0f,
			1);
		
		// The integer Random.Range excludes its upper bound, so every sprite name can be chosen.
		stripe1.spriteName = spriteNames[UnityEngine.Random.Range(0, spriteNames.Length)];
		stripe2.spriteName = spriteNames[UnityEngine.Random.Range(0, spriteNames.Length)];
		stripe3.spriteName = spriteNames[UnityEngine.Random.Range(0, spriteNames.Length)];
	}
}
