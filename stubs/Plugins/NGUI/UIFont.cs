// Stand-in for NGUI's UIFont (a bitmap font). No glyphs are loaded: every character advances
// by a fixed fraction of the line height, which is enough to measure and wrap text the way the
// game's layout code expects. Sizes are in line heights: one line is 1 high, and the game
// multiplies by the label's scale (its font size in pixels).
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		None,
	}

	/// <summary>Advance of one character, in line heights.</summary>
	const float characterWidth = 0.5f;

	/// <summary>Removes [rrggbb] and [-] colour tags.</summary>
	internal static string StripColorTags (string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			int skip = ColorTagLength(text, i);
			if (skip > 0) { i += skip; continue; }
			sb.Append(text[i++]);
		}
		return sb.ToString();
	}

	static int ColorTagLength (string text, int i)
	{
		if (text[i] != '[') return 0;
		if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') return 3;
		if (i + 7 < text.Length && text[i + 7] == ']')
		{
			for (int k = 1; k < 7; k++)
				if (NGUIMath.HexToDecimal(text[i + k]) < 0) return 0;
			return 8;
		}
		return 0;
	}

	/// <summary>Width and height of the printed text, in line heights.</summary>
	public Vector2 CalculatePrintedSize (string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = StripColorTags(text);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) if (line.Length > longest) longest = line.Length;
		return new Vector2(longest * characterWidth, lines.Length);
	}

	/// <summary>
	/// Breaks the text into lines no wider than maxWidth (line heights), at spaces where it can,
	/// and keeps at most maxLineCount lines.
	/// </summary>
	public string WrapText (string text, float maxWidth, int maxLineCount)
	{
		if (string.IsNullOrEmpty(text)) return text;
		int maxChars = Mathf.Max(1, Mathf.FloorToInt(maxWidth / characterWidth));
		StringBuilder sb = new StringBuilder();
		int lineCount = 0;
		foreach (string paragraph in text.Split('\n'))
		{
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string w = word;
				while (true)
				{
					string candidate = line.Length == 0 ? w : line + " " + w;
					if (StripColorTags(candidate).Length <= maxChars) { line = candidate; break; }
					if (line.Length > 0)
					{
						if (!AppendLine(sb, line, ref lineCount, maxLineCount)) return sb.ToString();
						line = "";
						continue;
					}
					// A single word longer than the line is cut.
					if (!AppendLine(sb, w.Substring(0, maxChars), ref lineCount, maxLineCount)) return sb.ToString();
					w = w.Substring(maxChars);
				}
			}
			if (!AppendLine(sb, line, ref lineCount, maxLineCount)) return sb.ToString();
		}
		return sb.ToString();
	}

	static bool AppendLine (StringBuilder sb, string line, ref int lineCount, int maxLineCount)
	{
		if (maxLineCount > 0 && lineCount >= maxLineCount) return false;
		if (lineCount > 0) sb.Append('\n');
		sb.Append(line);
		lineCount++;
		return true;
	}
}
