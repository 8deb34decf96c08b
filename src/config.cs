/*
 * Holds static settings that other code reads: local storage and asset paths built from Unity's
 * Application properties, the texture format, and the login server, port, key and resource base
 * addresses.
 */
using UnityEngine;

public class config {
	public static string APP_Path = Application.persistentDataPath;
	public static string assetkey = string.Empty;
	
	public static string ASSERT_PATH = Application.streamingAssetsPath + "/android/";


    public static TextureFormat TextureFormatMode = TextureFormat.ATC_RGBA8;
	
	public static string AF_PATH = "/android/";
	public static string server = "http://192.168.1.28:5001/game_login1.php";
	public static string serverIP = "192.168.1.28";//测试服
	public static int serverPort = 7866;
	public static string serverkey = "123";
	public static string serverRes = "http://res.example/game/";
    
	public static string MAP_PATH = "data/liehuozhetian_map"+AF_PATH;
	
	public static string PHPIP = "203.0.113.10";
	
	/// <summary>
	/// Computed once at type initialization from serverRes, so assigning serverRes later leaves
	/// PlatAsset unchanged.
	/// </summary>
	public static string PlatAsset = serverRes+"data/android/";
}
