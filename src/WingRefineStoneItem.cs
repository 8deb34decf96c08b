using UnityEngine;

/// <summary>
/// A stone slot of the wing panel (refine costs, compose target and costs): the stone's icon, its
/// name, and owned/needed, red when short.
/// </summary>
public class WingRefineStoneItem : MonoBehaviour
{
	public UITexture Icon;
	public UILabel NameLabel;
	public UILabel CountLabel;

	/// <summary>
	/// The icon still downloading, or null.
	/// </summary>
	private string mIconPath;

	public void SetData(int itemId, int owned, int need, string name)
	{
		NameLabel.text = name;
		CountLabel.text = owned + "/" + need;
		CountLabel.color = owned < need ? Color.red : Color.white;
		mIconPath = "data/i/" + ToolsID2String.tran(itemId) + ".jpg";
		Update();
	}

	void Update()
	{
		if (mIconPath != null)
		{
			byte[] bytes = Global.netload.LoadData(mIconPath);
			if (bytes != null)
			{
				Icon.mainTexture = Global.byte2texture(bytes);
				mIconPath = null;
			}
		}
	}
}
