/*
 * On wake, replaces the rocket type of the BaseFighter on this same object with the simulator
 * rocket prefab.
 */
using UnityEngine;

public class SimulatorShipAdditions : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<BaseFighter>().SetRocketType(Resources.Load("Weapons/Rockets/BasicRocketSimulator") as GameObject);
    }
}
