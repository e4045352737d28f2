// Stand-in for NGUI's UIWidget: the base of every drawn UI element. Nothing is drawn; the widget
// keeps the state the game sets and reads (colour, alpha, pivot). Its size is its
// transform's local scale, as in NGUI of that era.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Left,
		Center,
		Right,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}
}
