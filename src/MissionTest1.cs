/*
 * A test mission with two jumps. Start enables jumping. The first hyperjump switches to the close
 * storm system and enables jumping again, and every later jump selects the inner storm system.
 * Named triggers show red warnings, and reaching Waypoint2 marks the mission complete.
 */
using UnityEngine;

public class MissionTest1 : BaseMission
{
    private int jumpCount = 0;

    protected override void Start()
    {
        base.Start();
        EnableJump();
    }

    public override string PathToLaunchSequence
    {
        get { return "FX/LaunchSequence/LaunchSequenceM13"; }
    }

    protected override void InitializeEnvironment()
    {
        MainGame.Instance.Environment = Environment.SystemSolEarthOrbit;
    }

    public override void OnHyperjump()
    {
        base.OnHyperjump();
        jumpCount++;

        // jumpCount is 1 only on the first jump; every later jump takes the else branch.
        if (jumpCount == 1)
        {
            MainGame.Instance.Environment = Environment.SystemStormClose;
            EnableJump();
        }
        else
        {
            MainGame.Instance.Environment = Environment.SystemStormInner;
        }
    }

    public void OnObjectInspected(ActiveObject obj)
    {
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
        // Matched by trigger GameObject name; unknown names are ignored, and the base handler is
        // not called.
        switch (trigger.gameObject.name)
        {
            case "EnemyTriggerDart":
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Two enemies approaching rapidly!", Color.red, false, false, null, false, false);
                break;

            case "EnemyTriggerTestShip":
                MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.NONE, "Two enemy fighters approaching!", Color.red, false, false, null, false, false);
                break;
        }
    }

    public override void OnWaypointReached(Waypoint waypoint)
    {
        base.OnWaypointReached(waypoint);
        // Only the waypoint named Waypoint2 completes the mission; other waypoints get only the
        // base handling.
        if (waypoint.name == "Waypoint2")
        {
            MainGame.Instance.inGameGUI.ShowMessage(DialogueCharacter.DISCORDIA, "Mission complete!\nHead back to the Discordia!", Color.green, false, false, null, false, false);
            missionComplete = true;                                                          
        }
    }
}
