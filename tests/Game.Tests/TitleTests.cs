/*
 * Drives the titles panel end to end through a Host. Open signs in, creates the starting character
 * and waits until its title dictionary has entries. It then sends the attribute UI message through
 * Global.mUIReceive and waits for the grid to hold six rows. Rows and Ids read the grid's
 * TitleItem children in hierarchy order, so every list-order assertion compares against that
 * order. The tests check the labels, the worn-title pictures, the server pushes made through
 * TitleService, the all-bonuses panel, the scroll arrows and the sorting and state checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The titles panel: opened with the role code, its list, the selected title, the server's pushes,
// the all-bonuses panel and the scroll arrows.
public class TitleTests
{
	readonly Host host = new Host();
	/// <summary>
	/// Stays null until Open assigns it, so Rows, Ids and every assertion on the panel need Open
	/// first.
	/// </summary>
	TitlePanel panel;

	// Signs in, creates the warrior the creation screen starts with (titles 103 worn and 105 owned,
	// from the server's data) and opens the titles with the role code; the web stand-in fails failPath.
	void Open(string failPath = "")
	{
		host.Start();
		// The failing path is registered before sign-in, so picture requests made while the panel
		// opens already fail.
		host.Web.FailPaths.Add(failPath);
		Assert.True(host.WaitFor(() => host.SignedIn));
		host.Click(host.Find("UI Root/Windows/CreateCharacter/Create"));
		// The UI message goes out only after the title dictionary is filled, so the panel opens on
		// the server's titles rather than an empty set.
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mTitleDic.Count > 0));
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)UIMessageDef.UI_ATTRIBUTE;
		Global.mUIReceive.SendMessage("uiToui", msg);
		panel = host.Find("UI Root/Windows/TitlePanel").GetComponent<TitlePanel>();
		// Six rows is the full list; reading the rows before that would race the grid build.
		Assert.True(host.WaitFor(() => Rows().Length == 6));
	}

	TitleItem[] Rows()
	{
		// GetComponentsInChildren returns active components in hierarchy order, so an index here
		// is a position in the grid.
		return panel.itemGrid.GetComponentsInChildren<TitleItem>();
	}

	int[] Ids()
	{
		return Rows().Select(r => r.GetTitleDef().id).ToArray();
	}

	[Fact]
	public void OpeningShowsPowerBonusesSortedListWornPicturesAndSelectsTheFirst()
	{
		Open();
		Assert.Equal("25", panel.labelPower.text);
		Assert.Equal("攻击 +20\n防御 +10\n生命 +100", panel.labelAllAttribute.text);
		// The worn 103 leads, the owned 105 follows, and the four titles not held come after.
		Assert.Equal(new[] { 103, 105, 102, 104, 101, 106 }, Ids());
		Assert.Equal(new[] { true, false, false, false, false, false }, Rows().Select(r => r.objUsed.activeSelf));
		Assert.Equal(new[] { false, false, true, true, true, true }, Rows().Select(r => r.objNotHas.activeSelf));
		// The second row sits 60 units down, which is the grid's row step.
		Assert.Equal(-60f, Rows()[1].transform.localPosition.y);
		Assert.True(host.WaitFor(() => panel.textureTitle.mainTexture != null && panel.usedTitleList[0].mainTexture != null));
		Assert.Equal(new[] { true, false, false }, panel.usedTitleList.Select(t => t.gameObject.activeSelf));
		Assert.NotNull(panel.usedTitleList[0].mainTexture);
		Assert.True(Rows()[0].selectLight.activeSelf);
		Assert.Equal("战力排行第一", panel.labelGetWay.text);
		JsonNode talk;
		// Single throws unless exactly one IconTalk line was received, so opening the panel
		// reports itself once.
		lock (host.Game.Received) talk = host.Game.Received.Select(l => JsonNode.Parse(l)).Single(r => (string)r["cmd"] == "IconTalk");
		Assert.Equal("TitleWindow", (string)talk["window"]);
		Assert.Equal("100", (string)talk["code"]);
		host.Click(host.Find("UI Root/Windows/TitlePanel/CloseButton"));
		// Closing destroys the window object, so Find returns null.
		Assert.Null(host.Find("UI Root/Windows/TitlePanel"));
	}

	[Fact]
	public void SelectingShowsTheTitleAndItsPictureWithTheSpinnerUntilItArrives()
	{
		// The picture request for the worn title 103 fails, so the spinner stays up and the big
		// picture stays empty.
		Open("data/ch/103.png");
		host.Run(0.2f);
		Assert.True(panel.objLoading.activeSelf);
		Assert.Null(panel.textureTitle.mainTexture);

		// Row 3 is title 104 in the opening order 103, 105, 102, 104, so its picture request is
		// 104.png.
		host.Click(Rows()[3].gameObject);
		Assert.Equal(new[] { false, false, false, true, false, false }, Rows().Select(r => r.selectLight.activeSelf));
		Assert.Equal("防御 +15", panel.labelTitleAttribute.text);
		Assert.Equal("成就称号", panel.labelTitleType.text);
		Assert.Equal("永久", panel.labelTime.text);
		Assert.Equal("完成全部成就", panel.labelGetWay.text);
		Assert.True(host.WaitFor(() => panel.textureTitle.mainTexture != null));
		Assert.False(panel.objLoading.activeSelf);
		// The picture is a 64-unit square scaled by 1.4, which gives 89.6 on x and y.
		Assert.Equal(new Vector3(64 * 1.4f, 64 * 1.4f, 1), panel.textureTitle.transform.localScale);
		Assert.Contains("/data/ch/104.png", host.Web.Requests);
	}

	[Fact]
	public void NewTitlePushRebuildsTheListAndWornPushRefreshesThePictures()
	{
		Open();
		TitleService.Grant(host.Game, 102);
		// After the grant, 102 moves up from the unowned group to sit between the worn 103 and the
		// owned 105.
		Assert.True(host.WaitFor(() => Ids().SequenceEqual(new[] { 103, 102, 105, 104, 101, 106 })));
		Assert.False(Rows()[1].objNotHas.activeSelf);
		// Builds the bonus text from the character's attribute dictionary; the life bonus rises
		// from 100 to 300 once 102 is owned.
		Assert.Equal("攻击 +20\n防御 +10\n生命 +300", new TitleAttributeBuilder(Global.mInterClient.mMainCharacter.mTitleAttributeDic).Build());

		TitleService.Wear(host.Game, 105);
		Assert.True(host.WaitFor(() => panel.usedTitleList[1].gameObject.activeSelf));
		// The second worn slot now holds 105 after 103.
		Assert.Equal(new short[] { 103, 105 }, Global.mInterClient.mMainCharacter.mUsedTitles);
		Assert.Contains("/data/ch/105.png", host.Web.Requests);
		// With two titles worn, the third picture slot stays hidden.
		Assert.False(panel.usedTitleList[2].gameObject.activeSelf);
	}

	[Fact]
	public void AllBonusesPanelOpensAndClosesAndTheArrowsFollowTheList()
	{
		Open();
		host.Click(host.Find("UI Root/Windows/TitlePanel/BtnAllAttribute"));
		Assert.True(panel.attributePanel.activeSelf);
		host.Click(host.Find("UI Root/Windows/TitlePanel/attributePanel/BtnClose"));
		Assert.False(panel.attributePanel.activeSelf);

		// Half a second lets the scroll view settle before the arrow states are read.
		host.Run(0.5f);
		Assert.False(panel.objArrowUp.activeSelf);
		Assert.True(panel.objArrowDown.activeSelf);
		// Dragging 300 units up scrolls to the end, so the up arrow shows and the down arrow
		// hides.
		host.Drag(Rows()[0].gameObject, new Vector2(0, 300));
		host.Run(1f);
		Assert.True(panel.objArrowUp.activeSelf);
		Assert.False(panel.objArrowDown.activeSelf);
	}

	[Fact]
	public void WornTitlesSortByPriorityAndTheChecksReadTheStates()
	{
		Open();
		// In this example the known titles come first as 102, 103, 105, and 0 and 7 follow in the
		// order they were passed in.
		Assert.Equal(new short[] { 102, 103, 105, 0, 7 }, panel.titleDefLoader.SortUsedTitle(new short[] { 0, 105, 102, 7, 103 }));
		Dictionary<int, object> titles = Global.mInterClient.mMainCharacter.mTitleDic;
		// Writing state 2 straight into 101's entry makes the checks below count 101 as held but
		// not worn.
		titles[101] = new Dictionary<object, object> { { "state", 2 } };
		// Sorted by id so that the assertions do not depend on the loader's copy order.
		TitleDef[] defs = panel.titleDefLoader.CopyListWithJob(100).OrderBy(d => d.id).ToArray();
		Assert.Equal(new[] { 101, 102, 103, 104, 105, 106 }, defs.Select(d => d.id));
		Assert.Equal(new[] { false, false, true, false, false, false }, defs.Select(TitleUtil.CheckUsed));
		// Held titles are 101 (from the state set above), 103 and 105; only 103 is worn.
		Assert.Equal(new[] { true, false, true, false, true, false }, defs.Select(TitleUtil.CheckHas));
	}
}
