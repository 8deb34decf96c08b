using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AFEngine;
using InterMsg;
using LitJson;

/// <summary>
/// The client session (Global.mInterClient): the player's state and the requests to the game
/// server. Readers lock mItemDesp2, since the session fills it.
///
/// How it talks to the game server: TCP to config.serverIP:config.serverPort, one JSON object a line
/// each way.
/// - A request is a public method that calls Send(cmd, args); the server gets {"cmd":cmd, ...args}:
///       public void GetMailData(int index)
///       {
///           JsonData args = new JsonData();
///           args["index"] = index;
///           Send("GetMailData", args);      // args may be null: {"cmd":"GetMailData"}
///       }
/// - The server answers with a line of the same cmd (the answer to IconTalk(window, ...) has the cmd
///   "IconTalk." + window). A background thread reads the lines; Update, which UIMsgReceive calls
///   every frame, hands each one on the main thread to the handler registered for its cmd, one line
///   in the constructor:
///       mHandlers["GetMailData"] = OnGetMailData;   // void OnGetMailData(JsonData reply)
///   A line whose cmd has no handler is ignored.
/// - A handler keeps the data here (mMainCharacter, mItemDesp2...) or hands it to the open panel:
///       Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "GetEmailContent", data);
/// - A server push for AFEngine.MsgDispatch comes as {"cmd":"dispatch","id":N,"data":{...}} and is
///   delivered with MsgDispatch.Dispatch(N, data), data being a Dictionary<object, object> of its
///   members (numbers as int), as the listeners cast it.
/// </summary>
public class InterClient
{
	public InterGhost mMainCharacter;

	/// <summary>
	/// Item definitions by type id.
	/// </summary>
	public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();

	/// <summary>
	/// The map the player is on.
	/// </summary>
	public InterMap mMap = new InterMap();

	/// <summary>
	/// The handlers of the server's lines, by cmd.
	/// </summary>
	private Dictionary<string, Action<JsonData>> mHandlers = new Dictionary<string, Action<JsonData>>();

	private TcpClient mClient;
	private StreamReader mReader;
	private StreamWriter mWriter;

	/// <summary>
	/// Lines read by the background thread, waiting for Update.
	/// </summary>
	private Queue<string> mLines = new Queue<string>();

	/// <summary>
	/// The opened features waiting for their announcement: one plays at a time.
	/// </summary>
	private Queue<string> mNewFunctions = new Queue<string>();

	public InterClient()
	{
		mHandlers["Login"] = OnLogin;
		mHandlers["CreateCharacter"] = OnCreateCharacter;
		mHandlers["EnterGame"] = OnEnterGame;
		mHandlers["GetItemDesp"] = OnGetItemDesp;
		mHandlers["OpenMail"] = OnOpenMail;
		mHandlers["GetMailTitle"] = OnGetMailTitle;
		mHandlers["GetMailData"] = OnGetMailData;
		mHandlers["GetMailItem"] = OnGetMailItem;
		mHandlers["AddEmail"] = OnAddEmail;
		mHandlers["DeleteEmail"] = OnDeleteEmail;
		mHandlers["dispatch"] = OnDispatch;
		mHandlers["Bag"] = OnBag;
		mHandlers["ChangItem"] = OnChangItem;
		mHandlers["IconTalk.chibang"] = OnWing;
		mHandlers["ReqWingRefine"] = OnWingRefine;
		mHandlers["Titles"] = OnTitles;
		mHandlers["ChangeAttackMode"] = OnChangeAttackMode;
		mHandlers["VcoinShopList"] = OnVcoinShopList;
		mHandlers["LevelUp"] = OnLevelUp;
		mHandlers["NewFunction"] = OnNewFunction;
		mHandlers["NextFunction"] = OnNextFunction;
		mHandlers["InstanceCountdown"] = OnInstanceCountdown;
		mHandlers["Map"] = reply => Parser.SetMap(reply);
		mHandlers["Move"] = reply => Parser.MoveTo(reply);
		mHandlers["TaskList"] = reply => Parser.SetTaskList(reply);
		mHandlers["Dialog"] = reply => Parser.SetDialog(reply);
		mHandlers["IconTalk.meiriqiandao"] = ToPanel(UIMsgType.SHOWEVERYDAYPANEL);
		mHandlers["AchList"] = OnAchList;
		mHandlers["IconTalk.chongzhi"] = ToPanel(UIMsgType.OPENCHONGZHIPANEL);
		mHandlers["IconTalk.jfdh"] = ToPanel(UIMsgType.OPENCHONGZHIPANEL);
		mHandlers["IconTalk.jyhl"] = ToPanel(UIMsgType.SHOWJYPANEL);
	}

	/// <summary>
	/// The UI hub, where the answers for panels go.
	/// </summary>
	private static UIMsgReceive Hub
	{
		get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); }
	}

	/// <summary>
	/// The task and dialog parser, where the answers to talks go.
	/// </summary>
	private static XmlDataParse Parser
	{
		get { return UnityEngine.GameObject.Find("Game").GetComponent<XmlDataParse>(); }
	}

	/// <summary>
	/// Connects to the game server and starts reading its lines.
	/// </summary>
	public void Connect()
	{
		mClient = new TcpClient(config.serverIP, config.serverPort);
		mClient.NoDelay = true;
		NetworkStream stream = mClient.GetStream();
		mReader = new StreamReader(stream, new UTF8Encoding(false));
		mWriter = new StreamWriter(stream, new UTF8Encoding(false));
		mWriter.NewLine = "\n";
		mWriter.AutoFlush = true;
		Thread thread = new Thread(ReadLoop);
		thread.IsBackground = true;
		thread.Start();
	}

	/// <summary>
	/// Ends the connection; lines not yet handled are dropped.
	/// </summary>
	public void Close()
	{
		mClient.Close();
	}

	private void ReadLoop()
	{
		try
		{
			string line;
			while ((line = mReader.ReadLine()) != null)
			{
				lock (mLines)
				{
					mLines.Enqueue(line);
				}
			}
		}
		catch (IOException)
		{
			// closed
		}
		catch (ObjectDisposedException)
		{
			// closed
		}
	}

	/// <summary>
	/// Handles the lines that arrived since the last frame, in order (main thread), and starts the
	/// next feature's announcement once none plays.
	/// </summary>
	public void Update()
	{
		if (mNewFunctions.Count > 0 && !ShortcutBarController.ShowNewFunctionEffect)
		{
			Hub._DisplayGround._ShortcutBarController.ShowNewFunction(mNewFunctions.Dequeue());
		}
		while (true)
		{
			string line;
			lock (mLines)
			{
				if (mLines.Count == 0)
				{
					return;
				}
				line = mLines.Dequeue();
			}
			JsonData reply = JsonMapper.ToObject(line);
			Action<JsonData> handler;
			if (mHandlers.TryGetValue((string)reply["cmd"], out handler))
			{
				handler(reply);
			}
		}
	}

	private void Send(string cmd, JsonData args)
	{
		JsonData message = new JsonData();
		message["cmd"] = cmd;
		if (args != null)
		{
			foreach (string key in args.Keys)
			{
				message[key] = args[key];
			}
		}
		mWriter.WriteLine(message.ToJson());
	}

	// ---- sign-in, characters, entering the game ----

	/// <summary>
	/// Signs in with the channel's uid and session (from the SDK, checked by Recieve).
	/// </summary>
	public void Login(string uid, string session)
	{
		JsonData args = new JsonData();
		args["uid"] = uid;
		args["session"] = session;
		Send("Login", args);
	}

	/// <summary>
	/// {"ok":true,"characters":[names]}: an account without characters goes to the creation
	/// screen, one with characters to the selection screen. A refused sign-in goes back to the
	/// sign-in.
	/// </summary>
	private void OnLogin(JsonData reply)
	{
		if (!(bool)reply["ok"])
		{
			Global.mUIReceive.SendMessage("IsBackToLogin", false);
			return;
		}
		List<string> characters = Hub._LoginController.mCharacters;
		characters.Clear();
		foreach (JsonData name in reply["characters"])
		{
			characters.Add((string)name);
		}
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = characters.Count == 0 ? UIMsgType.CREATECHARACTERPANEL : UIMsgType.SELECTCHARACTERPANEL;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	public void CreateCharacter(string name, int job, int sex, string extra)
	{
		JsonData args = new JsonData();
		args["name"] = name;
		args["job"] = job;
		args["sex"] = sex;
		args["extra"] = extra;
		Send("CreateCharacter", args);
	}

	/// <summary>
	/// {"result":0} created, else the error code (101 illegal name, 103 name taken...), handed to
	/// the creation panel.
	/// </summary>
	private void OnCreateCharacter(JsonData reply)
	{
		int result = (int)reply["result"];
		if (result == 0)
		{
			Hub.SendToPanel(UIMsgType.CREATECHARACTERPANEL, "SuccessCreate", null);
		}
		else
		{
			Hub.SendToPanel(UIMsgType.CREATECHARACTERPANEL, "FailCreate", result);
		}
	}

	/// <summary>
	/// Enters the game with the account's character of that name.
	/// </summary>
	public void EnterGame(string name)
	{
		JsonData args = new JsonData();
		args["name"] = name;
		Send("EnterGame", args);
	}

	/// <summary>
	/// {"character":{...},"unreadMail":n}: the character's state, bag, map, cell, VIP time and opened
	/// features; the game starts: the avatar stands on its cell and the HUD shows, with its unread mail count.
	/// </summary>
	private void OnEnterGame(JsonData reply)
	{
		JsonData c = reply["character"];
		InterGhost ghost = new InterGhost();
		ghost.mName = (string)c["name"];
		ghost.mJob = (int)c["job"];
		ghost.mGender = (int)c["sex"];
		ghost.mLevel = (int)c["level"];
		ghost.mRebornLevel = (int)c["reborn"];
		ghost.mHp = (int)c["hp"];
		ghost.mMaxHp = (int)c["maxHp"];
		ghost.mGameMoney = (int)c["gold"];
		ghost.mVCoin = (int)c["vcoin"];
		ghost.mAttackMode = (int)c["attackMode"];
		ghost.mAllce = (int)c["combat"];
		ghost.mGuildName = (string)c["guild"];
		ReadBag(ghost, c["bag"]);
		ghost.mWingRefineAttributes = WingRefine(c["wingRefine"]);
		mMap.mName = (string)c["map"];
		mMainCharacter = ghost;
		UIMsgReceive.VIPTIME = (int)c["vip"];
		DisplayMap.mTarget = new DisplayObjectPlayer();
		DisplayMap.mTarget.mLogicPositionX = (int)c["x"];
		DisplayMap.mTarget.mLogicPositionY = (int)c["y"];
		List<string> functions = new List<string>();
		foreach (JsonData function in c["functions"])
		{
			functions.Add((string)function);
		}
		Hub.ShowDisplayGround(functions);
		SetUnreadMail((int)reply["unreadMail"]);
	}

	/// <summary>
	/// The HUD's count of unread mail; its mail button shows while there is unread mail.
	/// </summary>
	private static void SetUnreadMail(int count)
	{
		LeftTopController left = Hub._DisplayGround._LeftTopController;
		left.mEmailNumLab.text = count.ToString();
		left.SetButtonStatus(new Dictionary<string, bool> { { "EMail", count > 0 } });
	}

	/// <summary>
	/// The bag entries [{"pos","id","icon","count","flags"}] in place of the items held; the
	/// definitions not yet known are asked for, since the tooltip reads those of the worn items.
	/// </summary>
	private void ReadBag(InterGhost ghost, JsonData bag)
	{
		lock (ghost.mItems)
		{
			ghost.mItems.Clear();
			foreach (JsonData entry in bag)
			{
				InterItem item = new InterItem();
				item.mPosition = (int)entry["pos"];
				item.mTypeID = (int)entry["id"];
				item.mIconID = (int)entry["icon"];
				item.mZipNum = (int)entry["count"];
				item.mItemFlags = (int)entry["flags"];
				ghost.mItems[item.mPosition] = item;
				if (!mItemDesp2.ContainsKey(item.mTypeID))
				{
					GetItemDesp(item.mTypeID, string.Empty);
				}
			}
		}
	}

	// ---- items ----

	/// <summary>
	/// {"gold","vcoin","bag"}: the bag, gold and ingots after the server changed them.
	/// </summary>
	private void OnBag(JsonData reply)
	{
		mMainCharacter.mGameMoney = (int)reply["gold"];
		mMainCharacter.mVCoin = (int)reply["vcoin"];
		ReadBag(mMainCharacter, reply["bag"]);
	}

	/// <summary>
	/// Asks for the definition of an item, by type id or (type id 0) by name.
	/// </summary>
	public void GetItemDesp(int typeId, string name)
	{
		JsonData args = new JsonData();
		args["id"] = typeId;
		args["name"] = name;
		Send("GetItemDesp", args);
	}

	/// <summary>
	/// {"item":{"id","name","icon","quality","stats":{...}}}; the server does not answer for
	/// unknown items.
	/// </summary>
	private void OnGetItemDesp(JsonData reply)
	{
		JsonData item = reply["item"];
		JsonData stats = item["stats"];
		InterItemDef def = new InterItemDef();
		def.mTypeID = (int)item["id"];
		def.mName = (string)item["name"];
		def.mIconID = (int)item["icon"];
		def.mQuality = (int)item["quality"];
		def.mComatEffectiveness = Stat(stats, "combat");
		def.mDCMax = Stat(stats, "dcMax");
		def.mMCMax = Stat(stats, "mcMax");
		def.mSCMax = Stat(stats, "scMax");
		def.mMaxHp = Stat(stats, "maxHp");
		def.mACMax = Stat(stats, "acMax");
		def.mMACMax = Stat(stats, "macMax");
		lock (mItemDesp2)
		{
			mItemDesp2[def.mTypeID] = def;
		}
	}

	/// <summary>
	/// A stat of an item definition; 0 when the item has none.
	/// </summary>
	private static int Stat(JsonData stats, string key)
	{
		return LoginController.JsonDataContainsKey(stats, key) ? (int)stats[key] : 0;
	}

	// ---- mail ----

	/// <summary>
	/// Asks for the player's mail list.
	/// </summary>
	public void OpenMail()
	{
		Send("OpenMail", null);
	}

	/// <summary>
	/// {"mails":[{"index","mailtime","content_type","istate"}]}, to the mail panel's LoadEmail.
	/// </summary>
	private void OnOpenMail(JsonData reply)
	{
		List<Dictionary<string, int>> mails = new List<Dictionary<string, int>>();
		foreach (JsonData mail in reply["mails"])
		{
			mails.Add(IntFields(mail));
		}
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "LoadEmail", mails);
	}

	public void GetMailTitle(int index)
	{
		Send("GetMailTitle", MailIndex(index));
	}

	/// <summary>
	/// {"index","istate","strTitle"} (istate 100: no such mail), to GetEmailTitle.
	/// </summary>
	private void OnGetMailTitle(JsonData reply)
	{
		Dictionary<string, object> title = new Dictionary<string, object>();
		title["index"] = (int)reply["index"];
		title["istate"] = (int)reply["istate"];
		title["strTitle"] = (string)reply["strTitle"];
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "GetEmailTitle", title);
	}

	/// <summary>
	/// Reads a mail (the server marks it read).
	/// </summary>
	public void GetMailData(int index)
	{
		Send("GetMailData", MailIndex(index));
	}

	/// <summary>
	/// {"index","istate","strContent","items":[{"type_id","num"}]} (istate 100: no such mail), to
	/// GetEmailContent.
	/// </summary>
	private void OnGetMailData(JsonData reply)
	{
		List<Dictionary<string, int>> items = new List<Dictionary<string, int>>();
		foreach (JsonData item in reply["items"])
		{
			items.Add(IntFields(item));
		}
		Dictionary<string, object> content = new Dictionary<string, object>();
		content["index"] = (int)reply["index"];
		content["istate"] = (int)reply["istate"];
		content["strContent"] = (string)reply["strContent"];
		content["items"] = items;
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "GetEmailContent", content);
	}

	/// <summary>
	/// Claims the attachment of a mail.
	/// </summary>
	public void GetMailItem(int index)
	{
		Send("GetMailItem", MailIndex(index));
	}

	/// <summary>
	/// {"openstate" (100 claimed),"index","mailnewstate"}, to SuccessLingqu.
	/// </summary>
	private void OnGetMailItem(JsonData reply)
	{
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "SuccessLingqu", IntFields(reply));
	}

	/// <summary>
	/// Push of a new mail {"index","content_type","strTitle"}, to AddEmail; the HUD counts one more
	/// unread mail.
	/// </summary>
	private void OnAddEmail(JsonData reply)
	{
		int unread;
		int.TryParse(Hub._DisplayGround._LeftTopController.mEmailNumLab.text, out unread);
		SetUnreadMail(unread + 1);
		Dictionary<string, object> mail = new Dictionary<string, object>();
		mail["index"] = (int)reply["index"];
		mail["content_type"] = (int)reply["content_type"];
		mail["strTitle"] = (string)reply["strTitle"];
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "AddEmail", mail);
	}

	/// <summary>
	/// Push of deleted mail {"index":[indexes]}, to DeleteEmail.
	/// </summary>
	private void OnDeleteEmail(JsonData reply)
	{
		List<int> indexes = new List<int>();
		foreach (JsonData index in reply["index"])
		{
			indexes.Add((int)index);
		}
		Dictionary<string, object> deleted = new Dictionary<string, object>();
		deleted["index"] = indexes;
		Hub.SendToPanel(UIMsgType.SHOWEMAILPANEL, "DeleteEmail", deleted);
	}

	private static JsonData MailIndex(int index)
	{
		JsonData args = new JsonData();
		args["index"] = index;
		return args;
	}

	/// <summary>
	/// The number fields of a JSON object, by key.
	/// </summary>
	private static Dictionary<string, int> IntFields(JsonData data)
	{
		Dictionary<string, int> fields = new Dictionary<string, int>();
		foreach (string key in data.Keys)
		{
			if (data[key].IsInt)
			{
				fields[key] = (int)data[key];
			}
		}
		return fields;
	}

	// ---- feature commands and pushes ----

	/// <summary>
	/// Runs a feature command of the server script, e.g. ("AchieveWindow", "", "100") when the
	/// achievement window opens. The answer, if any, comes as "IconTalk." + name.
	/// </summary>
	public void IconTalk(string name, string param, string code)
	{
		JsonData args = new JsonData();
		args["window"] = name;
		args["param"] = param;
		args["code"] = code;
		Send("IconTalk", args);
	}

	/// <summary>
	/// The listeners get the data as a Dictionary&lt;object, object&gt; of its members, numbers as int.
	/// </summary>
	private void OnDispatch(JsonData reply)
	{
		Dictionary<object, object> data = new Dictionary<object, object>();
		foreach (string key in reply["data"].Keys)
		{
			JsonData value = reply["data"][key];
			data[key] = value.IsInt ? (object)(int)value : value;
		}
		MsgDispatch.Dispatch((int)reply["id"], data);
	}

	/// <summary>
	/// {"titles":{"id":{"state":n}},"used":[ids],"attrs":{"name":n}}: the player's titles (state bit
	/// 1 worn), the worn ones and the bonuses all of them add. Sent on entering the game and before
	/// each title push.
	/// </summary>
	private void OnTitles(JsonData reply)
	{
		mMainCharacter.mTitleDic.Clear();
		foreach (string id in reply["titles"].Keys)
		{
			Dictionary<object, object> title = new Dictionary<object, object>();
			title["state"] = (int)reply["titles"][id]["state"];
			mMainCharacter.mTitleDic[int.Parse(id)] = title;
		}
		mMainCharacter.mUsedTitles = new short[reply["used"].Count];
		for (int i = 0; i < reply["used"].Count; i++)
		{
			mMainCharacter.mUsedTitles[i] = (short)(int)reply["used"][i];
		}
		mMainCharacter.mTitleAttributeDic.Clear();
		foreach (string name in reply["attrs"].Keys)
		{
			mMainCharacter.mTitleAttributeDic[name] = (int)reply["attrs"][name];
		}
	}

	/// <summary>
	/// {"method","msg"}: the server's answer for a method of the open panel, in the string that method
	/// parses: the daily sign-in's SetData (the grid) or ButtonState (a cell's claim); the recharge
	/// panel's Init "#cash_ingots#?" (the exchange ratio) and InitRing "itemId_typeId:owner?" when it
	/// opens (IconTalk "chongzhi"), Gift "claimable:next?" and, after a claim, SetBT (IconTalk "jfdh");
	/// the JY packs' SetDate "items#state_id;...?" when they open and ButtonDate "index?" after a claim.
	/// </summary>
	private static Action<JsonData> ToPanel(int openCode)
	{
		return reply => Hub.SendToPanel(openCode, (string)reply["method"], (string)reply["msg"]);
	}

	/// <summary>
	/// {"list":{"id":{"state","exp"}}}: the character's achievements (bit 1 of state completed, 2
	/// claimed), sent on entering the game and, for the changed one, before each achievement push.
	/// </summary>
	private void OnAchList(JsonData reply)
	{
		lock (mMainCharacter.mAchList)
		{
			foreach (string id in reply["list"].Keys)
			{
				JsonData ach = reply["list"][id];
				mMainCharacter.mAchList[int.Parse(id)] = new Dictionary<object, object> { { "state", (int)ach["state"] }, { "exp", (int)ach["exp"] } };
			}
		}
	}

	// ---- requests of the panels ----

	/// <summary>
	/// Sets the PK mode, 100..105.
	/// </summary>
	public void ChangeAttackMode(int mode)
	{
		JsonData args = new JsonData();
		args["mode"] = mode;
		Send("ChangeAttackMode", args);
	}

	/// <summary>
	/// {"mode"}: the server set the PK mode; the HUD shows it.
	/// </summary>
	private void OnChangeAttackMode(JsonData reply)
	{
		mMainCharacter.mAttackMode = (int)reply["mode"];
		Hub._DisplayGround.ShowAttackMode(mMainCharacter.mAttackMode);
	}

	/// <summary>
	/// Asks for the ingot shop list.
	/// </summary>
	public void VcoinShopList(int param1, int param2)
	{
		JsonData args = new JsonData();
		args["param1"] = param1;
		args["param2"] = param2;
		Send("VcoinShopList", args);
	}

	/// <summary>
	/// {"items":[{"id","price"}]}: opens the mall with the list (the mall is not among the
	/// project's panels, so the hub takes it without one).
	/// </summary>
	private void OnVcoinShopList(JsonData reply)
	{
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.SHOWMALLPANEL;
		msg.param = reply["items"];
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// Push {"level"}: the character reached the level; the HUD's status corner shows it and the
	/// shortcut bar unlocks what opens by level (guild, ranking).
	/// </summary>
	private void OnLevelUp(JsonData reply)
	{
		mMainCharacter.mLevel = (int)reply["level"];
		Hub._DisplayGround._LeftTopController.start();
		Hub._DisplayGround._ShortcutBarController.UpdateLocalButtonActive();
	}

	/// <summary>
	/// Push {"icon"}: a feature opened (技能系统, 翅膀系统...); the shortcut bar announces it after
	/// those before it (Update).
	/// </summary>
	private void OnNewFunction(JsonData reply)
	{
		mNewFunctions.Enqueue((string)reply["icon"]);
	}

	/// <summary>
	/// {"icon","msg","detail"}: the next feature to open (on entering the game and after each feature
	/// opens); the shortcut bar's tip shows it.
	/// </summary>
	private void OnNextFunction(JsonData reply)
	{
		Hub._DisplayGround._ShortcutBarController.ReadyNewFunction((string)reply["icon"], (string)reply["msg"], (string)reply["detail"]);
	}

	/// <summary>
	/// Push {"limittime","msg"}: an instance's countdown (limit 0 removes it).
	/// </summary>
	private void OnInstanceCountdown(JsonData reply)
	{
		Dictionary<object, object> data = new Dictionary<object, object>();
		data["limittime"] = (int)reply["limittime"];
		data["msg"] = (string)reply["msg"];
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)MessageType.H_INSTANCE_COUNTDOWN;
		msg.param = data;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// The tooltip text of an item, in the server's markup (&lt;font color='#..'&gt;, &lt;br&gt;) with the
	/// colour keys of coordinate.I_Color: the name in its quality colour, then the fields of its
	/// definition, each with its difference to the other item (green more, red less) when one is
	/// given. The flags, value, job and target add nothing here.
	/// </summary>
	public string ItemTip(InterItem item, InterItemDef itemDef, InterItem otherItem, InterItemDef otherDef, bool flag1, bool flag2, bool flag3, int value, int job, int targetId)
	{
		string[] qualityColors = { "ffffff", "00a2ff", "c000ff", "ffd700", "ff8000", "ff0000" };
		string[] names = { "战斗力", "攻击", "魔法", "道术", "生命", "防御", "魔御" };
		int[] mine = TipFields(itemDef);
		int[] other = otherDef != null ? TipFields(otherDef) : null;
		string tip = TipFont(qualityColors[itemDef.mQuality], itemDef.mName) + "<br>";
		for (int i = 0; i < names.Length; i++)
		{
			if (mine[i] == 0 && (other == null || other[i] == 0))
			{
				continue;
			}
			tip += TipFont("i_domain_base", names[i] + "：") + TipFont(i == 0 ? "i_power" : "i_value_base", mine[i].ToString());
			if (other != null && mine[i] != other[i])
			{
				tip += mine[i] > other[i] ? TipFont("i_need_ok", " +" + (mine[i] - other[i])) : TipFont("i_need_fail", " -" + (other[i] - mine[i]));
			}
			tip += "<br>";
		}
		return tip;
	}

	private static int[] TipFields(InterItemDef def)
	{
		return new int[] { def.mComatEffectiveness, def.mDCMax, def.mMCMax, def.mSCMax, def.mMaxHp, def.mACMax, def.mMACMax };
	}

	private static string TipFont(string color, string text)
	{
		return "<font color='#" + color + "'>" + text + "</font>";
	}

	/// <summary>
	/// Claims the reward of a completed achievement; the server answers with the change (push 6144).
	/// </summary>
	public void ReqAchGift(int achId)
	{
		JsonData args = new JsonData();
		args["id"] = achId;
		Send("ReqAchGift", args);
	}

	// ---- the wing panel ----

	/// <summary>
	/// {"type","msg"}, the answer of IconTalk("chibang", ...): to the wing panel's RefreshData(type,
	/// msg) through the hub (WINGPANEL, the type as msgDirection).
	/// </summary>
	private void OnWing(JsonData reply)
	{
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.WINGPANEL;
		msg.msgDirection = (int)reply["type"];
		msg.param = (string)reply["msg"];
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// {"level","hp","attack","mac","ac","dod","acc","cr","luck"}; a level below 0 while the wing
	/// cannot be refined.
	/// </summary>
	private static WingRefineAttributes WingRefine(JsonData r)
	{
		WingRefineAttributes a = new WingRefineAttributes();
		a.mRefineLevel = (int)r["level"];
		a.mHP = (int)r["hp"];
		a.mAttack = (int)r["attack"];
		a.mMac = (int)r["mac"];
		a.mAc = (int)r["ac"];
		a.mDod = (int)r["dod"];
		a.mAcc = (int)r["acc"];
		a.mCr = (int)r["cr"];
		a.mLuck = (int)r["luck"];
		return a;
	}

	public void ReqWingRefine()
	{
		Send("ReqWingRefine", null);
	}

	/// <summary>
	/// {"refine":{...}}: the new refine level and attributes (the push 6405 follows).
	/// </summary>
	private void OnWingRefine(JsonData reply)
	{
		mMainCharacter.mWingRefineAttributes = WingRefine(reply["refine"]);
	}

	public void ReqComposeRefineStone(int targetItemId, int useLucky)
	{
		JsonData args = new JsonData();
		args["id"] = targetItemId;
		args["lucky"] = useLucky;
		Send("ReqComposeRefineStone", args);
	}


	/// <summary>
	/// Uses or wears the bag item at pos; the server answers with the bag ("Bag").
	/// </summary>
	public void BagUseItem(int pos, int typeId, int count)
	{
		JsonData args = new JsonData();
		args["pos"] = pos;
		args["id"] = typeId;
		args["count"] = count;
		Send("BagUseItem", args);
	}

	/// <summary>
	/// {"id"}: an item better than the worn one entered the bag; the popup offers to wear it.
	/// </summary>
	private void OnChangItem(JsonData reply)
	{
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = UIMsgType.ADDCHANGITEMTIPS;
		msg.param = (int)reply["id"];
		Global.mUIReceive.SendMessage("uiToui", msg);
	}

	/// <summary>
	/// Runs an "event:" link of a dialog or panel on the server; it answers with a "Dialog", a
	/// "TaskList" or a "Move".
	/// </summary>
	public void Talk(string link)
	{
		JsonData args = new JsonData();
		args["link"] = link;
		Send("Talk", args);
	}
}
