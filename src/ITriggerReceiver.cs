using UnityEngine;

/// <summary>
/// Receives the trigger messages that a TriggerCollider on a child object forwards. self is the
/// child's collider, other the collider that entered, stayed or left.
/// </summary>
public interface ITriggerReceiver
{
    void OnTriggerReceiverEnter(Collider self, Collider other);
    void OnTriggerReceiverExit(Collider self, Collider other);
    void OnTriggerReceiverStay(Collider self, Collider other);
}
