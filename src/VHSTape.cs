/*
 * Spins the object about rotationAxis while bobbing it vertically around its starting local
 * position.
 */
using UnityEngine;

public class VHSTape : MonoBehaviour
{
	public Vector3 rotationAxis = new Vector3(0f, 1f, 0f);

	public float rotationSpeed = 360f;

	public float wobbleSpeed = 0.3f;

	public float wobbleStrength = 10f;

	public float wobblePhase;

	private Vector3 initialPos;

	private float wobbleCounter;

	private void Start()
	{
		this.initialPos = base.transform.localPosition;
		this.wobbleCounter = this.wobblePhase;
	}

	private void Update()
	{
		// wobbleSpeed is in cycles per second, with 2π added per cycle. A value of 0.3 gives one
		// full bob about every 3.3 seconds, swinging ±wobbleStrength units.
		this.wobbleCounter += Time.smoothDeltaTime * this.wobbleSpeed * Mathf.PI * 2f;
		base.transform.localPosition = this.initialPos + new Vector3(0f, Mathf.Sin(this.wobbleCounter) * this.wobbleStrength, 0f);
		base.transform.RotateAround(base.transform.position, this.rotationAxis, this.rotationSpeed * Time.smoothDeltaTime);
	}
}
