using UnityEngine;

/// <summary>
/// The task state, on the "Game" object: the left task panel and its fold button (which the
/// status corner hides and shows), and the item tooltip of the panels' reward icons.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
	public GameObject mLeftTaskPanel;
	public GameObject mTaskShoufangButton;

	/// <summary>
	/// Opens the tooltip of the item of that name.
	/// </summary>
	public void ShowItemTips(string itemName)
	{
		Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, 0, itemName);
	}
}
