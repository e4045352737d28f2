using UnityEngine;

/**
 * The TriggerCollider (TC) is a component that is placed on a GameObject
 * that has the Unity Collider component.
 * A TC informs its receiver of OnTriggerEnter events.
 **/
public class TriggerCollider : MonoBehaviour {
    public MonoBehaviour receiver;

    /// <summary>
    /// Forwards events only when receiver implements ITriggerReceiver, passing this object's own
    /// collider first.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (receiver != null && receiver is ITriggerReceiver)
        {
            ((ITriggerReceiver)receiver).OnTriggerReceiverEnter(GetComponent<Collider>(), other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (receiver != null && receiver is ITriggerReceiver)
        {
            ((ITriggerReceiver)receiver).OnTriggerReceiverExit(GetComponent<Collider>(), other);
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (receiver != null && receiver is ITriggerReceiver)
        {
            ((ITriggerReceiver)receiver).OnTriggerReceiverStay(GetComponent<Collider>(), other);
        }
    }
}
