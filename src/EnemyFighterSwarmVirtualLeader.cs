/*
 * An untargetable ship that spawns numAgents swarm agents around itself in Start and links each
 * one to its own SwarmLeaderController and wing group. Its debug model is hidden, and its enable,
 * disable and afterburner hooks are reduced to bare versions.
 */
using UnityEngine;

public class EnemyFighterSwarmVirtualLeader : BaseFighter
{

    protected override void Awake()
    {

        base.Awake();

        if (objectName == "DEFAULT") { objectName = "LEADER"; }
        if (objectType == "DEFAULT") { objectType = "LEADER"; }
        
        this.turnAcceleration = 1800;
        this.turnMaxSpeed = 360.00f;
        this.speedAcceleration = 15;
        this.speedMax = 20.00f;

        this.afterburnerSpeedMax = 70;
        headingToVelocity = 10f;

        if (debugModel != null) { debugModel.SetActive(false); }
    }

    protected override void Start()
    {
        base.Start();
        
        CacheValues();

        GameObject agentPrefab = Resources.Load("Ships/EnemyFighterSwarm/EnemyFighterSwarmAgent") as GameObject;

        string groupID = this.GetComponent<WingGroupMember>().groupID;
        SwarmLeaderController leader = this.GetComponent<SwarmLeaderController>();

        // Each agent is placed at wing slot i, faces the leader's way, takes the leader's group ID
        // and follows this leader. With the default of 5, slots 0 to 4 are filled. This object
        // needs WingGroupMember and SwarmLeaderController, and the prefab needs WingGroupMember
        // and SwarmAgentController.
        for (int i = 0; i < numAgents; ++i)
        {
            GameObject agentClone = Instantiate(agentPrefab) as GameObject;
            Vector3 position = AIUtils.GetWingPosition(this, i);
            agentClone.transform.position = position;
            agentClone.transform.rotation = this.transform.rotation;

            EnemyFighterSwarmAgent agent = agentClone.GetComponent<EnemyFighterSwarmAgent>();
            agent.GetComponent<WingGroupMember>().groupID = groupID;
            agent.GetComponent<SwarmAgentController>().leader = leader;
        }
    }


    public override bool Targetable {
        get {
            return false;
        }
    }

    public override bool IsNotBarrelRolling()
    {
        return false;
    }

    /// <summary>
    /// Empty overrides that do not call the base, so enabling or disabling this object runs none of
    /// the base class's handlers.
    /// </summary>
    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
    }

    /// <summary>
    /// When the afterburner is ready, this only starts the burst counter and does not call the base
    /// version.
    /// </summary>
    public override bool StartAfterburner()
    {
        if (!AfterburnerReady())
        {
            return false;
        }

        afterburnerBurstCounter = afterburnerBurstDuration;

        return true;
    }

    public GameObject debugModel;
    public int numAgents = 5;
}
