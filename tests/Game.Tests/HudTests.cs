/*
 * Plays the HUD through the same paths a player uses: Enter signs in, writes the changes into the
 * server's newCharacter template under its lock, clicks through the creation screen ending with
 * Create, waits for the hub's DisplayGround and then attaches Spy so each hub code raised
 * afterwards lands in sent. Server-side events come from HudService calls on the first session,
 * and requests the client sent are read back from host.Game.Received. The static properties reach
 * the controllers through Global, so they only work once Enter has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using InterMsg;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// The in-game HUD: the status corner, the PK mode, the shortcut bar, the joystick, the game panel
// and the countdowns, through the host's scene and the game server stand-in.
public class HudTests
{
	readonly Host host = new Host();
	/// <summary>
	/// Empty until Enter adds the spy, so codes raised during sign-in are never in it.
	/// </summary>
	readonly List<int> sent = new List<int>();

	// Records the codes that reach the hub.
	class Spy : MonoBehaviour
	{
		public List<int> Codes;
		void uiToui(InterSource.Msgparam msg) { Codes.Add(msg.msgType); }
	}

	static UIMsgReceive Hub { get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); } }
	static LeftTopController LeftTop { get { return Hub._DisplayGround._LeftTopController; } }
	static ShortcutBarController Bar { get { return Hub._DisplayGround._ShortcutBarController; } }
	static GamePanelController GamePanel { get { return Hub._DisplayGround._GamePanelController; } }
	static InterGhost Me { get { return Global.mInterClient.mMainCharacter; } }
	/// <summary>
	/// The session of the client Enter signed in, read under the sessions list's lock.
	/// </summary>
	Session Session { get { lock (host.Game.Sessions) return host.Game.Sessions[0]; } }

	// Signs in, creates a character from the server's template with these changes (and the clicks on
	// the creation screen), and enters the game.
	void Enter(JsonObject changes = null, params string[] clicks)
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
		lock (host.Game.Lock)
			foreach (KeyValuePair<string, JsonNode> change in changes ?? new JsonObject())
				host.Game.State["newCharacter"][change.Key] = change.Value.DeepClone();
		// Clicks run in the given order and Create always comes last.
		foreach (string click in clicks.Append("Create")) host.Click(host.Find("UI Root/Windows/CreateCharacter/" + click));
		Assert.True(host.WaitFor(() => Hub._DisplayGround != null));
		// The spy goes on only after the HUD is up.
		host.UIRoot.AddComponent<Spy>().Codes = sent;
	}

	GameObject Hud(string path) { return host.Find("UI Root/DisplayGround/" + path); }
	void Click(string path) { host.Click(Hud(path)); }
	string Text(string path) { return Hud(path).GetComponent<UILabel>().text; }
	string Sprite(string path) { return Hud(path).GetComponent<UISprite>().spriteName; }

	List<JsonNode> Received(string cmd)
	{
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Where(r => (string)r["cmd"] == cmd).ToList();
	}

	JsonNode Character(string key) { lock (host.Game.Lock) return host.Game.State["characters"][0][key].DeepClone(); }

	bool Unlocked(string button)
	{
		ShortcutSendMsg b = Hud("_ShortcutBarController/Items/" + button).GetComponent<ShortcutSendMsg>();
		// Unlocked needs all three: collider enabled, icon shown and foreground cover hidden.
		return b.collider.enabled && b.ItemIcon.gameObject.activeSelf && !b.ItemIconForeground.gameObject.activeSelf;
	}

	[Fact]
	public void StatusShowsNameRebornLevelPortraitMoneyAndVip()
	{
		// Level 45, reborn 2, gold 123456789, vcoin 56789 and vip 3600, with mNvPanel and
		// mSelectJob[1] clicked; 56789 shows as 5w because only whole ten-thousands count.
		Enter(new JsonObject { ["level"] = 45, ["reborn"] = 2, ["gold"] = 123456789, ["vcoin"] = 56789, ["vip"] = 3600 }, "mNvPanel", "mSelectJob[1]");
		host.Run(1.1f);
		// The name drops its 【1区】 server prefix and gains the reborn tag.
		Assert.Equal(Me.mName.Substring("【1区】".Length) + "[f1cc00][2转][-]", Text("_LeftTopController/Name"));
		Assert.Equal("45", Text("_LeftTopController/Level"));
		Assert.Equal("FemaleMaster", Sprite("_LeftTopController/Portrait"));
		Assert.Equal("1e2345w", Text("_LeftTopController/Label_GameMoney"));
		Assert.Equal("5w", Text("_LeftTopController/Label_Coin"));
		Assert.Equal("VIP_b", Sprite("_LeftTopController/VipButtonBg"));
		Assert.Equal(1f, LeftTop.mLeftTopBG2.alpha);
		// Clearing VIPTIME turns the VIP button from VIP_b to VIP_c within a second; setting mJob
		// to 102 and calling start again gives FemalePriests.
		UIMsgReceive.VIPTIME = 0;
		host.Run(1f);
		Assert.Equal("VIP_c", Sprite("_LeftTopController/VipButtonBg"));
		Me.mJob = 102;
		LeftTop.start();
		host.Run(0.6f);
		Assert.Equal("FemalePriests", Sprite("_LeftTopController/Portrait"));
	}

	[Fact]
	public void MoneyIsShownAsNOrNwOrNeMw()
	{
		Enter();
		// Below 10^4 the number shows as is; up to 99999999 as whole ten-thousands with w; from
		// 10^8 as hundreds of millions before e and the remaining ten-thousands before w, so
		// 100050000 is 1e5w.
		var shown = new Dictionary<int, string> { [9999] = "9999", [10000] = "1w", [99999999] = "9999w", [100000000] = "1e0w", [100050000] = "1e5w" };
		foreach (KeyValuePair<int, string> money in shown)
		{
			Me.mGameMoney = money.Key;
			LeftTop.start();
			Assert.Equal(money.Value, Text("_LeftTopController/Label_GameMoney"));
		}
	}

	[Fact]
	public void ModeChooserSendsTheModeAndShowsTheServersAnswerAndClosesOnAClickOutside()
	{
		Enter();
		// Opening the chooser hides the left task panel; the team pick sends ChangeAttackMode 102,
		// and once the character's mode is 102 the button shows TeamButton, the chooser closes and
		// the panel returns.
		Click("_LeftTopController/PeaceMode");
		Assert.NotNull(Hud("_LeftTopController/OtherPanel(Clone)"));
		Assert.False(Hub._xmlDataParse.mLeftTaskPanel.activeSelf);
		Click("_LeftTopController/OtherPanel(Clone)/4.TeamButton");
		Assert.True(host.WaitFor(() => Me.mAttackMode == 102));
		Assert.Equal(102, (int)Received("ChangeAttackMode").Single()["mode"]);
		Assert.Equal(102, (int)Character("attackMode"));
		Assert.Equal("TeamButton", Sprite("_LeftTopController/PeaceMode"));
		Assert.Null(Hud("_LeftTopController/OtherPanel(Clone)"));
		Assert.True(Hub._xmlDataParse.mLeftTaskPanel.activeSelf);

		// A click elsewhere on the HUD closes the chooser without sending another mode.
		Click("_LeftTopController/PeaceMode");
		Click("_LeftTopController/Level");
		Assert.Null(Hud("_LeftTopController/OtherPanel(Clone)"));
		Assert.Single(Received("ChangeAttackMode"));
	}

	[Fact]
	public void PeaceModeWarningPulsesWhenAPlayerIsAttackedWithASkillOutsideTheList()
	{
		Enter();
		// With a player as target, skill 507 leaves the peace background steady while 515 starts
		// the pulse, which has stopped by 3.8 s.
		DisplayMap.mTarget.AttackTarget = new DisplayObjectPlayer();
		LeftTop.AttackModePrompt(507);
		host.Run(0.3f);
		Assert.Equal(1f, LeftTop.PeaceModeBg.alpha);
		LeftTop.AttackModePrompt(515);
		host.Run(0.3f);
		Assert.True(LeftTop.PeaceModeBg.alpha < 1f && LeftTop.PeaceModeBg2.alpha > 0f);
		host.Run(3.5f);
		Assert.Equal(1f, LeftTop.PeaceModeBg.alpha);
		Assert.Equal(0f, LeftTop.PeaceModeBg2.alpha);
	}

	[Fact]
	public void StatusButtonsSendTheirCodesAndThePortraitTogglesTheBar()
	{
		Enter();
		Resources.Register(Prefabs.Panel + "EveryDay", new GameObject("EveryDay"));
		// Email, daily, VIP and recharge are clicked in turn, and sent must hold exactly their
		// four codes in that order.
		foreach (string button in new[] { "mActivityButtonList/mEmailGo", "mActivityButtonList/mEveryDayButton", "VipButtonBg", "ChongZhiButton" })
			Click("_LeftTopController/" + button);
		Assert.Equal(new[] { UIMsgType.SHOWEMAILPANEL, UIMsgType.SHOWEVERYDAYPANEL, UIMsgType.OPENVIPPANEL, UIMsgType.OPENCHONGZHIPANEL }, sent);

		// The default character shows MaleSoldiers; the first portrait click opens the bar (status
		// 1, items at y 0, chat button hidden), the second puts the items back at -178 and shows
		// the chat button.
		Click("_LeftTopController/Portrait");
		host.Run(1f);
		Assert.Equal("MaleSoldiers", Sprite("_LeftTopController/Portrait"));
		Assert.Equal(1, ShortcutBarController.PanelStatus);
		Assert.Equal(0f, Hud("_ShortcutBarController/Items").transform.localPosition.y, 3);
		Assert.False(Hud("_ChatMessage/ChatButton").activeSelf);
		Click("_LeftTopController/Portrait");
		host.Run(1f);
		Assert.Equal(-178f, Hud("_ShortcutBarController/Items").transform.localPosition.y, 3);
		Assert.True(Hud("_ChatMessage/ChatButton").activeSelf);
	}

	[Fact]
	public void LockedButtonsTellTheirLevelAndLevelUpsUnlockGuildAndRanking()
	{
		Enter();
		// A click on the locked button sends nothing; its foreground cover answers with the
		// level-10 tip.
		Click("_ShortcutBarController/Items/6.GuildButton");
		Assert.Empty(sent);
		Click("_ShortcutBarController/Items/6.GuildButton/ItemIconForeground");
		Assert.Equal("达到10级即可开启公会功能！", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);

		// Level 10 unlocks only the guild; ranking waits for 30, which the server also stores.
		HudService.LevelUp(Session, 10);
		Assert.True(host.WaitFor(() => Unlocked("6.GuildButton")));
		Assert.False(Unlocked("7.RankingButton"));
		host.Run(0.5f);
		Assert.Equal("10", Text("_LeftTopController/Level"));
		HudService.LevelUp(Session, 30);
		Assert.True(host.WaitFor(() => Unlocked("7.RankingButton")));
		Assert.Equal(30, (int)Character("level"));
	}

	[Fact]
	public void NewFeatureIsAnnouncedFliesToItsButtonAndUnlocksIt()
	{
		Enter();
		Assert.False(Unlocked("9.WingButton"));
		// The announcement opens the bar; a click on its background flies the icon, unlocks the
		// wing button with its particle, and 5 s later the bar closes with the feature saved in
		// the server's functions.
		HudService.OpenFunction(Session, "翅膀系统");
		Assert.True(host.WaitFor(() => Bar.NewFunctionBg.activeSelf));
		host.Run(0.8f);
		Assert.Equal(1, ShortcutBarController.PanelStatus);
		Assert.Equal("翅膀系统", Sprite("NewFunctionEffect(Clone)/Icon(Clone)/Icon_Sprite"));
		Click("_ShortcutBarController/NewFunctionBg");
		host.Run(1.5f);
		Assert.True(Unlocked("9.WingButton"));
		Assert.True(Bar.NewFunctionParticle.activeSelf);
		Assert.False(Hud("NewFunctionEffect(Clone)").activeSelf);
		host.Run(5f);
		Assert.Equal(0, ShortcutBarController.PanelStatus);
		Assert.Contains("翅膀系统", Character("functions").AsArray().Select(f => (string)f));
	}

	[Fact]
	public void LevelUpsOpenTheFeaturesTheyReachEachAnnouncedInTurn()
	{
		Enter();
		// Level 6 opens skills and the tip moves to strengthening at 9; level 30 reaches two
		// features, announced one after the other, spirit before wing, leaving the mount at 39
		// locked.
		HudService.LevelUp(Session, 6);
		Announced("技能系统", "3.SkillButton");
		Assert.True(host.WaitFor(() => Bar.NewFunctionTip.Msg.text == "9级开启强化"));
		HudService.LevelUp(Session, 9);
		Announced("装备强化", "8.FurnaceButton");
		HudService.LevelUp(Session, 30);
		Announced("元神系统", "11.SpiritButton");
		Announced("翅膀系统", "9.WingButton");
		Assert.Equal("39级开启坐骑", Bar.NewFunctionTip.Msg.text);
		Assert.False(Unlocked("10.MountButton"));
	}

	// The announcement of the feature shows; clicked, its icon flies to the button, which unlocks.
	void Announced(string icon, string button)
	{
		// Waits until the background is up with this icon, gives the announcement 0.8 s, clicks it
		// and gives the flight 1.5 s before checking.
		Assert.True(host.WaitFor(() => Bar.NewFunctionBg.activeSelf && Hud("NewFunctionEffect(Clone)/Icon(Clone)/Icon_Sprite")?.GetComponent<UISprite>().spriteName == icon));
		host.Run(0.8f);
		Click("_ShortcutBarController/NewFunctionBg");
		host.Run(1.5f);
		Assert.True(Unlocked(button));
	}

	[Fact]
	public void TipShowsTheNextFeatureOnEnteringAndAfterEachOpens()
	{
		Enter();
		// On entering, the tip names skills at level 6; opening skills through the server moves
		// the tip to strengthening at 9.
		Assert.True(host.WaitFor(() => Sprite("_ShortcutBarController/NewFunctionTip/Icon/Icon_Sprite") == "技能系统"));
		Assert.Equal("6级开启技能", Bar.NewFunctionTip.Msg.text);
		Assert.Equal("学习技能，战斗更轻松", Bar.NewFunctionTip.MsgDetail.text);
		HudService.OpenFunction(Session, "技能系统");
		Assert.True(host.WaitFor(() => Bar.NewFunctionTip.Msg.text == "9级开启强化"));
		Assert.Equal("技能系统", Sprite("NewFunctionEffect(Clone)/Icon(Clone)/Icon_Sprite"));
		Assert.Equal("装备强化", Sprite("_ShortcutBarController/NewFunctionTip/Icon/IconName"));
	}

	[Fact]
	public void CharacterOfLevel45EntersWithGuildAndRankingUnlocked()
	{
		// A character above both thresholds gets both buttons unlocked without any level-up.
		Enter(new JsonObject { ["level"] = 45 });
		Assert.True(host.WaitFor(() => Unlocked("6.GuildButton") && Unlocked("7.RankingButton")));
	}

	[Fact]
	public void MallAsksForTheShopListAtMostOnceInTwoSecondsAndOtherButtonsSendTheirCodes()
	{
		// Level 40 with all five features, so each shortcut button is unlocked.
		Enter(new JsonObject { ["level"] = 40, ["functions"] = new JsonArray("技能系统", "翅膀系统", "装备强化", "元神系统", "坐骑系统") });
		// Two quick clicks open the mall but request VcoinShopList once; after 2 s another click
		// asks again.
		Click("_ShortcutBarController/MallButton");
		Click("_ShortcutBarController/MallButton");
		Assert.True(host.WaitFor(() => sent.Contains(UIMsgType.SHOWMALLPANEL)));
		Assert.Single(Received("VcoinShopList"));
		host.Run(2f);
		Click("_ShortcutBarController/MallButton");
		Assert.True(host.WaitFor(() => Received("VcoinShopList").Count == 2));

		sent.Clear();
		foreach (ShortcutSendMsg button in Bar.ItemButton) host.Click(button.gameObject);
		Click("_ShortcutBarController/SetButton");
		Click("_ChatMessage/ChatButton");
		UIMessageDef[] codes = { UIMessageDef.UI_ATTRIBUTE, UIMessageDef.UI_EQUIP, UIMessageDef.UI_SKILL, UIMessageDef.UI_TEAM, UIMessageDef.UI_FRIEND_ENTRY, UIMessageDef.UI_GUILD_ENTRY,
			UIMessageDef.UI_RANKING, UIMessageDef.UI_SMELTER, UIMessageDef.UI_WING, UIMessageDef.UI_MOUNT, UIMessageDef.UI_SPIRIT, UIMessageDef.UI_SEET, UIMessageDef.UI_CHAT };
		// Each bar button, then settings and chat, must raise its UIMessageDef code in this order;
		// Enum.IsDefined filters other codes out of sent.
		Assert.Equal(codes.Select(c => (int)c), sent.Where(c => Enum.IsDefined(typeof(UIMessageDef), c)));
		Assert.NotNull(host.Find("UI Root/Windows/Wing"));
	}

	[Fact]
	public void JoystickMovesTheAvatarInEachOfEightDirectionsAndStopsOnRelease()
	{
		Enter();
		GameObject stick = Hud("_GamePanelController/JoystickAnchor/Joystick");
		DisplayObjectPlayer me = DisplayMap.mTarget;
		// The avatar starts at x 120.
		Assert.Equal(120, me.mLogicPositionX);
		Vector2[] drags = { new Vector2(-50, 0), new Vector2(-50, -50), new Vector2(0, -50), new Vector2(50, -50), new Vector2(50, 0), new Vector2(50, 50), new Vector2(0, 50), new Vector2(-50, 50) };
		// Each 50-unit drag moves one tile: left is x -1 and a downward drag is y +1, so drag y
		// and map y run opposite.
		int[,] steps = { { -1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, -1 } };
		for (int i = 0; i < drags.Length; i++)
		{
			int x = me.mLogicPositionX, y = me.mLogicPositionY;
			host.Drag(stick, drags[i]);
			Assert.Equal(new[] { x + steps[i, 0], y + steps[i, 1] }, new[] { me.mLogicPositionX, me.mLogicPositionY });
		}
		// Moving also raised MSG_BUBBLE.
		Assert.Contains((int)MsgType.MSG_BUBBLE, sent);

		int startX = me.mLogicPositionX;
		// Holding the stick at (30, 5) for 1.2 s walks four tiles right; after release another
		// second adds nothing.
		UICamera.Press(stick, true);
		Input.SetMouse(UICamera.lastTouchPosition, true);
		UICamera.Move(stick, new Vector2(30, 5));
		host.Run(1.2f);
		Assert.Equal(startX + 4, me.mLogicPositionX);
		UICamera.Press(stick, false);
		Input.SetMouse(UICamera.lastTouchPosition, false);
		host.Run(1f);
		Assert.Equal(startX + 4, me.mLogicPositionX);
	}

	[Fact]
	public void DirectionSectorsAreFortyFiveDegreesWide()
	{
		Enter();
		GameObject stick = Hud("_GamePanelController/JoystickAnchor/Joystick");
		DisplayObjectPlayer me = DisplayMap.mTarget;
		// Sector borders sit about 22.5 degrees off an axis: atan(20/50) is about 21.8 degrees and
		// stays a straight move, atan(23/50) is about 24.7 and turns diagonal.
		int y = me.mLogicPositionY;
		host.Drag(stick, new Vector2(-50, -20));
		Assert.Equal(y, me.mLogicPositionY);
		host.Drag(stick, new Vector2(-50, -23));
		Assert.Equal(y + 1, me.mLogicPositionY);
		int x = me.mLogicPositionX;
		host.Drag(stick, new Vector2(20, 50));
		Assert.Equal(x, me.mLogicPositionX);
		host.Drag(stick, new Vector2(23, 50));
		Assert.Equal(x + 1, me.mLogicPositionX);
	}

	[Fact]
	public void LowLifeWarningPulsesFasterAt20And10PercentAndStopsAbove30()
	{
		Enter(new JsonObject { ["hp"] = 36, ["maxHp"] = 120 });
		Assert.Equal(36, Me.mHp);
		// Each round resets to full life for a frame, then drops: 36 (30%) pulses to alpha 0.4, 24
		// (20%) to 0.6 and 12 (10%) to 0.8 after 0.4 s.
		foreach (KeyValuePair<int, float> hp in new Dictionary<int, float> { [36] = 0.4f, [24] = 0.6f, [12] = 0.8f })
		{
			Me.mHp = 120;
			host.Frame();
			Me.mHp = hp.Key;
			host.Run(0.4f);
			Assert.Equal(hp.Value, GamePanel.mLessLifeWarnUIPanel.alpha, 2);
		}
		// The pulse then falls back below 0.8, and 37 (about 30.8%) clears it at once.
		host.Run(0.5f);
		Assert.True(GamePanel.mLessLifeWarnUIPanel.alpha < 0.8f);
		Me.mHp = 37;
		host.Frame();
		Assert.Equal(0f, GamePanel.mLessLifeWarnUIPanel.alpha);
	}

	[Fact]
	public void JoystickSwapsSides()
	{
		Enter();
		Transform rotary = GamePanel._rotaryContrillers.transform;
		// RIGHTJOYSTICK swaps both anchors and puts the joystick at x -194 and the rotary at 194;
		// sending it twice doesn't flip them back, and LEFTJOYSTICK restores them.
		host.Execute("msg RIGHTJOYSTICK");
		Assert.Equal(UIAnchor.Side.BottomRight, GamePanel.JoystickAnchor.side);
		Assert.Equal(UIAnchor.Side.BottomLeft, GamePanel.rotaryAnchor.side);
		Assert.Equal(-194f, GamePanel.Joystick.transform.localPosition.x);
		Assert.Equal(194f, rotary.localPosition.x);
		Assert.Equal(RotaryContrillers.Dir.Right, RotaryContrillers.JoyDir);
		host.Execute("msg RIGHTJOYSTICK");
		Assert.Equal(194f, rotary.localPosition.x);
		host.Execute("msg LEFTJOYSTICK");
		Assert.Equal(UIAnchor.Side.BottomLeft, GamePanel.JoystickAnchor.side);
		Assert.Equal(194f, GamePanel.Joystick.transform.localPosition.x);
		Assert.Equal(-194f, rotary.localPosition.x);
	}

	[Fact]
	public void MailTradeIconShowsForFifteenSeconds()
	{
		Enter();
		// The icon appears at (202, 375, 0) and hides between 14.9 and 15.1 s.
		host.Execute("msg PLAYER_TRANSACTION 1234");
		Assert.True(GamePanel.mTransactionIcon.activeSelf);
		Assert.Equal(new Vector3(202, 375, 0), GamePanel.mTransactionIcon.transform.localPosition);
		host.Run(14.9f);
		Assert.True(GamePanel.mTransactionIcon.activeSelf);
		host.Run(0.2f);
		Assert.False(GamePanel.mTransactionIcon.activeSelf);
	}

	[Fact]
	public void DungeonCountdownCountsDownShowsTheFloorOnTheTowerAndGoesWhenTimeIsUp()
	{
		// On 神识之塔 a 3725 s countdown shows 01:02:05 (3600 + 120 + 5) titled by the floor, with D3L
		// on the tower label; after a frame at time scale 0 and one more second it shows 01:02:04.
		Enter(new JsonObject { ["map"] = "神识之塔" });
		HudService.Countdown(Session, 3725, "第3层");
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/FBCOUNTTIME") != null));
		host.Run(0.6f);
		Assert.Equal("第3层", host.Find("UI Root/Windows/FBCOUNTTIME/title").GetComponent<UILabel>().text);
		Assert.Equal("01:02:05", host.Find("UI Root/Windows/FBCOUNTTIME/time").GetComponent<UILabel>().text);
		Assert.Equal("D3L", host.Find("UI Root/Windows/New Game Object/Res_Time(Clone)/_Label").GetComponent<UILabel>().text);
		Time.timeScale = 0f;
		host.Frame();
		Time.timeScale = 1f;
		host.Run(1f);
		Assert.Equal("01:02:04", host.Find("UI Root/Windows/FBCOUNTTIME/time").GetComponent<UILabel>().text);

		// A new 2 s countdown replaces it and shows 00:01 without hours at 1.2 s; the window is
		// gone by 3.7 s, and a count of 0 closes a running one.
		HudService.Countdown(Session, 2, "第4层");
		host.Run(1.2f);
		Assert.Equal("00:01", host.Find("UI Root/Windows/FBCOUNTTIME/time").GetComponent<UILabel>().text);
		host.Run(2.5f);
		Assert.Null(host.Find("UI Root/Windows/FBCOUNTTIME"));

		HudService.Countdown(Session, 60, "副本");
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/FBCOUNTTIME") != null));
		HudService.Countdown(Session, 0, "");
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/FBCOUNTTIME") == null));
	}

	[Fact]
	public void DuelCountdownShowsItsDigitsAndSlidesOut()
	{
		Enter();
		// The duel title leads to the PKCOUNTTIME window; the loop waits for it, giving up at 20 s
		// of game time.
		HudService.Countdown(Session, 10, "竞猜倒计时");
		Assert.True(host.WaitFor(() => host.Find("UI Root/Windows/FBCOUNTTIME") != null));
		// Half-second ticks of 35 ms frames show 00:08 twice; the duel starts once.
		while (host.Find("UI Root/Windows/PKCOUNTTIME") == null && Time.time < 20) EngineLoop.Frame(0.035f);
		host.Run(1f);
		// PKCOUNTSTART reached the hub exactly once.
		Assert.Single(sent, UIMsgType.PKCOUNTSTART);
		PKCOUNTTIME duel = host.Find("UI Root/Windows/PKCOUNTTIME").GetComponent<PKCOUNTTIME>();
		List<string> digits = new List<string>();
		// Frames of 35 ms: with frames of exactly 1/30 s its once-a-second tick lands on whole
		// seconds, where rounding noise picks the digit.
		while (duel != null && !(duel.Tex.spriteName == "0" && duel.transform.localPosition.x > 100) && Time.time < 20)
		{
			EngineLoop.Frame(0.035f);
			// Each digit is recorded once, in the order it first shows; the loop ends when 0 has
			// slid past x 100.
			if (duel != null && duel.Tex.spriteName != null && !digits.Contains(duel.Tex.spriteName)) digits.Add(duel.Tex.spriteName);
		}
		Assert.Equal(new[] { "7", "6", "5", "4", "3", "2", "1", "0" }, digits);
		// Both countdown windows are removed within 1.5 s after that.
		host.Run(1.5f);
		Assert.Null(host.Find("UI Root/Windows/PKCOUNTTIME"));
		Assert.Null(host.Find("UI Root/Windows/FBCOUNTTIME"));
	}
}
