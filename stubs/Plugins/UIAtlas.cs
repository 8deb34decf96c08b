// Stand-in for NGUI's UIAtlas (2.x): a sprite atlas asset. It only lists sprite names and pixel rects,
// used by UISprite.MakePixelPerfect. An atlas is a plain asset (new UIAtlas()), not a component.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : Object
{
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList)
			if (s.name == name) return s;
		return null;
	}
}
