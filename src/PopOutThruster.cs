/*
 * Swings a thruster flap open while the ship turns past a threshold and closed otherwise, over 0.1
 * seconds of GlobalTime. The flame objects show only while the flap is fully open.
 */
using UnityEngine;

public class PopOutThruster : MonoBehaviour
{
	public GameObject[] thrusterGameObjects;
	public Transform[] thrusterTransforms;
	
	public float shipTurnVelocityThreshold;
	
	public Vector3 eulerAnglesClosed, eulerAnglesOpen;
	
	private float counter;
	public BaseShip ship;
    private Transform cachedTransform;
	
	private float timeToOpen = 0.1f;
	
	private void Awake()
	{
        cachedTransform = transform;
		foreach (GameObject g in thrusterGameObjects)
			g.active = false;
	}
	
	void Update()
	{
		bool yellow = false;
		
		// A positive threshold opens on turning faster than it. Zero or negative opens on turning
		// below it, so 0 reacts to any negative turn velocity.
		if (shipTurnVelocityThreshold > 0.0f)
		{
			if (ship.TurnVelocity > shipTurnVelocityThreshold)
				yellow = true;
		}
		else if (ship.TurnVelocity < shipTurnVelocityThreshold)
			yellow = true;
		
		if (yellow)
		{
			counter += GlobalTime.smoothDeltaTime / timeToOpen;
		}
		else
		{
			counter -= GlobalTime.smoothDeltaTime / timeToOpen;
		}
		
		counter = Mathf.Clamp01(counter);
		
		foreach (GameObject g in thrusterGameObjects)
			g.active = (counter == 1.0f);
		
		if (counter == 1.0f)
		{
			// While fully open, the flames flicker with a random x scale from 0.5 to 1.2 each
			// frame.
			foreach (Transform t in thrusterTransforms)
				t.localScale = new Vector3(Random.Range(0.5f, 1.2f), 1.0f, 1.0f);
		}
		
		cachedTransform.localEulerAngles = 
			Vector3.Lerp(eulerAnglesClosed, eulerAnglesOpen, counter);
	}
}
