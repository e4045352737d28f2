/*
 * Each test starts a scene or the whole program through Play, feeds GUI input or messages through
 * Host, steps frames and then checks the scene graph and Host.Log.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 18 and 20: the speech bubble editor, analytics and the device's messages.</summary>
public class AppTests
{
	[Fact]
	public void TheBubbleEditorRebuildsThePreviewFromTheTypedTextAndCopiesTheEscapedLine()
	{
		Play.StartAt("SpeechBubbleTest");
		Host.TypeGUI("Hey \"you\"\nthere");
		Host.Step(Play.Frame);
		Host.ClickGUI("Character: HERBERT");
		Host.Step(Play.Frame);
		Host.Step(Play.Frame);
		Transform bubbleParent = GameObject.Find("BubbleParent").transform;
		Assert.Equal(1, bubbleParent.childCount);
		Assert.Contains("there", bubbleParent.GetComponentInChildren<UILabel>().text);

		// The copied line must escape what was typed: each quote becomes a backslash and a quote,
		// and the real line break becomes a backslash and an n. The text then sits inside a Say
		// call for HERBERT.
		Host.ClickGUI("Story line to Clipboard");
		Host.Step(Play.Frame);
		// The copy buffer logs what the editor copies.
		Assert.Contains("GUIUtility.systemCopyBuffer yield return StartCoroutine( \"Say\", new object[] {DialogueCharacter.HERBERT, \"Hey \\\"you\\\"\\nthere\"});", Host.Log);
	}

	[Fact]
	public void TheSessionStartsAndAMemoryWarningUnloadsAssets()
	{
		Play.StartProgram();
		Assert.Contains("Flurry: onStartSession YOUR_FLURRY_API_KEY", Host.Log);
		// AppController came with the first scene and stayed.
		GameObject controller = GameObject.Find("AppController");
		Assert.NotNull(controller);

		controller.SendMessage("iOSMemoryWarningReceiver", "low memory");
		// The unload line must be logged right before the warning line. If the warning is missing,
		// IndexOf gives -1 and the lookup at -2 throws.
		int warned = Host.Log.IndexOf("Unity: received memory warning: low memory");
		Assert.StartsWith("Resources: unloaded", Host.Log[warned - 1]);

		Host.SendToAll("OnApplicationPause", false);
		Assert.Contains("Upsight: requestAppOpen", Host.Log);
	}
}
