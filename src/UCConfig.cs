using UnityEngine;

/// <summary>
/// Mutable static settings: any assignment at runtime affects every later reader in the process.
/// </summary>
public static class UCConfig
{
    // Debug mode flag
    public static bool debugMode = false;

    // Visit to http://debug.sdkol.cn/ to get your cpId and gameId
    public static int cpId = 0; // placeholder
    public static int gameId = 0; // placeholder
	public static string serverId = "0";

	// Portrait or Landscape
	public static UCOrientation orientation = UCOrientation.LANDSCAPE;

    // Switch of Personal Center, default is `true`
    public static bool enablePayHistory = true;

    // Switch of Account Logout/Change, default is `true`
    public static bool enableUserChange = true;
}
