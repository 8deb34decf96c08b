using UnityEngine;

/// <summary>
/// The settings panel; it is not among the project's files (ShortcutSendMsg only declares a field
/// of it).
/// </summary>
public class UISettingPanel : MonoBehaviour
{
}
