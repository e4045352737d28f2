/*
 * Keeps a list of pre-placed enemy ships hidden until the player enters the trigger. It then
 * activates them all, groups them by wing and places each wing on a ring around the player on the
 * trigger's side. Wingmen are set at their wing slots, all ships face the player, and the mission
 * is notified.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;
using System;

public class EnemySpawnTrigger : MonoBehaviour, IEventTrigger
{
    protected Transform shipsParent;
    public List<BaseShip> ships = new List<BaseShip>();

    /// <summary>
    /// Hides every listed ship and subscribes to its destruction, so ships destroyed later drop out
    /// of the list.
    /// </summary>
    private void Awake()
    {
        shipsParent = GameObject.Find("ShipsParent").transform;
        foreach (BaseShip ship in ships)
        {
            ship.onObjectDestroyed += OnShipDestroyed;
            ship.gameObject.SetActive(false);
        }
    }

    GameObject IEventTrigger.gameObject
    {
        get
        {
            return base.gameObject;
        }
    }

    private void OnShipDestroyed(IDamageable ship)
    {
        ships.Remove(ship as BaseShip);
    }

    /// <summary>
    /// Only the player fires this. It returns early when no ships remain or when any ship is
    /// already active, so a second entry after spawning does not move them again.
    /// </summary>
    public void OnTrigger(Combatant obj)
    {
        if (obj == MainGame.Instance.Player)
        {
            if (ships.Count == 0)
            {
                return;
            }

            foreach (BaseShip ship in ships)
            {
                if (ship.gameObject.active) 
                {
                    return;
                }
            }

            Dictionary<string, List<BaseShip>> groups = new Dictionary<string, List<BaseShip>>();
            foreach (BaseShip ship in ships)
            {
                ship.transform.parent = shipsParent;
                ship.gameObject.SetActiveRecursively(true);

                string group = WingGroupManager.Instance.GetGroupForMember(ship);
                if (groups.ContainsKey(group))
                {
                    groups[group].Add(ship);
                }
                else
                {
                    groups[group] = new List<BaseShip>() { ship };
                }
            }
            
            int index = 0;
            Vector3 playerPos = MainGame.Instance.Player.transform.position;
            Vector3 spawnPos = transform.position;
            spawnPos.y = 0;
            playerPos.y = 0;
            foreach (string key in groups.Keys)
            {
                // The integer Range excludes its maximum, so each wing leader lands 190 to 259
                // units from the player.
                int distance = UnityEngine.Random.Range(190, 260);
                Vector3 diff = spawnPos - playerPos;
                diff.Normalize();
                diff *= distance;

                // This fans the wings out in turn: index 0 gives -1*0 = 0 degrees, 1 gives +30, 2
                // gives -1*1 = -30 and 3 gives +60, because (index + 1) / 2 uses integer division.
                float sign = ((index % 2) * 2 - 1);
                sign *= (index + 1) / 2;

                float angle = sign * 30;

                Vector3 shipPos = MathUtils.RotateVectorAroundY(diff, angle);

                BaseShip wingleader = WingGroupManager.Instance.GetWingleader(key);
                wingleader.transform.position = playerPos + shipPos;

                // The heading is measured from the ship back toward the player, so the leader and
                // its wingmen face the player.
                float rotation = MathUtils.SignedAngle(Vector2.up, new Vector2(-shipPos.x, -shipPos.z));
                wingleader.RotationY = rotation;

                foreach (BaseShip wingman in groups[key])
                {
                    // The leader is already placed, and its wingmen are positioned relative to it.
                    if (wingman == wingleader)
                        continue;                    
                    
                    PS.Utils.Logger.Log(wingman + " WingPos: " + WingGroupManager.Instance.GetPositionOnWing(wingman) + " rad: " + wingman.InnerBoundingRadius, "default");
                    Vector3 wingPos = AIUtils.GetWingPosition(wingleader, WingGroupManager.Instance.GetPositionOnWing(wingman));
                    wingman.transform.position = wingPos;
                    wingman.RotationY = rotation;
                }

                index++;
            }

            MainGame.Instance.Mission.OnEventTriggered(this);
        }
    }

    private void Update()
    {
        transform.position += new Vector3(UnityEngine.Random.Range(-0.0001f, 0.0001f), 0, UnityEngine.Random.Range(-0.0001f, 0.0001f));
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        // Draws the trigger's SphereCollider radius in the editor.
        Gizmos.DrawWireSphere(transform.position, GetComponent<SphereCollider>().radius);
    }
}
