/*
 * Drives the wing window through InGame.Enter and host.Execute commands. Open lets a test edit the
 * character JSON before entering, shows the panel by its message and waits until the selection
 * sprite appears. ServerCount and Server read the game server's state under host.Game.Lock. Alert
 * reads the tip label, and Codes lists the codes the client sends for the "chibang" window, in
 * send order. Each test then checks the client labels against the server's bag, money and refine
 * state after level-up, one-click ingot upgrade, feather crafting, refining, stone composing,
 * tooltips and tab switching.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using UnityEngine;
using Xunit;

// The wing panel: wing level-up (with materials or ingots), feather crafting, wing refining and
// refine-stone composing, through the hub, the game server and the web stand-in.
public class WingTests
{
	readonly Host host = new Host();
	Wing wing;

	// Takes the hub's messages, as the recharge panel (not in the project yet) would.
	class HubRecorder : MonoBehaviour
	{
		/// <summary>
		/// Holds every msgType received, in arrival order, so a test can read the last one.
		/// </summary>
		public List<int> Codes = new List<int>();

		/// <summary>
		/// Unity's SendMessage finds this method by the name uiToui, which is the name the hub
		/// sends, so renaming it stops the recording.
		/// </summary>
		void uiToui(InterSource.Msgparam msg)
		{
			Codes.Add(msg.msgType);
		}
	}

	// Signs in, creates a character from the data file's new character (changed by edit first),
	// opens the panel with the shortcut bar's code and waits for the wing table.
	void Open(System.Action<JsonObject> edit = null)
	{
		// The edit runs on the character JSON before it is created, so the panel opens on the
		// edited bag and money.
		InGame.Enter(host, edit);
		// "ok" from Execute means the command was taken.
		Assert.Equal("ok", host.Execute("msg SHOWWINGPANEL"));
		wing = host.Find("UI Root/Windows/Wing").GetComponent<Wing>();
		// The selection sprite turns on only once the wing rows exist, so this wait covers the
		// table load.
		Assert.True(host.WaitFor(() => wing.SelectSprite.gameObject.activeSelf));
	}

	void Click(string path)
	{
		// The path is relative to the Wing window, and the helper asserts that the click command
		// was accepted.
		Assert.Equal("ok", host.Execute("click UI Root/Windows/Wing/" + path));
	}

	static void SetBag(JsonObject ch, int id, int count)
	{
		// First throws if the bag has no entry with this id, so only ids present in the data file
		// can be edited.
		JsonNode entry = ch["bag"].AsArray().First(e => (int)e["id"] == id);
		// A count of zero removes the entry instead of leaving a stack that holds nothing.
		if (count == 0) ch["bag"].AsArray().Remove(entry);
		else entry["count"] = count;
	}

	int ServerCount(int id)
	{
		// Sums every stack with this id at position 0 or above, so an item at a negative position
		// such as the worn wing at -62 is not counted.
		lock (host.Game.Lock) return host.Game.State["characters"][0]["bag"].AsArray().Where(e => (int)e["id"] == id && (int)e["pos"] >= 0).Sum(e => (int)e["count"]);
	}

	JsonNode Server(string key)
	{
		// DeepClone gives the caller a copy that the server cannot change after the lock is
		// released.
		lock (host.Game.Lock) return host.Game.State["characters"][0][key].DeepClone();
	}

	string Alert()
	{
		GameObject label = host.Find("UI Root/TipsLabel/Label");
		// Returns null while no tip label exists, so a test can tell that no alert was shown.
		return label == null ? null : label.GetComponent<UILabel>().text;
	}

	List<string> Codes()
	{
		// Lines for other windows are dropped, and the codes keep the order in which they were
		// sent.
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Where(r => (string)r["window"] == "chibang").Select(r => (string)r["code"]).ToList();
	}

	WingItem Row(Transform list, int typeId)
	{
		// Single throws if the list has no row for the id or more than one.
		return list.GetComponentsInChildren<WingItem>().Single(r => r.ItemTypeID == typeId);
	}

	[Fact]
	public void OpeningShowsTheWingsWithTheNextOneSelected()
	{
		// With item 10850 removed, the feather line below reads 0/1 in red and the next-wing mark
		// stays unconfirmed.
		Open(ch => SetBag(ch, 10850, 0));
		Assert.Equal(new[] { "100" }, Codes());
		WingItem[] rows = wing.WingItemPanel.GetComponentsInChildren<WingItem>();
		// Twelve rows, ids 310002 to 310013, in hierarchy order.
		Assert.Equal(Enumerable.Range(310002, 12), rows.Select(r => r.ItemTypeID));
		// The sprite sits on 310005, the wing after the worn 310004 in slot -62.
		Assert.Same(Row(wing.WingItemPanel, 310005).transform, wing.SelectSprite.parent);
		Assert.Equal("惊雷之翼", wing.TargetName.text);
		Assert.Equal("【五级】", wing.TargetLevel.text);
		Assert.Equal(new[] { "20", "20", "20", "300", "15", "15" }, new[] { wing.Attacks, wing.Magic, wing.Taoism, wing.Life, wing.AttacksDefense, wing.MagicDefense }.Select(l => l.text));
		Assert.Equal("weijihuo", wing.WingActivatingStat.spriteName);
		Assert.Equal("飞霞之翼(4级)", wing.WingMateriallabel1.text);
		Assert.Equal(Color.white, wing.WingMateriallabel1.color);
		Assert.Equal("0/1五级羽毛", wing.WingMateriallabel2.text);
		Assert.Equal(Color.red, wing.WingMateriallabel2.color);
		Assert.Equal(("羽灵", Color.white), (wing.WingMateriallabel3.text, wing.WingMateriallabel3.color));
		Assert.Equal(("金币", Color.white), (wing.WingMateriallabel4.text, wing.WingMateriallabel4.color));
		// A missing material leaves the unconfirmed texture on the next-wing mark.
		Assert.Same(wing.NextWingStatUnConfirm, wing.NextWingStat.mainTexture);
		Assert.NotNull(wing.MaterialTexture1.mainTexture);

		// Every row gets its icon (the last one too), and the preview plays the wing's frames.
		host.Run(2.5f);
		Assert.All(rows, r => Assert.NotNull(r.ItemTexture.mainTexture));
		// The preview plays the collection named after the selected wing's id.
		Assert.Equal("in/310005", wing.TargetWing.Collection.name);
		Assert.Contains(wing.TargetWing.CurrentSpriteName, Enumerable.Range(1, 14).Select(i => i.ToString()));
		Assert.False(wing.TargetWingLoading.gameObject.activeSelf);
		Click("CloseButton");
		Assert.Null(host.Find("UI Root/Windows/Wing"));
	}

	[Fact]
	public void LevelUpWithMaterialsEquipsTheNextWing()
	{
		Open();
		// With every material held, the next-wing mark shows the confirmed texture.
		Assert.Same(wing.NextWingStatConfirm, wing.NextWingStat.mainTexture);
		Click("WingPanel/LevelUpButton");
		Assert.True(host.WaitFor(() => wing.TargetName.text == "烈焰之翼"));
		// One level-up sends a single 1105 after the opening 100.
		Assert.Equal(new[] { "100", "1105" }, Codes());
		Assert.Equal(310005, (int)Server("bag").AsArray().Single(e => (int)e["pos"] == -62)["id"]);
		// Gold 1000 minus the 400 cost gives 600, the one 10850 is used up, and 19057 drops from
		// 20 by 4 to 16.
		Assert.Equal((600, 0, 16), ((int)Server("gold"), ServerCount(10850), ServerCount(19057)));
		// The client's money follows the server's value.
		Assert.Equal(600, Global.mInterClient.mMainCharacter.mGameMoney);
		Assert.NotNull(host.Find("UI Root/Windows/Wing/WingPanel/WingLevelUpEffect(Clone)"));
		Assert.Equal(1, wing.GetComponent<AudioSource>().playCount);
		// The key carries the character's name, so each character keeps its own last level-up wing
		// id.
		Assert.Equal(310005, PlayerPrefs.GetInt("WingActivatingLevel_" + Global.mInterClient.mMainCharacter.mName));
		// The next-wing mark moves on to the 310006 row.
		Assert.Same(Row(wing.WingItemPanel, 310006).transform, wing.NextWingStat.transform.parent);
		// The feather line now asks for the next level's feather, with none held.
		Assert.Equal("0/1六级羽毛", wing.WingMateriallabel2.text);
	}

	[Fact]
	public void OneClickWithoutEnoughIngotsPromptsTheRecharge()
	{
		Open(ch => SetBag(ch, 10850, 0));
		// Attached to the UI root so that it receives the hub's uiToui messages.
		HubRecorder hub = host.UIRoot.AddComponent<HubRecorder>();
		Click("WingPanel/LevelUpButton");
		Assert.True(wing.FastLevel.activeSelf);
		// Shows the ingots held, which is zero for this character.
		Assert.Equal("0", wing.FastLevelYuanBao.text);
		Assert.Equal("【五级】惊雷之翼", wing.FastLevelTarget.text);
		// The cost text fills in later, so the test waits for it before reading.
		Assert.True(host.WaitFor(() => wing.FastLevelNeedYuanBao.text != ""));
		Assert.Equal("[fbc501]400[-] 兑换翅膀材料一键升级", wing.FastLevelNeedYuanBao.text);
		Click("WingPanel/FastLevel/Recharge");
		Assert.Equal(UIMsgType.OPENCHONGZHIPANEL, hub.Codes.Last());

		Click("WingPanel/FastLevel/LevelUp");
		Assert.False(wing.FastLevel.activeSelf);
		// With 0 ingots held and 400 needed, LevelUp closes the popup and shows the alert instead
		// of upgrading.
		Assert.Equal("亲~一键升级成惊雷之翼(5级)需要元宝400，元宝不足啦，咱去充值吧！", Alert());
		host.Run(0.2f);
		// Opening the popup sent 101, and no upgrade code follows it.
		Assert.Equal(new[] { "100", "101" }, Codes());
		// The worn wing is still 310004.
		Assert.Equal(310004, (int)Server("bag").AsArray().Single(e => (int)e["pos"] == -62)["id"]);
	}

	[Fact]
	public void OneClickWithEnoughIngotsUpgrades()
	{
		// 1000 ingots cover the 400 cost.
		Open(ch => { SetBag(ch, 10850, 0); ch["vcoin"] = 1000; });
		Click("WingPanel/LevelUpButton");
		Assert.True(host.WaitFor(() => wing.FastLevelNeedYuanBao.text != ""));
		Click("WingPanel/FastLevel/LevelUp");
		Assert.True(host.WaitFor(() => wing.TargetName.text == "烈焰之翼"));
		// The ingot upgrade sends 1205, not the 1105 of the material path.
		Assert.Equal(new[] { "100", "101", "1205" }, Codes());
		// Ingots drop by 400 to 600, and gold stays at 1000 because this path takes no gold.
		Assert.Equal((600, 1000), ((int)Server("vcoin"), (int)Server("gold")));
		Assert.Equal(600, Global.mInterClient.mMainCharacter.mVCoin);
		// The client's slot -62 now holds the new wing.
		Assert.Equal(310005, Global.mInterClient.mMainCharacter.mItems[-62].mTypeID);
	}

	[Fact]
	public void FeatherTabCraftsWithEnoughFeathers()
	{
		Open();
		Click("Tabs/Tab1/1");
		Assert.True(wing.FeatherPanel.activeSelf);
		// The default feather is filled in when its definition is there, checked after 2 s.
		host.Run(2f);
		Assert.Equal("（可合成[29c300]2[-]次）", wing.SynthesisNumLabel.text);
		Assert.Equal(("一级羽毛", Color.white), (wing.FeatherMateriallabel3.text, wing.FeatherMateriallabel3.color));
		Assert.Equal("二级羽毛", wing.FeatherMateriallabel4.text);

		// One craft leaves 4 of 10846 on the server and raises 10847 to 3.
		Click("FeatherPanel/Synthesis");
		Assert.True(host.WaitFor(() => wing.SynthesisNumLabel.text == "（可合成[29c300]1[-]次）"));
		Assert.Equal((4, 3), (ServerCount(10846), ServerCount(10847)));
		// The row's count is shown in the same colour markup as the craft count.
		Assert.Equal("二级羽毛([29c300]3[-])", Row(wing.FeatherItemPanel, 10847).ItemLabel.text);

		host.Click(Row(wing.FeatherItemPanel, 10849).gameObject);
		Assert.Same(Row(wing.FeatherItemPanel, 10849).transform, wing.FeatherSelectSprite.parent);
		// 10849 cannot be crafted, so the count reads 0 and the first material label turns red.
		Assert.Equal("（可合成[29c300]0[-]次）", wing.SynthesisNumLabel.text);
		Assert.Equal(Color.red, wing.FeatherMateriallabel1.color);
		Click("FeatherPanel/Synthesis");
		// The alert comes from the client, with the craft count at zero.
		Assert.Equal("合成所需羽毛不足！！！", Alert());

		host.Click(Row(wing.FeatherItemPanel, 10848).gameObject);
		// After Synthesis sent 1001, SynthesisEX sends 11002.
		Click("FeatherPanel/SynthesisEX");
		Assert.True(host.WaitFor(() => ServerCount(10848) == 1));
		Assert.Equal(new[] { "100", "1001", "11002" }, Codes());
		// The list scrolled toward 10849 and then back to 10848's place, and stays there.
		host.Run(0.5f);
		Assert.Equal(0f, wing.FeatherItemPanel.localPosition.y);
		host.Frame();
		// One more frame with no change shows the list has stopped moving.
		Assert.Equal(0f, wing.FeatherItemPanel.localPosition.y);
	}

	[Fact]
	public void RefineTabShowsTheCostsAndRefines()
	{
		Open();
		Click("Tabs/Tab2/2");
		// The stone names fill in later, so the test waits for them.
		Assert.True(host.WaitFor(() => wing.RefineStoneList[0].NameLabel.text != ""));
		Assert.Equal("0", wing.WingRefineLevelLabel.text);
		Assert.Equal(("生命", "+0"), (wing.RefineAttrList[0].NameLabel.text, wing.RefineAttrList[0].ValueLabel.text));
		// Stone rows read held over needed: 5 held, 1 needed at level 0.
		Assert.Equal(("初级红色炼化石", "5/1"), (wing.RefineStoneList[0].NameLabel.text, wing.RefineStoneList[0].CountLabel.text));
		Assert.Equal(("初级紫色炼化石", "2/1"), (wing.RefineStoneList[6].NameLabel.text, wing.RefineStoneList[6].CountLabel.text));
		// The wing level label arrives after the stones, so it gets its own wait.
		Assert.True(host.WaitFor(() => wing.WingLevelLabel.text == "【四级】"));
		Assert.Equal("飞霞之翼", wing.WingNameLevelLabel.text);
		Assert.Equal("in/310004", wing.PreRefiningtWing.Collection.name);

		Click("RefiningPanel/Refine");
		Assert.True(host.WaitFor(() => wing.WingRefineLevelLabel.text == "1"));
		Assert.Equal(1, (int)Server("wingRefine")["level"]);
		// Refining takes one 19101, so 5 becomes 4.
		Assert.Equal((4, 1), (ServerCount(19101), ServerCount(19102)));
		Assert.Equal(("幸运", "+1"), (wing.RefineAttrList[7].NameLabel.text, wing.RefineAttrList[7].ValueLabel.text));
		// After the level rises, each stone needs 2; a row turns red only when the count held is
		// below that.
		Assert.Equal(("4/2", Color.white), (wing.RefineStoneList[0].CountLabel.text, wing.RefineStoneList[0].CountLabel.color));
		Assert.Equal(("1/2", Color.red), (wing.RefineStoneList[1].CountLabel.text, wing.RefineStoneList[1].CountLabel.color));
		Assert.NotNull(host.Find("UI Root/Windows/Wing/RefiningPanel/WingLevelUpEffect(Clone)"));
		Assert.Equal(1, wing.GetComponent<AudioSource>().playCount);
	}

	[Fact]
	public void RefineTabsNeedLevelZero()
	{
		// A refine level of -1 hides the refine and compose tabs.
		Open(ch => ch["wingRefine"]["level"] = -1);
		Assert.False(host.Find("UI Root/Windows/Wing/Tabs/Tab2").activeSelf);
		Assert.False(host.Find("UI Root/Windows/Wing/Tabs/Tab3").activeSelf);
	}

	[Fact]
	public void RefiningAtTheTopLevelSaysFull()
	{
		Open(ch => ch["wingRefine"]["level"] = 10);
		Click("Tabs/Tab2/2");
		Assert.True(host.WaitFor(() => wing.RefineStoneList[0].NameLabel.text != ""));
		// At level 10 the first stone row names a higher tier than at level 0.
		Assert.Equal("高级红色炼化石", wing.RefineStoneList[0].NameLabel.text);
		Click("RefiningPanel/Refine");
		Assert.Equal("你的翅膀炼化等级已达到满级！", Alert());
		host.Run(0.2f);
		// The full-level alert comes from the client, and no refine request reaches the server.
		Assert.DoesNotContain(host.Game.Received, l => l.Contains("ReqWingRefine"));
	}

	[Fact]
	public void ComposeTabExpandsPicksAndComposesWithTheLuckItem()
	{
		Open();
		Click("Tabs/Tab3/3");
		// Seven colour groups, each a RefineStoneItemParant.
		Assert.True(host.WaitFor(() => wing.ItemGrid.GetComponentsInChildren<RefineStoneItemParant>().Length == 7));
		RefineStoneItemParant red = wing.ItemGrid.GetComponentsInChildren<RefineStoneItemParant>()[0];
		// Passing true includes inactive rows, so the 15 collapsed stones are found too.
		RefineStoneItem[] stones = wing.ItemGrid.GetComponentsInChildren<RefineStoneItem>(true);
		Assert.Equal(15, stones.Length);
		Assert.All(stones, s => Assert.False(s.gameObject.activeSelf));
		Assert.Equal(("[ff0000]红色炼化石[-]", "(2)"), (red.mNameLabel.text, red.mCountLabel.text));

		host.Click(red.gameObject);
		// Clicking the red group shows only its two stones.
		Assert.True(stones[0].gameObject.activeSelf && stones[1].gameObject.activeSelf && !stones[2].gameObject.activeSelf);
		Assert.Equal("[ff0000]中级红色炼化石[-](2)", stones[0].NameAndCountLabel.text);
		// Selecting middle red makes it the target, with the success rate at 80% before any luck
		// item.
		host.Click(stones[0].gameObject);
		Assert.True(stones[0].Select.activeSelf);
		Assert.Equal(("中级红色炼化石", "1/1"), (wing.TargetItem.NameLabel.text, wing.TargetItem.CountLabel.text));
		Assert.Equal("80%", wing.ComposeAddSuccessLabel.text);

		Click("CompoundPanel/Luck");
		Assert.True(wing.AllLuckTex[0].gameObject.activeSelf);
		Click("CompoundPanel/AllLuckPanel/Luck1");
		Assert.True(wing.LuckyItemTex.gameObject.activeSelf);
		// The luck item raises the rate from 80% to 100%.
		Assert.Equal("100%", wing.ComposeAddSuccessLabel.text);
		Click("CompoundPanel/Compose");
		Assert.True(host.WaitFor(() => stones[0].NameAndCountLabel.text == "[ff0000]中级红色炼化石[-](3)"));
		// Three slots of one 19101 each take 5 down to 2, 19111 rises from 2 to 3, and the luck
		// item 140071 is used up.
		Assert.Equal((2, 3, 0), (ServerCount(19101), ServerCount(19111), ServerCount(140071)));
		Assert.Equal("(3)", red.mCountLabel.text);
		Assert.Equal(("0/1", Color.red), (wing.CostItem3.CountLabel.text, wing.CostItem3.CountLabel.color));
		Assert.False(wing.LuckyItemTex.gameObject.activeSelf);
		// After composing, the luck item is cleared and the rate goes back to 80%.
		Assert.Equal("80%", wing.ComposeAddSuccessLabel.text);

		host.Click(red.gameObject);
		// A second click on the red group collapses it again.
		Assert.False(stones[0].gameObject.activeSelf);
	}

	[Fact]
	public void ComposeCostSlotsSplitARepeatedStoneAndShortStonesComposeNothing()
	{
		Open();
		Click("Tabs/Tab3/3");
		Assert.True(host.WaitFor(() => wing.ItemGrid.GetComponentsInChildren<RefineStoneItem>(true).Length == 15));
		RefineStoneItem[] stones = wing.ItemGrid.GetComponentsInChildren<RefineStoneItem>(true);
		RefineStoneItemParant[] colours = wing.ItemGrid.GetComponentsInChildren<RefineStoneItemParant>();
		// Groups 0, 1 and 6 are expanded so that their stones can be clicked.
		foreach (int i in new[] { 0, 1, 6 }) host.Click(colours[i].gameObject);
		WingRefineStoneItem[] slots = { wing.CostItem1, wing.CostItem2, wing.CostItem3 };

		// 初级红 x1 in each slot, 5 held: the first two slots take one each, the third shows the rest.
		host.Click(stones[0].gameObject);
		Assert.Equal(new[] { "1/1", "1/1", "3/1" }, slots.Select(s => s.CountLabel.text));
		// 中级红 in two slots (2 held) and 羽灵 x5.
		host.Click(stones[1].gameObject);
		Assert.Equal(new[] { "中级红色炼化石", "中级红色炼化石", "羽灵" }, slots.Select(s => s.NameLabel.text));
		Assert.Equal(new[] { "1/1", "1/1", "20/5" }, slots.Select(s => s.CountLabel.text));
		// Three different stones.
		host.Click(stones.Single(s => s.mTypeId == 19107).gameObject);
		Assert.Equal(new[] { "初级红色炼化石", "初级橙色炼化石", "初级蓝色炼化石" }, slots.Select(s => s.NameLabel.text));
		Assert.Equal(new[] { "5/1", "2/1", "2/1" }, slots.Select(s => s.CountLabel.text));
		// 高级橙: 中级橙 in two slots, none held.
		host.Click(stones.Single(s => s.mTypeId == 19122).gameObject);
		// With none held, both middle-orange slots read 0/1.
		Assert.Equal(new[] { "0/1", "0/1", "20/5" }, slots.Select(s => s.CountLabel.text));
		Assert.Equal(Color.red, wing.CostItem1.CountLabel.color);

		Click("CompoundPanel/Compose");
		host.Run(0.2f);
		Assert.Contains(host.Game.Received, l => l.Contains("\"ReqComposeRefineStone\"") && l.Contains("19122"));
		// The compose request with 19122 is sent, but the server changes nothing: 19057 stays at
		// 20 and 19122 at 0.
		Assert.Equal((20, 0), (ServerCount(19057), ServerCount(19122)));
		// The stone row still shows a count of 0.
		Assert.Equal("[ff8400]高级橙色炼化石[-](0)", stones.Single(s => s.mTypeId == 19122).NameAndCountLabel.text);
	}

	[Fact]
	public void MaterialTooltipsOpenAndTabsSwitch()
	{
		Open();
		// The NGUI click alone: host.Click's release reaches the tip in the next frame, and the tip
		// closes on a release that follows its opening (as if the UI camera ran before it).
		UICamera.Click(host.Find("UI Root/Windows/Wing/WingPanel/Materials/0"));
		// The tip opens on the first material and names the current wing.
		Assert.True(host.WaitFor(() => wing.itemTipPanel.gameObject.activeSelf && wing.itemTipPanel.mLabelTipData_One.text.Contains("飞霞之翼")));
		UICamera.Click(host.Find("UI Root/Windows/Wing/WingPanel/Materials/3"));
		Assert.True(host.WaitFor(() => wing.itemTipPanel.mLabelTipData_One.text.Contains("金币")));

		Click("Tabs/Tab2/2");
		// Tab 2 turns on the third of the four panels only.
		Assert.Equal(new[] { false, false, true, false }, wing.PanelList.Select(p => p.activeSelf));
		Assert.Equal(new[] { "biapqian_b", "biapqian_b", "biapqian_a", "biapqian_b" }, wing.buttonList.Select(b => b.spriteName));
		// Only the selected tab's button gets the different sprite and the 170 by 50 scale.
		Assert.Equal(new Vector3(170, 50, 1), wing.buttonList[2].transform.localScale);
		Click("Tabs/Tab0/0");
		Assert.True(wing.WingPanel.activeSelf);
		// Going back to the first tab keeps the wing that was selected before.
		Assert.Equal("惊雷之翼", wing.TargetName.text);
	}

	[Fact]
	public void LevelUpRulesGoldYuLingAndTheWornWing()
	{
		Open(ch => { ch["gold"] = 100; SetBag(ch, 19057, 1); });
		// 1 held of the 4 needed and 100 held of the 400 needed, so both labels are red.
		Assert.Equal(("1/4羽灵", Color.red), (wing.WingMateriallabel3.text, wing.WingMateriallabel3.color));
		Assert.Equal(("100/400金币", Color.red), (wing.WingMateriallabel4.text, wing.WingMateriallabel4.color));
		Assert.Same(wing.NextWingStatUnConfirm, wing.NextWingStat.mainTexture);
		Click("WingPanel/LevelUpButton");
		// Missing materials open the one-click popup instead of upgrading.
		Assert.True(wing.FastLevel.activeSelf);
		Click("WingPanel/FastLevel/Close");

		host.Click(Row(wing.WingItemPanel, 310008).gameObject);
		Assert.Equal(("紫电之翼", "【八级】"), (wing.TargetName.text, wing.TargetLevel.text));
		// The wing before 310008 is not worn, so the first material label is red.
		Assert.Equal(Color.red, wing.WingMateriallabel1.color);
		Click("WingPanel/LevelUpButton");
		// The alert comes up and the popup stays closed.
		Assert.Equal("需要装备上一级翅膀！！！", Alert());
		Assert.False(wing.FastLevel.activeSelf);
		host.Run(0.2f);
		// The popup opened earlier sent 101; no level-up code followed.
		Assert.Equal(new[] { "100", "101" }, Codes());

		// 310004's place is 0, which the 15-unit steps reach exactly; the list stays there.
		host.Click(Row(wing.WingItemPanel, 310004).gameObject);
		host.Run(2f);
		Assert.Equal(0f, wing.WingItemPanel.localPosition.y);
		host.Frame();
		// A frame later the list is still at 0, so the scroll has stopped.
		Assert.Equal(0f, wing.WingItemPanel.localPosition.y);
	}
}
