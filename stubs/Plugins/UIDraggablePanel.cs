// Stand-in for NGUI's UIDraggablePanel (2.x): drags a clipped UIPanel's contents. Dragging moves the panel's
// transform and shifts its clip the other way, so the clip window stays put on screen. On release the
// contents are sprung back within the clip (restrictWithinPanel), and the scroll bars follow the scroll.
// Content bounds are those of the active widgets under the panel (localScale-sized, by pivot).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public bool restrictWithinPanel = true;

	// Per-axis drag multiplier.
	public Vector3 scale = Vector3.one;

	public UIScrollBar horizontalScrollBar;

	public UIScrollBar verticalScrollBar;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
		else if (restrictWithinPanel)
		{
			RestrictWithinBounds(false);
		}
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
		UpdateScrollbars();
	}

	// Moves the contents back inside the clip: contents smaller than the clip must lie inside it; larger
	// contents must cover it. instant moves at once, otherwise a SpringPanel does it over frames.
	public void RestrictWithinBounds(bool instant)
	{
		Vector2 min, max, cmin, cmax;
		if (!Measure(out min, out max, out cmin, out cmax)) return;
		Vector3 off = new Vector3(
			scale.x != 0f ? Constrain(min.x, max.x, cmin.x, cmax.x) : 0f,
			scale.y != 0f ? Constrain(min.y, max.y, cmin.y, cmax.y) : 0f, 0f);
		if (off.sqrMagnitude < 0.0001f) return;
		if (instant) MoveRelative(off);
		else SpringPanel.Begin(gameObject, transform.localPosition + off, 13f);
	}

	// scrollValue: 0 at the top (left), 1 at the bottom (right); barSize: visible share of the contents.
	// A scroll bar with Velvovan_IsChange set keeps its own barSize.
	public void UpdateScrollbars()
	{
		Vector2 min, max, cmin, cmax;
		if (!Measure(out min, out max, out cmin, out cmax)) return;
		if (horizontalScrollBar != null)
			SetBar(horizontalScrollBar, cmin.x - min.x, max.x - cmax.x, (cmax.x - cmin.x) / (max.x - min.x));
		if (verticalScrollBar != null)
			SetBar(verticalScrollBar, max.y - cmax.y, cmin.y - min.y, (cmax.y - cmin.y) / (max.y - min.y));
	}

	void LateUpdate()
	{
		UpdateScrollbars();
	}

	static void SetBar(UIScrollBar sb, float before, float after, float size)
	{
		before = Mathf.Max(0f, before);
		after = Mathf.Max(0f, after);
		sb.scrollValue = before + after > 0f ? before / (before + after) : 0f;
		if (!sb.Velvovan_IsChange) sb.barSize = size;
	}

	static float Constrain(float lo, float hi, float clo, float chi)
	{
		if (hi - lo <= chi - clo)
		{
			if (lo < clo) return clo - lo;
			if (hi > chi) return chi - hi;
			return 0f;
		}
		if (lo > clo) return clo - lo;
		if (hi < chi) return chi - hi;
		return 0f;
	}

	// Content bounds and clip rectangle in the panel's local space; false without clipping or contents.
	bool Measure(out Vector2 min, out Vector2 max, out Vector2 cmin, out Vector2 cmax)
	{
		Vector4 cr = panel != null ? panel.clipRange : Vector4.zero;
		cmin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
		cmax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		if (cr.z <= 0f || cr.w <= 0f) return false;
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			Vector2 size = w.relativeSize;
			int p = (int)w.pivot;
			float px = (p % 3) * 0.5f, py = (p / 3) * 0.5f;
			Vector3 a = new Vector3(-px * size.x, py * size.y, 0f);
			Vector3 b = new Vector3((1f - px) * size.x, (py - 1f) * size.y, 0f);
			foreach (Vector3 corner in new[] { a, b })
			{
				Vector3 v = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
				max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
			}
			any = true;
		}
		return any;
	}
}
