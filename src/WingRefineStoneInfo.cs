/// <summary>
/// A refine stone recipe: the stone made (colour group 1..7 red to purple), its success rate in
/// percent, and up to three cost items (id 0 = none).
/// </summary>
public class WingRefineStoneInfo
{
	public int mColor;
	public int mTargetItemId;
	public string mTargetItemName;
	public int mRate;
	public int mCostItem1;
	public int mCostItemCount1;
	public string mCostItemName1;
	public int mCostItem2;
	public int mCostItemCount2;
	public string mCostItemName2;
	public int mCostItem3;
	public int mCostItemCount3;
	public string mCostItemName3;
}
