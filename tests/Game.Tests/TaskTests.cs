/*
 * Drives the task panel, the ordinary NPC dialog, the teleport panel and the activity row against
 * the in-process game server. The constructor resets DisplayMap and UIMsgReceive statics. Enter
 * starts the host, can blank the server's task list before the character is created, and waits for
 * the map's NPCs and the expected task count. Talk opens an NPC's dialog through the parser
 * without walking. PutAvatar and Avatar set and read the player's cell, which the accept-distance
 * tests depend on; TaskState and Sent read the server's state and the lines it received.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using UnityEngine;
using Xunit;

// The task panel, the NPC dialog, the teleport panel and the activity row, with the game server's
// NPCs and tasks (data/game/tasks.json: 村长 gives 村长的信, handed in at 铁匠; 捕快 gives 降妖除魔).
public class TaskTests
{
	readonly Host host = new Host();
	XmlDataParse parser;

	public TaskTests()
	{
		// These fields are static and survive between tests, so each is reset to what the tests
		// assume: no VIP time, an empty mid layer, transfer state 0 and no task animation.
		UIMsgReceive.VIPTIME = 0;
		DisplayMap.mLayerMid = new DisplayLayer();
		DisplayMap.mTransferState = 0;
		DisplayMap.mIsShowTaskAnim = false;
	}

	// Signs in, creates a character and enters the game: the map's NPCs and the task list arrive.
	void Enter(bool noTasks = false)
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
		if (noTasks)
		{
			// The server's task file is read from the test output, its tasks are emptied, and it
			// is stored under the server lock before Create, so the new character receives no
			// tasks.
			JsonObject data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "game", "tasks.json"))).AsObject();
			data["tasks"] = new JsonArray();
			lock (host.Game.Lock) host.Game.State["tasks"] = data;
		}
		host.Click(host.Find("UI Root/Windows/CreateCharacter/Create"));
		parser = host.Find("Game").GetComponent<XmlDataParse>();
		// NPC 1003 in the mid layer plus the expected task count means both the map and the task
		// list have arrived.
		Assert.True(host.WaitFor(() => DisplayMap.mLayerMid.find_object(1003) != null && parser.mTaskCount == (noTasks ? 0 : 2)));
	}

	static void Send(int code)
	{
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = code;
		// Posts a bare message, with only the code set, to the hub's uiToui handler.
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	TaskController OpenTasks()
	{
		Send(UIMsgType.SHOWTASKPANEL);
		// 0.4 s lets the panel open before its controller is read.
		host.Run(0.4f);
		return host.Find("UI Root/Windows/TaskPanel").GetComponent<TaskController>();
	}

	GameObject Dialog
	{
		get { return host.Find("UI Root/_dialogController"); }
	}

	DialogController Talk(int npc)
	{
		// Opens the dialog by link with no walk, so the player stays wherever PutAvatar left it.
		parser.ParseLinkText("event:talk_" + npc, string.Empty, false, 0);
		Assert.True(host.WaitFor(() => Dialog.activeSelf));
		return Dialog.GetComponent<DialogController>();
	}

	static string Text(GameObject html)
	{
		return string.Concat(html.GetComponentsInChildren<UILabel>().Select(l => l.text));
	}

	static (int, int) Avatar()
	{
		return (DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
	}

	static void PutAvatar(int x, int y)
	{
		DisplayMap.mTarget.mLogicPositionX = x;
		DisplayMap.mTarget.mLogicPositionY = y;
	}

	int TaskState(int index)
	{
		// Reads the server's own task state under its lock. These tests see 0 before accepting, 1
		// after accepting and 2 after handing in.
		lock (host.Game.Lock) return (int)host.Game.State["tasks"]["tasks"][index]["state"];
	}

	bool Sent(string link)
	{
		// Checks at once, without waiting; each caller first waits on something that follows the
		// send.
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Any(r => (string)r["cmd"] == "Talk" && (string)r["link"] == link);
	}

	[Fact]
	public void TaskPanelListsTheTasksSelectsTheBarsOneAndGoesToTheClickedOne()
	{
		Enter();
		Assert.Equal("村长的信", parser.mLeftTaskLabel.text);
		TaskController panel = OpenTasks();
		Task[] rows = panel.mTaskList.GetComponentsInChildren<Task>();
		Assert.Equal(new[] { "村长的信", "降妖除魔" }, rows.Select(r => r.mNameLabel.text));
		// With no other hint, the panel selects the task shown on the left bar.
		Assert.Equal("村长的信", panel.mNmaeLabel.text);
		Assert.Equal("村长有事相托，去见村长。", Text(panel.mTaskDescribeList));
		Assert.True(panel.mGetTaskButton.activeSelf);

		host.Click(rows[1].gameObject);
		Assert.Equal("降妖除魔", panel.mNmaeLabel.text);
		// Picking a row also moves the left bar to that task.
		Assert.Equal("降妖除魔", parser.mLeftTaskLabel.text);
		Assert.Equal("去找捕快领取降妖除魔。", Text(parser.taskBar));

		host.Click(panel.mGetTaskButton);
		Assert.Null(host.Find("UI Root/Windows/TaskPanel"));
		Assert.True(host.WaitFor(() => Dialog.activeSelf));
		// The go button closes the panel, walks to the task's NPC and opens its dialog.
		Assert.Equal((116, 84), Avatar());
		Assert.Equal("捕快", host.Find("UI Root/_dialogController/mNpcNameLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void OpenTaskPanelFollowsAcceptingAndHandingIn()
	{
		Enter();
		TaskController panel = OpenTasks();
		// (127,80) is 5 cells off in x and 2 in y from (122,78), where the walk to the elder ends,
		// and still counts as near. AcceptingSixCellsAwayIsTooFar places the player 6 cells off
		// and is refused.
		PutAvatar(127, 80);
		Talk(1001);
		host.Click(host.Find("UI Root/_dialogController/mTaskPanel/GetTaskButton"));
		Assert.True(host.WaitFor(() => Text(panel.mTaskDescribeList) == "把信交给铁匠。"));
		// The open panel follows the accepted task: its description link now points at the
		// receiver, 1002.
		Assert.Equal("event:talk_1002", host.Find("UI Root/Windows/TaskPanel/mTaskDescribeList/link0").GetComponent<NGUILinkText>().linkText);

		PutAvatar(140, 94);
		Talk(1002);
		host.Click(host.Find("UI Root/_dialogController/mTaskPanel/GetTaskButton"));
		// After handing in, only 降妖除魔 is left and the panel moves to it.
		Assert.True(host.WaitFor(() => panel.mTaskList.GetComponentsInChildren<Task>().Length == 1));
		Assert.Equal("降妖除魔", panel.mTaskList.GetComponentInChildren<Task>().mNameLabel.text);
		Assert.Equal("降妖除魔", panel.mNmaeLabel.text);
		Assert.Equal("event:talk_1003", host.Find("UI Root/Windows/TaskPanel/mTaskDescribeList/link0").GetComponent<NGUILinkText>().linkText);
	}

	[Fact]
	public void EmptyTaskListShowsTheNoTaskTip()
	{
		Enter(noTasks: true);
		TaskController panel = OpenTasks();
		Assert.Empty(panel.mTaskList.GetComponentsInChildren<Task>());
		// An empty list shows the no-task tip and hides both the title and the go button.
		Assert.True(panel.mNoTaskTips.activeSelf);
		Assert.False(panel.mTitleText.activeSelf);
		Assert.False(panel.mGetTaskButton.activeSelf);
	}

	[Fact]
	public void DescriptionLinkClosesThePanelAndGoesToItsNpc()
	{
		Enter();
		OpenTasks();
		host.Click(host.Find("UI Root/Windows/TaskPanel/mTaskDescribeList/link0"));
		Assert.Null(host.Find("UI Root/Windows/TaskPanel"));
		Assert.True(host.WaitFor(() => Dialog.activeSelf));
		// The walk ends at (122,78), the dialog opens, and the link also reaches the server.
		Assert.Equal((122, 78), Avatar());
		Assert.True(Sent("event:talk_1001"));
	}

	[Fact]
	public void RowSelectionTakesTheXytipsTaskThenTheBarsThenTheFirst()
	{
		Enter();
		// With isXytips set, the panel picks 降妖除魔, shows its tip arrow, clears the flag and moves
		// the bar. Further down, a bar label that matches no row falls back to the first task.
		parser.isXytips = true;
		TaskController panel = OpenTasks();
		Assert.Equal("降妖除魔", panel.mNmaeLabel.text);
		Assert.True(panel.mTaskTipsUp.activeSelf);
		Assert.False(parser.isXytips);
		Assert.Equal("降妖除魔", parser.mLeftTaskLabel.text);

		Send(UIMsgType.QUITTASKPANEL);
		host.Frame();
		parser.mLeftTaskLabel.text = "不在列表里";
		panel = OpenTasks();
		Assert.Equal("村长的信", panel.mNmaeLabel.text);
		Assert.Equal("村长的信", parser.mLeftTaskLabel.text);
	}

	[Fact]
	public void VipOfLevelTenFliesToTheTask()
	{
		Enter();
		// VIP time with level 10 makes the go button move the player at once, which is why the
		// position is checked before any wait.
		UIMsgReceive.VIPTIME = 100;
		Global.mInterClient.mMainCharacter.mLevel = 10;
		TaskController panel = OpenTasks();
		host.Click(panel.mGetTaskButton);
		Assert.Equal((122, 78), Avatar());
		Assert.True(host.WaitFor(() => Dialog.activeSelf));
	}

	[Fact]
	public void DialogShowsTheNpcAndAcceptingNearItTakesTheTask()
	{
		Enter();
		PutAvatar(127, 80);
		DialogController dialog = Talk(1001);
		Assert.Equal("村长", dialog.mNpcNameLabel.text);
		Assert.Equal("帮我把这封信交给铁匠，他会谢你的。村里的能人", Text(dialog.mHtmlList));
		// lingqurw marks a task that can be accepted; wanchengrw, further down, marks one that can
		// be handed in.
		Assert.Equal("lingqurw", dialog.mButtonStateImg.spriteName);
		Assert.True(dialog.mTaskPanel.activeSelf);
		RewardItem[] icons = dialog.mRewardImgList.GetComponentsInChildren<RewardItem>();
		Assert.Equal(new[] { "青铜剑", "布衣" }, icons.Select(i => i.mName));
		// Reward icons are laid out in a row, with the second at x 130.
		Assert.Equal(130f, icons[1].transform.localPosition.x);
		Assert.True(host.WaitFor(() => icons.All(i => i.mIcon.mainTexture != null)));
		// A redraw request must not add icons, so the count stays at 2.
		Send(UIMsgType.UPDATEDIALOGUI);
		host.Frame();
		Assert.Equal(2, dialog.mRewardImgList.GetComponentsInChildren<RewardItem>().Length);

		host.Click(host.Find("UI Root/_dialogController/mTaskPanel/GetTaskButton"));
		Assert.False(Dialog.activeSelf);
		Assert.NotNull(host.Find("UI Root/Windows/TaskAnim(Clone)"));
		Assert.True(DisplayMap.mIsShowTaskAnim);
		// The client's task 1 and the server's first task both reach state 1, and the bar shows
		// the next step.
		Assert.True(host.WaitFor(() => parser.mTaskMap[1].mState == 1));
		Assert.Equal(1, TaskState(0));
		Assert.Equal("把信交给铁匠。", Text(parser.taskBar));
	}

	[Fact]
	public void HandingInAtTheReceiverFinishesTheTask()
	{
		Enter();
		// Accepting straight by link skips the dialog and its distance check.
		parser.ParseLinkText("event:acpt_1", string.Empty, false, 0);
		Assert.True(host.WaitFor(() => parser.mTaskMap[1].mState == 1));
		PutAvatar(140, 94);
		DialogController dialog = Talk(1002);
		Assert.Equal("原来是村长的信，辛苦你了。", Text(dialog.mHtmlList));
		Assert.Equal("wanchengrw", dialog.mButtonStateImg.spriteName);

		host.Click(host.Find("UI Root/_dialogController/mTaskPanel/GetTaskButton"));
		Assert.NotNull(host.Find("UI Root/Windows/TaskFinishAnim(Clone)"));
		// Handing in drops the count to 1, sets the server state to 2 and moves the bar to the
		// next task.
		Assert.True(host.WaitFor(() => parser.mTaskCount == 1));
		Assert.Equal(2, TaskState(0));
		Assert.Equal("降妖除魔", parser.mLeftTaskLabel.text);
	}

	[Fact]
	public void AcceptingSixCellsAwayIsTooFar()
	{
		Enter();
		PutAvatar(128, 78);
		Talk(1001);
		host.Click(host.Find("UI Root/_dialogController/mTaskPanel/GetTaskButton"));
		// The tip shows and the dialog closes, but no animation starts, no link is sent, and the
		// server task stays at 0.
		host.Run(0.5f);
		Assert.Equal("距离太远了！", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
		Assert.False(Dialog.activeSelf);
		Assert.Null(host.Find("UI Root/Windows/TaskAnim(Clone)"));
		Assert.False(Sent("event:acpt_1"));
		Assert.Equal(0, TaskState(0));
	}

	[Fact]
	public void HtmlLinkLeadsToTheNextDialogAndCloseClosesIt()
	{
		Enter();
		DialogController dialog = Talk(1002);
		Assert.Equal("好铁才能打好剑。打听村外的事", Text(dialog.mHtmlList));
		// 1002 has no task for the player yet, so its task panel stays hidden.
		Assert.False(dialog.mTaskPanel.activeSelf);
		GameObject link = host.Find("UI Root/_dialogController/mHtmlList/link0");
		Assert.Equal("打听村外的事", link.GetComponent<UILabel>().text);
		Assert.Equal("event:talk_story", link.GetComponent<NGUILinkText>().linkText);

		host.Click(link);
		Assert.True(host.WaitFor(() => Text(dialog.mHtmlList).StartsWith("十年前")));
		// The story's answer links back to 1002.
		Assert.Equal("event:talk_1002", host.Find("UI Root/_dialogController/mHtmlList/link0").GetComponent<NGUILinkText>().linkText);

		DisplayMap.mIsDoingTask = true;
		host.Click(host.Find("UI Root/_dialogController/CloseButton"));
		Assert.False(Dialog.activeSelf);
		Assert.False(DisplayMap.mIsDoingTask);
	}

	[Fact]
	public void RewardIconOpensItsTooltip()
	{
		Enter();
		DialogController dialog = Talk(1001);
		// The click without the host's mouse release, which the open tip would take for a click outside it.
		UICamera.Click(dialog.mRewardImgList.GetChild(0).gameObject);
		host.Frame();
		ItemTipPanel tip = Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel;
		Assert.True(tip.gameObject.activeSelf);
		// Opening the tip asks the server for the item by name, and its description arrives keyed
		// 20001.
		Assert.True(host.WaitFor(() => Global.mInterClient.mItemDesp2.ContainsKey(20001)));
		lock (host.Game.Received) Assert.Contains(host.Game.Received, l => (string)JsonNode.Parse(l)["name"] == "青铜剑");
	}

	[Fact]
	public void TeleportButtonsSendTheirLinksAndTheServerMovesThePlayer()
	{
		Enter();
		Send(UIMsgType.SHOWTRANSFERPANEL);
		host.Frame();
		// Button 1 closes the panel and sends bqwc, and the server moves the player to (200,150).
		host.Click(host.Find("UI Root/Windows/TransferPanel/1_Button"));
		Assert.Null(host.Find("UI Root/Windows/TransferPanel"));
		Assert.True(host.WaitFor(() => Avatar() == (200, 150)));
		Assert.True(Sent("event:talk_bqwc"));

		// With transfer state 1, button 0 sends itemtalk_xhc instead.
		DisplayMap.mTransferState = 1;
		Send(UIMsgType.SHOWTRANSFERPANEL);
		host.Frame();
		host.Click(host.Find("UI Root/Windows/TransferPanel/0_Button"));
		Assert.True(host.WaitFor(() => Avatar() == (120, 80)));
		Assert.True(Sent("event:itemtalk_xhc"));
	}

	[Fact]
	public void ActivityRowShowsItsLevelAboveThePlayersAndFollowsItsLink()
	{
		Enter();
		HdItem row = SceneBuilder.Build<HdItem>();
		// The level label is hidden first, so SetData must be what shows it.
		row.mTaskLevelLab.gameObject.SetActive(false);
		host.Frame();
		// A level above the player's shows (30级) and shifts the name to x 100. Calling SetData
		// again leaves it at 100, so the shift is not added twice.
		row.SetData("降妖除魔", "30", "1/3", "20", "event:talk_tc", false);
		Assert.True(row.mTaskLevelLab.gameObject.activeSelf);
		Assert.Equal("(30级)", row.mTaskLevelLab.text);
		Assert.Equal(100f, row.mTaskNameLab.transform.localPosition.x);
		row.SetData("降妖除魔", "30", "1/3", "20", "event:talk_tc", false);
		Assert.Equal(100f, row.mTaskNameLab.transform.localPosition.x);
		Assert.Equal(new[] { "降妖除魔", "1/3", "20" }, new[] { row.mTaskNameLab.text, row.mJinduLab.text, row.mLivenessLab.text });
		Assert.False(row.mFinishFlagButton.activeSelf);

		// Goto follows the row's link, and the server moves the player to (160,60).
		row.SendMessage("Goto");
		host.Frame();
		Assert.True(host.WaitFor(() => Avatar() == (160, 60)));

		HdItem low = SceneBuilder.Build<HdItem>();
		low.mTaskLevelLab.gameObject.SetActive(false);
		// A level-1 row keeps its label hidden and its name at x 0, and the finished flag shows
		// the finish button.
		low.SetData("每日玩法", "1", "0/1", "5", "", true);
		Assert.False(low.mTaskLevelLab.gameObject.activeSelf);
		Assert.Equal(0f, low.mTaskNameLab.transform.localPosition.x);
		Assert.True(low.mFinishFlagButton.activeSelf);
	}
}
