using UnityEngine;
using Xunit;

/// <summary>Job 21: the test mission MissionTest1, a scene opened on its own.</summary>
public class TestMissionTests
{
	[Fact]
	public void MissionTest1JumpsTwiceThroughTheStormsIsCompleteAtWaypoint2AndLands()
	{
		Play.StartAt("MissionTest1");
		Host.Run(5f, Play.Frame);
		// Invincible (DebugUtils' key 1): the fighters that the triggers send in are left behind.
		Play.Key(KeyCode.Alpha1);
		Host.SetKey(KeyCode.UpArrow, true);
		int jumps = 0;
		// The environment's light tells the systems apart.
		Vector3 lightAtWaypoint2 = Vector3.zero;
		for (int frame = 0; frame < 150 * 60 && Application.loadedLevelName == "MissionTest1"; frame++)
		{
			BaseMission mission = MainGame.Instance.Mission;
			Vector3 player = MainGame.Instance.Player.transform.position;
			// A jump past each trigger: on the way to Waypoint1, then to Waypoint2.
			if (jumps < 2 && player.z > (jumps == 0 ? 600f : 1950f))
			{
				Play.Touch("BnHyperjump");
				jumps++;
			}
			if (mission.MissionComplete)
				lightAtWaypoint2 = MainGame.Instance.Environment.lightRotation;
			Vector3 goal = mission.MissionComplete ? MainGame.Instance.Carrier.landingPoint.transform.position : mission.CurrentWaypoint.transform.position;
			Play.SteerToward(goal);
			Host.SetKey(InputManager.JOYSTICK_FFWD, Vector3.Distance(goal, player) > 300f);
			Host.Step(Play.Frame);
		}
		// The cheat is static: the other missions' tests are not invincible.
		DebugUtils.Invincible = false;
		Assert.Equal(Environment.SystemStormInner.lightRotation, lightAtWaypoint2);
		Assert.Contains(Host.Log, line => line.StartsWith("COMM: Discordia: Mission complete!"));
		Assert.Contains("Landing Point enter!", Host.Log);
		Host.SetKey(KeyCode.UpArrow, false);
		Host.Run(0.5f, Play.Frame);
		Assert.Equal("LandingScreen", Application.loadedLevelName);
	}
}
