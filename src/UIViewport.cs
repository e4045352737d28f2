/*
 * Each LateUpdate projects two world-space markers through sourceCamera into a normalized viewport
 * rect for the attached camera, and sets that camera's orthographic size in proportion to the
 * rect's height. Camera.main is used when no source is set.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y grows upward, so the rect's bottom comes from bottomRight and its height is
			// the top y minus the bottom y.
			Rect rect = new Rect(
			    topLeftScreen.x / Screen.width,
			    bottomRightScreen.y / Screen.height,
				(bottomRightScreen.x - topLeftScreen.x) / Screen.width,
			    (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			
		    // A rect half the screen tall gets half of fullSize.
		    float aspectRatio = fullSize * rect.height;

		    if (rect != mCam.rect)
				mCam.rect = rect;

		    if (mCam.orthographicSize != aspectRatio)
		        mCam.orthographicSize = aspectRatio;
		}
	}
}
