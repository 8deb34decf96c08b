using UnityEngine;

/// <summary>
/// The chat panel of the HUD.
/// </summary>
public class ChatMessage : MonoBehaviour
{
	/// <summary>
	/// Where the link last clicked in a dialog sits.
	/// </summary>
	public Vector3 ShowItemPos;
}
