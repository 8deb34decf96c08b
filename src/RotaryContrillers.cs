using UnityEngine;

/// <summary>
/// The skill wheel of the HUD, on the side away from the joystick.
/// </summary>
public class RotaryContrillers : MonoBehaviour
{
	public enum Dir
	{
		Left,
		Right,
	}

	/// <summary>
	/// The side of the joystick.
	/// </summary>
	public static Dir JoyDir = Dir.Left;

	/// <summary>
	/// Records that the joystick moved to the other side.
	/// </summary>
	public void ChangeJoyDir()
	{
		JoyDir = JoyDir == Dir.Left ? Dir.Right : Dir.Left;
	}
}
