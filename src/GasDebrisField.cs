using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places prefab instances around the player and recycles ones that drift out of range, with each
/// turned to the camera's rotation.
/// </summary>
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
			GameObject gameObject = UnityEngine.Object.Instantiate(this.particlePrefab) as GameObject;
			// Positions are written as local but compared with the player's world position, so
			// this object should sit at the origin without rotation or scale.
			gameObject.transform.parent = base.transform;
			this.particles.Add(gameObject.transform);
		}
		foreach (Transform transform in this.particles)
		{
			Vector3 vector = this.playerTransform.forward;
			vector.y = 0f;
			vector.Normalize();
			vector = MathUtils.RotateVectorAroundYRadians(vector, UnityEngine.Random.Range(0f, 6.28318548f));
			vector.y = UnityEngine.Random.Range(-0.5f, 0.5f);
			vector.Normalize();
			float num = Mathf.Pow(UnityEngine.Random.value, 0.5f) * Mathf.Sqrt(this.squareRespawnRange);
			vector *= num;
			vector += this.playerTransform.position;
			transform.localPosition = vector;
		}
	}

	private void Update()
	{
		if (this.playerTransform == null)
		{
			return;
		}
		Vector3 position = this.playerTransform.position;
		Vector3 up = this.camera.up;
		using (List<Transform>.Enumerator enumerator = this.particles.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform transform = enumerator.Current;
				Vector3 localPosition = transform.localPosition;
				if ((localPosition - position).sqrMagnitude > this.squareRespawnRange)
				{
					this.RespawnParticle(transform);
					localPosition = transform.localPosition;
				}
				Vector3 position2 = this.camera.position;
				position2.y = transform.position.y;
				// Copies camera rotation so sprites stay parallel to the view plane.
				transform.eulerAngles = this.camera.eulerAngles;
			}
		}
	}

	private void RespawnParticle(Transform particle)
	{
		Vector3 vector = this.playerTransform.forward;
		vector.y = 0f;
		vector.Normalize();
		vector = MathUtils.RotateVectorAroundYRadians(vector, UnityEngine.Random.Range(-1.57079637f, 1.57079637f));
		vector.y = UnityEngine.Random.Range(-0.5f, 0.5f);
		vector.Normalize();
		vector *= UnityEngine.Random.Range(this.spawnRangeMin, this.spawnRangeMax);
		vector += this.playerTransform.position;
		particle.localPosition = vector;
	}

	/// <summary>
	/// Destroys the current instances and spawns fresh ones if Start has already run.
	/// </summary>
	public void Reinitialize()
	{
		foreach (Transform transform in this.particles)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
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
