using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;

/// <summary>
/// The task and dialog parser on the "Game" object. It keeps the server's task list and the left
/// task bar (the followed task's name and description), stores the NPC dialog the server answers
/// to a talk and opens it, sends the "event:" links of the dialogs and panels to the server, and
/// walks or flies the avatar to the NPC a link names (event:talk_&lt;npc id&gt;), talking to it there.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
	/// <summary>
	/// Auto-play flags; a joystick press clears them. mIsGetTask is set when the 五行轮回 task is
	/// accepted.
	/// </summary>
	public static bool PointerStatus;
	public static bool JoystickDown;
	public static bool BeginPickUp;
	public static bool mIsGetTask;

	/// <summary>
	/// The left task bar, its fold button, the followed task's name and its description.
	/// </summary>
	public GameObject mLeftTaskPanel;
	public GameObject mTaskShoufangButton;
	public UILabel mLeftTaskLabel;
	public NGUIHTML mCurTaskHtml;

	public GameObject taskBar
	{
		get { return mCurTaskHtml.gameObject; }
	}

	/// <summary>
	/// The tasks by id, their count, the followed task's name and description, and isXytips, which
	/// makes the task panel select the 降妖除魔 task.
	/// </summary>
	public Dictionary<int, TaskData> mTaskMap = new Dictionary<int, TaskData>();
	public int mTaskCount;
	public string mTaskName = string.Empty;
	public string mTaskHtml = string.Empty;
	public bool isXytips;

	/// <summary>
	/// The dialog: the NPC's id and name, its HTML, the button ("acpt" to accept a task, "done" to
	/// hand it in, else none), the reward icons ("url_info_name"), the links the dialog's button
	/// would follow without acpt/done text (the server sends none) and the special dialog's tips.
	/// </summary>
	public int mCurNpcID;
	public string mTalkNPCName = string.Empty;
	public string mDialogHtml = string.Empty;
	public string mDialogButtonText = string.Empty;
	public List<string> mRewardImgUrlList = new List<string>();
	public string mTaskLinktext = string.Empty;
	public string mFinishText = string.Empty;
	public List<string> mDhszTextList = new List<string>();

	/// <summary>
	/// Set by the panels before they fly to the task.
	/// </summary>
	public bool mDialogFlyIsClicked;
	public int mFlyButtonState;

	/// <summary>
	/// The link the dialog's acpt/done button sends.
	/// </summary>
	string mButtonLink = string.Empty;

	void Update()
	{
		if (DisplayMap.mTarget != null)
		{
			DisplayMap.mTarget.GotoStep(Time.deltaTime);
		}
	}

	/// <summary>
	/// Sends a link to the server (which answers with the next dialog, the task list or the move);
	/// the label text and the other arguments are not needed for that.
	/// </summary>
	public void ParseLinkText(string link, string labelText, bool isItem, int index)
	{
		Global.mInterClient.Talk(link);
	}

	/// <summary>
	/// Walks the avatar to the NPC of the link and talks to it there.
	/// </summary>
	public void GotoTheTarget(string link)
	{
		DisplayObjectPlayer npc = LinkNpc(link);
		if (npc != null)
		{
			DisplayMap.mTarget.Goto(npc.mLogicPositionX, npc.mLogicPositionY, () => ParseLinkText(link, string.Empty, false, 0));
		}
	}

	/// <summary>
	/// The dialog's accept or hand-in button.
	/// </summary>
	public void GetTaskButton()
	{
		ParseLinkText(mButtonLink, string.Empty, false, 0);
	}

	/// <summary>
	/// Goes on with the followed task: walks to the first link of its description.
	/// </summary>
	public void StartToGetTask()
	{
		DisplayMap.mIsDoingTask = true;
		GotoTheTarget(TaskLink());
	}

	/// <summary>
	/// Flies the avatar to the followed task's NPC at once.
	/// </summary>
	public void Click_FlyButton()
	{
		DisplayObjectPlayer npc = LinkNpc(TaskLink());
		if (npc != null)
		{
			DisplayMap.mTarget.mLogicPositionX = npc.mLogicPositionX;
			DisplayMap.mTarget.mLogicPositionY = npc.mLogicPositionY;
			GotoTheTarget(TaskLink());
		}
	}

	/// <summary>
	/// Opens the tooltip of the item of that name.
	/// </summary>
	public void ShowItemTips(string itemName)
	{
		Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel.Init(null, 0, itemName);
	}

	string TaskLink()
	{
		return Regex.Match(mTaskHtml, "href=\"([^\"]*)\"").Groups[1].Value;
	}

	static DisplayObjectPlayer LinkNpc(string link)
	{
		uint id;
		uint.TryParse(link.Substring(link.LastIndexOf('_') + 1), out id);
		return DisplayMap.mLayerMid.find_object(id);
	}

	/// <summary>
	/// The server's task list {"tasks":[{"id","name","state","desp"}]}. The bar keeps its task if it
	/// is still listed, else it follows the first; an open task panel is told (UPDATETASKUI).
	/// </summary>
	public void SetTaskList(JsonData data)
	{
		mTaskMap.Clear();
		TaskData followed = null;
		foreach (JsonData t in data["tasks"])
		{
			TaskData td = new TaskData();
			td.mTaskID = (int)t["id"];
			td.mName = (string)t["name"];
			td.mState = (int)t["state"];
			td.mDesp = (string)t["desp"];
			mTaskMap[td.mTaskID] = td;
			if (followed == null || td.mName == mLeftTaskLabel.text)
			{
				followed = td;
			}
		}
		mTaskCount = mTaskMap.Count;
		mLeftTaskLabel.text = mTaskName = followed != null ? followed.mName : string.Empty;
		mCurTaskHtml.html = mTaskHtml = followed != null ? followed.mDesp : string.Empty;
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.UPDATETASKUI;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// The server's dialog {"npc","name","html","button","link","rewards":[...]}: stored and shown; a
	/// special NPC's dialog also has "special" (shown in the special dialog) and "tips" (the exchange
	/// NPC's tips).
	/// </summary>
	public void SetDialog(JsonData data)
	{
		mCurNpcID = (int)data["npc"];
		mTalkNPCName = (string)data["name"];
		mDialogHtml = (string)data["html"];
		mDialogButtonText = (string)data["button"];
		mButtonLink = (string)data["link"];
		mRewardImgUrlList.Clear();
		foreach (JsonData url in data["rewards"])
		{
			mRewardImgUrlList.Add((string)url);
		}
		mDhszTextList.Clear();
		if (data.ContainsKey("tips"))
		{
			foreach (JsonData tip in data["tips"])
			{
				mDhszTextList.Add((string)tip);
			}
		}
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.SHOWDIALOGPANEL;
		msg.param = data.ContainsKey("special");
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// The NPCs of the map, from the server {"npcs":[{"id","x","y"}]}.
	/// </summary>
	public void SetMap(JsonData data)
	{
		DisplayMap.mLayerMid = new DisplayLayer();
		foreach (JsonData n in data["npcs"])
		{
			DisplayObjectPlayer npc = new DisplayObjectPlayer();
			npc.mLogicPositionX = (int)n["x"];
			npc.mLogicPositionY = (int)n["y"];
			DisplayMap.mLayerMid.mObjects[(uint)(int)n["id"]] = npc;
		}
	}

	/// <summary>
	/// The server moved the player {"x","y"}: the avatar stops there.
	/// </summary>
	public void MoveTo(JsonData data)
	{
		DisplayMap.mTarget.StopGoto();
		DisplayMap.mTarget.mLogicPositionX = (int)data["x"];
		DisplayMap.mTarget.mLogicPositionY = (int)data["y"];
	}
}
