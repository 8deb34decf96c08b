/// <summary>
/// Item quality glow: the sprite-name prefix of the glow frames ("蓝_00000" ...).
/// </summary>
public class EquipUtil
{
	/// <summary>
	/// 蓝/紫/金/橙/红 for quality 1..5, "" (no glow) otherwise.
	/// </summary>
	public static string GetEffectColor(int quality)
	{
		switch (quality)
		{
			case 1:
				return "蓝";
			case 2:
				return "紫";
			case 3:
				return "金";
			case 4:
				return "橙";
			case 5:
				return "红";
			default:
				return string.Empty;
		}
	}
}
