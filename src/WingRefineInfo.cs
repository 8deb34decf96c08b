/// <summary>
/// The seven refine stones (id, count, name) a wing refine level costs.
/// </summary>
public class WingRefineInfo
{
	public int mLevel;
	public int mItem1_Id;
	public int mItem1_Count;
	public string mItem1_Name;
	public int mItem2_Id;
	public int mItem2_Count;
	public string mItem2_Name;
	public int mItem3_Id;
	public int mItem3_Count;
	public string mItem3_Name;
	public int mItem4_Id;
	public int mItem4_Count;
	public string mItem4_Name;
	public int mItem5_Id;
	public int mItem5_Count;
	public string mItem5_Name;
	public int mItem6_Id;
	public int mItem6_Count;
	public string mItem6_Name;
	public int mItem7_Id;
	public int mItem7_Count;
	public string mItem7_Name;
}
