/// <summary>
/// The client's state of the game world and of the connection.
/// </summary>
public class DisplayMap
{
	/// <summary>
	/// The area (区) chosen on the server list, the prefix of character names ("【1区】").
	/// </summary>
	public static int mGameArea = 1;

	/// <summary>
	/// The zone id of that area, sent with charges.
	/// </summary>
	public static int mServerId = 1;

	/// <summary>
	/// 4 while a character is being created, 5 once it is.
	/// </summary>
	public static int mConnectState;

	/// <summary>
	/// The character is new: its first time in the game.
	/// </summary>
	public static bool mIsFirstInGame;

	/// <summary>
	/// The player's avatar on the map; null until the game has started.
	/// </summary>
	public static DisplayObjectPlayer mTarget;

	/// <summary>
	/// Whether the quality glows (blue, purple, gold, orange, red) are shown; on by default.
	/// </summary>
	public static bool mBlueEffectFlag = true;
	public static bool mPurpleEffectFlag = true;
	public static bool mGoldenEffectFlag = true;
	public static bool mOrangeEffectFlag = true;
	public static bool mRedEffectFlag = true;

	/// <summary>
	/// Set while the item frame (ShowPanel) shows a medal; its close button then destroys it.
	/// </summary>
	public static bool mShowXunzhang;
}
