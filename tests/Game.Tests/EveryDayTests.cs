/*
 * Drives the daily sign-in panel end to end: Open signs in through InGame.Enter, clicks the HUD's
 * daily button and waits until all 28 cells and their icons are in. Assertions read widgets by
 * scene path, the IconTalk codes the game server received for window meiriqiandao through Codes,
 * and the server's saved state through Server. Both helpers take the server's locks before
 * reading, and Server returns a deep clone, so later server writes don't change a value under
 * test. The last test skips the server and feeds SetData a built grid string to check parsing and
 * layout directly.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using UnityEngine;
using Xunit;

// The daily sign-in panel: the month's grid from the game server, signing today in, the item tip of
// the other days, the help text, and the grid string's parsing.
public class EveryDayTests
{
	readonly Host host = new Host();
	/// <summary>
	/// Set by Open or by the grid-string test; the cell helpers read through it.
	/// </summary>
	EveryDay panel;

	// Signs in, creates the character and opens the panel with the HUD's daily button (the server's
	// data: 3 days signed, today not yet); the grid is up and every icon has arrived.
	void Open()
	{
		InGame.Enter(host);
		Assert.True(host.WaitFor(() => host.Find("UI Root/DisplayGround") != null));
		host.Click(host.Find("UI Root/DisplayGround/_LeftTopController/mActivityButtonList/mEveryDayButton"));
		panel = host.Find("UI Root/Windows/EveryDay").GetComponent<EveryDay>();
		// The wait ends only when all 28 cells exist and every icon texture has loaded.
		Assert.True(host.WaitFor(() => Cells().Length == 28 && Cells().All(c => c.ItemTex.mainTexture != null)));
	}

	EVERYDayObj[] Cells()
	{
		// Cells in hierarchy order; the grid test relies on this order matching the order of days
		// in the string.
		return panel.ItemPanel.GetComponentsInChildren<EVERYDayObj>();
	}

	EVERYDayObj Cell(int day)
	{
		// Cells are named by their day, so day 4 is found as 第4天 under ItemPanel.
		return host.Find("UI Root/Windows/EveryDay/ItemPanel/第" + day + "天").GetComponent<EVERYDayObj>();
	}

	string[] Codes()
	{
		// Each received line is parsed as JSON and kept only if it is an IconTalk for
		// meiriqiandao; codes come back in arrival order.
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Where(r => (string)r["cmd"] == "IconTalk" && (string)r["window"] == "meiriqiandao").Select(r => (string)r["code"]).ToArray();
	}

	JsonNode Server(string key)
	{
		// The clone is detached from the server's live state, so it stays valid once the lock is
		// released.
		lock (host.Game.Lock) return host.Game.State[key].DeepClone();
	}

	[Fact]
	public void DailyButtonOpensTheMonthGrid()
	{
		Open();
		// Opening sends exactly one request, code 100.
		Assert.Equal(new[] { "100" }, Codes());
		Assert.Equal("3", panel.Day.text);
		// Days 1, 3 and 15 show 5, 2W and 1E2345W: large amounts are shortened as
		// GridStringAndAmountForms checks.
		Assert.Equal(new[] { "5", "2W", "1E2345W" }, new[] { 1, 3, 15 }.Select(d => Cell(d).Num.text));
		// After 0.3 s the effect sprites are running: today's cell 4 uses the 紫 frames and shows
		// them, day 1 the 蓝 frames.
		host.Run(0.3f);
		Assert.StartsWith("紫_0000", Cell(4).ItemEffect.spriteName);
		Assert.True(Cell(4).ItemEffect.gameObject.activeSelf);
		Assert.StartsWith("蓝_0000", Cell(1).ItemEffect.spriteName);
		// The cover and the state mark show on the three signed days only, not on today or later
		// days.
		Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 2, 3, 4, 5 }.Select(d => Cell(d).ZheZhao.activeSelf));
		Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 2, 3, 4, 5 }.Select(d => Cell(d).State.gameObject.activeSelf));
		Assert.Equal("gouxuan", Cell(2).State.spriteName);
		Assert.True(Cell(7).IsVip.activeSelf);
		Assert.False(Cell(6).IsVip.activeSelf);

		// The highlight sits on today's cell at (0, 120, -5) and pulses: over 21 frames its x
		// scale ranges from 70 to 96.
		Assert.True(panel.XuanZhong.activeSelf);
		Assert.Equal(new Vector3(0, 120, -5), panel.XuanZhong.transform.localPosition);
		float[] scales = Enumerable.Range(0, 21).Select(i => { host.Frame(); return panel.XuanZhong.transform.localScale.x; }).ToArray();
		Assert.Equal(70f, scales.Min(), 2);
		Assert.Equal(96f, scales.Max(), 2);
	}

	[Fact]
	public void ClickingTodaySignsInOnce()
	{
		Open();
		// Bag size before signing, so the reward can be counted.
		int before = Server("characters")[0]["bag"].AsArray().Count;
		host.Click(Cell(4).gameObject);
		// The mark shows at once but narrower than 94 and reaches (94, 77, 1) within 0.4 s.
		Assert.True(host.WaitFor(() => Cell(4).State.gameObject.activeSelf));
		Assert.True(Cell(4).State.transform.localScale.x < 94f);
		host.Run(0.4f);
		Assert.Equal(new Vector3(94, 77, 1), Cell(4).State.transform.localScale);
		Assert.Equal("gouxuan", Cell(4).State.spriteName);
		Assert.True(Cell(4).ZheZhao.activeSelf);
		Assert.False(panel.XuanZhong.activeSelf);
		Assert.Equal("4", panel.Day.text);
		// The server now counts four signed days and the bag grew by one item 30001 of count 1, at
		// a non-negative slot that the client's item table holds too.
		Assert.Equal(4, (int)Server("everyday")["signed"]);
		JsonNode[] bag = Server("characters")[0]["bag"].AsArray().ToArray();
		Assert.Equal(before + 1, bag.Length);
		Assert.Equal(30001, (int)bag.Last()["id"]);
		Assert.Equal(1, (int)bag.Last()["count"]);
		Assert.True((int)bag.Last()["pos"] >= 0);
		Assert.Equal(30001, Global.mInterClient.mMainCharacter.mItems[(int)bag.Last()["pos"]].mTypeID);

		// The first sign-in sent 104; a second click on the signed day sends 104 again, yet the
		// server keeps the count at 4 and the bag and label unchanged.
		host.Click(Cell(4).gameObject);
		Assert.True(host.WaitFor(() => Codes().Length == 3));
		Assert.Equal(new[] { "100", "104", "104" }, Codes());
		Assert.Equal(4, (int)Server("everyday")["signed"]);
		Assert.Equal(bag.Length, Server("characters")[0]["bag"].AsArray().Count);
		Assert.Equal("4", panel.Day.text);
	}

	[Fact]
	public void ClaimingBetterEquipmentShowsThePopupWhichEquipsItAfterItsCountdown()
	{
		Open();
		host.Click(Cell(4).gameObject);
		// Reward 30001 brings up the ChangItemTips popup named 灵符项链; within its 6 s run the item
		// ends up under key -6 of the character's items.
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChangItemTips")?.GetComponent<ChangItemTips>().NAME.text == "灵符项链"));
		host.Run(6f);
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter.mItems.TryGetValue(-6, out var worn) && worn.mTypeID == 30001));
	}

	[Fact]
	public void ClickingAnotherDayOpensItsItemTipAndSignsNothing()
	{
		Open();
		// NGUI's click alone: the host's click also lifts the mouse in the next frame, and the tip
		// closes on a mouse release that comes after it opened (ItemTipPanel.Update).
		UICamera.Click(Cell(10).gameObject);
		host.Run(0.1f);
		ItemTipPanel tip = Global.mUIReceive.GetComponent<UIMsgReceive>().itemTipPanel;
		Assert.True(tip.gameObject.activeSelf);
		// Day 10's tip shows item 10002; the server gets code 110 and nothing is signed, so count,
		// label and highlight stay as opened.
		Assert.Equal(10002, tip.mTip_BG_One.mTypeID);
		Assert.True(host.WaitFor(() => Codes().Length == 2));
		Assert.Equal(new[] { "100", "110" }, Codes());
		Assert.Equal(3, (int)Server("everyday")["signed"]);
		Assert.Equal("3", panel.Day.text);
		Assert.True(panel.XuanZhong.activeSelf);
	}

	[Fact]
	public void HelpOpensAndClosesItsText()
	{
		Open();
		// Help toggles on each click of its button, also closes on a click on its text, and the
		// close button removes the panel from the scene.
		Assert.False(panel.HelpDesp.activeSelf);
		host.Click(host.Find("UI Root/Windows/EveryDay/HelpButton"));
		Assert.True(panel.HelpDesp.activeSelf);
		Assert.NotEqual("", panel.HelpDesp.GetComponentInChildren<UILabel>().text);
		host.Click(host.Find("UI Root/Windows/EveryDay/HelpButton"));
		Assert.False(panel.HelpDesp.activeSelf);
		host.Click(host.Find("UI Root/Windows/EveryDay/HelpButton"));
		host.Click(panel.HelpDesp);
		Assert.False(panel.HelpDesp.activeSelf);
		host.Click(host.Find("UI Root/Windows/EveryDay/CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/EveryDay"));
	}

	// "day_count#day_name_item_amount_code_state[_vip]:...?...": the cover and the mark up to the
	// count, the amount forms at their bounds, seven cells a row with a line after each row; a
	// trailing ':' still shows the grid.
	[Fact]
	public void GridStringAndAmountForms()
	{
		// Only the host starts: the panel prefab is instantiated directly and fed a string, with
		// no sign-in or server.
		host.Start();
		panel = ((GameObject)Object.Instantiate(Resources.Load(Prefabs.Panel + "EveryDay"))).GetComponent<EveryDay>();
		host.Frame();
		string[] amounts = { "9999", "10000", "99999999", "100000000", "123456789", "1", "2", "3" };
		string[] states = { "y", "w", "k", "w", "w", "w", "w", "w" };
		// Eight entries: day i+1, name c i, item 10001, the listed amount, code 101+i and state y,
		// w or k; index 3 gets the vip flag, and the string ends with ':' before ?1_x.
		panel.SetData("已签2天_2#" + string.Join(":", amounts.Select((a, i) => (i + 1) + "_c" + i + "_10001_" + a + "_" + (101 + i) + "_" + states[i] + (i == 3 ? "_1" : ""))) + ":?1_x");
		EVERYDayObj[] cells = Cells();
		Assert.Equal("已签2天", panel.Day.text);
		// 9999 stays, 10000 becomes 1W, 99999999 becomes 9999W, 100000000 becomes 1E0W and
		// 123456789 becomes 1E2345W: the count of 10^8 goes before E and the remainder in units of
		// 10^4 before W.
		Assert.Equal(new[] { "9999", "1W", "9999W", "1E0W", "1E2345W" }, cells.Take(5).Select(c => c.Num.text));
		// With a count of 2 the cover shows on the first two cells only; state y gives gouxuan and
		// w gives weilingqu.
		Assert.Equal(new[] { true, true, false, false }, cells.Take(4).Select(c => c.ZheZhao.activeSelf));
		Assert.Equal(new[] { "gouxuan", "weilingqu" }, cells.Take(2).Select(c => c.State.spriteName));
		// The k cell is claimable, its button message is its code 103, and the highlight moves to
		// it, 140 left of the day-4 spot.
		Assert.True(cells[2].CouldLQ);
		Assert.Equal("103", cells[2].ButtonMSG);
		Assert.Equal(new Vector3(-140, 120, -5), panel.XuanZhong.transform.localPosition);
		Assert.True(cells[3].IsVip.activeSelf);
		// The eighth cell starts the second row at x -420, and a line sits at y 60 between the
		// rows.
		Assert.Equal(new Vector3(-420, 0, -1), cells[7].transform.localPosition);
		Assert.Equal(new Vector3(0, 60, 0), panel.ItemPanel.transform.Find("Line(Clone)").localPosition);
		Assert.True(panel.ItemPanel.activeSelf);
	}
}
