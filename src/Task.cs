using UnityEngine;

/// <summary>
/// A row of the task panel: the task's name label, and the name and description the panel shows
/// when the row is clicked.
/// </summary>
public class Task : MonoBehaviour
{
	public UILabel mNameLabel;
	public string mName;
	public string mDesp;

	public void SetTaskData(string desp, string name, int taskID, int state, int param1, int param2, int param3, int param4)
	{
		mDesp = desp;
		mName = name;
	}
}
