using UnityEngine;

/// <summary>
/// The task state, on the "Game" object: the left task panel and the automatic walk to the
/// current task.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
	/// <summary>
	/// Flags of the automatic actions that the joystick cancels: the pointer to the task target,
	/// the joystick held, the walk to an item to pick up, the walk to the task.
	/// </summary>
	public static bool PointerStatus;
	public static bool JoystickDown;
	public static bool BeginPickUp;
	public static bool mIsGetTask;

	/// <summary>
	/// The task trace on the left and its fold button; hidden while the PK mode chooser is open.
	/// </summary>
	public GameObject mLeftTaskPanel;
	public GameObject mTaskShoufangButton;

	/// <summary>
	/// Resumes the automatic walk to the current task.
	/// </summary>
	public void StartToGetTask()
	{
		DisplayMap.mIsDoingTask = true;
		mIsGetTask = true;
	}

	/// <summary>
	/// Opens the tooltip of the item of that name.
	/// </summary>
	public void ShowItemTips(string itemName)
	{
		Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, 0, itemName);
	}
}
