/*
 * Exercises the recharge panel against the in-process game server that Host runs. Open enters the
 * game, can edit the server's recharge data under its lock, and clicks the HUD button; OpenGifts
 * builds on it to reach the gift tab. Assertions read the panel's NGUI widgets, the server's own
 * state, and the lines the server received, which Codes filters to IconTalk requests for one
 * window. Open has to run before any lookup under Root, since the panel exists only after the HUD
 * button is clicked.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The recharge panel: its tiers, a tier's charge through billing (always unpaid), the
// cumulative-recharge gift tab with its claim, and the JY packs behind their VIP gate.
public class RechargeTests
{
	/// <summary>
	/// Every panel path is prefixed with Root. Tab is the gift tab's clone, which appears only
	/// after LiBaoBG is clicked.
	/// </summary>
	const string Root = "UI Root/Windows/ChongZhi/";
	const string Tab = Root + "RightPanel/CZLB(Clone)/";
	/// <summary>
	/// xUnit builds a fresh instance for each fact, so every test gets its own Host and server
	/// state.
	/// </summary>
	readonly Host host = new Host();

	// Enters the game, lets change alter the server's recharge data, and opens the panel with the
	// HUD's recharge button; returns once the tiers are up.
	void Open(Action<JsonObject> change = null)
	{
		InGame.Enter(host);
		if (change != null)
		{
			// The change runs under host.Game.Lock, which guards the server's state. It also runs
			// before the button click, so the panel's first request already sees it.
			lock (host.Game.Lock) change(RechargeService.Data(host.Game));
		}
		host.Click(host.Find("UI Root/DisplayGround/_LeftTopController/ChongZhiButton"));
		// CZPrefab7 is the last of the eight tiers, so its presence means the whole row is built.
		Assert.True(host.WaitFor(() => host.Find(Root + "RightPanel/CZPrefab7") != null));
	}

	// Opens the gift tab once the ring prize's icon is in, as a player who first looks at the tiers.
	CZLB OpenGifts(Action<JsonObject> change = null)
	{
		Open(change);
		// The null-conditional chain keeps the wait false instead of throwing while the ring item
		// is not built yet.
		Assert.True(host.WaitFor(() => host.Find(Root + "RingItem/麻痹戒指")?.GetComponent<SevenDayItem>().ItemTex.mainTexture != null));
		host.Click(host.Find(Root + "LiBaoBG"));
		Assert.True(host.WaitFor(() => host.Find(Tab) != null));
		return host.Find(Tab).GetComponent<CZLB>();
	}

	// The item cells under a row: "name×count".
	static string[] Cells(Transform row)
	{
		// Each child of the row is one cell. Its count label holds the client's formatted count,
		// so 50000 shows as 5W and 99999 as 9W, as the tests below assert.
		return row.Cast<Transform>().Select(t => t.name + "×" + t.GetComponent<SevenDayItem>().Num.text).ToArray();
	}

	string[] Codes(string window)
	{
		// The server fills Received, so it is read under its lock. Each entry is one JSON line;
		// only IconTalk lines for the given window are kept, and their code fields are returned in
		// arrival order.
		lock (host.Game.Received)
		{
			return host.Game.Received.Select(l => JsonNode.Parse(l))
				.Where(r => (string)r["cmd"] == "IconTalk" && (string)r["window"] == window).Select(r => (string)r["code"]).ToArray();
		}
	}

	UIMsgReceive Hub
	{
		// The UIMsgReceive on the UI root; tests read its loading mask and item tip panel from
		// here.
		get { return host.UIRoot.GetComponent<UIMsgReceive>(); }
	}

	[Fact]
	public void RechargeButtonOpensEightTiersPricedByTheServersRatioWithBonusBadges()
	{
		Open();
		CZPrefab[] tiles = Enumerable.Range(0, 8).Select(i => host.Find(Root + "RightPanel/CZPrefab" + i).GetComponent<CZPrefab>()).ToArray();
		// Each price is the ingot count over the server's ratio, 100 here: 1000 gives ￥10 and
		// 500000 gives ￥5000.
		Assert.Equal(new[] { "1000", "3000", "5000", "10000", "30000", "50000", "100000", "500000" }, tiles.Select(t => t.yuanbao.text));
		Assert.Equal(new[] { "￥10", "￥30", "￥50", "￥100", "￥300", "￥500", "￥1000", "￥5000" }, tiles.Select(t => t.rmb.text));
		// Tiers 0 and 1 carry no ZengSong badge, so they map to null; the rest show their bonus
		// text.
		Assert.Equal(new[] { null, null, "500", "1000", "3000", "7500", "20000", "125000" },
			tiles.Select(t => t.GetComponentInChildren<ZengSong>() == null ? null : t.GetComponentInChildren<ZengSong>().yuanbao.text));
		Assert.Equal("annius_a", host.Find(Root + "ChongZhiBG").GetComponent<UISprite>().spriteName);
		Assert.False(host.Find(Root + "Loading").activeSelf);
		// Opening the panel sends exactly one IconTalk for this window, with code 100.
		Assert.Equal(new[] { "100" }, Codes("chongzhi"));

		host.Click(host.Find(Root + "CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/ChongZhi"));
	}

	[Fact]
	public void TierClickOrdersAndReachesBillingWhichLeavesItUnpaid()
	{
		Open();
		// The name is read before the click because both the billing query and the charge call
		// carry it. It is URL-encoded in the request and plain in the Android call.
		string name = Global.mInterClient.mMainCharacter.mName;
		host.Click(host.Find(Root + "RightPanel/CZPrefab3"));
		// The tier click makes the host record one unpaid order. Run then gives the billing
		// request and the Android call time to happen.
		Assert.True(host.WaitFor(() => host.UnpaidOrders.Count == 1));
		host.Run(0.5f);
		Assert.Contains("/xiaomi_zhanshenrongyao/client.php?operation=GET_CPID&zoneId=1&paytouser=xiaomizsry_1001&chrname=" + WebUtility.UrlEncode(name), host.Web.Requests);
		Assert.Contains("currentActivity.A_ChargeCoin(order-1, 1, 1001, " + name + ", 100, 0, 0, 1, )", AndroidJavaClass.Calls);
		Assert.Equal(new[] { "order-1" }, host.UnpaidOrders);
		Assert.False(Hub.JiaZai.activeSelf);
		// Billing never reports the order as paid, so both the client's and the server's ingot
		// counts stay at 0.
		Assert.Equal(0, Global.mInterClient.mMainCharacter.mVCoin);
		lock (host.Game.Lock) Assert.Equal(0, (int)host.Game.State["characters"][0]["vcoin"]);
	}

	[Fact]
	public void UnreachableBillingEndpointAlerts()
	{
		Open();
		// FailPaths makes any request to this path fail, so the tier click takes the no-response
		// branch.
		host.Web.FailPaths.Add("xiaomi_zhanshenrongyao/client.php");
		host.Click(host.Find(Root + "RightPanel/CZPrefab0"));
		Assert.True(host.WaitFor(() => host.Find("UI Root/TipsLabel") != null));
		Assert.Equal("充值服务器无响应，请检查网络", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
		Assert.False(Hub.JiaZai.activeSelf);
		// No order is recorded when the endpoint cannot be reached.
		Assert.Empty(host.UnpaidOrders);
	}

	[Fact]
	public void GiftTabShowsTheClaimableAndNextTiersTheRingPrizeAndTooltips()
	{
		CZLB tab = OpenGifts();
		Assert.Equal("leichonglibao", host.Find(Root + "RightTitle").GetComponent<UISprite>().spriteName);
		// LeiJi and Needed1 show amounts divided by 100, as the Gift test below traces with 100000
		// becoming 1000.
		Assert.Equal("250", tab.LeiJi.text);
		Assert.Equal(new[] { "魔法药(小)×5W", "三级羽毛×5" }, Cells(tab.TopItem));
		// A claimable tier shows the bright button sprite with a live collider and the claimed
		// stamp hidden; a claim flips all three.
		Assert.Equal("lingqu_a", tab.LQButtonBG.spriteName);
		Assert.True(tab.LQButton.collider.enabled);
		Assert.False(tab.YLQ.activeSelf);
		Assert.Equal("250", tab.Needed1.text);
		Assert.Equal(new[] { "二级羽毛×2E5000W" }, Cells(tab.CenterItem));
		Assert.Equal("全服首个累计充值￥       万的玩家可获得", tab.BottomTip1.text);
		Assert.Equal("10", tab.BottomTip2.text);
		Assert.NotNull(tab.RingItem.GetComponentInChildren<SevenDayItem>().ItemTex.mainTexture);
		Assert.False(host.Find(Root + "Loading").activeSelf);
		// Opening the gift tab sends one IconTalk for jfdh, with code 100.
		Assert.Equal(new[] { "100" }, Codes("jfdh"));

		Assert.True(host.WaitFor(() => tab.GetComponentsInChildren<SevenDayItem>().All(c => c.ItemTex.mainTexture != null)));
		// The NGUI click alone, as the wing tests do: host.Click's release would close the tip a frame later.
		UICamera.Click(tab.TopItem.Find("三级羽毛").gameObject);
		// "" + null yields "", so while the tip's sprite is unset the wait stays false instead of
		// throwing.
		Assert.True(host.WaitFor(() => Hub.itemTipPanel.gameObject.activeSelf && ("" + Hub.itemTipPanel.ItemEffect_One.spriteName).StartsWith("紫")));
	}

	// The gift icons come in while the ring prize's description has not (the server has none for it).
	[Fact]
	public void GiftIconsArrivingBeforeTheRingsDescriptionAreShownWithoutAnError()
	{
		Open(data => data["ring"]["type"] = 50002);
		host.Click(host.Find(Root + "LiBaoBG"));
		Assert.True(host.WaitFor(() => host.Find(Tab) != null));
		CZLB tab = host.Find(Tab).GetComponent<CZLB>();
		Assert.True(host.WaitFor(() => tab.TopItem.GetComponentsInChildren<SevenDayItem>().Concat(tab.CenterItem.GetComponentsInChildren<SevenDayItem>()).All(c => c.ItemTex.mainTexture != null)));
		// The icons arrive with no ring description, and no engine error may be logged because of
		// it.
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void ClaimingPlaysTheStampGivesTheItemsAndRefreshesWithTheNextState()
	{
		CZLB tab = OpenGifts();
		host.Click(tab.LQButton);
		// The stamp shows at once and the button hides. The stamp starts larger than its resting
		// scale of 158 and shrinks back to it.
		Assert.True(host.WaitFor(() => tab.YLQ.activeSelf));
		Assert.False(tab.LQButton.activeSelf);
		Assert.True(tab.YLQ.transform.localScale.x > 158f);
		// Needed1 changing from 250 to 750 marks the refreshed state from the server.
		Assert.True(host.WaitFor(() => tab.Needed1.text == "750"));
		Assert.Equal(158f, tab.YLQ.transform.localScale.x);
		Assert.Equal(new[] { "二级羽毛×2E5000W" }, Cells(tab.TopItem));
		Assert.Equal("lingqu_b", tab.LQButtonBG.spriteName);
		Assert.False(tab.LQButton.collider.enabled);
		Assert.False(tab.YLQ.activeSelf);
		Assert.Equal(new[] { "四级羽毛×10" }, Cells(tab.CenterItem));
		// The claim sends code 2, between the opening 100 and the refresh's 100.
		Assert.Equal(new[] { "100", "2", "100" }, Codes("jfdh"));
		lock (host.Game.Lock)
		{
			// On the server, the claimed tier at index 1 is now in state O. The bag holds the
			// shown items: 10002 ×50000 matches 5W, and 10848 ×5 matches the feather.
			Assert.Equal("O", (string)RechargeService.Data(host.Game)["tiers"][1]["state"]);
			JsonArray bag = host.Game.State["characters"][0]["bag"].AsArray();
			Assert.Contains(bag, b => (int)b["id"] == 10002 && (int)b["count"] == 50000);
			Assert.Contains(bag, b => (int)b["id"] == 10848 && (int)b["count"] == 5);
		}
		Assert.Contains(Global.mInterClient.mMainCharacter.mItems.Values, i => i.mTypeID == 10848 && i.mZipNum == 5);
	}

	[Fact]
	public void RingPrizeWithAnOwnerShowsTheOwner()
	{
		CZLB tab = OpenGifts(data => data["ring"]["owner"] = "【1区】霸天");
		// With an owner set, BottomTip1 takes the owner's name in a colour tag, and the second
		// tip, which held the 10, is hidden.
		Assert.Equal("[00ff00]【1区】霸天[-] \n\n              累计充值已达到￥10万,可获得", tab.BottomTip1.text);
		Assert.False(tab.BottomTip2.gameObject.activeSelf);
	}

	[Fact]
	public void GiftStringsAndAmountsInWanAndYi()
	{
		CZLB tab = OpenGifts();
		GameObject panel = host.Find("UI Root/Windows/ChongZhi");
		// SendMessage hands the panel a gift string directly, without the server, and Frame lets
		// it lay out. The only tier is in state O, so the stamp shows and the claim button hides.
		// With no next tier, the centre shows the top-reward tip. A count of 100000000 formats as
		// 1E0W.
		panel.SendMessage("Gift", "100000_4_4_O_100000_[四级羽毛_10849_100000000]:0_0?");
		host.Frame();
		Assert.Equal("1000", tab.LeiJi.text);
		Assert.Equal(new[] { "四级羽毛×1E0W" }, Cells(tab.TopItem));
		Assert.False(tab.LQButton.activeSelf);
		Assert.True(tab.YLQ.activeSelf);
		Assert.False(tab.CenterItem.gameObject.activeSelf);
		Assert.EndsWith("您已领取最高奖励", tab.CenterTip.text);
		Assert.False(tab.Needed1.gameObject.activeSelf);

		// A total of 0 with an empty first section leaves nothing to claim, so the top row and
		// button hide. The next tier's 10000 shows as 100, 99999 shows as 9W, and 9999 stays as it
		// is.
		panel.SendMessage("Gift", "0_0_0:1_10000_[金创药(小)_10001_99999]_[魔法药(小)_10002_9999]");
		host.Frame();
		Assert.False(tab.TopItemAndButton.activeSelf);
		Assert.EndsWith("您没有可以领取的奖励", tab.TopTip.text);
		Assert.Equal("0", tab.LeiJi.text);
		Assert.Equal("100", tab.Needed1.text);
		Assert.Equal(new[] { "金创药(小)×9W", "魔法药(小)×9999" }, Cells(tab.CenterItem));
	}

	[Fact]
	public void JYPacksShowTheirItemsWithTheClaimButtonsGreyedOutByTheVipGate()
	{
		InGame.Enter(host);
		// The JY panel opens from the SHOWJYPANEL message rather than a button. Waiting for the
		// third pack's three cells means every pack is filled.
		host.Execute("msg SHOWJYPANEL");
		JYGift panel = host.Find("UI Root/Windows/JYGift").GetComponent<JYGift>();
		Assert.True(host.WaitFor(() => panel.ItemPanel[2].childCount == 3));
		Assert.Equal(new[] { "金创药(小)×10", "魔法药(小)×10" }, Cells(panel.ItemPanel[0]));
		Assert.Equal(new[] { "二级羽毛×2" }, Cells(panel.ItemPanel[1]));
		Assert.Equal(new[] { "三级羽毛×1", "四级羽毛×1", "金戒指×1" }, Cells(panel.ItemPanel[2]));
		// A pack's cells are laid out left to right; the second one sits at x 120.
		Assert.Equal(120f, panel.ItemPanel[2].GetChild(1).localPosition.x);
		// With the VIP gate closed, every claim button is greyed and shown with its collider off,
		// and no stamp is shown.
		Assert.All(panel.LQButtonBG, bg => Assert.Equal("lingqu_b", bg.spriteName));
		Assert.All(panel.LQButton, b => Assert.True(b.activeSelf && !b.collider.enabled));
		Assert.All(panel.YLQ, y => Assert.False(y.activeSelf));
		Assert.Equal(new[] { "1", "2", "3" }, panel.ButtonMSG);
		Assert.Equal(new[] { "100" }, Codes("jyhl"));

		host.Click(host.Find("UI Root/Windows/JYGift/CloseButton"));
		Assert.Null(host.Find("UI Root/Windows/JYGift"));
	}
}
