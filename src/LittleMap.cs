using UnityEngine;

/// <summary>
/// The little map beside the status corner. The map itself is not among the project's files.
/// </summary>
public class LittleMap : MonoBehaviour
{
	/// <summary>
	/// The activity list changed (the mail panel calls it when the unread count drops); the map
	/// shows no activities here.
	/// </summary>
	public void SetActivityParam()
	{
	}
}
