using UnityEngine;

public class ShipWreckageField : DebrisField
{
    // Contains all of the different spawnable prefabs for this DebrisField.
    public GameObject[] debrisPrefabs;

    protected override void SpawnObject()
    {
        // Picks a prefab at random for each spawn; the array must not be empty.
        debrisPrefab = debrisPrefabs[Random.Range(0, debrisPrefabs.Length)];
        base.SpawnObject();
    }
}
