/*
 * Destroys its object 0.05 s before the attached particle system's duration ends.
 */
using System;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, base.GetComponent<ParticleSystem>().duration - 0.05f);
	}
}
