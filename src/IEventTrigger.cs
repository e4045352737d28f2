using UnityEngine;

/// <summary>
/// A mission trigger volume. CollisionMGR calls OnTrigger with the combatant that touches it.
/// </summary>
public interface IEventTrigger
{
    GameObject gameObject { get; }
    void OnTrigger(Combatant obj);
}
