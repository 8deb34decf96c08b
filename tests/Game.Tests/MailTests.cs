/*
 * Tests the mailbox against the server's mail list, with the constructor entering the game before
 * each test. Open clicks the HUD mail button and waits until there is one row per server mail and
 * the loading indicator JiaZai is hidden. Server mail is read and changed through MailService
 * under the game's Lock. Client state comes from the EmailController, its EmailItem rows sorted
 * top to bottom, and the HUD unread count. On the server, istate becomes 1 when a mail is read and
 * 2 when it is claimed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The mailbox: the list, reading, claiming, missing mail, the server's new and deleted mail, through the
// host's scene and the game server stand-in (data/game/mail.json: mails 1..5, 2 and 3 unread, 3 with two
// attachments, 4 claimed, 2 with a long title).
public class MailTests
{
	readonly Host host = new Host();

	/// <summary>
	/// UIMsgReceive sits on the global receiver object. Its Rotary holds the left-top HUD
	/// controller with the mail button and the unread count.
	/// </summary>
	static UIMsgReceive Hub { get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); } }
	static LeftTopController LeftTop { get { return Hub.Rotary._LeftTopController; } }
	EmailController Panel { get { return host.Find("UI Root/Windows/Email").GetComponent<EmailController>(); } }
	/// <summary>
	/// Index 0 is the single client entered by the constructor.
	/// </summary>
	Session Session { get { lock (host.Game.Sessions) return host.Game.Sessions[0]; } }

	// In the game.
	public MailTests()
	{
		InGame.Enter(host);
	}

	// The HUD's mail button opens the mailbox; its rows are laid out.
	void Open()
	{
		host.Click(LeftTop.mEmailGo);
		// Rows are built asynchronously, so Open waits for both the row count and the hidden
		// loading indicator.
		Assert.True(host.WaitFor(() => Rows().Count == Mails().Count && !Hub.JiaZai.activeSelf));
	}

	// The rows from the top.
	List<EmailItem> Rows()
	{
		// Null entries are dropped and rows are sorted by descending y, so index 0 is the top row.
		return Panel.mEmailListTran.GetComponentsInChildren<EmailItem>().Where(r => r != null).OrderByDescending(r => r.transform.localPosition.y).ToList();
	}

	/// <summary>
	/// Single fails unless exactly one row carries the mail index.
	/// </summary>
	EmailItem Row(int index) { return Rows().Single(r => r.mIndex == index); }

	// Clicks the row and waits for its text.
	void Read(int index)
	{
		host.Click(Row(index).gameObject);
		Assert.True(host.WaitFor(() => !Hub.JiaZai.activeSelf));
	}

	List<JsonNode> Mails() { lock (host.Game.Lock) return MailService.Mails(host.Game).ToList(); }
	int State(int index) { lock (host.Game.Lock) return (int)Mails().Single(m => (int)m["index"] == index)["istate"]; }

	// How many of the item the client's bag holds.
	static int BagCount(int id)
	{
		// Sums mZipNum over every stack of the type, so split stacks count in full.
		return Global.mInterClient.mMainCharacter.mItems.Values.Where(i => i.mTypeID == id).Sum(i => i.mZipNum);
	}

	int Requests(string cmd)
	{
		lock (host.Game.Received) return host.Game.Received.Count(l => (string)JsonNode.Parse(l)["cmd"] == cmd);
	}

	[Fact]
	public void MailButtonOpensTheListUnreadFirstThenNewestWithMarksAndCloseButtonClosesIt()
	{
		Open();
		List<EmailItem> rows = Rows();
		// Unread mails 3 and 2 come first, then the rest newest first. Rows step down 65 units
		// from y 0.
		Assert.Equal(new[] { 3, 2, 5, 4, 1 }, rows.Select(r => r.mIndex));
		Assert.Equal(new[] { 0f, -65f, -130f, -195f, -260f }, rows.Select(r => r.transform.localPosition.y));
		Assert.Equal(new[] { "升级奖励", "【活动】全服双倍经验活动将于本周末开启敬请期待", "维护补偿说明", "首充礼包", "系统公告" }, rows.Select(r => r.mTitleLab.text));
		// Unread rows use the zhaitiao_l_zhong background on their third sprite.
		Assert.Equal(new[] { "zhaitiao_l_zhong", "zhaitiao_l_zhong", "zhaitiao_zhong", "zhaitiao_zhong", "zhaitiao_zhong" }, rows.Select(r => r.mItemBgSpList[2].spriteName));
		// Only mail 3 shows the gift mark; mail 4's attachments are already claimed.
		Assert.Equal(new[] { true, false, false, false, false }, rows.Select(r => r.mGiftState.activeSelf));
		// Five rows fit in the view, so dragging and the down arrow are off.
		Assert.False(Panel.mEmailListDragPanl.enabled);
		Assert.False(Panel.JiantouDown.gameObject.activeSelf);
		Assert.False(Panel.mEmailContentPanel.activeSelf);

		// Its close button closes it, and not the recharge panel opened in front of it.
		host.Click(host.Find("UI Root/DisplayGround/_LeftTopController/ChongZhiButton"));
		host.Click(host.Find("UI Root/Windows/Email/CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/Email"));
		Assert.NotNull(host.Find("UI Root/Windows/ChongZhi"));
	}

	[Fact]
	public void MoreThanSevenMailsDragWithTheArrows()
	{
		// Adds mails 6 to 9 as read (istate 1), making nine rows.
		lock (host.Game.Lock)
			for (int i = 6; i <= 9; i++)
				MailService.Mails(host.Game).Add(new JsonObject { ["index"] = i, ["mailtime"] = i, ["content_type"] = 0, ["istate"] = 1, ["strTitle"] = "旧邮件" + i, ["strContent"] = "", ["items"] = new JsonArray() });
		Open();
		Assert.True(Panel.mEmailListDragPanl.enabled);
		Assert.False(Panel.JiantouUp.gameObject.activeSelf);
		Assert.True(Panel.JiantouDown.gameObject.activeSelf);

		// Dragging the top row up 200 units and letting it settle scrolls to the end (scrollValue
		// 1), which swaps the arrows.
		host.Drag(Rows()[0].gameObject, new Vector2(0, 200));
		host.Run(1f);
		Assert.Equal(1f, Panel.mScrollBar.scrollValue);
		Assert.True(Panel.JiantouUp.gameObject.activeSelf);
		Assert.False(Panel.JiantouDown.gameObject.activeSelf);
	}

	[Fact]
	public void ClickingAMailShowsItMarksItReadAndLowersTheUnreadCount()
	{
		// Before the box opens, the HUD already counts the two unread mails.
		Assert.Equal("2", LeftTop.mEmailNumLab.text);
		Open();
		Read(3);
		Assert.Equal("升级奖励", Panel.mEmailContentTitleLab.text);
		Assert.Equal("恭喜您升到10级，请领取奖励。", Panel.mEmailContentLab.text);
		Assert.True(Panel.mSelect.activeSelf);
		// The selection marker sits on the top row, at y 0, where mail 3 is.
		Assert.Equal(0f, Panel.mSelect.transform.localPosition.y);
		Assert.True(Panel.mLingquButton.activeSelf);
		Assert.Equal(1, State(3));
		Assert.Equal("zhaitiao_zhong", Row(3).mItemBgSpList[2].spriteName);
		Assert.Equal("1", LeftTop.mEmailNumLab.text);
		// The mail button stays shown while unread mail remains; it hides once the count reaches
		// 0.
		Assert.True(LeftTop.mEmailGo.activeSelf);

		RewardItem[] icons = Panel.mRewardTran.GetComponentsInChildren<RewardItem>();
		Assert.True(host.WaitFor(() => icons.All(i => i.mIcon.mainTexture != null)));
		Assert.Equal(new[] { "三级羽毛", "青铜剑" }, icons.Select(i => i.mName));
		Assert.Equal(new[] { "2", "1" }, icons.Select(i => i.mNum.text));
		// The NGUI click alone (host.Click's release would close the tip in the next frame, as in WingTests).
		UICamera.Click(icons[1].gameObject);
		Assert.True(host.WaitFor(() => Hub.itemTipPanel.gameObject.activeSelf && Hub.itemTipPanel.mLabelTipData_One.text.Contains("青铜剑")));

		Read(2);
		Assert.Equal("0", LeftTop.mEmailNumLab.text);
		Assert.False(LeftTop.mEmailGo.activeSelf);
		Assert.Equal(1, State(2));
	}

	[Fact]
	public void ClaimMovesTheAttachmentsIntoTheBagOnce()
	{
		Open();
		Read(3);
		host.Click(Panel.mLingquButton);
		Assert.True(host.WaitFor(() => Panel.mYiLingquButton.gameObject.activeSelf));
		Assert.False(Panel.mLingquButton.activeSelf);
		Assert.False(Row(3).mGiftState.activeSelf);
		Assert.Equal(2, State(3));
		// Mail 3's attachments reach the client bag as 2 of 10848 and 1 of 20001, and the server's
		// bag holds 20001 too.
		Assert.Equal(2, BagCount(10848));
		Assert.Equal(1, BagCount(20001));
		lock (host.Game.Lock) Assert.Contains(Session.Character["bag"].AsArray(), b => (int)b["id"] == 20001 && (int)b["count"] == 1);

		// Another Lingqu, then closing and reopening, must send no second GetMailItem; the server
		// sees exactly one claim.
		Panel.SendMessage("Lingqu");
		host.Execute("msg QUITEMAILPANEL");
		Open();
		Read(3);
		Assert.False(Panel.mLingquButton.activeSelf);
		Assert.True(Panel.mYiLingquButton.gameObject.activeSelf);
		Assert.Equal(1, Requests("GetMailItem"));
	}

	[Fact]
	public void MailTheServerNoLongerHasAlertsAndItsRowGoes()
	{
		Open();
		// Removes the second entry, mail 2, on the server only, so the client still shows its row
		// when it is clicked.
		lock (host.Game.Lock) MailService.Mails(host.Game).RemoveAt(1);
		Read(2);
		Assert.Equal("该邮件不存在，打开失败！", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
		Assert.DoesNotContain(Rows(), r => r.mIndex == 2);
		Assert.False(Panel.mEmailContentPanel.activeSelf);
		Assert.False(Panel.mSelect.activeSelf);
	}

	[Fact]
	public void NewMailAppearsAtTheTopAndRaisesTheUnreadCount()
	{
		Open();
		MailService.Send(Session, new JsonObject { ["strTitle"] = "活动奖励", ["strContent"] = "请查收。", ["content_type"] = 1, ["items"] = new JsonArray(new JsonObject { ["type_id"] = 10001, ["num"] = 3 }) });
		// The new mail gets index 6 and goes on top as unread, and the unread count rises to 3.
		Assert.True(host.WaitFor(() => Rows().Count == 6));
		Assert.Equal("3", LeftTop.mEmailNumLab.text);
		Assert.Equal(new[] { 6, 3, 2, 5, 4, 1 }, Rows().Select(r => r.mIndex));
		// Six rows at 65-unit steps put the last one at -325.
		Assert.Equal(-325f, Rows()[5].transform.localPosition.y);
		Assert.Equal("活动奖励", Rows()[0].mTitleLab.text);
		Assert.Equal("zhaitiao_l_zhong", Rows()[0].mItemBgSpList[2].spriteName);
		Assert.True(Rows()[0].mGiftState.activeSelf);
	}

	[Fact]
	public void DeletedMailGoesAndTheRowsCloseUp()
	{
		Open();
		MailService.Delete(Session, 5);
		// Mail 5 is deleted, and the rows below it move up to close the gap.
		Assert.True(host.WaitFor(() => Rows().Count == 4));
		Assert.Equal(new[] { 3, 2, 4, 1 }, Rows().Select(r => r.mIndex));
		Assert.Equal(new[] { 0f, -65f, -130f, -195f }, Rows().Select(r => r.transform.localPosition.y));
		Assert.Equal(4, Mails().Count);
	}

	[Fact]
	public void LongTitleScrolls()
	{
		Open();
		Read(2);
		host.Run(1f);
		float x = Panel.mEmailContentTitleLab.transform.localPosition.x;
		float rowX = Row(2).mTitleLab.transform.localPosition.x;
		// Both the long content title and the row title start left of x 0 and keep moving left
		// over time.
		Assert.True(x < 0 && rowX < 0);
		host.Run(1f);
		Assert.True(Panel.mEmailContentTitleLab.transform.localPosition.x < x);
		Assert.True(Row(2).mTitleLab.transform.localPosition.x < rowX);

		Read(5);
		// Mail 5's title needs no scrolling, so reading it puts the content title back at x 166.
		Assert.Equal(166f, Panel.mEmailContentTitleLab.transform.localPosition.x);
	}
}
