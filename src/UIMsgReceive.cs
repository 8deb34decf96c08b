using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI message hub, on the UI root (Global.mUIReceive). uiToui opens a panel (an instance of the
/// prefab registered in Resources, under Windows) and hands it the message's param, closes it,
/// brings it to the front on CHANGEUIDEPTH, and hands the download notices of Global.netload (the
/// *_ICONLOAD codes, param = the path) to the open panel's icon method, tells the open task panel
/// that the tasks changed (UPDATETASKUI), shows the better items one popup at a time, and starts
/// the game session on U3D_DOLOGIN. When the game starts it shows the in-game HUD
/// (ShowDisplayGround) and hands the HUD its codes. Other codes (such as those of screens that are
/// not in the project) are ignored.
/// </summary>
public class UIMsgReceive : MonoBehaviour
{
	/// <summary>
	/// One panel prefab and its codes: openCode instantiates it once and sends msg.param to its
	/// dataMethod, closeCode destroys it, iconCode sends the downloaded path to its iconMethod. A
	/// panel with a talk asks the game server for its data when it opens (IconTalk(talk, "", "100")).
	/// </summary>
	private class Panel
	{
		public int openCode;
		public int closeCode;
		public string path;
		public string dataMethod;
		public int iconCode;
		public string iconMethod;
		public string talk;

		public Panel(int openCode, int closeCode, string path, string dataMethod = null, int iconCode = -1, string iconMethod = null, string talk = null)
		{
			this.openCode = openCode;
			this.closeCode = closeCode;
			this.path = path;
			this.dataMethod = dataMethod;
			this.iconCode = iconCode;
			this.iconMethod = iconMethod;
			this.talk = talk;
		}
	}

	/// <summary>
	/// The panels. A new panel is one row here; its prefab is registered under
	/// "GameController/Prefab/Panel/" + its name.
	/// </summary>
	private static readonly Panel[] Panels =
	{
		new Panel(UIMsgType.ADDEQUIPTIPS, UIMsgType.CLOSEEQUIPTIPS, "GameController/Prefab/Panel/EquipTips", "ShowEquipTips"),
		new Panel(UIMsgType.SHOWEVERYDAYPANEL, UIMsgType.QUITEVERYDAYPANEL, "GameController/Prefab/Panel/EveryDay", null, UIMsgType.SIGNIN_ICONLOAD, "Update_Icon"),
		new Panel(UIMsgType.SHOWJYPANEL, UIMsgType.QUITJYPANEL, "GameController/Prefab/Panel/JYGift", null, UIMsgType.JYGIFT_ICONLOAD, "Update_Icon", "jyhl"),
		new Panel(UIMsgType.OPENCHONGZHIPANEL, UIMsgType.CLOSECHONGZHIPANEL, "GameController/Prefab/Panel/ChongZhi", null, UIMsgType.CHONGZHI_ICONLOAD, "Update_Icon", "chongzhi"),
		new Panel(UIMsgType.SHOWTASKPANEL, UIMsgType.QUITTASKPANEL, "GameController/Prefab/Panel/TaskPanel"),
		new Panel(UIMsgType.SHOWTRANSFERPANEL, UIMsgType.QUITTRANSFERPANEL, "GameController/Prefab/Panel/TransferPanel"),
		new Panel(UIMsgType.CREATECHARACTERPANEL, UIMsgType.QUITCREATECHARACTERPANEL, "GameController/Prefab/Panel/CreateCharacter"),
		new Panel(UIMsgType.ADDCHANGITEMTIPS, UIMsgType.CLOSECHANGITEMTIPS, "GameController/Prefab/Panel/ChangItemTips", "AddChangItemTip", UIMsgType.SHOWCHANGITEM, "Update_RoleIcon"),
		new Panel(UIMsgType.ADDTASKTIPS, UIMsgType.CLOSETASKTIPS, "GameController/Prefab/Panel/TaskTips", "AddTaskTips"),
		new Panel(UIMsgType.SHOWWINGPANEL, UIMsgType.QUITWINGPANEL, "GameController/Prefab/Panel/Wing", null, UIMsgType.WINGPANEL_ICONLOAD, "Update_WingIcon"),
		new Panel((int)UIMessageDef.UI_ATTRIBUTE, UIMsgType.QUITROLEPANEL, "GameController/Prefab/Panel/TitlePanel"),
		new Panel((int)InterMsg.MessageType.H_INSTANCE_COUNTDOWN, UIMsgType.FBCOUNTSTOP, "GameController/Prefab/Panel/FBCOUNTTIME", "setData"),
		new Panel(UIMsgType.PKCOUNTSTART, UIMsgType.PKCOUNTSTOP, "GameController/Prefab/Panel/PKCOUNTTIME", "setData"),
		new Panel(UIMsgType.SHOWSUCCESSPANEL, UIMsgType.QUITSUCCESSPANEL, "GameController/Prefab/Panel/AchieveSystem"),
		new Panel(UIMsgType.SHOWEMAILPANEL, UIMsgType.QUITEMAILPANEL, "GameController/Prefab/Panel/Email"),
	};

	/// <summary>
	/// The in-game HUD's prefab.
	/// </summary>
	private const string DisplayGroundPath = "GameController/Prefab/DisplayGround";

	/// <summary>
	/// The guessing countdown starts the duel countdown (PKCOUNTSTART) with 8 s left: its digits
	/// count those seconds.
	/// </summary>
	private const int PKCountSeconds = 8;

	/// <summary>
	/// The in-game HUD, once the game has started (ShowDisplayGround).
	/// </summary>
	[NonSerialized]
	public DisplayGround _DisplayGround;

	/// <summary>
	/// The NPC dialogs (DialogController and the special one): one is shown by SHOWDIALOGPANEL (the
	/// special one when its param is true, for the NPCs the server marks so, and by
	/// UI_SPECIALDLG_DIALOG), both are hidden by QUITDIALOGPANEL and UI_DLG_CLOSE. The shortcut bar
	/// closes them before a new feature's announcement.
	/// </summary>
	public GameObject _dialogController;
	public GameObject _dialogControllerSpecial;

	/// <summary>
	/// The HUD's chat corner.
	/// </summary>
	public ChatMessage _ChatMessage
	{
		get { return _DisplayGround._ChatMessage; }
	}

	/// <summary>
	/// The task state, on the "Game" object.
	/// </summary>
	public XmlDataParse _xmlDataParse
	{
		get { return GameObject.Find("Game").GetComponent<XmlDataParse>(); }
	}

	/// <summary>
	/// z distance between stacked panels; the later one is nearer the camera, so in front.
	/// </summary>
	private const float PanelStepZ = 100f;

	/// <summary>
	/// Parent of the opened panels.
	/// </summary>
	public Transform Windows;

	/// <summary>
	/// Atlas of the shared item sprites, such as the loading ring "yuanl".
	/// </summary>
	public UIAtlas ItemAtlas;

	/// <summary>
	/// The loading spinner, shown while a request is on its way.
	/// </summary>
	public GameObject JiaZai;

	/// <summary>
	/// The VIP time left; more than 0 while the player is a VIP.
	/// </summary>
	public static int VIPTIME;

	/// <summary>
	/// The sign-in controller, on the "Login" object.
	/// </summary>
	public LoginController _LoginController
	{
		get { return GameObject.Find("Login").GetComponent<LoginController>(); }
	}

	/// <summary>
	/// Atlas of the quality glow frames ("蓝_00000" ... "红_00003").
	/// </summary>
	public UIAtlas Res_ItemEffect;

	/// <summary>
	/// The item tooltip, a scene object that the panels showing items open with its Init.
	/// </summary>
	public ItemTipPanel itemTipPanel;

	/// <summary>
	/// The HUD as the mail panel reaches it (its status corner holds the unread mail count).
	/// </summary>
	public DisplayGround Rotary
	{
		get { return _DisplayGround; }
	}

	/// <summary>
	/// The little map, which the mail panel tells that the activity list changed.
	/// </summary>
	public LittleMap littleMap;

	/// <summary>
	/// Open panels from back to front, with their instances and the prefab's z.
	/// </summary>
	private List<Panel> mOpen = new List<Panel>();
	private Dictionary<Panel, GameObject> mInstances = new Dictionary<Panel, GameObject>();
	private Dictionary<Panel, float> mBaseZ = new Dictionary<Panel, float>();

	/// <summary>
	/// The better items that wait for the better-equipment popup to close.
	/// </summary>
	private Queue<object> mChangItems = new Queue<object>();

	void Awake()
	{
		Global.mUIReceive = gameObject;
	}

	/// <summary>
	/// Handles the game server's answers that arrived since the last frame.
	/// </summary>
	void Update()
	{
		if (Global.mInterClient != null)
		{
			Global.mInterClient.Update();
		}
	}

	/// <summary>
	/// The equipment layout coordinates (coordinate, beside the hub) are loaded once the UI is up.
	/// </summary>
	void Start()
	{
		GetComponent<coordinate>().LoadEquipInside();
	}

	public void uiToui(InterSource.Msgparam msg)
	{
		// Panels that destroyed themselves are no longer open.
		mOpen.RemoveAll(p => mInstances[p] == null);

		if (msg.msgType == (int)InterMsg.MsgType.U3D_DOLOGIN)
		{
			SignIn((Dictionary<string, string>)msg.param);
			return;
		}
		if (msg.msgType == UIMsgType.CHANGEUIDEPTH && msg.param is GameObject)
		{
			Raise((GameObject)msg.param);
			return;
		}
		if (msg.msgType == UIMsgType.SHOWEVERYDAYPANEL)
		{
			// The sign-in panel's grid comes with the server's answer (a frame later at the soonest,
			// after the panel's Start).
			Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "100");
		}
		if (msg.msgType == UIMsgType.ITEMTIPPANEL_ICONLOAD)
		{
			itemTipPanel.UpdataTipIcon((string)msg.param);
		}
		switch (msg.msgType)
		{
			case UIMsgType.SHORTCUTBAR:
				_DisplayGround._ShortcutBarController.ShowPanel(msg.msgDirection);
				return;
			case UIMsgType.HIDELIFTTOP:
			case UIMsgType.UNHIDELIFTTOP:
				_DisplayGround._LeftTopController.HideRolePanel(msg.msgType == UIMsgType.HIDELIFTTOP);
				return;
			case UIMsgType.CHANGELETFTOPBG:
				_DisplayGround._LeftTopController.RebornlevelUp();
				return;
			case UIMsgType.SETLEFTACTIVITYLIST:
				_DisplayGround._LeftTopController.SetButtonStatus((Dictionary<string, bool>)msg.param);
				return;
			case UIMsgType.LEFTJOYSTICK:
			case UIMsgType.RIGHTJOYSTICK:
				_DisplayGround._GamePanelController.SendMessage("ChangJoystaic", msg.msgType == UIMsgType.LEFTJOYSTICK);
				return;
			case UIMsgType.PLAYER_TRANSACTION:
				_DisplayGround._GamePanelController.ShowTransactionIcon(msg.param);
				return;
			case UIMsgType.PKCOUNTSTART:
				msg.param = PKCountSeconds;
				break;
			case UIMsgType.SHOWDIALOGPANEL:
				if (true.Equals(msg.param))
				{
					goto case (int)UIMessageDef.UI_SPECIALDLG_DIALOG;
				}
				_dialogControllerSpecial.SetActive(false);
				_dialogController.SetActive(true);
				_dialogController.SendMessage("CleanData");
				_dialogController.SendMessage("StartInsertData");
				return;
			case (int)UIMessageDef.UI_SPECIALDLG_DIALOG:
				_dialogController.SetActive(false);
				_dialogControllerSpecial.SetActive(true);
				_dialogControllerSpecial.SendMessage("StartInsertData");
				return;
			case UIMsgType.ADDCHANGITEMTIPS:
				// One better item at a time: one that comes while the popup shows waits for its close.
				if (ChatMessage.isChangItem)
				{
					mChangItems.Enqueue(msg.param);
					return;
				}
				ChatMessage.isChangItem = true;
				break;
			case UIMsgType.UPDATETASKUI:
				SendToPanel(UIMsgType.SHOWTASKPANEL, "UpdateTaskUI", null);
				return;
			case UIMsgType.UPDATEDIALOGUI:
				_dialogController.SendMessage("UpdateDialogUI");
				return;
			case UIMsgType.QUITDIALOGPANEL:
			case (int)UIMessageDef.UI_DLG_CLOSE:
				_dialogController.SetActive(false);
				_dialogControllerSpecial.SetActive(false);
				return;
			case (int)UIMessageDef.UI_WING:
				uiToui(new InterSource.Msgparam { msgType = UIMsgType.SHOWWINGPANEL });
				return;
			case UIMsgType.WINGPANEL:
				// RefreshData takes two arguments: the kind of data comes as msgDirection.
				foreach (Panel panel in mOpen)
				{
					if (panel.openCode == UIMsgType.SHOWWINGPANEL)
					{
						mInstances[panel].GetComponent<Wing>().RefreshData(msg.msgDirection, (string)msg.param);
					}
				}
				return;
		}
		foreach (Panel panel in Panels)
		{
			if (msg.msgType == panel.openCode)
			{
				Open(panel, msg.param);
			}
			else if (msg.msgType == panel.closeCode)
			{
				Close(panel);
			}
			else if (msg.msgType == panel.iconCode && mOpen.Contains(panel))
			{
				mInstances[panel].SendMessage(panel.iconMethod, msg.param);
			}
		}
		if (msg.msgType == UIMsgType.CLOSECHANGITEMTIPS && mChangItems.Count > 0)
		{
			uiToui(new InterSource.Msgparam { msgType = UIMsgType.ADDCHANGITEMTIPS, param = mChangItems.Dequeue() });
		}
	}

	/// <summary>
	/// Sends method(arg) to the open panel of openCode, e.g. a game server's answer for it; nothing
	/// when that panel is not open. The panel may open and close panels meanwhile.
	/// </summary>
	public void SendToPanel(int openCode, string method, object arg)
	{
		foreach (Panel panel in mOpen.ToArray())
		{
			if (panel.openCode == openCode && mInstances[panel] != null)
			{
				mInstances[panel].SendMessage(method, arg);
			}
		}
	}

	/// <summary>
	/// U3D_DOLOGIN (from Recieve, once the SDK's session is checked): a new session with the game
	/// server, signed in with the channel's uid and session. Its answer opens the creation screen or
	/// the selection screen (SELECTCHARACTERPANEL, a screen not in the project: no panel takes it).
	/// </summary>
	private void SignIn(Dictionary<string, string> account)
	{
		Global.mInterClient = new InterClient();
		Global.mInterClient.Connect();
		Global.mInterClient.Login(account["uid"], account["sessionId"]);
	}

	/// <summary>
	/// The answer of Recieve.isSessionValid (and of a refused sign-in): with a valid session the
	/// game goes on; otherwise the game session ends and the sign-in starts again.
	/// </summary>
	void IsBackToLogin(bool sessionValid)
	{
		if (sessionValid)
		{
			return;
		}
		if (Global.mInterClient != null)
		{
			Global.mInterClient.Close();
		}
		FindObjectOfType<Recieve>().Login();
	}

	/// <summary>
	/// Closes the panel whose close button was touched (the one holding UICamera.hoveredObject), else
	/// the panel in front. gc_clean is the flag of the close messages; nothing here uses it.
	/// </summary>
	public void PanelOut(bool gc_clean)
	{
		mOpen.RemoveAll(p => mInstances[p] == null);
		if (mOpen.Count > 0)
		{
			GameObject touched = UICamera.hoveredObject;
			Panel panel = mOpen.FindLast(p => touched != null && touched.transform.IsChildOf(mInstances[p].transform));
			Close(panel ?? mOpen[mOpen.Count - 1]);
		}
	}

	/// <summary>
	/// Shows the in-game HUD once the game has started, under the UI root behind the panels, and
	/// starts it: the status corner, the shortcut bar with the features the player has opened, and
	/// the PK mode.
	/// </summary>
	public void ShowDisplayGround(IEnumerable<string> functions)
	{
		GameObject prefab = (GameObject)Resources.Load(DisplayGroundPath);
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = prefab.name;
		obj.transform.parent = transform;
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localScale = prefab.transform.localScale;
		_DisplayGround = obj.GetComponent<DisplayGround>();
		_DisplayGround._LeftTopController.start();
		_DisplayGround._ShortcutBarController.Init();
		foreach (string function in functions)
		{
			_DisplayGround._ShortcutBarController.ConfirmNewFunction(function);
		}
		_DisplayGround.ShowAttackMode(Global.mInterClient.mMainCharacter.mAttackMode);
	}

	/// <summary>
	/// The confirmation of a mail trade (the game panel's trade icon); its panel is not among the
	/// project's files.
	/// </summary>
	public void ShowTransactionConfirmPanel(object param)
	{
	}

	private void Open(Panel panel, object param)
	{
		if (!mOpen.Contains(panel))
		{
			GameObject prefab = (GameObject)Resources.Load(panel.path);
			GameObject obj = (GameObject)Instantiate(prefab);
			obj.name = prefab.name;
			obj.transform.parent = Windows;
			obj.transform.localPosition = prefab.transform.localPosition;
			obj.transform.localScale = prefab.transform.localScale;
			mInstances[panel] = obj;
			mBaseZ[panel] = prefab.transform.localPosition.z;
			mOpen.Add(panel);
			Restack();
			if (panel.talk != null)
			{
				Global.mInterClient.IconTalk(panel.talk, string.Empty, "100");
			}
		}
		if (panel.dataMethod != null)
		{
			mInstances[panel].SendMessage(panel.dataMethod, param);
		}
	}

	private void Close(Panel panel)
	{
		if (mOpen.Remove(panel))
		{
			Destroy(mInstances[panel]);
			Restack();
		}
	}

	/// <summary>
	/// Brings to the front the open panel that is target or holds it; an NPC dialog (beside Windows)
	/// goes PanelStepZ in front of the front panel.
	/// </summary>
	private void Raise(GameObject target)
	{
		for (Transform t = target.transform; t != null; t = t.parent)
		{
			if (t.gameObject == _dialogController || t.gameObject == _dialogControllerSpecial)
			{
				float front = 0f;
				foreach (Panel panel in mOpen)
				{
					front = Mathf.Min(front, mInstances[panel].transform.localPosition.z);
				}
				Vector3 pos = t.localPosition;
				pos.z = Windows.localPosition.z + front - PanelStepZ;
				t.localPosition = pos;
				return;
			}
			foreach (Panel panel in mOpen)
			{
				if (mInstances[panel] == t.gameObject)
				{
					mOpen.Remove(panel);
					mOpen.Add(panel);
					Restack();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Sets each open panel PanelStepZ nearer the camera than the one behind it.
	/// </summary>
	private void Restack()
	{
		for (int i = 0; i < mOpen.Count; i++)
		{
			Transform t = mInstances[mOpen[i]].transform;
			Vector3 pos = t.localPosition;
			pos.z = mBaseZ[mOpen[i]] - PanelStepZ * i;
			t.localPosition = pos;
		}
	}
}
