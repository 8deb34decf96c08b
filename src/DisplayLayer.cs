using System.Collections.Generic;

/// <summary>
/// A layer of the map's objects by id; DisplayMap.mLayerMid holds the NPCs.
/// </summary>
public class DisplayLayer
{
	public Dictionary<uint, DisplayObjectPlayer> mObjects = new Dictionary<uint, DisplayObjectPlayer>();

	public DisplayObjectPlayer find_object(uint id)
	{
		DisplayObjectPlayer obj;
		mObjects.TryGetValue(id, out obj);
		return obj;
	}
}
