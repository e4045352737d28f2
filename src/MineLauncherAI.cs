/*
 * Each frame, fires the mine launcher once if an enemy of the owner has its center within 120
 * units and within 40 degrees of this object's forward. The first enemy that qualifies ends the
 * search.
 */
using System.Collections.Generic;
using UnityEngine;

public class MineLauncherAI : MonoBehaviour {
	public MineLauncher launcher;
	public Combatant	owner;
	
	float shotDistanceThreshold = 120;
	float angleThreshold		= 40;
	
	private void Update() {
		List<BaseShip> targets = AIUtils.GetEnemyShips(owner);
		Vector3 position = transform.position;
		Vector3 forward = transform.forward;
		
		foreach (BaseShip t in targets) {
			Vector3 targetPosition = t.CenterPosition;
				
			if(Vector3.Distance(targetPosition, position) > shotDistanceThreshold)
				continue;
			
			float angle = Vector3.Angle((targetPosition - position), forward);
			if(angle > angleThreshold)
				continue;
			
			launcher.Fire();
			break;
		}
	}
}
