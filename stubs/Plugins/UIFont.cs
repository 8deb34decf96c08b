// Stand-in for NGUI's UIFont (2.x): a font asset. Glyphs have fixed widths: characters below U+0080 are
// half an em wide, all others one em. A font is a plain asset (new UIFont()), not a component.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : Object
{
	public enum SymbolStyle { None, Uncolored, Colored }

	// Pixel size of the font.
	public int size { get; set; } = 20;

	// Printed size in ems: x = widest line, y = number of lines ('\n' separated). encoding strips colour codes.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding, 0f);
	}

	// Widest line (ems) and line count of text, wrapping greedily at wrap ems when wrap > 0.
	internal static Vector2 Measure(string text, bool encoding, float wrap)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", "");
		int lines = 0;
		float widest = 0f;
		foreach (string line in text.Split('\n'))
		{
			lines++;
			float x = 0f;
			foreach (char c in line)
			{
				float w = GlyphWidth(c);
				if (wrap > 0f && x > 0f && x + w > wrap) { lines++; x = 0f; }
				x += w;
				if (x > widest) widest = x;
			}
		}
		return new Vector2(widest, lines);
	}

	internal static float GlyphWidth(char c)
	{
		return c < 128 ? 0.5f : 1f;
	}
}
