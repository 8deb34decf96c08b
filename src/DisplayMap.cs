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
	/// Loads the sprite animations of the resource server (the wing previews).
	/// </summary>
	public static InterSource.NetLoaderAnimation mAnimLoader = new InterSource.NetLoaderAnimation();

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

	/// <summary>
	/// The NPCs of the map by id.
	/// </summary>
	public static DisplayLayer mLayerMid = new DisplayLayer();

	/// <summary>
	/// Set once a task animation has been shown.
	/// </summary>
	public static bool mIsShowTaskAnim;

	/// <summary>
	/// Number of reward icons laid out in the dialog.
	/// </summary>
	public static int mDialogImgIndex;

	/// <summary>
	/// The last link of the dialog's talk_jinru chain.
	/// </summary>
	public static string mTmzcState = string.Empty;

	/// <summary>
	/// Links of the teleport panel: 0 talk_ (from an NPC), 1 itemtalk_ (from an item).
	/// </summary>
	public static int mTransferState;
}
