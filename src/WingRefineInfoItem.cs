using UnityEngine;

/// <summary>
/// An attribute row of the wing refine tab: its name and the amount refining adds.
/// </summary>
public class WingRefineInfoItem : MonoBehaviour
{
	public UILabel NameLabel;
	public UILabel ValueLabel;

	public void SetData(string attrName, int value)
	{
		NameLabel.text = attrName;
		ValueLabel.text = "+" + value;
	}
}
