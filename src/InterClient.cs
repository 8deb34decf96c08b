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
///   delivered with MsgDispatch.Dispatch(N, data), data being the JsonData.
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
	}

	/// <summary>
	/// The UI hub, where the answers for panels go.
	/// </summary>
	private static UIMsgReceive Hub
	{
		get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); }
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
	/// Handles the lines that arrived since the last frame, in order (main thread).
	/// </summary>
	public void Update()
	{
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
	/// {"character":{...}}: the character's state, bag and map.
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
		foreach (JsonData entry in c["bag"])
		{
			InterItem item = new InterItem();
			item.mPosition = (int)entry["pos"];
			item.mTypeID = (int)entry["id"];
			item.mIconID = (int)entry["icon"];
			item.mZipNum = (int)entry["count"];
			item.mItemFlags = (int)entry["flags"];
			ghost.mItems[item.mPosition] = item;
		}
		mMap.mName = (string)c["map"];
		mMainCharacter = ghost;
	}

	// ---- items ----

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
	/// Push of a new mail {"index","content_type","strTitle"}, to AddEmail.
	/// </summary>
	private void OnAddEmail(JsonData reply)
	{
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

	private void OnDispatch(JsonData reply)
	{
		MsgDispatch.Dispatch((int)reply["id"], reply["data"]);
	}

	// ---- requests of the panels, filled by the issue of each panel ----

	/// <summary>
	/// Sets the PK mode, 100..105.
	/// </summary>
	public void ChangeAttackMode(int mode)
	{
	}

	/// <summary>
	/// Asks for the ingot shop list.
	/// </summary>
	public void VcoinShopList(int param1, int param2)
	{
	}

	/// <summary>
	/// The tooltip text of an item, compared with another one.
	/// </summary>
	public string ItemTip(InterItem item, InterItemDef itemDef, InterItem otherItem, InterItemDef otherDef, bool flag1, bool flag2, bool flag3, int value, int job, int targetId)
	{
		return string.Empty;
	}

	/// <summary>
	/// Claims the reward of an achievement.
	/// </summary>
	public void ReqAchGift(int achId)
	{
	}

	public void ReqWingRefine()
	{
	}

	public void ReqComposeRefineStone(int targetItemId, int useLucky)
	{
	}


	/// <summary>
	/// Uses or wears the bag item at pos.
	/// </summary>
	public void BagUseItem(int pos, int typeId, int count)
	{
	}
}
