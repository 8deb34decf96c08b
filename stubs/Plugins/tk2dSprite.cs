// Stand-in for 2D Toolkit's tk2dSprite: shows one sprite of a collection (kept, not drawn).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection { get; set; }

	// Id of the current sprite in Collection (-1 if the collection lacks it).
	public int spriteId { get; set; }

	// Name last passed to SetSprite.
	public string CurrentSpriteName { get; private set; }

	public void SetSprite(string name)
	{
		CurrentSpriteName = name;
		spriteId = Collection != null ? Collection.GetSpriteIdByName(name) : -1;
	}
}
