using UnityEngine;

/// <summary>
/// A row of the wing panel's wing or feather list: its icon and (feather rows) name label. A click
/// sends functionName with Msg (the row's type id) to target, as UIButtonMessage does.
/// </summary>
public class WingItem : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public string Msg;
	public int ItemTypeID;
	public string ItemLabelName;
	public string ItemIconID;
	public UITexture ItemTexture;
	/// <summary>
	/// Null on wing rows.
	/// </summary>
	public UILabel ItemLabel;

	void OnClick()
	{
		target.SendMessage(functionName, Msg);
	}
}
