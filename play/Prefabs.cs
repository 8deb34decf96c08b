// The prefabs and assets that Unity would load from the project's Resources folder: built here with
// SceneBuilder (which infers the parts from each script's fields) and registered under their paths.
// Each prefab adds only what the builder cannot infer.
using System.Collections.Generic;
using UnityEngine;

namespace Play
{
    public static class Prefabs
    {
        public const string Panel = "GameController/Prefab/Panel/";

        public static void RegisterAll()
        {
            Fonts();
            EquipTips();
            CreateCharacter();
            TitlePanel();
            Hud();
            OtherPanel();
            NewFunctionPanel();
            Countdowns();
        }

        static void Fonts()
        {
            foreach (string name in new[] { "A750-14", "LiBaoMoney", "QiangHua", "ShouChong" })
                Resources.Register("GameController/Font/" + name, new UIFont { name = name });
        }

        static void EquipTips()
        {
            Resources.Register(Panel + "EquipTips", SceneBuilder.BuildPrefab(typeof(EquipTips), "EquipTips"));
        }

        // The in-game HUD that the hub shows when the game starts: the status corner, the shortcut bar,
        // the game panel with the joystick and the skill wheel, and the chat corner. Its scripts refer
        // to the hub and to the game world's GameMsgReceive, so it is registered after they are built.
        static void Hud()
        {
            UIMsgReceive hub = Global.mUIReceive.GetComponent<UIMsgReceive>();
            GameObject hud = SceneBuilder.BuildPrefab(typeof(DisplayGround), "DisplayGround");
            DisplayGround ground = hud.GetComponent<DisplayGround>();
            LeftTop(ground._LeftTopController, hub);
            GamePanelController panel = GamePanel(ground._GamePanelController);
            ShortcutBar(ground._ShortcutBarController, hub, panel);
            SceneBuilder.Build(ground._ChatMessage);
            ground._ChatMessage.ChatButton.AddComponent<ShortcutSendMsg>().mKey = "Chat";
            Resources.Register("GameController/Prefab/DisplayGround", hud);
        }

        static void LeftTop(LeftTopController left, UIMsgReceive hub)
        {
            left._UIMsgReceive = hub;
            SceneBuilder.Build(left);
            Button(left.VipButtonBg.gameObject, left.gameObject, "Vip_Click");
            Button(Child(left.gameObject, "ChongZhiButton"), left.gameObject, "ChongZhi_Click");
            Button(left.Portrait.gameObject, left.gameObject, "Portrait_Click");
            Button(left.PeaceMode.gameObject, left.gameObject, "ShowModePanel");
            Button(left.mEmailGo, left.gameObject, "OpenEmail");
            Button(left.mEveryDayButton, left.gameObject, "OpenEveyDay");
            left.mEmailGo.transform.parent = left.mActivityButtonList.transform;
            left.mEveryDayButton.transform.parent = left.mActivityButtonList.transform;
        }

        // The game panel: the screen-edge anchors, the joystick (bottom left) and the skill wheel
        // (bottom right), the low-life strips and the mail-trade icon.
        static GamePanelController GamePanel(GamePanelController panel)
        {
            SceneBuilder.Build(panel);
            panel.LeftAnchor.localPosition = new Vector3(-Screen.width / 2, 0, 0);
            panel.RightAnchor.localPosition = new Vector3(Screen.width / 2, 0, 0);
            panel.TopAnchor.localPosition = new Vector3(0, Screen.height / 2, 0);
            panel.DownAnchor.localPosition = new Vector3(0, -Screen.height / 2, 0);
            panel.JoystickAnchor.side = UIAnchor.Side.BottomLeft;
            panel.rotaryAnchor.side = UIAnchor.Side.BottomRight;
            panel.Joystick.transform.parent = panel.JoystickAnchor.transform;
            panel.Joystick.transform.localPosition = new Vector3(194, 0, 0);
            panel._rotaryContrillers.transform.parent = panel.rotaryAnchor.transform;
            panel._rotaryContrillers.transform.localPosition = new Vector3(-194, 0, 0);
            foreach (GameObject strip in new[] { panel.mLessLifeWarnBgL, panel.mLessLifeWarnBgR, panel.mLessLifeWarnBgT, panel.mLessLifeWarnBgB })
                strip.transform.parent = panel.mLessLifeWarnUIPanel.transform;
            Button(panel.mTransactionIcon, panel.gameObject, "OnTransactionClick");
            panel.mTransactionIcon.SetActive(false);

            UIJoystick joystick = panel.Joystick.AddComponent<UIJoystick>();
            joystick._UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
            joystick._GameMsgReceive = GameObject.Find("Game").GetComponent<GameMsgReceive>();
            joystick.radius = 60;
            SceneBuilder.Build(joystick);
            panel.Joystick.AddComponent<BoxCollider>();
            return panel;
        }

        // The shortcut bar: eleven feature buttons on its Items (slid down while shut), the mall and
        // settings buttons, the next-feature tip, and the announcement's background and particles.
        static void ShortcutBar(ShortcutBarController bar, UIMsgReceive hub, GamePanelController panel)
        {
            bar._UiMsgReceive = hub;
            bar.gameController = bar.transform.parent.gameObject;
            bar.RotaryPanel = panel.rotaryAnchor;
            bar.mJoystickAnchor = panel.JoystickAnchor;
            bar.mJoystickCollider = panel.Joystick.GetComponent<BoxCollider>();
            bar.Items = Child(bar.gameObject, "Items");
            bar.Items.transform.localPosition = new Vector3(0, -178, 0);
            string[] keys = { "Role", "Equip", "Skill", "Team", "Friends", "Guild", "Ranking", "Furnace", "Wing", "Mount", "Spirit" };
            for (int i = 0; i < keys.Length; i++) bar.ItemButton.Add(BarButton(bar.Items, (i + 1) + "." + keys[i] + "Button", keys[i]));
            bar.Item_AttributeButton = bar.ItemButton[0];
            bar.Item_SkillButton = bar.ItemButton[2];
            bar.Item_GuildButton = bar.ItemButton[5];
            bar.Item_RankingButton = bar.ItemButton[6];
            bar.Item_FurnaceButton = bar.ItemButton[7];
            bar.Item_WingButton = bar.ItemButton[8];
            bar.Item_MountButton = bar.ItemButton[9];
            bar.Item_SpiritButton = bar.ItemButton[10];
            SceneBuilder.Build(bar);
            Object.DestroyImmediate(bar.NewFunctionEffectPanel.gameObject);
            bar.NewFunctionEffectPanel = null;
            bar.gameObject.AddComponent<AudioSource>();
            bar.ShortcutBarTag.localScale = new Vector3(32, 32, 1);
            BarButton(bar.gameObject, "MallButton", "Mall");
            BarButton(bar.gameObject, "SetButton", "Set");

            SceneBuilder.Build(bar.NewFunctionTip);
            foreach (string name in new[] { "Icon_Sprite", "IconName", "Icon_Bg" }) Child(bar.NewFunctionTip.Icon, name).AddComponent<UISprite>();
            Button(bar.NewFunctionBg, bar.gameObject, "Click_NewFunctionEffect");
            bar.NewFunctionBg.SetActive(false);
        }

        // A shortcut button with its icon, background and lock; the lock tells at which level the
        // feature opens.
        static ShortcutSendMsg BarButton(GameObject parent, string name, string key)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            ShortcutSendMsg button = go.AddComponent<ShortcutSendMsg>();
            button.mKey = key;
            SceneBuilder.Build(button);
            button.ItemIconForeground.gameObject.AddComponent<ShortcutStatAlert>().ItemName = key;
            button.ItemIconForeground.gameObject.SetActive(false);
            return button;
        }

        // The PK mode chooser that the status corner opens: six buttons that send their names to
        // modeButton.
        static void OtherPanel()
        {
            GameObject prefab = SceneBuilder.BuildPrefab(typeof(LeftTopOther), "OtherPanel");
            LeftTopOther other = prefab.GetComponent<LeftTopOther>();
            ModeButton(other.AllButton, "0.AllButton");
            ModeButton(other.Evilutton, "1.EvilButton");
            ModeButton(other.CampButton, "2.CampButton");
            ModeButton(other.Guildutton, "3.GuildButton");
            ModeButton(other.TeamButton, "4.TeamButton");
            ModeButton(other.PeaceButton, "5.PeaceButton");
            Resources.Register("GameController/Prefab/LeftTop/Prefab/OtherPanel", prefab);
        }

        static void ModeButton(LeftTopSendMsg button, string name)
        {
            button.name = name;
            button.sendMode = LeftTopSendMsg.SendMode.Name;
            button.FunctionName = "modeButton";
        }

        // The announcement panel of a new feature, hidden until an announcement.
        static void NewFunctionPanel()
        {
            GameObject prefab = SceneBuilder.BuildPrefab(typeof(NewFunctionEffect), "NewFunctionEffect");
            prefab.SetActive(false);
            Resources.Register("NewFunction/NewFunctionEffect", prefab);
        }

        // The instance countdown (with the floor banner it shows on the tower map) and the duel's digits.
        static void Countdowns()
        {
            GameObject instance = SceneBuilder.BuildPrefab(typeof(FBCOUNTTIME), "FBCOUNTTIME");
            FBCOUNTTIME countdown = instance.GetComponent<FBCOUNTTIME>();
            Object.DestroyImmediate(countdown.Res_Time);
            Object.DestroyImmediate(countdown.TimeAnchor);
            countdown.Res_Time = SceneBuilder.BuildPrefab(typeof(ShenShiZhiTaLevel), "Res_Time");
            Resources.Register(Panel + "FBCOUNTTIME", instance);

            GameObject duel = SceneBuilder.BuildPrefab(typeof(PKCOUNTTIME), "PKCOUNTTIME");
            duel.GetComponent<PKCOUNTTIME>().rightAnchor.side = UIAnchor.Side.Right;
            Resources.Register(Panel + "PKCOUNTTIME", duel);
        }

        // The job buttons and the halos start with the male warrior chosen; the gender panels, the dice, the
        // create button and the failure tip's close button send their messages to the panel.
        static void CreateCharacter()
        {
            GameObject prefab = SceneBuilder.BuildPrefab(typeof(CreateCharacter), "CreateCharacter");
            CreateCharacter panel = prefab.GetComponent<CreateCharacter>();
            SceneBuilder.Fill(panel, "mSelectJob", 3);
            SceneBuilder.Fill(panel, "mSelectSex", 2);
            SceneBuilder.Fill(panel, "mHalos", 2);
            SceneBuilder.Fill(panel, "mWingSpList", 4);
            string[] jobs = { "zhanshi", "fashi_1", "daoshi_1" };
            string[] jobFunctions = { "SelectJobZhanshi", "SelectJobFashi", "SelectJobDaoshi" };
            for (int i = 0; i < 3; i++)
            {
                panel.mSelectJob[i].spriteName = jobs[i];
                Button(panel.mSelectJob[i].gameObject, prefab, jobFunctions[i]);
            }
            panel.mHalos[1].SetActive(false);
            Button(panel.mNanPanel, prefab, "SelectSexNan");
            Button(panel.mNvPanel, prefab, "SelectSexNv");
            Button(Child(prefab, "Dice"), prefab, "SetRandomName");
            Button(Child(prefab, "Create"), prefab, "GotoCreateCharacter");
            panel.mTipsTextLab.transform.parent = panel.mFailCreateTips.transform;
            Button(Child(panel.mFailCreateTips, "Close"), prefab, "QuitNameExist");
            panel.mFailCreateTips.SetActive(false);
            Resources.Register(Panel + "CreateCharacter", prefab);
        }

        // The titles: rows in a clipped, draggable list whose scroll bar the arrows follow, three worn-title
        // slots, the spinner, and the buttons of the all-bonuses panel.
        static void TitlePanel()
        {
            TitleItem row = SceneBuilder.BuildPrefab<TitleItem>("TitleItem");
            row.gameObject.AddComponent<UIButtonMessage>().functionName = "OnItemClick";
            row.gameObject.AddComponent<UIDragPanelContents>();
            Child(row.gameObject, "Bg").AddComponent<UISprite>().transform.localScale = new Vector3(300, 60, 1);

            TitlePanel panel = SceneBuilder.BuildPrefab<TitlePanel>("TitlePanel");
            Object.DestroyImmediate(panel.itemPrefab.gameObject);
            panel.itemPrefab = row;
            SceneBuilder.Fill(panel, "usedTitleList", 3);
            panel.itemGrid.arrangement = UIGrid.Arrangement.Vertical;
            panel.itemGrid.cellHeight = 60;
            UIDraggablePanel list = Child(panel.gameObject, "ItemPanel").AddComponent<UIDraggablePanel>();
            list.gameObject.AddComponent<UIPanel>().clipRange = new Vector4(0, -70, 300, 200);
            list.scale = new Vector3(0, 1, 0);
            list.verticalScrollBar = panel.itemScrollBar;
            panel.itemGrid.transform.parent = list.transform;
            panel.objLoading.AddComponent<AFLoading>();
            panel.objLoading.SetActive(false);
            Button(Child(panel.gameObject, "BtnAllAttribute"), panel.gameObject, "OnShowAllAttribute");
            Button(Child(panel.attributePanel, "BtnClose"), panel.gameObject, "OnHideAllAttribute");
            panel.attributePanel.SetActive(false);
            Resources.Register(Panel + "TitlePanel", panel.gameObject);
        }

        // The special NPC dialog (DialogControllerSpecial) on the hub's _dialogControllerSpecial, which the
        // hub shows and hides; as a scene object it refers to the parser on "Game" and to the hub. The text
        // (NGUIHTML, its links through NGUIDemo) in its clipped, draggable panel; the bottom buttons and
        // each layout's panel with its lists, a button being an NGUILinkText object (named by its index,
        // which the choice handlers read) holding its label or mark; the quantity picker; the shortage
        // tips with their buttons; the close button and the background, whose touch raises the dialog.
        public static void DialogSpecial(UIMsgReceive hub)
        {
            GameObject go = hub._dialogControllerSpecial;
            DialogControllerSpecial d = go.AddComponent<DialogControllerSpecial>();
            d._xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
            d.uiMsgRec = hub;
            d.mWindow = hub.Windows.gameObject;
            d.mContent = Child(go, "mContent");
            d.mContent.AddComponent<UIPanel>();
            d.mUIDragPanel = d.mContent.AddComponent<UIDraggablePanel>();
            d.mHtmlList = Child(d.mContent, "mHtmlList");
            d.mHtml = d.mHtmlList.AddComponent<NGUIHTML>();
            d.mNguiDemo = d.mHtmlList.AddComponent<NGUIDemo>();
            SceneBuilder.Build(d);

            d.mButtonList = LinkButtons<UILabel>(go, "mButtonList", 3, go, "ClickButton");
            d.mFreeButton.transform.parent = d.mWlzbPanel.transform;
            Button(d.mFreeButton.gameObject, go, "ClickButton");
            d.mMobaiButtonList = LinkButtons<UILabel>(d.mWlzbPanel, "mMobaiButtonList", 3, go, "ClickMobai").ConvertAll(l => l.transform.parent.gameObject);
            d.mMobaiJingyan = Labels(d.mWlzbPanel, "mMobaiJingyan", 3);
            d.mSczbButtonLabList = LinkButtons<UILabel>(d.mSczbButtonPanel, "mSczbButtonLabList", 4, go, "ClickButton");
            d.mXycmSelectList = LinkButtons<UISprite>(d.mXycmSelectPanel, "mXycmSelectList", 5, go, "ClickXycmSelect").ConvertAll(s => s.gameObject);
            d.mZbhcLabList = LinkButtons<UILabel>(d.mZbhcPanel, "mZbhcButtonList", 3, go, "ClickButton");
            d.mZbhcButtonList = d.mZbhcLabList.ConvertAll(l => l.transform.parent.gameObject);
            d.mZbhcSelectBgList = LinkButtons<UISprite>(d.mZbhcSelectPanel, "mZbhcSelectBgList", 10, go, "ClickHechengSelect").ConvertAll(s => s.gameObject);
            d.mHuishouBtnLabList = LinkButtons<UILabel>(d.mZbhsPanel, "mHuishouBtnLabList", 5, go, "ClickButton");
            d.mHuishouLabList = Labels(d.mZbhsPanel, "mHuishouLabList", 10);
            d.mDjhcSpList = LinkButtons<UISprite>(d.mDjhcPanel, "mDjhcSpList", 3, go, "ClickDjhcJob");
            d.mDjhcJobList = d.mDjhcSpList.ConvertAll(s => Child(s.transform.parent.gameObject, "UILabel").AddComponent<UILabel>());
            d.mDhszButtonLabList = LinkButtons<UILabel>(d.mDhszPanel, "mDhszButtonLabList", 6, go, "ClickButton");
            d.mDhszTipsLabList = Labels(d.mDhszPanel, "mDhszTipsLabList", 2);
            d.mDhszWxNumLabList = Labels(d.mDhszPanel, "mDhszWxNumLabList", 2);
            d.mJyhyButtonLabList = LinkButtons<UILabel>(d.mJyhyPanel, "mJyhyButtonLabList", 4, go, "ClickButton");

            d.buyLabel = Labels(d.mBuyPanel, "buyLabel", 4).ToArray();
            d.mSlider.transform.parent = d.mBuyPanel.transform;
            d.mSlider.eventReceiver = go;
            SceneBuilder.Build(d.mSlider);
            d.mSlider.foreground.localScale = new Vector3(300, 20, 1);
            Button(Child(d.mBuyPanel, "Plus"), go, "Plus");
            Button(Child(d.mBuyPanel, "Minus"), go, "Minus");
            Button(Child(d.mBuyPanel, "BuyButton"), go, "BuyItem");
            Button(Child(d.mBuyPanel, "CancelButton"), go, "CancleButton_Click");
            Button(Child(d.mNotEnoughGoldTips, "BuyGoldButton"), go, "BuyGold");
            Button(Child(d.mNotEnoughGoldTips, "CancelButton"), go, "CancelBuyGold");
            Button(Child(d.mNotEnoughYuanbaoTips, "ChongzhiButton"), go, "Chongzhi");
            Button(Child(d.mNotEnoughYuanbaoTips, "CancelButton"), go, "CancelBuyYuanbao");
            Button(Child(go, "CloseButton"), go, "CloseButtonClicked");
            Button(Child(go, "Background"), go, "OtherClick");
        }

        // count buttons under a new object list of parent, named "0".., each an NGUILinkText sending
        // function to target, with a child T (its label or its mark).
        static List<T> LinkButtons<T>(GameObject parent, string list, int count, GameObject target, string function) where T : Component
        {
            GameObject holder = Child(parent, list);
            List<T> parts = new List<T>();
            for (int i = 0; i < count; i++)
            {
                GameObject button = Child(holder, i.ToString());
                button.AddComponent<NGUILinkText>();
                Button(button, target, function);
                parts.Add(Child(button, typeof(T).Name).AddComponent<T>());
            }
            return parts;
        }

        // count labels under a new object list of parent, named "0"..
        static List<UILabel> Labels(GameObject parent, string list, int count)
        {
            GameObject holder = Child(parent, list);
            List<UILabel> labels = new List<UILabel>();
            for (int i = 0; i < count; i++) labels.Add(Child(holder, i.ToString()).AddComponent<UILabel>());
            return labels;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        // An NGUI button that sends function to target when clicked.
        static void Button(GameObject go, GameObject target, string function)
        {
            UIButtonMessage button = go.AddComponent<UIButtonMessage>();
            button.target = target;
            button.functionName = function;
        }
    }
}
