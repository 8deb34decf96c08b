// Stand-in for the NGUI HTML add-on's NGUIHTML: setting html lays the text out at once as child label
// objects, replacing the ones made before. Plain text becomes labels named "textN"; each <a href="...">
// becomes one label "linkN" (never split) carrying an NGUILinkText (linkText = href) and a BoxCollider.
// Labels have pivot TopLeft, scale mFontSize and plain text (colour from <font color>/<color> goes to
// UILabel.color). Lines are mFontSize high, going down from y = 0; text wraps at maxLineWidth pixels
// (0 = no wrap) with the glyph widths of UIFont (ASCII half of mFontSize, others the full size).
// <br> and '\n' break lines; other tags are dropped; entities are decoded.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
	public int maxLineWidth;

	public int mFontSize = 20;

	string mHtml = "";
	readonly List<GameObject> mMade = new List<GameObject>();
	float mX, mY;
	int mTexts, mLinks;

	public string html
	{
		get { return mHtml; }
		set
		{
			mHtml = value ?? "";
			Layout();
		}
	}

	void Layout()
	{
		foreach (GameObject go in mMade)
			if (go != null) DestroyImmediate(go);
		mMade.Clear();
		mX = mY = 0f;
		mTexts = mLinks = 0;

		Stack<Color> colors = new Stack<Color>();
		colors.Push(Color.white);
		string href = null;
		string linkText = "";
		Color linkColor = Color.white;
		foreach (string part in Regex.Split(mHtml, "(<[^>]*>)"))
		{
			if (part.StartsWith("<"))
			{
				string tag = part.Trim('<', '>', '/', ' ').ToLowerInvariant();
				bool closing = part.StartsWith("</");
				string name = Regex.Match(tag, @"^[a-z0-9]*").Value;
				if (name == "br") NewLine();
				else if (name == "font" || name == "color")
				{
					if (closing) { if (colors.Count > 1) colors.Pop(); }
					else colors.Push(ParseColor(tag, colors.Peek()));
				}
				else if (name == "a")
				{
					if (!closing)
					{
						href = WebUtility.HtmlDecode(Regex.Match(part, "href\\s*=\\s*[\"']?([^\"'>\\s]*)", RegexOptions.IgnoreCase).Groups[1].Value);
						linkText = "";
						linkColor = colors.Peek();
					}
					else if (href != null)
					{
						AddLink(linkText, href, linkColor);
						href = null;
					}
				}
				continue;
			}
			string text = WebUtility.HtmlDecode(part.Replace("\r", ""));
			if (href != null)
			{
				linkText += text;
				linkColor = colors.Peek();
			}
			else AddText(text, colors.Peek());
		}
	}

	static Color ParseColor(string tag, Color fallback)
	{
		Match m = Regex.Match(tag, "#([0-9a-f]{6})");
		if (!m.Success) return fallback;
		int v = System.Convert.ToInt32(m.Groups[1].Value, 16);
		return new Color(((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f, 1f);
	}

	void NewLine()
	{
		mX = 0f;
		mY -= mFontSize;
	}

	void AddText(string text, Color color)
	{
		string piece = "";
		float start = mX;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				Emit(piece, start, color, null);
				piece = "";
				NewLine();
				start = mX;
				continue;
			}
			float w = UIFont.GlyphWidth(c) * mFontSize;
			if (maxLineWidth > 0 && mX > 0f && mX + w > maxLineWidth)
			{
				Emit(piece, start, color, null);
				piece = "";
				NewLine();
				start = mX;
			}
			piece += c;
			mX += w;
		}
		Emit(piece, start, color, null);
	}

	void AddLink(string text, string href, Color color)
	{
		float w = UIFont.Measure(text, false, 0f).x * mFontSize;
		if (maxLineWidth > 0 && mX > 0f && mX + w > maxLineWidth) NewLine();
		Emit(text, mX, color, href);
		mX += w;
	}

	void Emit(string text, float x, Color color, string href)
	{
		if (href == null && text.Trim().Length == 0) return;
		GameObject go = new GameObject(href == null ? "text" + mTexts++ : "link" + mLinks++);
		go.layer = gameObject.layer;
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(x, mY, 0f);
		go.transform.localScale = new Vector3(mFontSize, mFontSize, 1f);
		UILabel label = go.AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.TopLeft;
		label.text = text;
		label.color = color;
		if (href != null)
		{
			go.AddComponent<NGUILinkText>().linkText = href;
			float w = UIFont.Measure(text, false, 0f).x;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(w * 0.5f, -0.5f, 0f);
			box.size = new Vector3(w, 1f, 1f);
		}
		mMade.Add(go);
	}
}
