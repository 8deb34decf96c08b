/// <summary>
/// One task of the server's task list (XmlDataParse.mTaskMap): its description (HTML with the links
/// to its NPCs), name, id, state (0 to accept, 1 taken) and parameters.
/// </summary>
public class TaskData
{
	public string mDesp;
	public string mName;
	public int mTaskID;
	public int mState;
	public int mParam_1;
	public int mParam_2;
	public int mParam_3;
	public int mParam_4;
}
