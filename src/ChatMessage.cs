using UnityEngine;

/// <summary>
/// The chat panel of the HUD.
/// </summary>
public class ChatMessage : MonoBehaviour
{
	/// <summary>
	/// Set while the better-equipment popup (ChangItemTips) is shown.
	/// </summary>
	public static bool isChangItem;
}
