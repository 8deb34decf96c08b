using UnityEngine;

/// <summary>
/// The skill wheel of the HUD; the mail panel reaches the status corner through it.
/// </summary>
public class RotaryContrillers : MonoBehaviour
{
	public LeftTopController _LeftTopController;
}
