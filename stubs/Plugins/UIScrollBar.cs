// Stand-in for NGUI's UIScrollBar (2.x) with the project's local addition Velvovan_IsChange.
// Holds its value and size; a UIDraggablePanel that lists it keeps them in step with its scroll.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public UISprite foreground;

	public UISprite background;

	// Local addition: true when a script has fixed the bar size (and the thumb's scale) itself; the
	// draggable panel then leaves barSize as it is.
	public bool Velvovan_IsChange;

	float mValue;
	float mSize = 1f;

	public float scrollValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
