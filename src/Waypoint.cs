/*
 * Draws a mission waypoint marker that stays readable from far away. Each frame it pins the arrow
 * at the horizon distance when the waypoint lies beyond it, scales the arrow with distance, and
 * spins and bobs it. Enabling registers the marker with the GUI and makes it the mission's current
 * waypoint. Reaching it clears that, notifies the mission and listeners, and fades the marker out
 * before deactivating the object.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
	
	public delegate void WaypointReached(Waypoint wp);
	
	public event WaypointReached onWaypointReached;
	
	public bool showDistance = true;				// draw the distance next to the Holostar
	private float horizonDistance = 800f;			// distance to horizon clipping plane (800)
	
	public Transform arrowTransform;
	public Transform arrowParentTransform;
	private Transform myCachedTransform;
	private Transform camCachedTransform;
	
	public string description = "Waypoint";
	
	private float rotationCounter;
	
	void Awake() {
		myCachedTransform = transform;
		// MainGame.Instance and its main camera must already exist when this runs.
		camCachedTransform = MainGame.Instance.MainCamera.transform;
	}
	
	void Update()
	{
		// avoid Z fighting
		transform.position += new Vector3(Random.Range(-0.0001f, 0.0001f), 0, Random.Range(-0.0001f, 0.0001f));
		
		// Distance is measured in the camera's horizontal plane, with the camera-relative height
		// dropped.
		Vector3 relativePosition = camCachedTransform.InverseTransformPoint(myCachedTransform.position);
		relativePosition.y = 0;
		float dist = relativePosition.magnitude;
		
		if (dist > horizonDistance)
		{
			Vector3 newPosition = (myCachedTransform.position -  camCachedTransform.position);
			newPosition.Normalize();
			newPosition *= horizonDistance;
			newPosition += camCachedTransform.position;
			arrowParentTransform.position = newPosition;
			dist = horizonDistance; // so arrow always hovers in the same place at the horizon
		} else {
			arrowParentTransform.localPosition = Vector3.zero;
		}
		
		float sizingDistance = 50;
		float scale;
		if (dist < sizingDistance) {
			scale = 1;
		} else {
			// Scale grows by 1 for every 200 units beyond 50, so it is 3 at a distance of 450 and
			// 4.75 at the horizon cap of 800.
			scale = 1 + (dist - sizingDistance) / 200;
		}
		arrowTransform.localScale = new Vector3(scale, scale, scale);
		
		// The counter advances 0.5 per second, so one full spin takes 2 s. The absolute sine makes
		// the arrow bob twice per spin, rising to 2 times its scale.
		rotationCounter = (rotationCounter + GlobalTime.smoothDeltaTime * 0.5f) % 1;
		float rotLerp = Mathf.Abs(Mathf.Sin(rotationCounter * Mathf.PI * 2));
		
		arrowTransform.localPosition = new Vector3(0, rotLerp * scale * 2, 0);
		arrowTransform.localEulerAngles = new Vector3(-90, 360 * rotationCounter, 0);
	}
	
	public void OnWaypointReached() {
		if (MainGame.Instance.Mission.CurrentWaypoint == this)
			MainGame.Instance.Mission.CurrentWaypoint = null;
		
		GetComponent<SphereCollider>().enabled = false;
		SoundManager.Instance.PlaySound(SoundManager.Instance.SFX_Waypoint);
		
		MainGame.Instance.Mission.OnWaypointReached(this);
		
		if (onWaypointReached != null)
			onWaypointReached(this);
		
		iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1,
				"time", 0.3f,
				"onupdate", "FadeOut"
				));
		
		// Disabling this component triggers OnDisable, which unregisters the marker from the GUI.
		enabled = false;
	}
	
	void FadeOut(float progress) {
		// Maps progress 0 to dissolution 1 and progress 1 to -1, while the scale grows from 1 to
		// 1.4; the object deactivates on the final step.
		float fadeNormalized = ((1 - Mathf.Pow(progress, 1.5f)) * 2) - 1;
		
		Renderer[] renderer = GetComponentsInChildren<Renderer>();
		myCachedTransform.localScale = MathUtils.ScaleVector3(progress * 0.4f + 1);
		foreach (Renderer r in renderer) {
			r.material.SetFloat("_Dissolution", fadeNormalized);
		}
		
		if (progress == 1) {
			gameObject.SetActive(false);
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, new Vector3(3, 15, 3));
	}
	
	/// <summary>
	/// Resets the dissolve value and scale that a finished fade left behind and re-arms the
	/// collider, so a deactivated waypoint can be shown again.
	/// </summary>
	void OnEnable() {
		MainGame.Instance.inGameGUI.RegisterObject(GetComponent<ActiveObject>());
		Renderer[] renderer = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderer) {
			r.material.SetFloat("_Dissolution", 1);
		}
		myCachedTransform.localScale = MathUtils.ScaleVector3(1);
		GetComponent<SphereCollider>().enabled = true;
		MainGame.Instance.Mission.CurrentWaypoint = this;
	}
	
	void OnDisable() {
		// Skips GUI unregistration once no MainGame instance is set.
		if (!MainGame.Instantiated())
			return;
		MainGame.Instance.inGameGUI.UnregisterObject(GetComponent<ActiveObject>());
	}
	
}
