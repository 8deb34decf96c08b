/*
 * Checks sign-in and character creation at two levels. One is a Host that runs the client against
 * its web endpoint and game server. The other talks to GameServer directly over TCP, one JSON
 * object per line. Client tests find the creation panel by path, count SDK login calls recorded by
 * AndroidJavaClass, and parse the lines the game server received. Server tests start their own
 * GameServer on the default data file and trade request and reply lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using Play;
using Servers;
using UnityEngine;
using Xunit;

// Sign-in through the SDK bridge and the sign-in endpoint, the game server's sign-in, character
// creation and entering the game.
public class LoginTests
{
	readonly Host host = new Host();

	CreateCharacter Panel
	{
		// Looked up on each access, because entering the game removes the panel.
		get { return host.Find("UI Root/Windows/CreateCharacter").GetComponent<CreateCharacter>(); }
	}

	void StartSignedIn()
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
	}

	void Click(string path)
	{
		host.Click(host.Find("UI Root/Windows/CreateCharacter/" + path));
	}

	int Logins()
	{
		// Each SDK sign-in is recorded as a call ending in .A_Login(), so the count shows how
		// often the client asked to sign in.
		return AndroidJavaClass.Calls.Count(c => c.EndsWith(".A_Login()"));
	}

	List<JsonNode> Received(string cmd)
	{
		lock (host.Game.Received) return host.Game.Received.Select(l => JsonNode.Parse(l)).Where(r => (string)r["cmd"] == cmd).ToList();
	}

	[Fact]
	public void StartSignsInAndShowsTheCreationScreen()
	{
		StartSignedIn();
		// The endpoint check carries the SDK uid and session. The game server's Login then sends a
		// uid ending in _1001 with the same session.
		Assert.Contains(host.Web.Requests, r => r.EndsWith("client.php?operation=CHECK_UID&uid=1001&session=session-1001"));
		JsonNode login = Received("Login").Single();
		Assert.EndsWith("_1001", (string)login["uid"]);
		Assert.Equal("session-1001", (string)login["session"]);
		Assert.NotEqual("", Panel.mCreateNameLabel.text);
		Assert.Equal("nanzhanshi_s", Panel.mSelectSex[0].spriteName);
	}

	[Fact]
	public void DiceGivesANewNameOfTheChosenGender()
	{
		StartSignedIn();
		// The women's forename list is private, so reflection reads it to check the dice results.
		List<string> women = (List<string>)typeof(CreateCharacter).GetField("mForenameList_Woman", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Panel);
		Click("mNvPanel");
		HashSet<string> names = new HashSet<string>();
		for (int i = 0; i < 5; i++)
		{
			Click("Dice");
			names.Add(Panel.mCreateNameLabel.text);
		}
		// Five rolls must give more than one distinct name, and each must end with a listed
		// forename.
		Assert.True(names.Count > 1);
		Assert.All(names, n => Assert.Contains(women, w => n.EndsWith(w)));
	}

	[Fact]
	public void GenderAndJobButtonsChangeSpritesAndPortraits()
	{
		StartSignedIn();
		Click("mSelectJob[2]");
		Assert.Equal(new[] { "zhanshi_1", "fashi_1", "daoshi" }, Panel.mSelectJob.Select(s => s.spriteName));
		Assert.Equal("daoshizi", Panel.mAbstract.spriteName);
		Assert.Equal(new[] { "nandaoshi_s", "nvdaoshi_s" }, Panel.mSelectSex.Select(s => s.spriteName));
		Assert.Equal(-29f, Panel.mSelectSex[1].transform.localPosition.x);

		Click("mNvPanel");
		Assert.False(Panel.mHalos[0].activeSelf);
		Assert.True(Panel.mHalos[1].activeSelf);
		Assert.Equal(new Color(1, 1, 1), Panel.mSelectSex[1].color);
		// The unchosen gender is greyed to 49/255 on each channel; the chosen one is white.
		Assert.Equal(new Color(49f / 255, 49f / 255, 49f / 255), Panel.mSelectSex[0].color);
	}

	[Fact]
	public void CreatingWithAFreeNameEntersTheGame()
	{
		StartSignedIn();
		Click("mSelectJob[1]");
		// The created name carries the zone tag before the typed text, so the expected name is
		// built the same way.
		string name = "【1区】" + Panel.mCreateNameLabel.text;
		Click("Create");
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null));
		Assert.Null(host.Find("UI Root/Windows/CreateCharacter"));
		InterMsg.InterGhost me = Global.mInterClient.mMainCharacter;
		Assert.Equal(name, me.mName);
		// Job button 1 gives job 101, and the default gender gives 200.
		Assert.Equal(101, me.mJob);
		Assert.Equal(200, me.mGender);
		Assert.Equal(1, me.mLevel);
		Assert.Equal(10001, me.mItems[0].mTypeID);
		Assert.Equal("新手村", Global.mInterClient.mMap.mName);
		Assert.Equal(new[] { name }, host.Login.mCharacters);
		lock (host.Game.Lock) Assert.Equal(name, (string)host.Game.State["characters"][0]["name"]);
	}

	[Fact]
	public void TakenNameShowsItsTipWhichClosesWithItsButton()
	{
		StartSignedIn();
		// Putting the offered name into the server's character list makes it taken before Create
		// is clicked.
		lock (host.Game.Lock) host.Game.State["characters"].AsArray().Add(new JsonObject { ["name"] = "【1区】" + Panel.mCreateNameLabel.text });
		Click("Create");
		Assert.True(host.WaitFor(() => Panel.mFailCreateTips.activeSelf));
		Assert.Equal("你输入的名字已被占用，请重新输入", Panel.mTipsTextLab.text);
		Click("mFailCreateTips/Close");
		Assert.False(Panel.mFailCreateTips.activeSelf);
		Assert.Null(Global.mInterClient.mMainCharacter);
	}

	[Fact]
	public void IllegalNameShowsItsTip()
	{
		StartSignedIn();
		Panel.mCreateNameLabel.text = "坏 名字!";
		Click("Create");
		Assert.True(host.WaitFor(() => Panel.mFailCreateTips.activeSelf));
		Assert.Equal("名字不能包含非法字符，请重新输入", Panel.mTipsTextLab.text);

		// A cleared field: an empty name is refused the same way.
		Click("mFailCreateTips/Close");
		Assert.Equal("ok", host.Execute("type UI Root/Windows/CreateCharacter/mCreateNameLabel"));
		Click("Create");
		Assert.True(host.WaitFor(() => Panel.mFailCreateTips.activeSelf));
		Assert.Equal("名字不能包含非法字符，请重新输入", Panel.mTipsTextLab.text);
		// Neither refused attempt created a character on the server.
		lock (host.Game.Lock) Assert.Empty(host.Game.State["characters"].AsArray());
	}

	[Fact]
	public void RefusedSessionShowsTheErrorAndSignsInAgain()
	{
		host.Account.Uid = "2002";
		host.Start();
		// With uid 2002, the test expects the session check to fail, an error tip, and a second
		// SDK login. The game server receives nothing.
		Assert.True(host.WaitFor(() => Logins() >= 2));
		Assert.Equal("认证服务器错误，请重新登录。", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
		Assert.Empty(host.Game.Received);
	}

	[Fact]
	public void UnreachableEndpointShowsNoResponse()
	{
		StartSignedIn();
		host.Web.Stop();
		// The web server is stopped first, so the endpoint check started by the account switch
		// cannot connect.
		host.Recieve.SwitchAccount();
		Assert.True(host.WaitFor(() => host.Find("UI Root/TipsLabel/Label") != null));
		Assert.Equal("登录服务器无响应，请检查网络", host.Find("UI Root/TipsLabel/Label").GetComponent<UILabel>().text);
	}

	[Fact]
	public void SessionIsValidWhileSignedInAndNotAfterLogout()
	{
		StartSignedIn();
		InterClient session = Global.mInterClient;
		int logins = Logins();
		host.Recieve.isSessionValid();
		host.Run(0.2f);
		// While signed in, the validity check starts no new login and keeps the same InterClient.
		Assert.Equal(logins, Logins());
		Assert.Same(session, Global.mInterClient);

		// After Logout, the same check signs in again. This gives one more SDK login, a second
		// Login line on the server and a new InterClient.
		host.Recieve.gameObject.SendMessage("Logout");
		host.Recieve.isSessionValid();
		Assert.True(host.WaitFor(() => Received("Login").Count == 2));
		Assert.Equal(logins + 1, Logins());
		Assert.NotSame(session, Global.mInterClient);
	}

	// ---- the game server's answers ----

	static JsonNode Ask(StreamReader reader, StreamWriter writer, JsonObject request)
	{
		writer.WriteLine(request.ToJsonString());
		// One request line and one reply line; ReadLine blocks until the reply arrives or the
		// receive timeout ends it.
		return JsonNode.Parse(reader.ReadLine());
	}

	static void WithServer(System.Action<StreamReader, StreamWriter> talk)
	{
		GameServer server = GameServer.Start(GameServer.DefaultDataFile);
		using (TcpClient client = new TcpClient(GameServer.Host, server.Port))
		{
			// Five seconds, so a missing reply fails the test instead of hanging it.
			client.ReceiveTimeout = 5000;
			StreamReader reader = new StreamReader(client.GetStream());
			StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
			talk(reader, writer);
		}
		server.Stop();
	}

	[Fact]
	public void ServerRefusesAWrongSession()
	{
		WithServer((reader, writer) =>
		{
			// The refusal must not end the connection, because the same stream then signs in with
			// the right session.
			JsonNode refused = Ask(reader, writer, new JsonObject { ["cmd"] = "Login", ["uid"] = "ch_1001", ["session"] = "other" });
			Assert.False((bool)refused["ok"]);
			JsonNode accepted = Ask(reader, writer, new JsonObject { ["cmd"] = "Login", ["uid"] = "ch_1001", ["session"] = "session-1001" });
			Assert.True((bool)accepted["ok"]);
			// The default data file holds no characters for this uid.
			Assert.Empty(accepted["characters"].AsArray());
		});
	}

	[Fact]
	public void ServerAnswersTheCreationErrors()
	{
		WithServer((reader, writer) =>
		{
			int Create(string name)
			{
				return (int)Ask(reader, writer, new JsonObject { ["cmd"] = "CreateCharacter", ["name"] = name, ["job"] = 100, ["sex"] = 200, ["extra"] = " " })["result"];
			}
			// 0 accepts a fresh name; the same name again gives 103, and a space or '!' gives 101.
			Assert.Equal(0, Create("【1区】张三Zed9"));
			Assert.Equal(103, Create("【1区】张三Zed9"));
			Assert.Equal(101, Create("【1区】张 三"));
			Assert.Equal(101, Create("【1区】张三!"));
		});
	}
}
