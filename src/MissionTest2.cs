/*
 * A test mission that leaves the camera intro, hides the UI, brings it back after 2 s, shows a
 * landing message after 3 s and shows the progress bar.
 */
using UnityEngine;

public class MissionTest2 : BaseMission
{
    protected override void Start()
    {
        base.Start();
        MainGame.Instance.MainCameraBehaviour.ExitIntroState();
        inGameGUI.DeactivateUI(false);
        // Called through Invoke by method name, so renaming ActivateUI would break this call
        // silently.
        inGameGUI.Invoke("ActivateUI", 2f);
        base.Invoke("Test",3f);
        inGameGUI.ProgressBarActive = true;
    }

    private void Test()
    {
        MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "You are cleared to land!\nWelcome to [ffffff]Discordia[-], interns!", Color.green, false, false, null, false, false);
    }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.System1;
    }
}
