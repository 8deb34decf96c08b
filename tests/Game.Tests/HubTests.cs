/*
 * Exercises the UI hub and its helpers after host.Start: alerts through Global.Alert, downloads
 * through Global.netload, coordinate data loaded by the coordinate component, panels opened and
 * closed by hub codes, and several self-running UI scripts. Send wraps a code and parameter in an
 * InterSource.Msgparam and delivers it to the hub object with SendMessage as uiToui. Web requests
 * are recorded and failed through host.Web, so tests can check which paths were asked for.
 */
using System.IO;
using Play;
using UnityEngine;
using Xunit;

// The hub and what hangs on it: alerts, downloads, the close buttons, the equipment tip, the
// layout coordinates, the font scripts, the spinner and the tooltip frame.
public class HubTests
{
	readonly Host host = new Host();

	/// <summary>
	/// Starting in the constructor means every fact begins with a running hub.
	/// </summary>
	public HubTests()
	{
		host.Start();
	}

	static void Send(int code, object param)
	{
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = code;
		msg.param = param;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	[Fact]
	public void AlertFadesInStaysAndGoes()
	{
		Global.Alert("背包已满");
		// The alert fades in during its first second, holds full alpha through 3.7 s and is
		// removed by 5.7 s.
		host.Run(0.2f);
		UILabel label = host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>();
		Assert.Equal("背包已满", label.text);
		Assert.InRange(label.alpha, 0.01f, 0.9f);
		host.Run(1f);
		Assert.Equal(1f, label.alpha);
		host.Run(2.5f);
		Assert.Equal(1f, label.alpha);
		host.Run(2f);
		Assert.Null(host.Find("UI Root/TipsLabel"));

		// With time scale 0 the run goes on another task with a ten-second limit, so a run that
		// never ends fails instead of hanging; with the scale restored the label reaches full
		// alpha.
		Time.timeScale = 0f;
		Global.Alert("游戏暂停");
		Assert.True(System.Threading.Tasks.Task.Run(() => host.Run(0.5f)).Wait(10000));
		Time.timeScale = 1f;
		host.Run(1f);
		Assert.Equal(1f, host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().alpha);
	}

	[Fact]
	public void DownloadArrivesIsCachedAndNotifiesItsCode()
	{
		// The first request isn't cached, so null comes back; a frame later ADDEQUIPTIPS fires
		// with the path as text, the data is cached, and only one web request was made.
		Assert.Null(Global.netload.LoadData("data/i/20001.jpg", UIMsgType.ADDEQUIPTIPS));
		host.Frame();
		Assert.Equal("data/i/20001.jpg", host.Find("UI Root/Windows/EquipTips/EquipTipLabel").GetComponent<UILabel>().text);
		Assert.NotNull(Global.byte2texture(Global.netload.LoadData("data/i/20001.jpg")));
		Assert.Single(host.Web.Requests, "/data/i/20001.jpg");
	}

	[Fact]
	public void FailedDownloadCachesNothingAndIsTriedAgain()
	{
		// A failed path notifies nothing and caches nothing: after the failure is lifted the next
		// call still returns null and starts a new download, available a frame later.
		host.Web.FailPaths.Add("data/i/7.jpg");
		Assert.Null(Global.netload.LoadData("data/i/7.jpg", UIMsgType.ADDEQUIPTIPS));
		host.Frame();
		Assert.Null(host.Find("UI Root/Windows/EquipTips"));
		host.Web.FailPaths.Clear();
		Assert.Null(Global.netload.LoadData("data/i/7.jpg"));
		host.Frame();
		Assert.NotNull(Global.netload.LoadData("data/i/7.jpg"));
	}

	[Fact]
	public void CoordinatesAreDownloadedCachedAndThenReadFromTheCache()
	{
		// The data file ends with a newline after its last ';'.
		coordinate.CoordinateDate.Clear();
		// From an empty table the load fetches the data, fills the colour and coordinate tables
		// and writes the cache file; the second load asks only for the version file and reads
		// three coordinates from the cache.
		host.UIRoot.GetComponent<coordinate>().LoadEquipInside();
		host.Run(0.2f);
		Assert.Equal("fedc33", coordinate.I_Color["i_name"]);
		Assert.Equal(new Vector2(120, -40), coordinate.CoordinateDate[1]);
		Assert.True(File.Exists(config.APP_Path + "/cache/xml/EquipInside/EquipInside.xml"));

		coordinate.CoordinateDate.Clear();
		host.Web.Requests.Clear();
		host.UIRoot.GetComponent<coordinate>().LoadEquipInside();
		host.Run(0.2f);
		Assert.Equal(3, coordinate.CoordinateDate.Count);
		Assert.Equal(new[] { "/data/xml/EquipInside/EquipInsideVer.xml" }, host.Web.Requests);
	}

	[Fact]
	public void CloseButtonClosesItsPanel()
	{
		// The prefab is registered as a bare GameObject so SHOWEVERYDAYPANEL can instantiate it;
		// clicking the added GamePanelOut set to QUITEVERYDAYPANEL removes it, and an arbitrary
		// code is sent last.
		Resources.Register(Prefabs.Panel + "EveryDay", new GameObject("EveryDay"));
		Send(UIMsgType.SHOWEVERYDAYPANEL, null);
		GameObject panel = host.Find("UI Root/Windows/EveryDay");
		GamePanelOut close = panel.AddComponent<GamePanelOut>();
		close.OutTarget = GamePanelOut.PanelName.QUITEVERYDAYPANEL;
		host.Click(panel);
		Assert.Null(host.Find("UI Root/Windows/EveryDay"));
		Send(123456, null);
	}

	[Fact]
	public void EquipTipShowsItsTextAndClosesAfterThirtySecondsOrOnItsCode()
	{
		// The tip text appears in the Windows listing; the tip still exists at 29 s and is gone by
		// 30.5 s, and CLOSEEQUIPTIPS removes a new one at once.
		Assert.Equal("ok", host.Execute("msg ADDEQUIPTIPS 获得新装备"));
		Assert.Contains("获得新装备", host.Execute("show UI Root/Windows"));
		host.Run(29f);
		Assert.NotNull(host.Find("UI Root/Windows/EquipTips"));
		host.Run(1.5f);
		Assert.Null(host.Find("UI Root/Windows/EquipTips"));

		host.Execute("msg ADDEQUIPTIPS again");
		host.Execute("msg CLOSEEQUIPTIPS");
		Assert.Null(host.Find("UI Root/Windows/EquipTips"));
	}

	[Fact]
	public void FontScriptsSpinnerAndTooltipFrame()
	{
		LiBaoMoneyFont money = SceneBuilder.Build<LiBaoMoneyFont>();
		money.mLabelList.Add(new GameObject("price").AddComponent<UILabel>());
		AFLoading loading = SceneBuilder.Build<AFLoading>();
		ExplanationBG frame = SceneBuilder.Build<ExplanationBG>();
		frame.width = 300;
		frame.height = 150;
		frame.Label.transform.localScale = new Vector3(20, 20, 1);
		frame.RightAnchor.localPosition = new Vector3(200, 0, 0);
		frame.DownAnchor.localPosition = new Vector3(0, -400, 0);
		host.Frame();
		// LiBaoMoneyFont sets the LiBaoMoney font on its labels, and the spinner shows yuanl and
		// keeps turning even in a frame at time scale 0.
		Assert.Equal("LiBaoMoney", money.mLabelList[0].font.name);
		Assert.Equal("yuanl", loading.GetComponent<UISprite>().spriteName);
		float turned = loading.transform.localEulerAngles.z;
		host.Frame();
		Assert.NotEqual(turned, loading.transform.localEulerAngles.z);
		Time.timeScale = 0f;
		host.Frame();
		Time.timeScale = 1f;
		turned = loading.transform.localEulerAngles.z;
		host.Frame();
		Assert.NotEqual(turned, loading.transform.localEulerAngles.z);

		// ScaleHander with 5 and a texture makes the background 160 tall, sets the icon and moves
		// the date panel to x -100; Init without mPanelObj and with the bottom anchor at -100 puts
		// the little panel at y 50.
		frame.ScaleHander(5, new Texture2D(4, 4));
		Assert.Equal(160f, frame.CubeBg.transform.localScale.y);
		Assert.NotNull(frame.ItemIcon.mainTexture);
		Assert.Equal(-100f, frame.DatePanel.transform.localPosition.x);
		frame.mPanelObj = null;
		frame.DownAnchor.localPosition = new Vector3(0, -100, 0);
		frame.Init();
		Assert.Equal(50f, frame.littlePanel.transform.localPosition.y);
	}
}
