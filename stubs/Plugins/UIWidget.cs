// Stand-in for NGUI's UIWidget (2.x): the base of every drawable UI element. Nothing is drawn; a widget
// keeps its colour, depth, pivot and material, and its size is its transform's localScale (as in NGUI 2.x).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get; set; }

	public Pivot pivot { get; set; } = Pivot.Center;

	public Material material { get; set; }

	// Setting the texture gives the widget a new material with that texture, so a material shared with
	// other widgets (or with a copy of this one) is left untouched.
	public Texture mainTexture
	{
		get { return material != null ? material.mainTexture : null; }
		set
		{
			Material mat = new Material(Shader.Find("Unlit/Transparent Colored"));
			mat.mainTexture = value;
			material = mat;
		}
	}

	// Size of the widget in units of its localScale (labels report their printed size).
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect() { }
}
