using UnityEngine;

/// <summary>
/// A reward icon of the dialog and mail panels: the icon downloaded from mUrl and the count. Its
/// click goes through the UIButtonMessage on the same object to the panel that set its target.
/// </summary>
public class RewardItem : MonoBehaviour
{
	public UITexture mIcon;
	public UILabel mNum;

	/// <summary>
	/// The icon's path on the resource server ("data/i/&lt;icon&gt;.jpg"); empty until SetData.
	/// </summary>
	public string mUrl = string.Empty;

	/// <summary>
	/// The item's name, which the panels' ShowItemTips looks up.
	/// </summary>
	public string mName = string.Empty;

	public void SetData(string url, string info, string name, string num, int type)
	{
		mUrl = url;
		mName = name;
		mNum.text = num;
		LoadIcon();
	}

	/// <summary>
	/// Sets the icon, or asks again every 0.1 s while it is being downloaded.
	/// </summary>
	void LoadIcon()
	{
		Texture2D tex = Global.byte2texture(Global.netload.LoadData(mUrl));
		if (tex == null)
		{
			Invoke("LoadIcon", 0.1f);
			return;
		}
		mIcon.mainTexture = tex;
	}
}
