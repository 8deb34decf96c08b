/// <summary>
/// Names of the icon files: icon id -> file name under "data/i/" (the callers add ".jpg" or
/// ".png").
/// </summary>
public class ToolsID2String
{
	public static string tran(int iconId)
	{
		return iconId.ToString();
	}
}
