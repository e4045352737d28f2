// Stand-in for NGUI's UILabel: a text widget. Nothing is drawn; it keeps its text and font.
using UnityEngine;

public class UILabel : UIWidget
{
	UIFont mFont;
	string mText = "";

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
