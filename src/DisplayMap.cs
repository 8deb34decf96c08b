/// <summary>
/// Static state of the game world and the player's display settings.
/// </summary>
public static class DisplayMap
{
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
