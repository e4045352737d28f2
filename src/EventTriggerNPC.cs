/*
 * Works like the player trigger, but only the assigned combatant counts, and no delegate is called
 * before the deletion flag.
 */
using UnityEngine;

public class EventTriggerNPC : MonoBehaviour, IEventTrigger {

	public Combatant npcThatTriggersEvent;
	
	public void OnTrigger(Combatant obj) {
		if (obj == npcThatTriggersEvent) {
			MainGame.Instance.Mission.OnEventTriggered(this);
			GetComponent<ActiveObject>().markedForDeletion = true;
		}
	}
	
	GameObject IEventTrigger.gameObject { get { return base.gameObject; } }
}
