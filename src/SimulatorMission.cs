/*
 * Start schedules BeginMission after 8 s through GlobalTime.Invoke, turns off the comm and plays
 * the title music. Event triggers are ignored, and Update returns early whenever there is no
 * player.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimulatorMission : BaseMission
{
    public List<BaseFighter> enemyShips;
    public BaseFighter duck;

    private DialogueCharacter discordiaComm;

    protected override void Start()
    {
        base.Start();
        // BeginMission is looked up by name, so renaming it breaks this call.
        GlobalTime.Invoke(this.gameObject, "BeginMission", 8f);
        inGameGUI.CommEnabled = false;
        MusicManager.Instance.PlayClip("Title");        
    }

    public override void OnGroupDestroyed(string groupID)
    {
        base.OnGroupDestroyed(groupID);       
    }

    public override void OnEventTriggered(IEventTrigger trigger)
    {
    }

    void BeginMission()
    {
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }
    }
}
