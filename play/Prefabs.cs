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
            TaskPanel();
            TransferPanel();
            CreateCharacter();
            TaskTips();
            TitlePanel();
            Hud();
            OtherPanel();
            NewFunctionPanel();
            Countdowns();
            AchieveSystem();
            Email();
        }

        // The item cell (SevenDayItem) that the reward panels' ItemPrefab fields hold: icon, count, a
        // spinner ring and the glow, the last two hidden until the cell turns them on.
        public static GameObject SevenDayItem()
        {
            SevenDayItem item = SceneBuilder.BuildPrefab<SevenDayItem>();
            item.Loading.AddComponent<UISprite>().spriteName = "yuanl";
            item.Loading.SetActive(false);
            item.ItemEffect.gameObject.SetActive(false);
            return item.gameObject;
        }

        // A reward icon (RewardItem): its click sends ShowItemTips to the panel that sets the target.
        public static RewardItem RewardItem()
        {
            RewardItem item = SceneBuilder.BuildPrefab<RewardItem>();
            item.gameObject.AddComponent<UIButtonMessage>().functionName = "ShowItemTips";
            return item;
        }

        // The item tooltip (UIMsgReceive.itemTipPanel), hidden until a panel opens it: three frames 400
        // wide, each in its panel object with its text, glow and bound mark, a press on its background
        // (CubeBg) marking a click on the tip (Tip_Click); the action buttons in their
        // grid; the screen's edge anchors (TopAnchor ... as the item frame finds them by name).
        public static void ItemTip(UIMsgReceive hub)
        {
            ItemTipPanel tip = hub.itemTipPanel;
            tip._UiMsgReceive = hub;
            tip.TopAnchor = Anchor(hub, "TopAnchor", 0, 320);
            tip.DownAnchor = Anchor(hub, "DownAnchor", 0, -320);
            tip.LeftAnchor = Anchor(hub, "LeftAnchor", -480, 0);
            tip.RightAnchor = Anchor(hub, "RightAnchor", 480, 0);
            SceneBuilder.Build(tip);
            TipFrame(tip, tip.mTip_Obj_One, tip.mTip_BG_One, tip.mTip_LabeL_Panel_One, tip.mLabelTipData_One, tip.ItemEffect_One, tip.Binding_Sprite_Main);
            TipFrame(tip, tip.mTip_Obj_Two, tip.mTip_BG_Two, tip.mTip_LabeL_Panel_Two, tip.mLabelTipData_Two, tip.ItemEffect_Two, tip.Binding_Sprite_One);
            TipFrame(tip, tip.mTip_Obj_Three, tip.mTip_BG_Three, tip.mTip_LabeL_Panel_Three, tip.mLabelTipData_Three, tip.ItemEffect_Three, tip.Binding_Sprite_Two);
            SceneBuilder.Fill(tip, "ButtonArr", 3);
            string[] names = { "UseButton", "EquipButton", "SendButton" };
            for (int i = 0; i < names.Length; i++)
            {
                tip.ButtonArr[i].name = names[i];
                tip.ButtonArr[i].transform.parent = tip.ButtonGrid.transform;
                tip.ButtonArr[i].gameObject.SetActive(false);
            }
            tip.gameObject.SetActive(false);
        }

        static Transform Anchor(UIMsgReceive hub, string name, float x, float y)
        {
            GameObject anchor = Child(hub.gameObject, name);
            anchor.transform.localPosition = new Vector3(x, y, 0);
            return anchor.transform;
        }

        static void TipFrame(ItemTipPanel tip, GameObject obj, ExplanationBG bg, UIPanel labelPanel, UILabel label, UISprite glow, UITexture bound)
        {
            bg.Label = label;
            bg.DownAnchor = tip.DownAnchor;
            bg.RightAnchor = tip.RightAnchor;
            bg.DatePanel = tip.gameObject;
            bg.Panel = tip.Windows_BG;
            bg.mPanelObj = obj;
            bg.width = 400;
            SceneBuilder.Build(bg);
            Button(bg.CubeBg, tip.gameObject, "Tip_Click");
            bg.CubeBg.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
            Object.DestroyImmediate(bg.littlePanel);
            bg.littlePanel = null;
            bg.ItemIcon.gameObject.SetActive(false);
            bg.gameObject.AddComponent<UIPanel>();
            foreach (Component c in new Component[] { bg, labelPanel, glow, bound }) c.transform.parent = obj.transform;
            label.transform.parent = labelPanel.transform;
            glow.gameObject.SetActive(false);
        }

        // The task panel (TaskController): the rows (Task, clicked to onBtnDemoClicked) in their
        // draggable list, the description (NGUIHTML, its links through NGUIDemo), the go and close buttons.
        static void TaskPanel()
        {
            TaskController panel = SceneBuilder.BuildPrefab<TaskController>("TaskPanel");
            Task row = SceneBuilder.BuildPrefab<Task>();
            row.gameObject.AddComponent<UIDragPanelContents>();
            row.gameObject.AddComponent<UIButtonMessage>().functionName = "onBtnDemoClicked";
            Object.DestroyImmediate(panel.mNameTask);
            panel.mNameTask = row.gameObject;
            panel.mTaskList.AddComponent<UIDraggablePanel>();
            panel.mTaskDescribeList.AddComponent<NGUIHTML>();
            panel.mTaskDescribeList.AddComponent<NGUIDemo>();
            panel.mTaskTipsUp.SetActive(false);
            Button(panel.mGetTaskButton, panel.gameObject, "GotoGetTask");
            Button(Child(panel.gameObject, "CloseButton"), panel.gameObject, "CloseTask");
            Resources.Register(Panel + "TaskPanel", panel.gameObject);
        }

        // The NPC dialog (DialogController) on the hub's _dialogController, which the hub shows and
        // hides: the text (NGUIHTML, its links through NGUIDemo) in its draggable panel, the reward icons'
        // draggable list, the accept/hand-in button in mTaskPanel and the close button. The task
        // animations play on the hub's Windows.
        public static void Dialog(UIMsgReceive hub)
        {
            DialogController dialog = hub._dialogController.AddComponent<DialogController>();
            dialog.mWindow = hub.Windows.gameObject;
            dialog.mRewardImgPref = RewardItem();
            SceneBuilder.Build(dialog);
            dialog.mContent.AddComponent<UIPanel>();
            dialog.mContent.AddComponent<UIDraggablePanel>();
            dialog.mHtmlList.AddComponent<NGUIHTML>();
            dialog.mHtmlList.AddComponent<NGUIDemo>();
            dialog.mRewardImgList.gameObject.AddComponent<UIPanel>();
            dialog.mRewardImgList.gameObject.AddComponent<UIDraggablePanel>();
            Button(Child(dialog.mTaskPanel, "GetTaskButton"), dialog.gameObject, "GetTaskButton");
            Button(Child(dialog.gameObject, "CloseButton"), dialog.gameObject, "CloseButtonClicked");
            Resources.Register("GameController/Prefab/TaskAnim/TaskAnim", new GameObject("TaskAnim"));
            Resources.Register("GameController/Prefab/TaskAnim/TaskFinishAnim", new GameObject("TaskFinishAnim"));
        }

        // The teleport panel (TransferController): a button a place, named "<index>_Button", and the
        // close button.
        static void TransferPanel()
        {
            TransferController panel = SceneBuilder.BuildPrefab<TransferController>("TransferPanel");
            for (int i = 0; i < 20; i++)
                Button(Child(panel.gameObject, i + "_Button"), panel.gameObject, "ClickToFly");
            Button(Child(panel.gameObject, "CloseButton"), panel.gameObject, "CloseUI");
            Resources.Register(Panel + "TransferPanel", panel.gameObject);
        }

        // The daily sign-in panel (EveryDay) and its cell and row-line prefabs, made once the hub exists
        // (the panel's _UIMsgReceive is the hub). The cell (EVERYDayObj) has a collider for its click,
        // a spinner ring, and its mark at the size the claim tween grows it to; the help button toggles
        // the help text, which closes on its own click; the close button sends QUITEVERYDAYPANEL.
        public static void EveryDay(UIMsgReceive hub)
        {
            EVERYDayObj cell = SceneBuilder.BuildPrefab<EVERYDayObj>("EveryDayItem");
            Object.DestroyImmediate(cell.mTarget);
            cell.mTarget = null;
            cell.gameObject.AddComponent<BoxCollider>();
            cell.Loading.AddComponent<UISprite>().spriteName = "yuanl";
            cell.Loading.SetActive(false);
            cell.ItemEffect.gameObject.SetActive(false);
            cell.State.transform.localScale = new Vector3(94, 77, 1);

            EveryDay panel = SceneBuilder.BuildPrefab<EveryDay>("EveryDay");
            Object.DestroyImmediate(panel._UIMsgReceive.gameObject);
            Object.DestroyImmediate(panel.ItemPrefab);
            Object.DestroyImmediate(panel.LinePrefab);
            panel._UIMsgReceive = hub;
            panel.ItemPrefab = cell.gameObject;
            panel.LinePrefab = SceneBuilder.BuildPrefab<UISprite>("Line").gameObject;
            panel.ItemPanel.AddComponent<UIPanel>();
            panel.XuanZhong.transform.localScale = new Vector3(70, 70, 1);
            UILabel help = Child(panel.HelpDesp, "Label").AddComponent<UILabel>();
            help.text = "每天可签到一次，领取当天的奖励。";
            Button(panel.HelpDesp, panel.gameObject, "CloseDesp");
            Button(Child(panel.gameObject, "HelpButton"), panel.gameObject, "Help_Click");
            Child(panel.gameObject, "CloseButton").AddComponent<GamePanelOut>().OutTarget = GamePanelOut.PanelName.QUITEVERYDAYPANEL;
            Resources.Register(Panel + "EveryDay", panel.gameObject);
        }

        static void Fonts()
        {
            foreach (string name in new[] { "A750-14", "LiBaoMoney", "QiangHua", "ShouChong" })
                Resources.Register("GameController/Font/" + name, new UIFont { name = name });
        }

        static void TaskTips()
        {
            Resources.Register(Panel + "TaskTips", SceneBuilder.BuildPrefab(typeof(TaskTips), "TaskTips"));
        }

        // The better-equipment popup, with its equip and close buttons; it shows the item in a SevenDayItem
        // cell and reaches the hub.
        public static void ChangItemTips(UIMsgReceive hub)
        {
            ChangItemTips tips = SceneBuilder.BuildPrefab<ChangItemTips>();
            Object.DestroyImmediate(tips._UIMsgReceive.gameObject);
            Object.DestroyImmediate(tips.ItemPrefab);
            tips._UIMsgReceive = hub;
            tips.ItemPrefab = SevenDayItem();
            Button(Child(tips.gameObject, "ChangeButton"), tips.gameObject, "ChangeItem_Click");
            Button(Child(tips.gameObject, "CloseButton"), tips.gameObject, "Close");
            Resources.Register(Panel + "ChangItemTips", tips.gameObject);
        }

        // The achievement window: the tab strip (a dragged, clipped panel that holds the highlight), the row
        // list and four milestone labels; the tab and row prefabs (a tab selects itself when clicked and
        // scrolls the strip when dragged; a row's button claims), the rows with the item cell; the close button.
        static void AchieveSystem()
        {
            AchieveSystem sys = SceneBuilder.BuildPrefab<AchieveSystem>();
            sys.TopTran.gameObject.AddComponent<UIPanel>();
            sys.TopTran.gameObject.AddComponent<UIDraggablePanel>();
            sys.CenterTran.gameObject.AddComponent<UIPanel>();
            sys.TopSelected.parent = sys.TopTran;
            SceneBuilder.Fill(sys, "AllCountLabel", 4);
            AchieveTop top = SceneBuilder.BuildPrefab<AchieveTop>("TopObj");
            Button(top.gameObject, null, "ClickButton");
            top.gameObject.AddComponent<UIDragPanelContents>();
            AchieveCenter row = SceneBuilder.BuildPrefab<AchieveCenter>("CenterObj");
            row.ButtonBG.gameObject.AddComponent<BoxCollider>();
            Button(row.ButtonBG.gameObject, row.gameObject, "ClickButton");
            Object.DestroyImmediate(row.ItemPrefab);
            row.ItemPrefab = SevenDayItem();
            Object.DestroyImmediate(sys.TopObj);
            Object.DestroyImmediate(sys.CenterObj);
            sys.TopObj = top.gameObject;
            sys.CenterObj = row.gameObject;
            CloseButton(sys.gameObject);
            Resources.Register(Panel + "AchieveSystem", sys.gameObject);
        }

        // The achievement pop-up on the HUD: its body (mObj, hidden until a tip shows) holds the texts and
        // the item, and claims when clicked.
        static void AchieveTip(GameObject hud)
        {
            AchieveTip tip = Child(hud, "AchieveTip").AddComponent<AchieveTip>();
            SceneBuilder.Build(tip);
            foreach (Component c in new Component[] { tip.mName, tip.mLabel1, tip.mLabel2, tip.ItemTran }) c.transform.parent = tip.mObj.transform;
            Button(tip.mObj, tip.gameObject, "ClickButton");
            Object.DestroyImmediate(tip.ItemPrefab);
            tip.ItemPrefab = SevenDayItem();
        }

        static void EquipTips()
        {
            Resources.Register(Panel + "EquipTips", SceneBuilder.BuildPrefab(typeof(EquipTips), "EquipTips"));
        }

        // The in-game HUD that the hub shows when the game starts: the status corner, the shortcut bar,
        // the game panel with the joystick and the skill wheel, the chat corner and the achievement pop-up.
        // Its scripts refer to the hub and to the game world's GameMsgReceive, so it is registered after
        // they are built.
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
            AchieveTip(hud);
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

        // The wing panel. Tabs/TabN/N are the tab buttons (ChangePanel with the name N; tabs 2 and 3 hidden
        // until the refine level allows them), each tab's page holds its parts: the wing and feather lists,
        // the material slots Materials/0..3 (WingTip N), the one-click dialog, the refine stones and
        // attributes, the compose list, slots and luck picker. The rows, the list entries and the effect
        // are prefabs of their own; the tooltip is the hub's; the close button.
        public static void Wing(UIMsgReceive hub)
        {
            GameObject prefab = SceneBuilder.BuildPrefab(typeof(Wing), "Wing");
            Wing wing = prefab.GetComponent<Wing>();
            prefab.AddComponent<AudioSource>();
            Object.DestroyImmediate(wing.itemTipPanel.gameObject);
            wing.itemTipPanel = hub.itemTipPanel;
            GameObject[] pages = { wing.WingPanel, wing.FeatherPanel, wing.RefiningPanel, wing.CompoundPanel };
            GameObject tabs = Child(prefab, "Tabs");
            for (int i = 0; i < 4; i++)
            {
                GameObject tab = Child(Child(tabs, "Tab" + i), i.ToString());
                wing.buttonList.Add(tab.AddComponent<UISprite>());
                wing.buttonList[i].spriteName = i == 0 ? "biapqian_a" : "biapqian_b";
                SendName(tab, prefab, "ChangePanel");
                Button(tab, prefab, "ClickSound");
                wing.PanelList.Add(pages[i]);
                pages[i].SetActive(i == 0);
                if (i >= 2) tab.transform.parent.gameObject.SetActive(false);
            }
            tk2dSpriteCollectionData still = new tk2dSpriteCollectionData { name = "default", spriteNames = new[] { "default" } };
            foreach (tk2dSprite sprite in new[] { wing.TargetWing, wing.TargetWing1, wing.PreRefiningtWing, wing.FastLevelTexture }) sprite.Collection = still;

            // The wing page.
            Object.DestroyImmediate(wing.Res_WingItem);
            wing.Res_WingItem = WingRow("WingItem", false);
            Object.DestroyImmediate(wing.Res_WingLevelUpEffect);
            wing.Res_WingLevelUpEffect = SceneBuilder.BuildPrefab(typeof(UISprite), "WingLevelUpEffect");
            wing.WingItemPanel.gameObject.AddComponent<UIPanel>();
            Under(wing.WingPanel, wing.WingItemPanel, wing.Attacks, wing.Magic, wing.Taoism, wing.Life, wing.AttacksDefense, wing.MagicDefense,
                wing.TargetName, wing.TargetLevel, wing.LevelName, wing.LevelLevel, wing.WingActivatingStat, wing.TargetWing, wing.TargetWing1,
                wing.TargetWingLoading, wing.TargetWingLoading1, wing.WingUpSprite.transform, wing.WingDownSprite.transform, wing.LevelUpButton, wing.FastLevel.transform);
            Under(wing.WingItemPanel.gameObject, wing.SelectSprite, wing.NextWingStat);
            Button(wing.LevelUpButton.gameObject, prefab, "LevelUp");
            Component[] materials = { wing.MaterialTexture1, wing.WingMateriallabel1, wing.MaterialTexture2, wing.WingMateriallabel2,
                wing.MaterialTexture3, wing.WingMateriallabel3, null, wing.WingMateriallabel4 };
            GameObject slots = Child(wing.WingPanel, "Materials");
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Child(slots, i.ToString());
                SendName(slot, prefab, "WingTip");
                Under(slot, materials[2 * i], materials[2 * i + 1]);
            }
            Under(wing.FastLevel, wing.FastLevelTexture, wing.FastLevelTarget, wing.FastLevelYuanBao, wing.FastLevelNeedYuanBao);
            Button(Child(wing.FastLevel, "LevelUp"), prefab, "YuanBaoLevelUp");
            Button(Child(wing.FastLevel, "Close"), prefab, "CloseFastLevel");
            Button(Child(wing.FastLevel, "Recharge"), prefab, "reloads");
            foreach (Component c in new Component[] { wing.SelectSprite, wing.NextWingStat, wing.TargetWingLoading, wing.TargetWingLoading1, wing.TargetWingLoading2, wing.FastLevelTexture })
                c.gameObject.SetActive(false);
            wing.FastLevel.SetActive(false);

            // The feather page.
            Object.DestroyImmediate(wing.Res_FeatherItem);
            wing.Res_FeatherItem = WingRow("FeatherItem", true);
            wing.FeatherItemPanel.gameObject.AddComponent<UIPanel>();
            Under(wing.FeatherPanel, wing.FeatherItemPanel, wing.SynthesisNumLabel, wing.FeatherMateriallabel1, wing.FeatherMateriallabel2,
                wing.FeatherMateriallabel3, wing.FeatherMateriallabel4, wing.FeatherMaterialTexture1, wing.FeatherMaterialTexture2,
                wing.FeatherMaterialTexture3, wing.FeatherMaterialTexture4, wing.FeatherUpSprite.transform, wing.FeatherDownSprite.transform);
            Under(wing.FeatherItemPanel.gameObject, wing.FeatherSelectSprite);
            wing.FeatherSelectSprite.gameObject.SetActive(false);
            Button(Child(wing.FeatherPanel, "Synthesis"), prefab, "Synthesis");
            Button(Child(wing.FeatherPanel, "SynthesisEX"), prefab, "SynthesisEX");

            // The refine page.
            SceneBuilder.Fill(wing, "RefineStoneList", 7);
            SceneBuilder.Fill(wing, "RefineAttrList", 8);
            foreach (WingRefineStoneItem item in wing.RefineStoneList) SceneBuilder.Build(item);
            foreach (WingRefineInfoItem item in wing.RefineAttrList) SceneBuilder.Build(item);
            Under(wing.RefiningPanel, wing.WingRefineHelp.transform, wing.PreRefiningtWing, wing.TargetWingLoading2, wing.WingRefineLevelLabel,
                wing.WingLevelLabel, wing.WingNameLevelLabel);
            Under(wing.RefiningPanel, wing.RefineStoneList.ToArray());
            Under(wing.RefiningPanel, wing.RefineAttrList.ToArray());
            wing.WingRefineHelp.SetActive(false);
            Button(Child(wing.RefiningPanel, "Refine"), prefab, "OnClickWingRefine");
            Button(Child(wing.RefiningPanel, "Help"), prefab, "OnClickWingRefineHelp");

            // The compose page.
            Object.DestroyImmediate(wing.RefineStoneParentPrefab);
            wing.RefineStoneParentPrefab = SceneBuilder.BuildPrefab(typeof(RefineStoneItemParant), "RefineStoneParent");
            Object.DestroyImmediate(wing.RefineStoneItemPrefab.gameObject);
            wing.RefineStoneItemPrefab = SceneBuilder.BuildPrefab<RefineStoneItem>("RefineStoneItem");
            wing.RefineStoneItemPrefab.Select.SetActive(false);
            foreach (WingRefineStoneItem item in new[] { wing.TargetItem, wing.CostItem1, wing.CostItem2, wing.CostItem3 }) SceneBuilder.Build(item);
            wing.ItemGrid.arrangement = UIGrid.Arrangement.Vertical;
            wing.ItemGrid.cellHeight = 65;
            wing.UIGridPanel.clipRange = new Vector4(0f, -240f, 328f, 530f);
            Under(wing.UIGridPanel.gameObject, wing.ItemGrid);
            SceneBuilder.Fill(wing, "AllLuckTex", 1);
            GameObject luck = Child(wing.AllLuckPanel, "Luck1");
            luck.AddComponent<BoxCollider>();
            Button(luck, prefab, "UseLuck1");
            Under(luck, wing.AllLuckTex[0]);
            Button(Child(wing.AllLuckPanel, "Close"), prefab, "CloseAllLuckPanel");
            Button(wing.LuckyItemTex.gameObject, prefab, "UnloadLuck");
            Under(wing.CompoundPanel, wing.ComposeStoneHelp.transform, wing.TargetItem, wing.CostItem1, wing.CostItem2, wing.CostItem3, wing.UIGridPanel,
                wing.LuckyItemTex, wing.ComposeAddSuccessLabel, wing.AllLuckPanel.transform);
            foreach (GameObject go in new[] { wing.ComposeStoneHelp, wing.LuckyItemTex.gameObject, wing.AllLuckPanel }) go.SetActive(false);
            Button(Child(wing.CompoundPanel, "Compose"), prefab, "OnClickCompose");
            Button(Child(wing.CompoundPanel, "Luck"), prefab, "Luck_Click");
            Button(Child(wing.CompoundPanel, "Help"), prefab, "OnClickComposeStoneHelp");
            CloseButton(prefab);
            Resources.Register(Panel + "Wing", prefab);
        }

        // A row of the wing panel's lists: its icon and, for feathers, its name.
        static GameObject WingRow(string name, bool label)
        {
            WingItem row = SceneBuilder.BuildPrefab<WingItem>(name);
            Object.DestroyImmediate(row.target);
            row.target = null;
            if (!label)
            {
                Object.DestroyImmediate(row.ItemLabel.gameObject);
                row.ItemLabel = null;
            }
            return row.gameObject;
        }

        // Moves the parts (null ones skipped) under parent.
        static void Under(GameObject parent, params Component[] parts)
        {
            foreach (Component c in parts) if (c != null) c.transform.parent = parent.transform;
        }

        // A button that sends its own name to target's function.
        static void SendName(GameObject go, GameObject target, string function)
        {
            LeftTopSendMsg send = go.AddComponent<LeftTopSendMsg>();
            send.Target = target;
            send.FunctionName = function;
            send.sendMode = LeftTopSendMsg.SendMode.Name;
        }

        // The titles: rows in a clipped, draggable list whose scroll bar the arrows follow, three worn-title
        // slots, the spinner, the buttons of the all-bonuses panel and the close button.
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
            CloseButton(panel.gameObject);
            Resources.Register(Panel + "TitlePanel", panel.gameObject);
        }

        // The recharge panel (ChongZhi), made once the hub exists (its _UIMsgReceive and the tiles'): the
        // tab buttons; the tile (CZPrefab) with a collider for its click; eight tier boxes; the bonus badge
        // (ZengSong); the gift tab (CZLB), whose claim button and stamp sit with the claimable rewards; the
        // item cells; the ring template's holder, hidden; the spinner's two rings in Loading; the close button.
        public static void ChongZhi(UIMsgReceive hub)
        {
            CZPrefab tile = SceneBuilder.BuildPrefab<CZPrefab>("CZPrefab");
            Object.DestroyImmediate(tile._UIMsgReceive.gameObject);
            tile.gameObject.AddComponent<BoxCollider>();

            CZLB gifts = SceneBuilder.BuildPrefab<CZLB>("CZLB");
            foreach (Component c in new Component[] { gifts.TopItem, gifts.LQButton.transform, gifts.YLQ.transform }) c.transform.parent = gifts.TopItemAndButton.transform;
            gifts.LQButtonBG.transform.parent = gifts.LQButton.transform;
            gifts.LQButton.AddComponent<BoxCollider>();
            Button(gifts.LQButton, gifts.gameObject, "Lingqu");
            gifts.YLQ.transform.localScale = new Vector3(158, 99, 1);

            ChongZhi panel = SceneBuilder.BuildPrefab<ChongZhi>("ChongZhi");
            foreach (GameObject part in new[] { panel._UIMsgReceive.gameObject, panel.CZPrefab, panel.ZENGSONG, panel.CZLB, panel.ItemPrefab, panel.ItemRing }) Object.DestroyImmediate(part);
            panel._UIMsgReceive = hub;
            panel.CZPrefab = tile.gameObject;
            for (int i = 0; i < 8; i++) panel.BOX.Add(SceneBuilder.BuildPrefab<UISprite>("BOX" + i).gameObject);
            panel.ZENGSONG = SceneBuilder.BuildPrefab<ZengSong>("ZENGSONG").gameObject;
            panel.CZLB = gifts.gameObject;
            panel.ItemPrefab = SevenDayItem();
            panel.ItemRing = SevenDayItem();
            panel.RingItem.gameObject.SetActive(false);
            panel.Round.transform.parent = panel.Loading.transform;
            panel.ShaLou.transform.parent = panel.Loading.transform;
            Button(panel.ChongZhiBG.gameObject, panel.gameObject, "chongzhi_click");
            Button(panel.LiBaoBG.gameObject, panel.gameObject, "libao_click");
            CloseButton(panel.gameObject);
            Resources.Register(Panel + "ChongZhi", panel.gameObject);
        }

        // The JY packs (JYGift), made once the hub exists (its _UIMsgReceive): three rows with their
        // preset claim ids, item rows, claim buttons (a collider and the row's handler) with their
        // backgrounds, and stamps; the close button sends QUITJYPANEL.
        public static void JYGift(UIMsgReceive hub)
        {
            JYGift panel = SceneBuilder.BuildPrefab<JYGift>("JYGift");
            Object.DestroyImmediate(panel._UIMsgReceive.gameObject);
            Object.DestroyImmediate(panel.ItemPrefab);
            panel._UIMsgReceive = hub;
            panel.ItemPrefab = SevenDayItem();
            panel.ButtonMSG.AddRange(new[] { "1", "2", "3" });
            foreach (string field in new[] { "ItemPanel", "LQButton", "LQButtonBG", "YLQ" }) SceneBuilder.Fill(panel, field, 3);
            string[] claims = { "shouchuang", "meiri", "shouchong" };
            for (int i = 0; i < 3; i++)
            {
                panel.LQButton[i].AddComponent<BoxCollider>();
                Button(panel.LQButton[i], panel.gameObject, claims[i]);
                panel.LQButtonBG[i].transform.parent = panel.LQButton[i].transform;
            }
            Child(panel.gameObject, "CloseButton").AddComponent<GamePanelOut>().OutTarget = GamePanelOut.PanelName.QUITJYPANEL;
            Resources.Register(Panel + "JYGift", panel.gameObject);
        }

        // The mailbox: the rows (unread or read backgrounds, the attachment icon) in a clipped list that drags
        // when it is longer than the clip, with the selection bar among them and the arrows beside; the content
        // (title, text and attachment icons in a clipped panel, the claim button and the claimed stamp); the close button.
        static void Email()
        {
            EmailItem row = SceneBuilder.BuildPrefab<EmailItem>("EmailItem");
            SceneBuilder.Fill(row, "mItemBgSpList", 3);
            row.mItemBgSpList[2].transform.localScale = new Vector3(480, 56, 1);
            row.gameObject.AddComponent<UIButtonMessage>().functionName = "ClickEmail";
            row.gameObject.AddComponent<UIDragPanelContents>();

            EmailController panel = SceneBuilder.BuildPrefab<EmailController>("Email");
            Object.DestroyImmediate(panel.mItem.gameObject);
            panel.mItem = row;
            Object.DestroyImmediate(panel.mEmailRewardItem.gameObject);
            panel.mEmailRewardItem = RewardItem();
            Object.DestroyImmediate(panel.mEmailListDragPanl.gameObject);
            panel.mEmailListDragPanl = panel.mEmailListUIPanel.gameObject.AddComponent<UIDraggablePanel>();
            panel.mEmailListDragPanl.scale = new Vector3(0, 1, 0);
            panel.mEmailListDragPanl.verticalScrollBar = panel.mScrollBar;
            panel.mEmailListTran.parent = panel.mEmailListUIPanel.transform;
            panel.mSelect.transform.parent = panel.mEmailListTran;
            Object.DestroyImmediate(panel.mContentDragPanel.gameObject);
            panel.mContentDragPanel = panel.mContentUIPanel.gameObject.AddComponent<UIDraggablePanel>();
            foreach (Component c in new Component[] { panel.mEmailContentLab, panel.mRewardTran }) c.transform.parent = panel.mContentUIPanel.transform;
            foreach (Component c in new Component[] { panel.mEmailContentTitleLab, panel.mContentUIPanel, panel.mContentBoxCol, panel.mScrollBg.transform, panel.mLingquButton.transform, panel.mYiLingquButton })
                c.transform.parent = panel.mEmailContentPanel.transform;
            Button(panel.mLingquButton, panel.gameObject, "Lingqu");
            CloseButton(panel.gameObject);
            Resources.Register(Panel + "Email", panel.gameObject);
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

        // The close button of a panel that has no close code of its own: GamePanelOut's default target
        // (QUITOTHERPANEL) has the hub close it.
        static void CloseButton(GameObject panel)
        {
            Child(panel, "CloseButton").AddComponent<GamePanelOut>()._UIMSG = Global.mUIReceive.GetComponent<UIMsgReceive>();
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
