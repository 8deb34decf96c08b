/*
 * Drives the item tooltip and the UI that shares it through a Host: each test enters the game with
 * Enter, then either calls panel methods directly or clicks objects, and waits on frames with
 * WaitFor and Run. Item details reach the client asynchronously through GetItemDesp requests.
 * Tests therefore wait for mItemDesp2 to fill, or count the requests the server received.
 * Equipment is checked on both sides: in the client's mItems and in the server's character bag,
 * which is read under the game's Lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using InterMsg;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The item tooltip and what shares it: the better-equipment popup, the task notice, the item frame and
// the reward icon.
public class ItemTipTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own Host and nothing
	/// carries over between tests.
	/// </summary>
	readonly Host host = new Host();
	/// <summary>
	/// Set only by Enter. The notice and reward icon tests never call Enter, so this stays null in
	/// those tests.
	/// </summary>
	ItemTipPanel tip;

	// Signs in and creates the character of the creation screen, wearing these items besides its
	// clothes (布衣 at -14); its bag holds two bound potions at 0 and 1.
	void Enter(params (int pos, int id)[] worn)
	{
		// The edit runs on the server's newCharacter template before Create is clicked, so the
		// added entries are in the bag the character starts with. Each entry's icon id equals its
		// type id.
		InGame.Enter(host, character =>
		{
			foreach (var w in worn)
				character["bag"].AsArray().Add(new JsonObject { ["pos"] = w.pos, ["id"] = w.id, ["icon"] = w.id, ["count"] = 1, ["flags"] = 0 });
		});
		// A main character alone is not enough. The test also waits until the description of
		// 70001, the clothes at -14, is loaded, so comparisons with worn items have data.
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null && Global.mInterClient.mItemDesp2.ContainsKey(70001)));
		// There is a single tooltip panel, owned by UIMsgReceive on the UI root; every test reuses
		// it through Init.
		tip = host.UIRoot.GetComponent<UIMsgReceive>().itemTipPanel;
	}

	/// <summary>
	/// Single throws unless exactly one session exists, so this also checks that only this client
	/// signed in.
	/// </summary>
	Session Player { get { lock (host.Game.Sessions) return host.Game.Sessions.Single(); } }

	JsonNode Worn(int pos)
	{
		// Reads the server's copy of the bag. It returns null when nothing sits at that position,
		// which tests use to see that an item was not equipped.
		lock (host.Game.Lock) return Player.Character["bag"].AsArray().FirstOrDefault(i => (int)i["pos"] == pos);
	}

	int Requests(string name)
	{
		// Parses every line the server received and counts the GetItemDesp requests for one name.
		// This shows that a tip fetched an item it lacked, and how often it asked.
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Count(r => (string)r["cmd"] == "GetItemDesp" && (string)r["name"] == name);
	}

	[Fact]
	public void TipShowsABagItemATypeAndANameWithIconBoundMarkAndGlow()
	{
		Enter();
		// With an item, Init uses that instance, here the bag potion at slot 0. With null, it
		// takes a type id or, as further down, a name.
		tip.Init(Global.mInterClient.mMainCharacter.mItems[0], 0);
		Assert.Equal("[00a2ff]金创药(小)\n", tip.mLabelTipData_One.text);
		Assert.Same(tip.Res_Binding, tip.Binding_Sprite_Main.mainTexture);
		// The icon texture and the glow load asynchronously, so both are awaited rather than
		// checked at once.
		Assert.True(host.WaitFor(() => tip.mTip_BG_One.ItemIcon.mainTexture != null && tip.ItemEffect_One.gameObject.activeSelf));
		Assert.StartsWith("蓝_0000", tip.ItemEffect_One.spriteName);
		Assert.False(tip.mTip_Obj_Two.activeSelf);

		tip.Init(null, 10002);
		Assert.Equal("[00a2ff]魔法药(小)\n", tip.mLabelTipData_One.text);
		Assert.Same(tip.Res_Default, tip.Binding_Sprite_Main.mainTexture);

		// Looked up by name only, the belt's description is not cached yet. The label fills in
		// only after a GetItemDesp reply, and the request count shows the lookup happened.
		tip.Init(null, 0, "勇士腰带");
		Assert.True(host.WaitFor(() => tip.mLabelTipData_One.text.StartsWith("[ff0000]勇士腰带\n")));
		Assert.NotEqual(0, Requests("勇士腰带"));
		Assert.Contains("[87ba55]生命：[ffffff]200", tip.mLabelTipData_One.text);
	}

	[Fact]
	public void ATipOpenedWhileAnotherStillLoadsIsNotReplacedByItsRetry()
	{
		Enter();
		// The belt tip starts a lookup, and the potion tip replaces it before any answer. After
		// 1.2 seconds of requests and replies, the label must still show the potion.
		tip.Init(null, 0, "勇士腰带");
		tip.Init(null, 10002);
		host.Run(1.2f);
		Assert.NotEqual(0, Requests("勇士腰带"));
		Assert.Equal("[00a2ff]魔法药(小)\n", tip.mLabelTipData_One.text);
	}

	[Fact]
	public void EquipmentAddsTheWornItemsOfItsSlotWithTheComparison()
	{
		(int, int)[] worn = { (-4, 20001), (-6, 30001), (-8, 40001), (-10, 50001), (-11, 50001), (-12, 60001), (-13, 60001),
			(-16, 80001), (-18, 90001), (-20, 100001), (-22, 110001), (-24, 120001) };
		Enter(worn);
		// The worn items' descriptions must be loaded before the comparison can show their
		// numbers.
		Assert.True(host.WaitFor(() => worn.All(w => Global.mInterClient.mItemDesp2.ContainsKey(w.Item2))));
		tip.Init(null, 20002);
		Assert.True(host.WaitFor(() => tip.mLabelTipData_One.text != ""));
		// Each delta is the tip item's value minus the worn one. Power 110 against a worn 20 gives
		// a green +90. Attack 0 against 5 gives a red -5. Magic 12 against 0 gives +12.
		Assert.Equal("[ffd700]法师之杖\n[87ba55]战斗力：[ff9900]110[00ff00] +90\n[87ba55]攻击：[ffffff]0[ff0000] -5\n[87ba55]魔法：[ffffff]12[00ff00] +12\n", tip.mLabelTipData_One.text);
		// The worn panel shows the reverse delta: 20 minus 110 gives -90.
		Assert.StartsWith("            已装备的道具\n[00a2ff]青铜剑\n[87ba55]战斗力：[ff9900]20[ff0000] -90\n", tip.mLabelTipData_Two.text);
		// Only one item is worn in the weapon slot, so the third panel stays hidden.
		Assert.False(tip.mTip_Obj_Three.activeSelf);

		// Every worn type, and the clothes at -14, must find the worn item of its own slot in the
		// second panel.
		foreach (var (pos, id) in worn.Append((-14, 70001)))
		{
			tip.Init(null, id);
			string name = Global.mInterClient.mItemDesp2[id].mName;
			Assert.Contains("已装备的道具\n[", tip.mLabelTipData_Two.text);
			Assert.Contains(name, tip.mLabelTipData_Two.text);
			// Types 5xxxx and 6xxxx are each worn in a pair of slots (-10/-11 and -12/-13). Only
			// their tips open the third panel for the second worn item.
			bool two = id / 10000 == 5 || id / 10000 == 6;
			Assert.Equal(two, tip.mTip_Obj_Three.activeSelf);
			if (two) Assert.Contains(name, tip.mLabelTipData_Three.text);
		}
	}

	[Fact]
	public void BoundMarkFollowsTheFlagBitsAndDissipativeItems()
	{
		Enter();
		// Either flag bit marks 70001 as bound, but for 10001 only bit 1 does: with flags 2 it
		// shows the unbound mark.
		foreach (var (id, flags, bound) in new[] { (70001, 0, false), (70001, 1, true), (70001, 2, true), (10001, 1, true), (10001, 2, false) })
		{
			tip.Init(new InterItem { mTypeID = id, mIconID = id, mItemFlags = flags, mPosition = 5 }, 0);
			Assert.Same(bound ? tip.Res_Binding : tip.Res_UnBinding, tip.Binding_Sprite_Main.mainTexture);
		}
	}

	/// <summary>
	/// Records calls that arrive by method name through Unity messaging, which reaches private
	/// methods such as UseItem.
	/// </summary>
	class Target : MonoBehaviour
	{
		public List<string> Calls = new List<string>();
		void UseItem() { Calls.Add("UseItem"); }
	}

	[Fact]
	public void ClickOnTheFrameKeepsTheTipClickOutsideClosesItAndActionButtonsCallTheirTarget()
	{
		Enter();
		Target target = new GameObject("Target").AddComponent<Target>();
		tip.Init(null, 10001);
		// Maps button object names to the method called on the target. Only mapped buttons appear,
		// which is why SendButton stays hidden.
		tip.InitButton(new Dictionary<string, string> { { "UseButton", "UseItem" } }, target.gameObject);
		host.Run(0.3f);
		// A click on the tip's own background must leave it open.
		host.Click(tip.mTip_BG_One.CubeBg);
		Assert.True(tip.gameObject.activeSelf);
		Assert.True(host.Find("UI Root/itemTipPanel/ButtonGrid/UseButton").activeSelf);
		Assert.False(host.Find("UI Root/itemTipPanel/ButtonGrid/SendButton").activeSelf);
		host.Click(host.Find("UI Root/itemTipPanel/ButtonGrid/UseButton"));
		Assert.Equal(new[] { "UseItem" }, target.Calls);

		// A press and release at the screen origin, one frame each, counts as a click outside the
		// tip, and it hides the panel.
		Input.SetMouse(Vector3.zero, true);
		host.Frame();
		Input.SetMouse(Vector3.zero, false);
		host.Frame();
		Assert.False(tip.gameObject.activeSelf);
	}

	[Fact]
	public void BetterItemPopupCountsDownAndEquipsIt()
	{
		Enter();
		// The weapon slot is empty, so a staff counts as better equipment and opens the
		// ChangItemTips popup; +110 is its full power.
		BagService.Give(Player, 20002);
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChangItemTips") != null));
		ChangItemTips popup = host.Find("UI Root/Windows/ChangItemTips").GetComponent<ChangItemTips>();
		SevenDayItem cell = popup.GetComponentInChildren<SevenDayItem>();
		Assert.True(host.WaitFor(() => popup.NAME.text == "法师之杖"));
		Assert.Equal("+110", popup.ZHANDOULI.text);
		Assert.True(host.WaitFor(() => cell.ItemTex.mainTexture != null && cell.ItemEffect.spriteName != null));
		Assert.StartsWith("金_0000", cell.ItemEffect.spriteName);
		host.Run(1f);
		// After one second the countdown shows a single digit from 0 to 5 inside colour tags.
		Assert.Matches(@"^\[00ff00\][0-5]\[-\] 秒后自动装备$", popup.TIME.text);
		// Five more seconds end the countdown, which equips the item without a click; the server's
		// bag then holds it at -4.
		host.Run(5f);
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4)));
		Assert.Equal(20002, (int)Worn(-4)["id"]);
		// The popup closes after a short delay, so the test runs 0.6 seconds before checking it is
		// gone.
		host.Run(0.6f);
		Assert.Null(host.Find("UI Root/Windows/ChangItemTips"));

		// A second better item while the popup shows waits for its close, then has its own popup.
		BagService.Give(Player, 30001);
		BagService.Give(Player, 40001);
		// Waiting for the later item in the client bag makes sure both gifts arrived before the
		// popup is inspected.
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter.mItems.Values.Any(i => i.mTypeID == 40001)));
		host.Run(0.5f);
		popup = host.Find("UI Root/Windows/ChangItemTips").GetComponent<ChangItemTips>();
		Assert.True(host.WaitFor(() => popup.NAME.text == "灵符项链"));
		// One cell only: the waiting item is not added to the popup that is showing.
		Assert.Single(popup.GetComponentsInChildren<SevenDayItem>());
		Assert.Equal("+45", popup.ZHANDOULI.text);
		// 6.6 seconds outlast the first popup's countdown and close delay. By then it has equipped
		// 30001 at -6, and the 40001 popup has opened.
		host.Run(6.6f);
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChangItemTips")?.GetComponent<ChangItemTips>().NAME.text == "铁手镯"));
		Assert.Equal(30001, (int)Worn(-6)["id"]);
		popup = host.Find("UI Root/Windows/ChangItemTips").GetComponent<ChangItemTips>();
		Assert.Equal("+15", popup.ZHANDOULI.text);
		// The ChangeButton equips at once, without waiting for the countdown.
		host.Click(host.Find("UI Root/Windows/ChangItemTips/ChangeButton"));
		Assert.True(host.WaitFor(() => Worn(-8) != null));
		host.Run(0.6f);
		Assert.Null(host.Find("UI Root/Windows/ChangItemTips"));
	}

	[Fact]
	public void PopupButtonEquipsAtOnceCloseDismissesAndTheIconOpensTheTip()
	{
		Enter();
		// A failed icon download leaves the cell in its Loading state, and the cell still opens
		// the tip when clicked.
		host.Web.FailPaths.Add("data/i/20002.jpg");
		BagService.Give(Player, 20002);
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChangItemTips/SevenDayItem(Clone)/Loading")?.activeSelf == true));
		host.Click(host.Find("UI Root/Windows/ChangItemTips/SevenDayItem(Clone)"));
		Assert.True(tip.gameObject.activeSelf);
		Assert.StartsWith("[ffd700]法师之杖", tip.mLabelTipData_One.text);
		host.Click(host.Find("UI Root/Windows/ChangItemTips/ChangeButton"));
		Assert.True(host.WaitFor(() => Worn(-4) != null));
		host.Run(0.6f);
		Assert.Null(host.Find("UI Root/Windows/ChangItemTips"));

		// 20001 has power 20 against the worn 110, so no popup opens.
		BagService.Give(Player, 20001);
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter.mItems.Values.Any(i => i.mTypeID == 20001)));
		Assert.Null(host.Find("UI Root/Windows/ChangItemTips"));

		BagService.Give(Player, 30001);
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChangItemTips") != null));
		host.Click(host.Find("UI Root/Windows/ChangItemTips/CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/ChangItemTips"));
		// Seven seconds is longer than any countdown, so an empty -6 shows that closing dismissed
		// the popup without equipping.
		host.Run(7f);
		Assert.Null(Worn(-6));
	}

	[Fact]
	public void TaskNoticeShowsTheConvertedTextFadesAfterThreeSecondsAndCloses()
	{
		host.Start();
		// The font colour tag becomes a colour code and <br> a newline. Of the second line, only
		// its last words are kept.
		host.Execute("msg ADDTASKTIPS <font color='#i_need_ok'>任务完成</font><br>按Ctrl+左键发送至聊天框获得经验");
		TaskTips notice = host.Find("UI Root/Windows/TaskTips").GetComponent<TaskTips>();
		Assert.Equal("[00ff00]任务完成\n获得经验", notice.TaskLabel.text);
		host.Run(2.9f);
		// Alpha stays full until three seconds, then fades: at 3.4 seconds it is partway down.
		Assert.Equal(1f, notice.mUIPanel.alpha);
		host.Run(0.5f);
		Assert.InRange(notice.mUIPanel.alpha, 0.1f, 0.9f);
		// A new notice during the fade restarts the timer and resets alpha to 1.
		host.Execute("msg ADDTASKTIPS 任务接取");
		host.Run(2.9f);
		Assert.Equal("任务接取", notice.TaskLabel.text);
		Assert.Equal(1f, notice.mUIPanel.alpha);
		// 4.4 seconds after the second notice, the fade has ended and the window is destroyed.
		host.Run(1.5f);
		Assert.Null(host.Find("UI Root/Windows/TaskTips"));
	}

	[Fact]
	public void ItemFrameLaysOutShowsTheGlowAndBoundMarkAndAsksAtMostTenTimes()
	{
		Enter();
		ShowPanel frame = SceneBuilder.Build<ShowPanel>();
		// One frame lets the frame's layout run before its scales and positions are read.
		host.Frame();
		Assert.Equal(new Vector3(400, 640, 1), frame.bgSprite.transform.localScale);
		Assert.Equal(new Vector3(400, -640, -2), frame.RDSprite.transform.localPosition);
		frame.SetEffect("法师之杖");
		Assert.True(host.WaitFor(() => frame.EffectSP.gameObject.activeSelf));
		Assert.StartsWith("金_0000", frame.EffectSP.spriteName);
		frame.SetBindingSprite(new InterItem { mTypeID = 10001, mItemFlags = 2 });
		// Flags 2 on 10001 give the unbound mark, as in the tooltip.
		Assert.Same(frame.Res_UnBinding, frame.bdTexture.mainTexture);

		ShowPanel unknown = SceneBuilder.Build<ShowPanel>();
		host.Frame();
		unknown.SetEffect("无名之物");
		host.Run(6f);
		// A name the server never describes is asked for again and again. The count reaches 10,
		// stays there a second later, and no glow ever shows.
		Assert.True(host.WaitFor(() => Requests("无名之物") == 10));
		host.Run(1f);
		Assert.Equal(10, Requests("无名之物"));
		Assert.False(unknown.EffectSP.gameObject.activeSelf);
	}

	[Fact]
	public void RewardIconShowsItsIconAndCountAndItsClickReachesTheTarget()
	{
		host.Start();
		Target target = new GameObject("Target").AddComponent<Target>();
		RewardItem item = (RewardItem)Object.Instantiate(Prefabs.RewardItem());
		// Pointing the prefab's UIButtonMessage at the Target makes a click on the icon call
		// UseItem.
		item.GetComponent<UIButtonMessage>().target = target.gameObject;
		item.GetComponent<UIButtonMessage>().functionName = "UseItem";
		// The first argument is the icon path, loaded asynchronously; the fourth is the count
		// text.
		item.SetData("data/i/20001.jpg", string.Empty, "青铜剑", "3", 0);
		Assert.True(host.WaitFor(() => item.mIcon.mainTexture != null));
		Assert.Equal("3", item.mNum.text);
		host.Click(item.gameObject);
		Assert.Equal(new[] { "UseItem" }, target.Calls);
	}
}
