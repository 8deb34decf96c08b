using UnityEngine;

/// <summary>
/// The chat corner of the HUD (the hub's _ChatMessage): its button shows while the shortcut bar,
/// which covers it, is shut.
/// </summary>
public class ChatMessage : MonoBehaviour
{
	/// <summary>
	/// Set while the better-equipment popup is shown.
	/// </summary>
	public static bool isChangItem;

	public GameObject ChatButton;

	/// <summary>
	/// Where the item whose link is shown in the chat was clicked.
	/// </summary>
	public Vector3 ShowItemPos;

	public void UpdateIfChatButtonChange()
	{
		ChatButton.SetActive(ShortcutBarController.PanelStatus == 0);
	}
}
