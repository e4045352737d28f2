// Stand-in for NGUI's UIPanel: groups widgets into draw calls and may clip them. Nothing is
// drawn; it keeps the clip rectangle (centre x, centre y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange = Vector4.zero;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>Would rebuild the panel's draw calls; there are none to rebuild.</summary>
	public void UpdateDrawcalls ()
	{
	}
}
