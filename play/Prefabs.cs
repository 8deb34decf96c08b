// The prefabs and assets that Unity would load from the project's Resources folder: built here with
// SceneBuilder (which infers the parts from each script's fields) and registered under their paths.
// Each prefab adds only what the builder cannot infer.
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

        // The item tooltip (UIMsgReceive.itemTipPanel), hidden until a panel opens it: three frames,
        // each in its panel object with its text, glow and bound mark; the action buttons in their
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
            GameObject anchor = new GameObject(name);
            anchor.transform.parent = hub.transform;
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
            SceneBuilder.Build(bg);
            Object.DestroyImmediate(bg.littlePanel);
            bg.littlePanel = null;
            bg.ItemIcon.gameObject.SetActive(false);
            bg.gameObject.AddComponent<UIPanel>();
            foreach (Component c in new Component[] { bg, labelPanel, glow, bound }) c.transform.parent = obj.transform;
            label.transform.parent = labelPanel.transform;
            glow.gameObject.SetActive(false);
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

        // The mailbox: the rows (unread or read backgrounds, the attachment icon) in a clipped list that drags
        // when it is longer than the clip, with the selection bar among them and the arrows beside; the content
        // (title, text and attachment icons in a clipped panel, the claim button and the claimed stamp).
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
            Resources.Register(Panel + "Email", panel.gameObject);
        }

        // The HUD's status corner as the mail panel reaches it, through the skill wheel: the mail button, which
        // opens the mailbox, with the unread count on it, in the activity buttons' grid.
        public static void StatusCorner(UIMsgReceive hub)
        {
            SceneBuilder.Build(hub.Rotary);
            LeftTopController left = hub.Rotary._LeftTopController;
            left._UIMsgReceive = hub;
            SceneBuilder.Build(left);
            Button(left.mEmailGo, left.gameObject, "OpenEmail");
            left.mEmailNumLab.transform.parent = left.mEmailGo.transform;
            left.mEmailGo.transform.parent = left.mActivityButtonList.transform;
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
