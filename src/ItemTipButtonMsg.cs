using UnityEngine;

/// <summary>
/// An action button of the item tooltip (ItemTipPanel.ButtonArr). ItemTipPanel.InitButton sets
/// FunctionName; a click has the tooltip send it to the button target.
/// </summary>
public class ItemTipButtonMsg : MonoBehaviour
{
	public string FunctionName = string.Empty;

	void OnClick()
	{
		GetComponentInParent<ItemTipPanel>().ButtonClickHander(FunctionName);
	}
}
