/*
 * Keeps a camera's pixel viewport and a four-corner vignette overlay in sync. The overlay is
 * loaded from Resources and parented under the UI camera's launch panel. Setting any of the center
 * or size properties to a new value calls UpdateCamera, which moves the viewport and the vignette
 * together; setting the same value does nothing. In Awake, the vignette corners must be looked up
 * before the properties are set, because each setter uses them right away.
 */
using System;
using UnityEngine;

public class BuckRogersCamera : MonoBehaviour
{
	public float CenterX
	{
		get
		{
			return this.centerX;
		}
		set
		{
			if (value == this.centerX)
			{
				return;
			}
			this.centerX = value;
			this.UpdateCamera();
		}
	}

	public float CenterY
	{
		get
		{
			return this.centerY;
		}
		set
		{
			if (value == this.centerY)
			{
				return;
			}
			this.centerY = value;
			this.UpdateCamera();
		}
	}

	public float PixelHeight
	{
		get
		{
			return this.pixelHeight;
		}
		set
		{
			if (value == this.pixelHeight)
			{
				return;
			}
			this.pixelHeight = value;
			this.UpdateCamera();
		}
	}

	public float PixelWidth
	{
		get
		{
			return this.pixelWidth;
		}
		set
		{
			if (value == this.pixelWidth)
			{
				return;
			}
			this.pixelWidth = value;
			this.UpdateCamera();
		}
	}

	public bool CameraActive
	{
		get
		{
			return this.cachedCamera.enabled;
		}
		set
		{
			this.cachedCamera.enabled = value;
		}
	}

	private void Awake()
	{
		this.cachedCamera = base.GetComponent<Camera>();
		this.vignette = (UnityEngine.Object.Instantiate(Resources.Load("FX/LaunchSequence/LaunchSequenceVignette")) as GameObject);
		this.vignette.transform.parent = UICamera.mainCamera.transform.Find("LaunchSequencePanel");
		Utils.SetTransformToIdentity(this.vignette);
		this.vignetteBL = this.vignette.transform.Find("CornerBottomLeft");
		this.vignetteBR = this.vignette.transform.Find("CornerBottomRight");
		this.vignetteTL = this.vignette.transform.Find("CornerTopLeft");
		this.vignetteTR = this.vignette.transform.Find("CornerTopRight");
		// Screen.width / 2 is integer division, so an odd width of 1023 gives a center of 511.
		this.CenterX = (float)(Screen.width / 2);
		this.CenterY = (float)(Screen.height / 2);
		this.PixelHeight = (float)Screen.height;
		this.PixelWidth = (float)Screen.width;
	}

	private void UpdateCamera()
	{
		// The viewport is a rectangle centered on the center point. Each vignette corner sits 1
		// pixel outside the matching edge, and the vignette root moves by the center's offset from
		// the middle of the screen, so it follows the viewport.
		this.cachedCamera.pixelRect = new Rect(this.centerX - this.pixelWidth / 2f, this.centerY - this.pixelHeight / 2f, this.pixelWidth, this.pixelHeight);
		this.vignetteBL.localPosition = new Vector3(-this.pixelWidth / 2f - 1f, -this.pixelHeight / 2f - 1f, 0f);
		this.vignetteBR.localPosition = new Vector3(this.pixelWidth / 2f + 1f, -this.pixelHeight / 2f - 1f, 0f);
		this.vignetteTL.localPosition = new Vector3(-this.pixelWidth / 2f - 1f, this.pixelHeight / 2f + 1f, 0f);
		this.vignetteTR.localPosition = new Vector3(this.pixelWidth / 2f + 1f, this.pixelHeight / 2f + 1f, 0f);
		this.vignette.transform.localPosition = new Vector3(this.centerX - (float)(Screen.width / 2), this.centerY - (float)(Screen.height / 2), 0f);
	}

	/// <summary>
	/// The vignette is not a child of this object, so it has to be destroyed here explicitly.
	/// </summary>
	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(this.vignette);
	}

	private float pixelWidth;

	private float pixelHeight;

	private float centerX;

	private float centerY;

	private Camera cachedCamera;

	private GameObject vignette;

	private Transform vignetteTL;

	private Transform vignetteTR;

	private Transform vignetteBL;

	private Transform vignetteBR;
}
