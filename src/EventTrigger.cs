/*
 * Reports the player's touch to the mission and to any onEventTrigger subscriber, then flags its
 * ActiveObject for deletion; other combatants are ignored.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour, IEventTrigger {

	public OnEventTrigger onEventTrigger;
	
	GameObject IEventTrigger.gameObject { get { return base.gameObject; } }
	
	public delegate void OnEventTrigger(EventTrigger trigger);
	
	public void OnTrigger(Combatant obj) {
		if (obj == MainGame.Instance.Player) {
			PS.Utils.Logger.Log("Triggered: " + gameObject.name);
			MainGame.Instance.Mission.OnEventTriggered(this);
			if (onEventTrigger != null) {
				onEventTrigger(this);
			}
			GetComponent<ActiveObject>().markedForDeletion = true;
		}
	}
}
