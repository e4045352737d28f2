using UnityEngine;

/// <summary>What the tests do as the player and as Unity: start the program, touch a button.</summary>
static class Play
{
	public const float Frame = 1f / 60f;

	/// <summary>Starts the program afresh, as the example does, and runs past the splash to the title screen.</summary>
	public static void StartProgram()
	{
		// The loading screen's target is static and outlives a run, as in one Unity process.
		LoadingScreen.LoadLevel("StartScreen");
		Host.Reset();
		Scenes.Start();
		Host.Run(7.1f, Frame);
	}

	/// <summary>Starts afresh at the named scene, as Unity's editor plays the open scene.</summary>
	public static void StartAt(string scene)
	{
		LoadingScreen.LoadLevel("StartScreen");
		Host.Reset();
		Scenes.Start(scene);
		Host.Step(Frame);
	}

	/// <summary>A touch on the named active object, as NGUI's camera delivers it.</summary>
	public static void Touch(string name)
	{
		Touch(GameObject.Find(name));
	}

	public static void Touch(GameObject go)
	{
		UICamera.Notify(go, "OnPress", true);
		Host.Step(Frame);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		Host.Step(Frame);
	}

	/// <summary>A key pressed for one frame and let go on the next.</summary>
	public static void Key(KeyCode key)
	{
		Host.SetKey(key, true);
		Host.Step(Frame);
		Host.SetKey(key, false);
		Host.Step(Frame);
	}

	/// <summary>Holds the arrow keys that turn the player toward the point, as a player steers by keyboard.</summary>
	public static void SteerToward(Vector3 point)
	{
		Vector3 local = MainGame.Instance.Player.transform.InverseTransformPoint(point);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		Host.SetKey(KeyCode.RightArrow, angle > 3f);
		Host.SetKey(KeyCode.LeftArrow, angle < -3f);
	}

	/// <summary>The live object of that type, or null.</summary>
	public static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}
}
