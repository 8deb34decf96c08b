/*
 * Drives the special NPC dialog through the game server's chain of NPCs. Enter creates and enters
 * a character with optional field changes. Talk opens the elder, follows his link to the village's
 * special NPCs, then opens the chosen one; Follow and Click press buttons inside the dialog.
 * Answered makes each step wait for a new dialog by counting the SHOWDIALOGPANEL codes that Spy
 * records on the UI root. Received and Sent read the lines the server got, to check which links a
 * click did or did not send. Enter must run first, because Talk needs the parser and the spy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The special NPC dialog (DialogControllerSpecial) with the game server's special NPCs
// (data/game/specialnpc.json: 武林争霸 2001, 镖师 2002, 药店老板 2003, 九游会员 2004, 屠魔使者 2005,
// 装备合成 2006, 除魔师 2007, 高级除魔师 2008, 兑换使者 2009).
public class SpecialDialogTests
{
	readonly Host host = new Host();
	/// <summary>
	/// Shared with the Spy that Enter adds, which appends every message code the hub receives;
	/// Answered counts in this list.
	/// </summary>
	readonly List<int> codes = new List<int>();
	/// <summary>
	/// Set in Enter from the Game object; every Talk depends on it.
	/// </summary>
	XmlDataParse parser;

	// Records the codes that reach the hub.
	class Spy : MonoBehaviour
	{
		public List<int> Codes;
		/// <summary>
		/// Sits on the same GameObject as the hub, so it receives the same uiToui messages, and
		/// keeps only their codes.
		/// </summary>
		void uiToui(InterSource.Msgparam msg) { Codes.Add(msg.msgType); }
	}

	public SpecialDialogTests()
	{
		// mIsDoingTask is static, so a true value left by the close test would otherwise carry
		// into the next test.
		DisplayMap.mIsDoingTask = false;
	}

	static UIMsgReceive Hub { get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); } }
	static GameObject Dialog { get { return Hub._dialogControllerSpecial; } }

	// Signs in, creates a character from the server's template with these changes, and enters the game.
	void Enter(JsonObject changes = null)
	{
		InGame.Enter(host, character =>
		{
			// A null changes means no changes. Each value is deep-cloned because a JsonNode can
			// have only one parent, and the character object would reject a node that changes
			// still owns.
			foreach (KeyValuePair<string, JsonNode> change in changes ?? new JsonObject())
				character[change.Key] = change.Value.DeepClone();
		});
		// The display ground must exist before the test drives any dialog.
		Assert.True(host.WaitFor(() => Hub._DisplayGround != null));
		parser = host.Find("Game").GetComponent<XmlDataParse>();
		// The spy is added after entering, so codes records only messages from the test's own
		// steps.
		host.UIRoot.AddComponent<Spy>().Codes = codes;
	}

	// Talks to the village elder (as the walk to him ends), follows his link to the village's special NPCs and then
	// the NPC's, and waits until its dialog has laid out its buttons.
	void Talk(int npc)
	{
		// The elder is opened through the parser, as the end of a walk would. Each following link
		// button is then found by its link text in the ordinary dialog and clicked, and every step
		// waits for its answer.
		Answered(() => parser.ParseLinkText("event:talk_1001", string.Empty, false, 0));
		foreach (string link in new[] { "event:talk_nengren", "event:talk_" + npc })
			Answered(() => host.Click(Hub._dialogController.GetComponentsInChildren<NGUILinkText>().First(l => l.linkText == link).gameObject));
	}

	// Clicks a button whose link the server answers with another dialog, and waits for its buttons.
	void Follow(string path)
	{
		Answered(() => Click(path));
	}

	// After the answers on their way, sends and waits for the dialog that answers it and its buttons.
	void Answered(System.Action send)
	{
		// One frame first lets answers already in flight land, so they are not counted as the
		// reply to this send. For example, with two dialogs counted before, the wait ends at the
		// third. The 0.4 s run then lets the dialog lay out its buttons.
		host.Frame();
		int shown = codes.Count(c => c == UIMsgType.SHOWDIALOGPANEL);
		send();
		Assert.True(host.WaitFor(() => codes.Count(c => c == UIMsgType.SHOWDIALOGPANEL) > shown));
		host.Run(0.4f);
	}

	/// <summary>
	/// Paths are relative to the special dialog; a missing path throws on .gameObject and fails the
	/// test.
	/// </summary>
	static GameObject D(string path) { return Dialog.transform.Find(path).gameObject; }
	static string Text(string path) { return D(path).GetComponent<UILabel>().text; }
	static string Link(string path) { return D(path).GetComponent<NGUILinkText>().linkText; }
	/// <summary>
	/// Uses activeInHierarchy, so a button under a hidden panel counts as hidden.
	/// </summary>
	static bool Shown(string path) { return D(path).activeInHierarchy; }
	void Click(string path) { host.Click(D(path)); }

	// The shown buttons of a list, as "label link".
	static string[] Buttons(string list)
	{
		// Hidden buttons are skipped, so the result lists only what the player sees. Each entry
		// joins the button's first label with its link.
		return D(list).transform.Cast<Transform>().Where(b => b.gameObject.activeInHierarchy)
			.Select(b => b.GetComponentInChildren<UILabel>().text + " " + b.GetComponent<NGUILinkText>().linkText).ToArray();
	}

	/// <summary>
	/// Concatenates every label under the html list, link labels included, which is why a link's
	/// text ends the string.
	/// </summary>
	static string Html() { return string.Concat(D("mContent/mHtmlList").GetComponentsInChildren<UILabel>().Select(l => l.text)); }

	// The shown marks of a selector list, by index.
	static int[] Marks(string list)
	{
		// Returns the indices of rows whose UISprite mark is active.
		return Enumerable.Range(0, D(list).transform.childCount).Where(i => Shown(list + "/" + i + "/UISprite")).ToArray();
	}

	List<string> Received(string cmd, string key = null)
	{
		// With no key, each record maps to "", so Count gives the number of such commands.
		lock (host.Game.Received)
			return host.Game.Received.Select(l => JsonNode.Parse(l)).Where(r => (string)r["cmd"] == cmd).Select(r => key == null ? "" : (string)r[key]).ToList();
	}

	// Waits until the game server has the link (the client's line may still be on its way).
	bool Sent(string link) { return host.WaitFor(() => Received("Talk", "link").Contains(link)); }

	[Fact]
	public void OneLinkGoesOnTheRightButtonAndUpToThreeInOrderAndAClickSendsTheLink()
	{
		Enter();
		Talk(2002);
		Assert.Equal("镖师", Text("mNpcNameLabel"));
		Assert.Equal("押送镖车可获得大量金币。接受押镖", Html());
		// A single link goes on the rightmost button, index 2, and the other buttons are hidden.
		Assert.Equal(new[] { "接受押镖 event:talk_yabiao" }, Buttons("mButtonList"));
		Assert.True(Shown("mButtonList/2"));
		Follow("mButtonList/2");
		Assert.True(Sent("event:talk_yabiao"));
		Assert.Equal("镖车已出发，一路小心。", Html());
		// The answer to the follow has no links, so no button is shown.
		Assert.Empty(Buttons("mButtonList"));

		Talk(2003);
		// Three links fill buttons 0 to 2 in order.
		Assert.Equal(new[] { "购买魔血石 event:talk_buymxs", "购买攻击药水 event:talk_buygjys", "打听药理 event:talk_yaoli" }, Buttons("mButtonList"));
		Click("mButtonList/2");
		Assert.True(Sent("event:talk_yaoli"));
	}

	[Fact]
	public void FourLinksFillTheMemberPanelForTheMemberNpcElseTheFourButtonsWhoseBuyLinksOpenThePicker()
	{
		Enter();
		Talk(2004);
		Assert.True(Shown("mJyhyPanel"));
		// With the member panel open, the divider line sits at y -43; for the other four-link NPC
		// it stays at -164.
		Assert.Equal(-43f, D("mLine").transform.localPosition.y);
		Assert.Equal(new[] { "领取会员礼包 event:talk_jyhy_1", "领取每日礼包 event:talk_jyhy_2", "领取等级礼包 event:talk_jyhy_3", "会员说明 event:talk_jyhysm" },
			Buttons("mJyhyPanel/mJyhyButtonLabList"));
		Click("mJyhyPanel/mJyhyButtonLabList/1");
		Assert.True(Sent("event:talk_jyhy_2"));

		Talk(2005);
		Assert.False(Shown("mJyhyPanel"));
		Assert.Equal(-164f, D("mLine").transform.localPosition.y);
		Assert.Empty(Buttons("mButtonList"));
		Assert.Equal(new[] { "购买屠魔点10点 event:talk_gmtm", "购买屠魔点100点 event:talk_gmtmd", "购买正气点50点 event:talk_gmzqlpd", "进入屠魔战场 event:talk_tmzc" },
			Buttons("mSczbButtonPanel/mSczbButtonLabList"));
		// A buy link does not go to the server. It opens the quantity picker with that item's name
		// and price; only the plain link at index 3 is sent.
		Click("mSczbButtonPanel/mSczbButtonLabList/1");
		Assert.True(Shown("mBuyPanel"));
		Assert.Equal("屠魔点100点", Text("mBuyPanel/buyLabel/0"));
		Assert.Equal("980", Text("mBuyPanel/buyLabel/3"));
		Click("mSczbButtonPanel/mSczbButtonLabList/3");
		Assert.True(Sent("event:talk_tmzc"));
		Assert.DoesNotContain("event:talk_gmtmd", Received("Talk", "link"));
	}

	[Fact]
	public void PickerKeepsTheQuantityWithin1To99ShowsThePricesAndBuySendsLinkAndQuantity()
	{
		Enter();
		Talk(2003);
		Click("mButtonList/0");
		// The picker's four labels are name, quantity, total and unit price. Quantity starts at 1,
		// so the total equals the price, 268.
		Assert.Equal(new[] { "魔血石", "1", "268", "268" }, Enumerable.Range(0, 4).Select(i => Text("mBuyPanel/buyLabel/" + i)));
		// Minus at 1 stays at 1; Plus then gives 2, for a total of 2 × 268 = 536.
		Click("mBuyPanel/Minus");
		Assert.Equal("1", Text("mBuyPanel/buyLabel/1"));
		Click("mBuyPanel/Plus");
		Assert.Equal("2", Text("mBuyPanel/buyLabel/1"));
		Assert.Equal("536", Text("mBuyPanel/buyLabel/2"));

		// Dragging far right clamps the quantity to 99, for a total of 99 × 268 = 26532, and Plus
		// then stays at 99. Dragging far left clamps it to 1.
		host.Drag(D("mBuyPanel/mSlider"), new Vector2(1000, 0));
		Assert.Equal("99", Text("mBuyPanel/buyLabel/1"));
		Assert.Equal("26532", Text("mBuyPanel/buyLabel/2"));
		Click("mBuyPanel/Plus");
		Assert.Equal("99", Text("mBuyPanel/buyLabel/1"));
		host.Drag(D("mBuyPanel/mSlider"), new Vector2(-1000, 0));
		Assert.Equal("1", Text("mBuyPanel/buyLabel/1"));
		// From quantity 1, a drag of 49/99 of 300 lands on 50 with a slider value of 50/99, so the
		// slider value tracks quantity over 99.
		host.Drag(D("mBuyPanel/mSlider"), new Vector2(300f * 49 / 99, 0));
		Assert.Equal("50", Text("mBuyPanel/buyLabel/1"));
		Assert.Equal(50f / 99, D("mBuyPanel/mSlider").GetComponent<UISlider>().sliderValue, 4);
		// A typed quantity above the range is clamped back to 99 on the next frame.
		D("mBuyPanel/buyLabel/1").GetComponent<UILabel>().text = "150";
		host.Frame();
		Assert.Equal("99", Text("mBuyPanel/buyLabel/1"));

		// Minus takes 99 down to 98. Buy hides the picker and sends the link with the quantity
		// after ||.
		Click("mBuyPanel/Minus");
		Click("mBuyPanel/BuyButton");
		Assert.False(Shown("mBuyPanel"));
		Assert.True(Sent("event:talk_buymxs||98"));

		Talk(2003);
		Click("mButtonList/1");
		// The second item's unit price is 68. Cancel closes the picker and sends nothing for it.
		Assert.Equal("68", Text("mBuyPanel/buyLabel/3"));
		Click("mBuyPanel/CancelButton");
		Assert.False(Shown("mBuyPanel"));
		Assert.DoesNotContain(Received("Talk", "link"), l => l.StartsWith("event:talk_buygjys"));
	}

	[Fact]
	public void WorshipTakesItsThreeMarkersAndFillsItsButtons()
	{
		Enter();
		Talk(2001);
		Assert.True(Shown("mWlzbPanel"));
		// The html's three markers become the three worship amounts, and none of their ## marks
		// remains in the text.
		Assert.Equal(new[] { "100000", "300000", "1000000" }, Enumerable.Range(0, 3).Select(i => Text("mWlzbPanel/mMobaiJingyan/" + i)));
		Assert.DoesNotContain("##", Html());
		// The worship buttons take links mobai_0 to mobai_2 by index, and the free button sends
		// index 0.
		Assert.Equal(new[] { "event:talk_mobai_0", "event:talk_mobai_1", "event:talk_mobai_2" }, Enumerable.Range(0, 3).Select(i => Link("mWlzbPanel/mMobaiButtonList/" + i)));
		Assert.Equal(new[] { "进入武林争霸 event:talk_wlzb" }, Buttons("mButtonList"));
		Click("mWlzbPanel/mFreeButton");
		Assert.True(Sent("event:talk_mobai_0"));
	}

	[Fact]
	public void WorshipWithGoldNeedsHalfAMillionAndWithIngots158ElseTheirTipsShow()
	{
		// Gold and ingots are each one below their thresholds, 500000 and 158.
		Enter(new JsonObject { ["gold"] = 499999, ["vcoin"] = 157 });
		Talk(2001);
		Click("mWlzbPanel/mMobaiButtonList/1");
		Assert.True(Shown("mNotEnoughGoldTips"));
		// The gold tip's buy button asks the server for the ingot shop list. The ingot tip's
		// button opens the recharge panel.
		Click("mNotEnoughGoldTips/BuyGoldButton");
		Assert.True(host.WaitFor(() => Received("VcoinShopList").Count == 1));
		Click("mNotEnoughGoldTips/CancelButton");
		Assert.False(Shown("mNotEnoughGoldTips"));

		Click("mWlzbPanel/mMobaiButtonList/2");
		Assert.True(Shown("mNotEnoughYuanbaoTips"));
		Click("mNotEnoughYuanbaoTips/ChongzhiButton");
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/ChongZhi") != null));
		Click("mNotEnoughYuanbaoTips/CancelButton");
		Assert.False(Shown("mNotEnoughYuanbaoTips"));
		// Neither paid worship is sent while its tip shows.
		Assert.DoesNotContain(Received("Talk", "link"), l => l.StartsWith("event:talk_mobai"));

		// Only the client's values are raised; the server's stay at 499999 and 157. The gate the
		// clicks now pass is therefore the client's own check.
		Global.mInterClient.mMainCharacter.mGameMoney = 500000;
		Global.mInterClient.mMainCharacter.mVCoin = 158;
		Click("mWlzbPanel/mMobaiButtonList/1");
		Assert.True(Sent("event:talk_mobai_1"));
		Assert.False(Shown("mNotEnoughGoldTips"));
		Talk(2001);
		Click("mWlzbPanel/mMobaiButtonList/2");
		Assert.True(Sent("event:talk_mobai_2"));
		Assert.False(Shown("mNotEnoughYuanbaoTips"));
	}

	[Fact]
	public void CraftingFiveLinksFillTheCraftingButtonsAndRecyclingSixTakeTheMarkerPairs()
	{
		Enter();
		Talk(2006);
		Assert.True(Shown("mZbhcPanel"));
		// Of the five links, three go to the crafting panel and the last two go to the plain
		// buttons.
		Assert.Equal(new[] { "装备合成 event:talk_hczs", "首饰合成 event:talk_hcsp", "装备回收 event:talk_hchs" }, Buttons("mZbhcPanel/mZbhcButtonList"));
		Assert.Equal(new[] { "合成说明 event:talk_hcsm", "合成记录 event:talk_hcjl" }, Buttons("mButtonList"));

		// Recycling answers with a six-link dialog, and the recycle panel replaces the crafting
		// one.
		Follow("mZbhcPanel/mZbhcButtonList/2");
		Assert.True(Sent("event:talk_hchs"));
		Assert.True(Shown("mZbhsPanel"));
		Assert.False(Shown("mZbhcPanel"));
		Assert.Equal(new[] { "回收40级装备 event:talk_huishou_40", "回收50级装备 event:talk_huishou_50", "回收60级装备 event:talk_huishou_60", "回收70级装备 event:talk_huishou_70", "回收80级装备 event:talk_huishou_80" },
			Buttons("mZbhsPanel/mHuishouBtnLabList"));
		// Ten labels, two per recycle button, are filled from the marker pairs in the html, and
		// their ## marks are removed.
		Assert.Equal(new[] { "0", "20000", "1", "50000", "0", "100000", "0", "200000", "0", "400000" }, Enumerable.Range(0, 10).Select(i => Text("mZbhsPanel/mHuishouLabList/" + i)));
		Assert.DoesNotContain("##", Html());
		// The sixth link, back to 2006, sits on the plain buttons.
		Assert.Equal(new[] { "返回 event:talk_2006" }, Buttons("mButtonList"));
	}

	[Fact]
	public void DemonSlayerMultipliersSitOnTheirLabelsAndTheChoiceIsRemembered()
	{
		Enter();
		Talk(2007);
		Assert.True(Shown("mXycmSelectPanel"));
		for (int i = 0; i < 4; i++)
		{
			// Each selector row is lined up with its link label's y, and the four rows carry
			// xycm_1 to xycm_4.
			Assert.Equal(D("mContent/mHtmlList/link" + i).transform.localPosition.y, D("mXycmSelectPanel/mXycmSelectList/" + i).transform.localPosition.y);
			Assert.Equal("event:talk_xycm_" + (i + 1), Link("mXycmSelectPanel/mXycmSelectList/" + i));
		}
		// The fifth row is shown only for the higher-tier NPC 2008.
		Assert.False(Shown("mXycmSelectPanel/mXycmSelectList/4"));
		// Row 0 stays marked until the player chooses.
		Assert.Equal(new[] { 0 }, Marks("mXycmSelectPanel/mXycmSelectList"));
		Assert.Equal(new[] { "领取任务 event:talk_xycm_1" }, Buttons("mButtonList"));

		Click("mXycmSelectPanel/mXycmSelectList/3");
		Assert.Equal(new[] { 3 }, Marks("mXycmSelectPanel/mXycmSelectList"));
		// The choice is stored in PlayerPrefs, so it carries into NPC 2008's dialog, whose button
		// then uses gjxycm_4.
		Assert.Equal(3, PlayerPrefs.GetInt("xycm_reward_state"));
		// The right button, index 2, sends the chosen row's link: row 3 gives xycm_4.
		Click("mButtonList/2");
		Assert.True(Sent("event:talk_xycm_4"));

		Talk(2008);
		Assert.True(Shown("mXycmSelectPanel/mXycmSelectList/4"));
		Assert.Equal("event:talk_gjxycm_5", Link("mXycmSelectPanel/mXycmSelectList/4"));
		Assert.Equal(new[] { 3 }, Marks("mXycmSelectPanel/mXycmSelectList"));
		Assert.Equal(new[] { "领取任务 event:talk_gjxycm_4" }, Buttons("mButtonList"));
	}

	[Fact]
	public void ExchangeSevenLinksShowTheTipsTheAmountsAndTheBeadsInTheBag()
	{
		Enter();
		Talk(2009);
		Assert.True(Shown("mDhszPanel"));
		// Of the seven links, six become exchange buttons and the explanation goes on the Sczb
		// list; the two tips come from the html.
		Assert.Equal(new[] { "每人每天可兑换[ff0000]三次[-]", "五行珠可在[00ff00]五行轮回[-]中获得" }, Enumerable.Range(0, 2).Select(i => Text("mDhszPanel/mDhszTipsLabList/" + i)));
		Assert.Equal("祝福油[00ff00](5)[-] event:talk_dhsz_1", Buttons("mDhszPanel/mDhszButtonLabList")[0]);
		Assert.Equal(6, Buttons("mDhszPanel/mDhszButtonLabList").Length);
		Assert.Equal(new[] { "兑换说明 event:talk_dhszsm" }, Buttons("mSczbButtonPanel/mSczbButtonLabList"));
		// The bead counts come from the character's bag, three per line.
		Assert.Equal("您目前拥有：五行珠：[00ff00]7[-]个  金行珠：[00ff00]2[-]个 火行珠：[00ff00]1[-]个", Text("mDhszPanel/mDhszWxNumLabList/0"));
		Assert.Equal("土行珠：[00ff00]9[-]个  水行珠：[00ff00]5[-]个 木行珠：[00ff00]6[-]个", Text("mDhszPanel/mDhszWxNumLabList/1"));
		Click("mDhszPanel/mDhszButtonLabList/0");
		Assert.True(Sent("event:talk_dhsz_1"));
	}

	[Fact]
	public void CraftingSelectorRowChoiceMovesTheSelectorAndSetsTheCraftButtonsLink()
	{
		Enter();
		Talk(2006);
		Follow("mZbhcPanel/mZbhcButtonList/1");
		Assert.True(Shown("mZbhcSelectPanel"));
		// Five of the ten selector backgrounds are shown, one for each of the five recipes.
		for (int i = 0; i < 10; i++) Assert.Equal(i < 5, Shown("mZbhcSelectPanel/mZbhcSelectBgList/" + i));
		// Each background sits 20 to the right of its link label.
		Assert.Equal(D("mContent/mHtmlList/link2").transform.localPosition.x + 20f, D("mZbhcSelectPanel/mZbhcSelectBgList/2").transform.localPosition.x);
		Assert.Equal(new[] { 0 }, Marks("mZbhcSelectPanel/mZbhcSelectBgList"));
		// The craft button takes the selected row's link, which is row 0 at first.
		Assert.Equal(new[] { "返回 event:talk_2006", "合成说明 event:talk_hcsm", "合成 event:talk_hecheng_sp_0" }, Buttons("mButtonList"));

		Click("mZbhcSelectPanel/mZbhcSelectBgList/3");
		Assert.Equal(new[] { 3 }, Marks("mZbhcSelectPanel/mZbhcSelectBgList"));
		// The mark moves at once, while the craft button's link is read only after 1.1 s have run.
		host.Run(1.1f);
		Assert.Equal("event:talk_hecheng_sp_3", Link("mButtonList/2"));
		Click("mButtonList/2");
		Assert.True(Sent("event:talk_hecheng_sp_3"));
	}

	[Fact]
	public void CraftingJobTabsSwitchTheirSpritesAndSendTheirLinks()
	{
		Enter();
		Talk(2006);
		Follow("mZbhcPanel/mZbhcButtonList/0");
		Assert.True(Shown("mDjhcPanel"));
		Assert.Equal(new[] { "战士 event:talk_hczs", "法师 event:talk_hcfs", "道士 event:talk_hcds" }, Buttons("mDjhcPanel/mDjhcSpList"));
		// biapqian_a marks the current job's tab and biapqian_b the others.
		Assert.Equal(new[] { "biapqian_a", "biapqian_b", "biapqian_b" }, Sprites());
		// All ten selector rows carry the warrior's hecheng_zs links.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => "event:talk_hecheng_zs_" + i), Enumerable.Range(0, 10).Select(i => Link("mZbhcSelectPanel/mZbhcSelectBgList/" + i)));
		Assert.Equal(new[] { "返回 event:talk_2006", "合成说明 event:talk_hcsm", "合成 event:talk_hecheng_zs_0", "合成记录 event:talk_hcjl" }, Buttons("mSczbButtonPanel/mSczbButtonLabList"));

		Click("mDjhcPanel/mDjhcSpList/1");
		Assert.Equal(new[] { "biapqian_b", "biapqian_a", "biapqian_b" }, Sprites());
		// The tab sprite switches before the answer comes back. Once the html shows the mage's
		// items, the rows take the fs links and the sprites stay switched.
		Assert.True(Sent("event:talk_hcfs"));
		Assert.True(host.WaitFor(() => parser.mDialogHtml.Contains("法神")));
		host.Run(0.4f);
		Assert.Equal("event:talk_hecheng_fs_0", Link("mZbhcSelectPanel/mZbhcSelectBgList/0"));
		Assert.Equal(new[] { "biapqian_b", "biapqian_a", "biapqian_b" }, Sprites());
		// Selecting row 5 makes the craft button, index 2 of the Sczb list, send fs_5.
		Click("mZbhcSelectPanel/mZbhcSelectBgList/5");
		Assert.Equal(new[] { 5 }, Marks("mZbhcSelectPanel/mZbhcSelectBgList"));
		Click("mSczbButtonPanel/mSczbButtonLabList/2");
		Assert.True(Sent("event:talk_hecheng_fs_5"));
	}

	static string[] Sprites()
	{
		return Enumerable.Range(0, 3).Select(i => D("mDjhcPanel/mDjhcSpList/" + i + "/UISprite").GetComponent<UISprite>().spriteName).ToArray();
	}

	[Fact]
	public void ATouchRaisesTheDialogInFrontOfThePanelsAndCloseHidesIt()
	{
		Enter();
		// The task panel is opened by its message, so it and the dialog overlap.
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.SHOWTASKPANEL;
		Global.mUIReceive.SendMessage("uiToui", msg);
		Talk(2002);
		GameObject panel = host.Find("UI Root/Windows/TaskPanel");
		// At first the dialog is not at a smaller z than the panel. A touch on the dialog's
		// background moves it in front.
		Assert.False(Dialog.transform.position.z < panel.transform.position.z);
		Click("Background");
		Assert.True(Dialog.transform.position.z < panel.transform.position.z);

		// Close clears the static task flag as well as hiding the dialog.
		DisplayMap.mIsDoingTask = true;
		Click("CloseButton");
		Assert.False(Dialog.activeSelf);
		Assert.False(DisplayMap.mIsDoingTask);
	}

	[Fact]
	public void OnlyTheSpecialNpcsOpenTheSpecialDialog()
	{
		Enter();
		Talk(2002);
		// The elder opens the ordinary dialog and leaves the special one shut. Opening 2002 again
		// closes the ordinary one.
		parser.ParseLinkText("event:talk_1001", string.Empty, false, 0);
		Assert.True(host.WaitFor(() => Hub._dialogController.activeSelf));
		Assert.False(Dialog.activeSelf);
		Talk(2002);
		Assert.False(Hub._dialogController.activeSelf);
	}

	[Fact]
	public void TheShortcutBarsVipAnnouncementClosesTheDialogAndOpensItAgain()
	{
		Enter();
		Talk(2002);
		Session session;
		// Sessions is shared with the server, so the first session is read under its lock.
		lock (host.Game.Sessions) session = host.Game.Sessions[0];
		// Announcing the VIP function from the server closes the dialog. The shortcut bar's
		// new-function button reopens it by sending UI_SPECIALDLG_DIALOG to the hub, and the
		// earlier buttons return.
		HudService.OpenFunction(session, "VIP");
		Assert.True(host.WaitFor(() => !Dialog.activeSelf));
		host.Click(Hub._DisplayGround._ShortcutBarController.NewFunctionBg);
		Assert.True(host.WaitFor(() => Dialog.activeSelf));
		Assert.Contains((int)UIMessageDef.UI_SPECIALDLG_DIALOG, codes);
		host.Run(0.4f);
		Assert.Equal(new[] { "接受押镖 event:talk_yabiao" }, Buttons("mButtonList"));
	}
}
