// Stand-in for NGUI's UITexture (2.x): a widget showing a whole texture through its material (kept, not drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}
