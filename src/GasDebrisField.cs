/*
 * Keeps a pool of instantiated gas debris objects around the player. Start scatters them over a
 * disc around the player. Each frame, Update moves any piece more than the square root of
 * squareRespawnRange away to a spot ahead of the player, and copies the camera's rotation onto
 * every piece. Positions are worked out from the player's world position but written as local
 * positions, so they match world space only while this object's transform is at identity.
 * Reinitialize destroys the pieces and rebuilds them if Start has already run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GasDebrisField : MonoBehaviour
{
	private void Awake()
	{
		this.particles = new List<Transform>();
	}

	private void Start()
	{
		this.alreadyStarted = true;
		this.playerTransform = MainGame.Instance.Player.transform;
		for (int i = 0; i < this.numParticles; i++)
		{
			GameObject particle = UnityEngine.Object.Instantiate(this.particlePrefab) as GameObject;
			particle.transform.parent = base.transform;
			this.particles.Add(particle.transform);
		}
		foreach (Transform particle in this.particles)
		{
			Vector3 position = this.playerTransform.forward;
			position.y = 0f;
			position.Normalize();
			position = MathUtils.RotateVectorAroundYRadians(position, UnityEngine.Random.Range(0f, Mathf.PI * 2f));
			position.y = UnityEngine.Random.Range(-0.5f, 0.5f);
			position.Normalize();
			// The square root of a uniform value spreads pieces evenly over the disc's area; the
			// default range gives a radius of up to 120 units.
			float distance = Mathf.Pow(UnityEngine.Random.value, 0.5f) * Mathf.Sqrt(this.squareRespawnRange);
			position *= distance;
			position += this.playerTransform.position;
			particle.localPosition = position;
		}
	}

	private void Update()
	{
		if (this.playerTransform == null)
		{
			return;
		}
		Vector3 playerPosition = this.playerTransform.position;
		Vector3 up = this.camera.up;
		using (List<Transform>.Enumerator enumerator = this.particles.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform particle = enumerator.Current;
				Vector3 localPosition = particle.localPosition;
				if ((localPosition - playerPosition).sqrMagnitude > this.squareRespawnRange)
				{
					this.RespawnParticle(particle);
				}
				// Every piece takes the camera's rotation, so all of them face the same way as the
				// camera.
				particle.eulerAngles = this.camera.eulerAngles;
			}
		}
	}

	private void RespawnParticle(Transform particle)
	{
		Vector3 position = this.playerTransform.forward;
		position.y = 0f;
		position.Normalize();
		// Respawns within ±90 degrees of the player's flattened heading, with a vertical component
		// in [-0.5, 0.5] and a uniform distance between spawnRangeMin and spawnRangeMax.
		position = MathUtils.RotateVectorAroundYRadians(position, UnityEngine.Random.Range(-Mathf.PI / 2f, Mathf.PI / 2f));
		position.y = UnityEngine.Random.Range(-0.5f, 0.5f);
		position.Normalize();
		position *= UnityEngine.Random.Range(this.spawnRangeMin, this.spawnRangeMax);
		position += this.playerTransform.position;
		particle.localPosition = position;
	}

	public void Reinitialize()
	{
		foreach (Transform particle in this.particles)
		{
			UnityEngine.Object.Destroy(particle.gameObject);
		}
		this.particles.Clear();
		if (this.alreadyStarted)
		{
			this.Start();
		}
	}

	public GameObject particlePrefab;

	public int numParticles = 50;

	private Transform playerTransform;

	public float spawnRangeMin = 50f;

	public float spawnRangeMax = 100f;

	public float squareRespawnRange = 14400f;

	public Transform camera;

	private List<Transform> particles;

	private bool alreadyStarted;

	private class AtmoParticle
	{
		private Transform transform;
	}
}
