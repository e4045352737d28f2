using UnityEngine;

/// <summary>
/// Anything that shots, rockets, mines and rams can damage. fromDirection points from the hit
/// towards the object.
/// </summary>
public interface IDamageable
{
    void AddDamage(float amount, Vector3 fromDirection);
}
