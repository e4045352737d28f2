/*
 * Base for evasive maneuvers. It holds the evading ship, its target and its controller. Subclasses
 * drive it through Update and call OnManeuverComplete, which passes the maneuver to subscribers.
 */
using UnityEngine;

abstract public class EvasiveManeuver {
	
		 public BaseShip 			ship;
	
		 public BaseShip 			target;
	
		 public BaseShipAIController aiController;
	
		 public delegate void ManeuverComplete(EvasiveManeuver maneuver);
	public event  ManeuverComplete onManeuverComplete;

	public abstract void Update();
	
	protected void OnManeuverComplete() {
		if(onManeuverComplete != null) {
			onManeuverComplete(this);	
		}
	}
}
