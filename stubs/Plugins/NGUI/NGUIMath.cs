// Stand-in for NGUI's NGUIMath helpers: only the colour conversions the game calls.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Value of one hexadecimal digit, or -1 if the character is not one.</summary>
	public static int HexToDecimal (char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return -1;
	}

	/// <summary>Packs a colour as 0xRRGGBBAA.</summary>
	public static int ColorToInt (Color c)
	{
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
		int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
		int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
		int a = Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f);
		return (r << 24) | (g << 16) | (b << 8) | a;
	}
}
