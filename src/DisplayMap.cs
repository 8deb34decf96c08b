/// <summary>
/// Static state of the game world that the UI reads and writes.
/// </summary>
public static class DisplayMap
{
	/// <summary>
	/// The player's avatar on the map; null until the game has started.
	/// </summary>
	public static DisplayObjectPlayer mTarget;

	/// <summary>
	/// Automatic actions that the joystick cancels: auto-fight (0 off), the auto-task walk (the
	/// shortcut bar's announcement resumes it), the walk across maps, leaving the hook point,
	/// picking up items (0 off).
	/// </summary>
	public static int mAutoFightState;
	public static bool mIsDoingTask;
	public static bool mIsDoTask;
	public static bool mIsCrossAuto;
	public static bool mIsOutHookPoint;
	public static int mIsPickUpItem;

	/// <summary>
	/// Set when the settings changed the UI camera's size; the settings button then restores
	/// UICameraSize.
	/// </summary>
	public static bool ChangeCameraSize;
	public static float UICameraSize = 1f;
}
