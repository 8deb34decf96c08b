// Stand-in for NGUI's UILabel (2.x) with the project's local addition LinCon. Text is kept, not drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public UIFont font { get; set; }

	// Wrap width in pixels; 0 means no wrapping.
	public int lineWidth;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Local addition: the number of lines the current text takes.
	// Rule: the text (with [rrggbb]/[-] colour codes removed) is split at '\n'; each part is one line, and,
	// when lineWidth > 0, wraps greedily to further lines. Every glyph has a fixed width taken from the
	// label's pixel size (transform.localScale.x, as NGUI 2.x sizes labels by scale): characters below
	// U+0080 are half that size wide, all others (CJK and the like) the full size. Empty text is 0 lines.
	public int LinCon { get { return (int)Measure().y; } }

	public override Vector2 relativeSize
	{
		get
		{
			Vector2 v = Measure();
			return v == Vector2.zero ? Vector2.one : v;
		}
	}

	Vector2 Measure()
	{
		float size = transform.localScale.x;
		return UIFont.Measure(mText, true, lineWidth > 0 ? lineWidth / size : 0f);
	}
}
