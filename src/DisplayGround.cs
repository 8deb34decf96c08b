using UnityEngine;

/// <summary>
/// The in-game HUD (the prefab the hub shows when the game starts, UIMsgReceive._DisplayGround):
/// the status corner, the shortcut bar, the game panel with the joystick, and the chat corner.
/// </summary>
public class DisplayGround : MonoBehaviour
{
	/// <summary>
	/// Sprites of the PK modes 100..105 on the status corner's mode button, named after the
	/// chooser's buttons.
	/// </summary>
	private static readonly string[] ModeSprites = { "AllButton", "PeaceButton", "TeamButton", "GuildButton", "EvilButton", "CampButton" };

	public LeftTopController _LeftTopController;
	public ShortcutBarController _ShortcutBarController;
	public GamePanelController _GamePanelController;
	public ChatMessage _ChatMessage;

	/// <summary>
	/// Shows the PK mode (100..105) on the mode button.
	/// </summary>
	public void ShowAttackMode(int mode)
	{
		_LeftTopController.PeaceMode.spriteName = ModeSprites[mode - 100];
	}
}
