/*
 * Spins its object about the Y axis at 45 degrees per second.
 */
using UnityEngine;

public class ShaderBenchmarkObject: MonoBehaviour {
	private void Start () {
	}
	
	private void Update () {
		transform.Rotate(new Vector3(0, 45 * Time.smoothDeltaTime, 0));
	}
}
