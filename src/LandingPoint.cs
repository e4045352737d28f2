/*
 * Tells the mission when the player's ship enters or leaves this trigger volume; colliders without
 * a TriggerCollider, and any receiver that is not both a BaseShip and the player, are ignored on
 * both enter and exit.
 */
using UnityEngine;

public class LandingPoint : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		var receiver = other.GetComponent<TriggerCollider>();
		if (receiver == null)
		{
			return;	
		}
		
		if (receiver.receiver is BaseShip && receiver.receiver == MainGame.Instance.Player) {
			PS.Utils.Logger.Log("Landing Point enter!");
			MainGame.Instance.Mission.OnPlayerEntersLandingPoint();
		}
	}
	
	void OnTriggerExit(Collider other) {
		var receiver = other.GetComponent<TriggerCollider>();
		if (receiver == null)
		{
			return;	
		}
		
		if (receiver.receiver is BaseShip && receiver.receiver == MainGame.Instance.Player) {
			PS.Utils.Logger.Log("Landing Point exit!");
			MainGame.Instance.Mission.OnPlayerExitsLandingPoint();
		}
	}
}
