// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection asset, here just its sprite
// names (index = sprite id). A plain asset (new tk2dSpriteCollectionData()), not a component.
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
	public string[] spriteNames = new string[0];

	// Id of the named sprite, or -1.
	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(spriteNames, name);
	}
}
