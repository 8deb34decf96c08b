// Stand-in for NGUI's UISprite (2.x): a widget showing a named sprite from an atlas (kept, not drawn).
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	Type mType = Type.Simple;
	float mFill = 1f;

	public UIAtlas atlas { get; set; }

	public string spriteName { get; set; }

	public virtual Type type { get { return mType; } set { mType = value; } }

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }

	// Simple and filled sprites take the pixel size of their sprite in the atlas, if the atlas has it.
	public override void MakePixelPerfect()
	{
		if (type == Type.Sliced || type == Type.Tiled || atlas == null) return;
		UIAtlas.Sprite sp = atlas.GetSprite(spriteName);
		if (sp == null) return;
		transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}
}
