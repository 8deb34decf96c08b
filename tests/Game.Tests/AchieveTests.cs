/*
 * Drives the game through Host to check the achievement window (tabs, rows, totals, claims), the
 * achievement pop-up and the caching of the achievement files against the data of the test game
 * server. xUnit builds a new instance, and so a new Host, for each test. The helpers chain:
 * SignIn, then Enter (create a character and wait for its achievement list), then Open (send
 * SHOWSUCCESSPANEL and wait for the tabs). Server data is read or changed through AchieveService
 * under host.Game.Lock, and the client's requests are checked in host.Game.Received under its own
 * lock. The last two tests cover how the files' version chooses between a download and the cache.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The achievement window (tabs, rows, totals, claims), the achievement pop-up and the achievement
// files' download and cache.
public class AchieveTests
{
	/// <summary>
	/// Folder of the achievement files below a web server's root; the version test writes its own
	/// version.txt there.
	/// </summary>
	const string Achieve = "/asset/lhzt/data/json/achieve/";
	readonly Host host = new Host();

	/// <summary>
	/// Looked up on each use rather than kept; after the close button this path gives null, so a
	/// kept reference could not show that.
	/// </summary>
	AchieveSystem Window
	{
		get { return host.Find("UI Root/Windows/AchieveSystem").GetComponent<AchieveSystem>(); }
	}

	AchieveTip Tip
	{
		get { return host.Find("UI Root/DisplayGround/AchieveTip").GetComponent<AchieveTip>(); }
	}

	void SignIn()
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
	}

	void EnterGame()
	{
		SignIn();
		Enter();
	}

	/// <summary>
	/// Presses Create on the character screen and waits until the main character exists with a
	/// non-empty achievement list, so the window has data when Open runs.
	/// </summary>
	void Enter()
	{
		host.Click(host.Find("UI Root/Windows/CreateCharacter/Create"));
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mAchList.Count > 0));
	}

	/// <summary>
	/// Waits until at least one tab exists before any assertion reads the window.
	/// </summary>
	void Open()
	{
		host.Execute("msg SHOWSUCCESSPANEL");
		Assert.True(host.WaitFor(() => Window.AllTopObj.Count > 0));
	}

	void ClickTab(int i)
	{
		host.Click(Window.AllTopObj[i].gameObject);
	}

	/// <summary>
	/// Reads the server's record under its lock and clones it, so the node can be read after the
	/// lock is released.
	/// </summary>
	JsonNode Ach(int id)
	{
		lock (host.Game.Lock) return AchieveService.Data(host.Game)[id.ToString()].DeepClone();
	}

	[Fact]
	public void OpeningShowsTheTabsTheFirstTabsRowsAndTheTotal()
	{
		SignIn();
		// 103 has only the claimed bit: neither completed nor claimable.
		lock (host.Game.Lock) AchieveService.Data(host.Game)["103"]["state"] = 2;
		Enter();
		Open();

		// The opening must have been reported to the server as a line naming AchieveWindow with
		// code 100.
		lock (host.Game.Received) Assert.Contains(host.Game.Received, l => l.Contains("\"window\":\"AchieveWindow\"") && l.Contains("\"code\":\"100\""));
		Assert.Equal(new[] { "1_等级成就", "2_战斗成就", "3_转生成就" }, Window.AllTopObj.Select(t => t.name));
		// Each tab counts completed achievements out of its total: green from one up, red at zero;
		// 103 does not count, as its state has only the claimed bit.
		Assert.Equal(new[] { "[00ff00]1[-]/3", "[00ff00]1[-]/2", "[ff0000]0[-]/1" }, Window.AllTopObj.Select(t => t.mPoint.text));
		Assert.Equal(new[] { "hongyhuan", "hongyhuan", "hongyhuan" }, Window.AllTopObj.Select(t => t.Round.spriteName));
		// An empty tab's ring shows 0.001 rather than 0, as tab 3 at 0/1 does.
		Assert.Equal(new[] { 1f / 3, 0.5f, 0.001f }, Window.AllTopObj.Select(t => t.Round.fillAmount));

		AchieveCenter[] rows = Window.AllCenterObj.ToArray();
		Assert.Equal(new[] { "初出茅庐", "小有所成", "独步天下" }, rows.Select(r => r.mName.text));
		Assert.Equal("[fecb41]成就：[-]角色等级达到[ffffff]10[-]/10级", rows[0].mLabel1.text);
		Assert.Equal("[fecb41]成就：[-]角色等级达到[ff0000]12[-]/30级", rows[1].mLabel1.text);
		Assert.Equal("[fecb41]奖励：[-]魔法药(小)x5 二级羽毛x1", rows[1].mLabel2.text);
		Assert.Equal("[fecb41]奖励：[-]无", rows[2].mLabel2.text);
		// Only row 101, completed and not yet claimed, has the active sprite and an enabled
		// collider; the other two are grey and can't be clicked.
		Assert.Equal(new[] { "anniu", "huianniu", "huianniu" }, rows.Select(r => r.ButtonBG.spriteName));
		Assert.Equal(new[] { true, false, false }, rows.Select(r => r.ButtonBG.GetComponent<BoxCollider>().enabled));
		SevenDayItem[] items = rows[1].ItemGrid.GetComponentsInChildren<SevenDayItem>();
		Assert.Equal(new[] { "5", "1" }, items.Select(i => i.Num.text));
		// Item icons arrive later than the rows, so the test waits for the texture.
		Assert.True(host.WaitFor(() => items[0].ItemTex.mainTexture != null));

		Assert.Equal("完成成就可领取丰厚奖励", Window.TipLabel.text);
		// 2 of 6 achievements are complete (101 and 201), so milestones 0 and 2 are reached and
		// yellow, 4 and 6 gray.
		Assert.Equal("[ff0000]2[-] / 6", Window.mLevelLabel.text);
		Assert.Equal(2f / 6, Window.ProgressBar.fillAmount);
		Assert.Equal(new[] { "0", "2", "4", "6" }, Window.AllCountLabel.Select(l => l.text));
		Assert.Equal(new[] { Color.yellow, Color.yellow, Color.gray, Color.gray }, Window.AllCountLabel.Select(l => l.color));
		host.Click(host.Find("UI Root/Windows/AchieveSystem/CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/AchieveSystem"));
	}

	[Fact]
	public void SwitchingTabsShowsTheirRowsAndTheArrowsFollowTheScroll()
	{
		EnterGame();
		Open();
		ClickTab(1);
		AchieveCenter[] rows = Window.AllCenterObj.Where(r => r.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { "初试身手", "百战之师" }, rows.Select(r => r.mName.text));
		// 201 is already claimed; 202 is still short of its target.
		Assert.Equal(new[] { "yilingqu", "huianniu" }, rows.Select(r => r.ButtonBG.spriteName));
		Assert.Equal("[fecb41]成就：[-]击杀怪物[ff0000]35[-]/100只", rows[1].mLabel1.text);
		// The selection highlight moves onto the clicked tab.
		Assert.Equal(Window.AllTopObj[1].transform.localPosition, Window.TopSelected.localPosition);
		ClickTab(2);
		Assert.Equal("[fecb41]成就：[-]转生等级达到[ff0000]1转20[-]/1转50级", Window.AllCenterObj[0].mLabel1.text);
		// Tab 3 has one achievement, so the second row object is hidden, not removed.
		Assert.False(Window.AllCenterObj[1].gameObject.activeSelf);

		Assert.False(Window.LeftArrow.activeSelf);
		Assert.True(Window.RightArrow.activeSelf);
		// Dragging the tab strip 300 to the left shows the left arrow and hides the right; after a
		// second of frames the arrows are back as before the drag.
		host.Drag(Window.AllTopObj[0].gameObject, new Vector2(-300, 0));
		Assert.True(Window.LeftArrow.activeSelf);
		Assert.False(Window.RightArrow.activeSelf);
		host.Run(1f);
		Assert.False(Window.LeftArrow.activeSelf);
		Assert.True(Window.RightArrow.activeSelf);
	}

	[Fact]
	public void ClaimingARowGivesTheRewardAndTheRowFollowsThePush()
	{
		EnterGame();
		Open();
		host.Click(Window.AllCenterObj[0].ButtonBG.gameObject);
		Assert.True(host.WaitFor(() => Window.AllCenterObj[0].ButtonBG.spriteName == "yilingqu"));
		// The claim goes out as exactly this command with the row's id.
		lock (host.Game.Received) Assert.Contains(host.Game.Received, l => l == "{\"cmd\":\"ReqAchGift\",\"id\":101}");
		// 3 is the completed bit (1) plus the claimed bit (2).
		Assert.Equal(3, (int)Ach(101)["state"]);
		// The reward of five 10001 items makes a second stack of 5, both in the server's bag and
		// in the client's items.
		lock (host.Game.Lock) Assert.Equal(2, host.Game.State["characters"][0]["bag"].AsArray().Count(b => (int)b["id"] == 10001 && (int)b["count"] == 5));
		Assert.Equal(2, Global.mInterClient.mMainCharacter.mItems.Values.Count(i => i.mTypeID == 10001 && i.mZipNum == 5));
		Assert.False(Window.AllCenterObj[0].ButtonBG.GetComponent<BoxCollider>().enabled);
		// The total counts completed achievements, so a claim leaves it at 2.
		Assert.Equal("[ff0000]2[-] / 6", Window.mLevelLabel.text);

		// A row that is not completed claims nothing.
		Global.mInterClient.ReqAchGift(102);
		host.Run(0.1f);
		Assert.Equal(0, (int)Ach(102)["state"]);
	}

	[Fact]
	public void CompletingUpdatesRowTabAndTotalAndPopsUpTheTipThatHidesAfterFiveSeconds()
	{
		EnterGame();
		Open();
		ClickTab(1);
		// 120 kills passes the 100 needed; the row's label shows 100, capped at the target.
		AchieveService.Progress(host.Game, 202, 120);
		Assert.True(host.WaitFor(() => Tip.mObj.activeSelf));
		AchieveCenter row = Window.AllCenterObj[1];
		Assert.Equal("[fecb41]成就：[-]击杀怪物[ffffff]100[-]/100只", row.mLabel1.text);
		Assert.Equal("anniu", row.ButtonBG.spriteName);
		// With both its achievements done, the tab hides its count, shows its AllDown marker and
		// switches the ring to the lvyhuan sprite.
		Assert.Equal("", Window.AllTopObj[1].mPoint.text);
		Assert.True(Window.AllTopObj[1].AllDown.activeSelf);
		Assert.Equal("lvyhuan", Window.AllTopObj[1].Round.spriteName);
		// 3 of 6 now, so the bar's fill is 0.5.
		Assert.Equal("[ff0000]3[-] / 6", Window.mLevelLabel.text);
		Assert.Equal(0.5f, Window.ProgressBar.fillAmount);

		Assert.Equal("百战之师", Tip.mName.text);
		Assert.Equal("击杀怪物100只", Tip.mLabel1.text);
		SevenDayItem item = Tip.ItemTran.GetComponentInChildren<SevenDayItem>();
		// The tip shows the reward: one item 10849.
		Assert.Equal(10849, item.Pos);
		Assert.Equal("1", item.Num.text);
		// The tip is still up after 4 seconds and gone after 5, and hiding it clears its name.
		host.Run(4f);
		Assert.True(Tip.mObj.activeSelf);
		host.Run(1f);
		Assert.False(Tip.mObj.activeSelf);
		Assert.Equal("", Tip.mName.text);
	}

	[Fact]
	public void ProgressInAGroupThatIsNotSpecialIsEachOfItsAchievementsAndCompletesThoseItMeets()
	{
		EnterGame();
		Open();
		// Group 1 is not special, so 30 goes to 101, 102 and 103 alike: 101 and 102 complete,
		// while 103 only records exp 30.
		AchieveService.Progress(host.Game, 102, 30);
		Assert.True(host.WaitFor(() => Tip.mObj.activeSelf));
		Assert.Equal("小有所成", Tip.mName.text);
		Assert.True(host.WaitFor(() => Window.AllCenterObj[1].mLabel1.text == "[fecb41]成就：[-]角色等级达到[ffffff]30[-]/30级"));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { 101, 102, 103 }.Select(id => (int)Ach(id)["state"] & 1));
		Assert.Equal(30, (int)Ach(103)["exp"]);
	}

	[Fact]
	public void TheTipClaimsFromItsButtonAndClosesOnTheAnswer()
	{
		EnterGame();
		AchieveService.Progress(host.Game, 202, 100);
		Assert.True(host.WaitFor(() => Tip.mObj.activeSelf));
		// Clicking the tip claims 202; the server's answer closes the tip.
		host.Click(Tip.mObj);
		Assert.True(host.WaitFor(() => !Tip.mObj.activeSelf, 1f));
		Assert.Equal(3, (int)Ach(202)["state"]);
		lock (host.Game.Lock) Assert.Contains(host.Game.State["characters"][0]["bag"].AsArray(), b => (int)b["id"] == 10849);
	}

	[Fact]
	public void AVersionThatDoesNotParseShowsTheServerError()
	{
		string dir = Path.Combine(Application.persistentDataPath, "web");
		Directory.CreateDirectory(dir + Achieve);
		// A version that is not a number makes the download fail.
		File.WriteAllText(dir + Achieve + "version.txt", "v2");
		WebServer web = WebServer.Start(dir, host.WebSettings);
		SignIn();
		// Pointed at the local server after SignIn and before the window is opened.
		config.serverRes = web.Url;
		host.Execute("msg SHOWSUCCESSPANEL");
		Assert.True(host.WaitFor(() => host.Find("UI Root/TipsLabel/Label") != null));
		// The failure shows the server-error tip and leaves the window without tabs.
		Assert.Equal("服务器异常，请联系管理员！", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
		Assert.Empty(Window.AllTopObj);
		web.Stop();
	}

	[Fact]
	public void TheCacheIsReadUnlessTheServersVersionIsNewer()
	{
		EnterGame();
		string cache = config.APP_Path + "/cache/data/achieve/";
		// Entering the game downloads and caches the achievement files; the server's version is 1.
		Assert.True(host.WaitFor(() => File.Exists(cache + "uidate.json")));
		Assert.Equal("1\n", File.ReadAllText(cache + "version.txt"));
		// The cached file now differs from the server's, so its tip text shows which source the
		// window read.
		File.WriteAllText(cache + "uidate.json", "{\"tiplabel\":\"缓存\",\"date\":[]}");
		host.Web.Requests.Clear();
		host.Execute("msg SHOWSUCCESSPANEL");
		Assert.True(host.WaitFor(() => Window.TipLabel.text == "缓存"));
		// With the cached version equal to the server's, uidate.json is not requested.
		Assert.DoesNotContain(host.Web.Requests, r => r.EndsWith("uidate.json"));

		host.Execute("msg QUITSUCCESSPANEL");
		// An older cached version makes the window download again and rewrite both files.
		File.WriteAllText(cache + "version.txt", "0");
		Open();
		Assert.Equal("完成成就可领取丰厚奖励", Window.TipLabel.text);
		Assert.Equal("1\n", File.ReadAllText(cache + "version.txt"));
		Assert.Contains("levellabel", File.ReadAllText(cache + "uidate.json"));
	}
}
