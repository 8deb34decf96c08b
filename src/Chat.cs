using UnityEngine;

/// <summary>
/// The chat panel; it is not among the project's files (ShortcutSendMsg only declares a field of
/// it).
/// </summary>
public class Chat : MonoBehaviour
{
}
