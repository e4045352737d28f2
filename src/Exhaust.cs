/*
 * Animates a ship's engine exhaust from the ship's speed. A smoothed speed ratio sets the shader
 * intensity, the length and width of the plume, and the scale of an optional glow plane. When
 * there is no ship, the plume runs at full speed. The public material properties let other code
 * replace the cached materials; in Start, the environment is given this component to do that.
 */
using System;
using UnityEngine;

public class Exhaust : MonoBehaviour
{
	public Material CachedMaterial
	{
		get
		{
			return this.cachedMaterial;
		}
		set
		{
			this.cachedMaterial = value;
		}
	}

	public Material CachedExhaustPlaneMaterial
	{
		get
		{
			return this.cachedExhaustPlaneMaterial;
		}
		set
		{
			this.cachedExhaustPlaneMaterial = value;
		}
	}

	private void Awake()
	{
		// Both renderer.material reads return per-object material copies, so intensity changes do
		// not leak into other exhausts.
		this.cachedMaterial = base.renderer.material;
		this.cachedTransform = base.transform;
		this.cachedMesh = base.GetComponent<MeshFilter>().mesh;
		this.cachedRenderer = base.GetComponent<MeshRenderer>();
		if (this.exhaustPlaneTransform != null)
		{
			this.cachedExhaustPlaneRenderer = this.exhaustPlaneTransform.GetComponent<MeshRenderer>();
		}
		this.originalVerts = this.cachedMesh.vertices;
		this.meshVerts = this.cachedMesh.vertices;
		this.rotatePhase = UnityEngine.Random.Range(0f, Mathf.PI);
		if (this.exhaustPlaneTransform != null)
		{
			this.cachedExhaustPlaneMaterial = this.exhaustPlaneTransform.renderer.material;
		}
	}

	private void Start()
	{
		if (MainGame.Instance != null && MainGame.Instance.Environment != null)
		{
			MainGame.Instance.Environment.SetExhaustShader(this);
		}
	}

	/// <summary>
	/// Running Update when the exhaust is enabled sets its scale and intensity before its first
	/// visible frame.
	/// </summary>
	private void OnEnable()
	{
		this.Update();
	}

	private void Update()
	{
		float speedRatio;
		if (this.ship != null)
		{
			speedRatio = this.ship.Speed / this.ship.SpeedMax;
		}
		else
		{
			speedRatio = 1f;
		}
		// The floor of 0.001 keeps the ratio above zero before the power curves below use it.
		if (speedRatio < 0.001f)
		{
			speedRatio = 0.001f;
		}
		float approachRate = 8f;
		// cSpeed moves toward the target ratio at 8 per second without overshooting. When the ship
		// is above its top speed, rising jumps straight to 2.
		if (speedRatio > this.cSpeed)
		{
			this.cSpeed += approachRate * GlobalTime.smoothDeltaTime;
			if (speedRatio > 1f)
			{
				this.cSpeed = 2f;
			}
			else if (this.cSpeed > speedRatio)
			{
				this.cSpeed = speedRatio;
			}
		}
		else if (speedRatio < this.cSpeed)
		{
			this.cSpeed -= approachRate * GlobalTime.smoothDeltaTime;
			if (this.cSpeed < speedRatio)
			{
				this.cSpeed = speedRatio;
			}
		}
		this.cachedMaterial.SetFloat("_Intensity", this.cSpeed * 0.7f);
		float minLength = 0.3f;
		float maxLength = 1.5f;
		float minWidth = 0.7f;
		float maxWidth = 1.5f;
		// At cSpeed 1 the length is 1.5. At 0.001 it is 0.001^0.3 * 1.2 + 0.3, about 0.45.
		float length = Mathf.Pow(this.cSpeed, 0.3f) * (maxLength - minLength) + minLength;
		// This shape is 0 at cSpeed 0 and 1 and peaks at 1 when cSpeed^0.4 = 0.5, which is about
		// cSpeed 0.18. The plane scale uses it as a value from half to full maximum, and the plume
		// width is then remapped to [0.7, 1.5].
		float width = 0.5f - Mathf.Cos(Mathf.Pow(this.cSpeed, 0.4f) * Mathf.PI * 2f) * 0.5f;
		float planeScale = this.exhaustPlaneMaxScale * (width * 0.5f + 0.5f);
		width = width * (maxWidth - minWidth) + minWidth;
		this.cachedTransform.localScale = new Vector3(width, length, width);
		this.cachedMaterial.SetVector("_LossyScale", this.cachedTransform.lossyScale);
		if (this.exhaustPlaneTransform != null)
		{
			this.exhaustPlaneTransform.localScale = new Vector3(planeScale, planeScale, planeScale);
			this.cachedExhaustPlaneMaterial.SetFloat("_Intensity", this.cSpeed * 0.7f);
		}
		if (this.cachedExhaustPlaneRenderer != null && this.cachedRenderer != null)
		{
			// Only fighters hide their exhaust when almost stopped, and only when both renderers
			// exist.
			if (this.cSpeed < 0.01 && this.ship is BaseFighter)
			{
				this.cachedExhaustPlaneRenderer.enabled = false;
				this.cachedRenderer.enabled = false;
			}
			else
			{
				this.cachedExhaustPlaneRenderer.enabled = true;
				this.cachedRenderer.enabled = true;
			}
		}
	}

	public BaseShip ship;

	private Transform cachedTransform;

	private Material cachedMaterial;

	private MeshRenderer cachedRenderer;

	private MeshRenderer cachedExhaustPlaneRenderer;

	private Mesh cachedMesh;

	private Vector3[] originalVerts;

	private Vector3[] meshVerts;

	private float pushPhase;

	private float offsetPhase;

	private float rotatePhase;

	public Transform exhaustPlaneTransform;

	private Material cachedExhaustPlaneMaterial;

	private float cSpeed = 1f;

	public float exhaustPlaneMaxScale = 2f;
}
