/*
 * Shows an item tooltip with a main panel for the given item and up to two side panels for the
 * items the main character has equipped in the matching slot, so they can be compared. Init
 * resolves the item's type, requesting its description through GetItemDesp and retrying through
 * the UpdataInterDef coroutine until it is loaded. It then fills each panel's text through ItemTip
 * and TipStringHander and loads each icon, queuing icons that fail to load in UpdataIconQueue for
 * UpdataTipIcon. The wait coroutine then calls InitPos to size and place the panels, and InitPos
 * fades them in through WaitSetPanelAlpha. SetItemColor sets the glow prefixes and flags that
 * Update animates, and Update calls CloseTip on a mouse release that Tip_Click did not mark as a
 * click on the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System;

/// <summary>
/// Many members below use the serialized references without null checks, so the three backgrounds,
/// panel objects, labels, label panels, anchors and Windows_BG need to be assigned in the scene.
/// </summary>
public class ItemTipPanel : MonoBehaviour {
    /// <summary>
    /// The One background and objects hold the item being shown. Two and Three hold the equipped
    /// items it is compared with, and Three is used only when a second matching slot is filled.
    /// </summary>
    public ExplanationBG mTip_BG_One;
    public ExplanationBG mTip_BG_Two;
    public ExplanationBG mTip_BG_Three;
    public GameObject mTip_Obj_One;
    public GameObject mTip_Obj_Two;
    public GameObject mTip_Obj_Three;
    public UIPanel mTip_LabeL_Panel_One;
    public UIPanel mTip_LabeL_Panel_Two;
    public UIPanel mTip_LabeL_Panel_Three;
    /// <summary>
    /// Glow sprite name prefixes for the main, first and second comparison panels, chosen from item
    /// quality by SetItemColor and read by Update.
    /// </summary>
    public string ePanelEffectColor = string.Empty;
    public string mPanelEffectColor = string.Empty;
    public string mPanel2EffectColor = string.Empty;
    public UIMsgReceive _UiMsgReceive;
    /// <summary>
    /// Cached in InitData and handed to each background as its DatePanel; InitPos also subtracts
    /// its local y when placing panels.
    /// </summary>
    private GameObject MyGameObject;
    /// <summary>
    /// Panels cached in InitData so SetPanelAlpha can fade them; any of them stays null when its
    /// object has no UIPanel, and SetPanelAlpha skips those.
    /// </summary>
    private UIPanel mTip_Panel_One;
    private UIPanel mTip_BG_Panel_One;
    private UIPanel mTip_BG_Panel_Two;
    private UIPanel mTip_BG_Panel_Three;
    public int type;
    /// <summary>
    /// Screen anchors: Top and Down give the tip's total height in InitPos, Left clamps its x, and
    /// Down and Right are handed to the backgrounds in InitData.
    /// </summary>
    public Transform DownAnchor;
    public Transform TopAnchor;
    public Transform RightAnchor;
    public Transform LeftAnchor;

    public GameObject Windows_BG;
    public GameObject littlePanel;

  

    /// <summary>
    /// 不同品阶装备战斗信息特效
    /// </summary>
    public UILabel mLabelTipData_One;
    public UILabel mLabelTipData_Two;
    public UILabel mLabelTipData_Three;
    public UISprite ItemEffect_One;
    public UISprite ItemEffect_Two;
    public UISprite ItemEffect_Three;
    /// <summary>
    /// Glow on/off switches for the three panels, written by SetItemColor; Update shows or hides
    /// each ItemEffect sprite from them.
    /// </summary>
    public bool ePanelOpenEffect = false;
    public bool mPanel1OpenEffect = false;
    public bool mPanel2OpenEffect = false;
    public Shader Item_Shader;
    public UITexture Binding_Sprite_Main;
    public UITexture Binding_Sprite_One;
    public UITexture Binding_Sprite_Two;
    public Texture Res_Binding;
    /// <summary>
    /// Badge textures picked by SetBindingSprite; Res_Default is what Init resets all three badges
    /// to before filling them.
    /// </summary>
    public Texture Res_UnBinding;
    public Texture Res_Default;

    /// <summary>
    /// Maps a background name (mTip_BG_One, mTip_BG_Two or mTip_BG_Three) to an icon url whose
    /// bytes gave no texture when Init ran; UpdataTipIcon applies them later and Init empties the
    /// map on each showing.
    /// </summary>
    Dictionary<string,string> UpdataIconQueue = new Dictionary<string,string>();

    //Btn
    /// <summary>
    /// 按钮方法:0.无法使用,1.换装,2.快捷选择使用;3.快捷选择发送 5.探索
    /// </summary>
    public List<ItemTipButtonMsg> ButtonArr = new List<ItemTipButtonMsg>();
    /// <summary>
    /// Holds the function buttons; waitButton moves it up 20 units per shown button and then calls
    /// Reposition.
    /// </summary>
    public UIGrid ButtonGrid;
    /// <summary>
    /// GameObject that receives SendMessage from ButtonClickHander; set by InitButton and cleared
    /// by CloseTip.
    /// </summary>
    private GameObject ButtonSendTarget;
    /// <summary>
    /// Set by Tip_Click so that the next mouse release is treated as a click on the tip and does
    /// not close it.
    /// </summary>
    bool isClickPanel = false;
    /// <summary>
    /// True once a mouse release can close the tip; Init sets it, CloseTip clears it, and while it
    /// is false Update only arms it on the next release.
    /// </summary>
    bool ShowPanelOver = false;
    /// <summary>
    /// Seconds between glow animation frames.
    /// </summary>
    float mSpeed = 0.25f;
    private string ImageFormat = ".jpg";
    //Effect
    public int mEffectID = 0;
    /// <summary>
    /// Time accumulated since the last glow frame change.
    /// </summary>
    private float mItemEffectTime;
    private static Dictionary<string, int> ld;

   
    /// <summary>
    /// Caches panels and wires the backgrounds once, before the first Update.
    /// </summary>
    void Start () {
        InitData();
    }
	
	void Update () {
        // A release while armed either closes the tip or, after Tip_Click, only consumes the click
        // flag, so a later release outside the tip still closes it.
        if (Input.GetMouseButtonUp(0) && ShowPanelOver)
        {
            if (!isClickPanel)
            {
                CloseTip();
            }
            else {
                isClickPanel = false;
            }
        }
        else if (!ShowPanelOver)
        {
            // While not armed, a release only arms the tip, so that release itself never closes
            // it.
            ShowPanelOver = Input.GetMouseButtonUp(0)?true:false;
        }
        // Glow frames advance once per mSpeed seconds; at 0.25 each of the four frames shows for a
        // quarter second, one full cycle per second.
        mItemEffectTime += Time.deltaTime;
        if (mItemEffectTime >= mSpeed)
        {
            mItemEffectTime = 0;
            if (ItemEffect_One != null)
            {
                if (ePanelOpenEffect)
                {
                    // The glow follows the icon's x and y at each frame step and sits at z -5.
                    ItemEffect_One.transform.localPosition = new Vector3(mTip_BG_One.ItemIcon.transform.localPosition.x, mTip_BG_One.ItemIcon.transform.localPosition.y, -5);
                    // The sprite name is the prefix plus _0000 plus the frame, so frame 2 ends in
                    // _00002; the atlas set in InitData must contain these names.
                    ItemEffect_One.spriteName = ePanelEffectColor + "_0000" + mEffectID;
                    if (ItemEffect_One.color.a < 120 || ItemEffect_One.color.a > 130)
                        ItemEffect_One.color = new Color(1, 1, 1, (float)0.5);
                    if (!ItemEffect_One.gameObject.activeSelf)
                        ItemEffect_One.gameObject.SetActive(true);
                }
                else
                {
                    // With the flag off the sprite is hidden, so a panel whose quality maps to no
                    // glow, or whose effect setting is off, shows none.
                    if (ItemEffect_One.gameObject.activeSelf)
                        ItemEffect_One.gameObject.SetActive(false);
                }
            }
            if (ItemEffect_Two != null)
            {
                if (mPanel1OpenEffect)
                {
                    ItemEffect_Two.transform.localPosition = new Vector3(mTip_BG_Two.ItemIcon.transform.localPosition.x, mTip_BG_Two.ItemIcon.transform.localPosition.y, -5);
                    ItemEffect_Two.spriteName = mPanelEffectColor + "_0000" + mEffectID;
                    if (ItemEffect_Two.color.a < 120 || ItemEffect_Two.color.a > 130)
                        ItemEffect_Two.color = new Color(1, 1, 1, (float)0.5);
                    if (!ItemEffect_Two.gameObject.activeSelf)
                        ItemEffect_Two.gameObject.SetActive(true);
                }
                else
                {
                    if (ItemEffect_Two.gameObject.activeSelf)
                        ItemEffect_Two.gameObject.SetActive(false);
                }
            }
            if (ItemEffect_Three != null)
            {
                if (mPanel2OpenEffect)
                {
                    
                    ItemEffect_Three.transform.localPosition = new Vector3(mTip_BG_Three.ItemIcon.transform.localPosition.x, mTip_BG_Three.ItemIcon.transform.localPosition.y, -5);
                    ItemEffect_Three.spriteName = mPanel2EffectColor + "_0000" + mEffectID;
                    if (ItemEffect_Three.color.a < 120 || ItemEffect_Three.color.a > 130)
                        ItemEffect_Three.color = new Color(1, 1, 1, (float)0.5);
                    if (!ItemEffect_Three.gameObject.activeSelf)
                        ItemEffect_Three.gameObject.SetActive(true);
                }
                else
                {
                    if (ItemEffect_Three.gameObject.activeSelf)
                        ItemEffect_Three.gameObject.SetActive(false);
                }
            }
            // The frame index wraps after 3 (0, 1, 2, 3, 0) and is shared by all three glows, so
            // they animate in step.
            mEffectID++;
            if (mEffectID > 3)
                mEffectID = 0;
        }
    }

    /// <summary>
    /// Applies icons whose bytes arrived after Init. Every queued background whose url equals the
    /// given url gets a new material with Item_Shader and the loaded texture, so two panels showing
    /// the same icon are both updated. Entries stay queued until the next Init, and a url that
    /// still yields no texture leaves the icon unchanged.
    /// </summary>
    public void UpdataTipIcon(string url)
    {
        string typeName =string.Empty;
        byte[] imageBytes;
        Texture tex;
        UITexture UTex;
        foreach (String item in UpdataIconQueue.Keys)
        {
            typeName = UpdataIconQueue[item];
            if (typeName == url)
            {
                // The queue key is the background's name; unknown keys map to null and are
                // skipped.
                switch (item)
                {
                    case "mTip_BG_One":
                        UTex = mTip_BG_One.ItemIcon;
                        break;
                     case "mTip_BG_Two":
                        UTex = mTip_BG_Two.ItemIcon;
                        break;
                     case "mTip_BG_Three":
                        UTex = mTip_BG_Three.ItemIcon;
                        break;
                    default:
                        UTex = null;
                        break;
                }
                if (UTex != null)
                {
                    imageBytes = Global.netload.LoadData(typeName, UIMsgType.ITEMTIPPANEL_ICONLOAD);
                    tex = Global.byte2texture(imageBytes);
                    if (tex != null)
                    {
                        // A fresh material per icon; Init destroys these materials at the next
                        // showing.
                        Material aMaterial = new Material(Item_Shader);
                        aMaterial.mainTexture = tex;
                        UTex.material = aMaterial;
                        UTex.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// 初始化功能按钮
    /// </summary>
    /// <param name="buttonParam">按钮方法:0.无法使用;1.快捷选择使用;2.快捷发送;3.点击选择使用或发送</param>
    /// <param name="SendTarget">按钮方法执行单位</param>
    public void InitButton(Dictionary<string,string> buttonParam ,GameObject SendTarget) {
        // With either argument null no button is shown and the previous target is kept.
        if (buttonParam == null || SendTarget == null)
            return;
        ButtonSendTarget = SendTarget;
        // waitButton lays out the buttons after a delay; buttonParam maps a button GameObject name
        // to the function name that button will send.
        StartCoroutine(waitButton(buttonParam));
    }

    IEnumerator waitButton(Dictionary<string, string> buttonParam) {
        yield return new WaitForSeconds(0.25f);
        // The grid starts at y -140 and rises 20 per matching button, so three buttons end at -80
        // and seven reach 0; any further buttons keep it pinned at 0.
        ButtonGrid.transform.localPosition = new Vector3(-154.11f, -140, 0);
        for (int i = 0; i < ButtonArr.Count; i++)
        {
            // Buttons are matched by GameObject name; those not in buttonParam keep their current
            // active state, which CloseTip sets to inactive.
            if (buttonParam.ContainsKey(ButtonArr[i].gameObject.name)) {
                if (ButtonGrid.transform.localPosition.y > -20)
                {
                    ButtonGrid.transform.localPosition = new Vector3(-154.11f, 0, 0);
                }
                else {
                    ButtonGrid.transform.localPosition += new Vector3(0, 20, 0);
                }
                ButtonArr[i].FunctionName = buttonParam[ButtonArr[i].gameObject.name];
                ButtonArr[i].gameObject.SetActive(true);
            }
        }
        // Reposition rearranges the grid's children after the activations above.
        ButtonGrid.Reposition();
    }
    /// <summary>
    /// Shows the tip for interItem. When interItem is null it uses TypeID, and when TypeID is 0 or
    /// less it uses the item whose loaded description has ItemName. job and targetId are passed on
    /// to ItemTip for the main panel text only.
    /// </summary>
    public void Init(InterItem interItem, int TypeID, string ItemName = "", int job = 0 ,int targetId = -1)
    {
        // Cancels a pending retry from an earlier call; this works because the retry is started by
        // name.
        StopCoroutine("UpdataInterDef");
        // Panel positions are reset here and recomputed by InitPos once the wait coroutine runs.
        mTip_Obj_One.transform.localPosition = Vector3.zero;
        mTip_Obj_Two.transform.localPosition = new Vector3(-105f, -62.8f, -40);
        mTip_Obj_Three.transform.localPosition = new Vector3(-105f, -62.8f, -40);
        transform.localPosition = new Vector3(0,62f,-260);
        // Materials created by UpdataTipIcon are not freed together with the icons, so the old
        // ones are destroyed before a new showing.
        Destroy(mTip_BG_One.ItemIcon.material);
        Destroy(mTip_BG_Two.ItemIcon.material);
        Destroy(mTip_BG_Three.ItemIcon.material);
        mTip_BG_One.ItemIcon.material = null;
        mTip_BG_Two.ItemIcon.material = null;
        mTip_BG_Three.ItemIcon.material = null;
        // Arms closing right away, so the next mouse release outside the tip closes it.
        ShowPanelOver = true;
        isClickPanel = false;
        Binding_Sprite_Main.mainTexture = Res_Default;
        Binding_Sprite_One.mainTexture = Res_Default;
        Binding_Sprite_Two.mainTexture = Res_Default;

        // Keys are copied first because a Dictionary cannot be changed while its Keys are being
        // enumerated.
        List<string> Keys = new List<string>(UpdataIconQueue.Keys);
        for (int i = 0; i < Keys.Count; i++)
        {
            UpdataIconQueue.Remove(Keys[i]);
        }
        // An item instance decides the type id, overriding the TypeID argument.
        if (interItem != null)
        {
            TypeID = interItem.mTypeID;
        }
        else {
            if (TypeID <= 0)
            {
                // Without an item, a positive type id or a name there is nothing to look up, so
                // the method logs and returns without activating the tip.
                if (ItemName == string.Empty)
                {
                    Debug.Log("所需参数不足----->");
                    return;
                }
                bool Loading = false;
                // Lookup by name is a linear scan of all loaded descriptions, and the first name
                // match wins.
                lock (Global.mInterClient.mItemDesp2)
                {
                    foreach (var item in Global.mInterClient.mItemDesp2.Values)
                    {
                        if (item.mName == ItemName)
                        {
                            Loading = true;
                            TypeID = item.mTypeID;
                            break;
                        }
                    }
                    if (!Loading)
                    {
                        // Requests the description by name and retries Init after 0.5 s. The
                        // object is activated first because Unity cannot start a coroutine on an
                        // inactive GameObject. Each retry requests again until the name appears,
                        // and it passes job 0 and targetId -1.
                        Global.mInterClient.GetItemDesp(0, ItemName);
                        Dictionary<string, object> tParam = new Dictionary<string, object>();
                        tParam.Add("interItem", interItem);
                        tParam.Add("TypeID", TypeID);
                        tParam.Add("ItemName", ItemName);
                        gameObject.SetActive(true);
                        StartCoroutine("UpdataInterDef", tParam);
                        return;
                    }
                }
                
            }
        }
        
        InterItemDef ItemDef;
        string typeImageUrl;
        string imageUrl;
        lock (Global.mInterClient.mItemDesp2)
        {
            // The same request-and-retry path runs when the type id has no loaded description yet.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
            {
                Global.mInterClient.GetItemDesp(TypeID, string.Empty);
                Dictionary<string, object> tParam = new Dictionary<string, object>();
                tParam.Add("interItem", interItem);
                tParam.Add("TypeID", TypeID);
                tParam.Add("ItemName", ItemName);
                gameObject.SetActive(true);
                StartCoroutine("UpdataInterDef", tParam);
                return;
            }
            ItemDef = Global.mInterClient.mItemDesp2[TypeID];
            // Mount equipment takes its icon from the item instance rather than from the
            // description, so interItem must be non-null for those types.
            if (InterItemDef.IsMounstEquip(TypeID))
            {
                typeImageUrl = ToolsID2String.tran(interItem.mIconID);
            }
            else
            {
                typeImageUrl = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
            }
            // The icon url is data/i/ plus the converted icon id plus .jpg.
            imageUrl = "data/i/" + typeImageUrl + ImageFormat;

            mTip_BG_One.mTypeID = TypeID;
            // Sets the main panel's glow while the description is known to be present.
            SetItemColor(interItem, TypeID,0);
        }
        InterItem curItem;
        InterItem optItem;

        // Slot 0 is the first equipped slot for this category and slot 1 the second, which only
        // categories 5 and 6 have; see GetItemDef.
        InterItemDef ExItemDef = GetItemDef(TypeID, 0, out curItem);
        InterItemDef MyItemDef = GetItemDef(TypeID, 1, out optItem);

        // lastitem is true only when the first slot is filled and the second is empty; ItemTip
        // receives it as a flag.
        bool lastitem = false ;         //是否释放空的那个的窗口2
        if (ExItemDef != null && MyItemDef == null )
        {
            lastitem = true ;
        }

        // ItemTip builds the text comparing the shown item with the item in the first slot.
        string interToolTip = Global.mInterClient.ItemTip(interItem, ItemDef, curItem, ExItemDef, lastitem, false, false, 0, job, targetId);
        interToolTip = TipStringHander(interToolTip);
        mLabelTipData_One.text = interToolTip;
        // LoadData may not have the bytes yet; a null texture queues the url so UpdataTipIcon can
        // set the icon later.
        byte[] imageBytes = Global.netload.LoadData(imageUrl, UIMsgType.ITEMTIPPANEL_ICONLOAD);
        Texture2D des=Global.byte2texture(imageBytes);
        if (des == null )
        {
            UpdataIconQueue.Add("mTip_BG_One", imageUrl);
        }
        // Only an item instance has flags, so a tip opened by type id or name keeps the default
        // badge.
        if (interItem != null)
        {
            SetBindingSprite(interItem, Binding_Sprite_Main);
        }
        Texture2D des1 = null;
        Texture2D des2 = null;
        // When the first slot is filled, it goes in panel Two and the second slot, if filled, goes
        // in panel Three. Otherwise a filled second slot moves up into panel Two.
        if (ExItemDef != null)
        {
            interToolTip = "            已装备的道具\n";
            // Here the comparison runs the other way round: the equipped item is the subject and
            // the shown item is the one it is compared with.
            interToolTip += TipStringHander(Global.mInterClient.ItemTip(curItem, ExItemDef, interItem, ItemDef, true, false, false, 0, -1, -1));
            mLabelTipData_Two.text = interToolTip;
            mTip_Obj_Two.SetActive(true);
            // CheckRoleId finds the type id of the same equipped item; when it returns 0, the
            // icon, glow and type id of panel Two are left untouched.
            int roleId = CheckRoleId(TypeID, 0);
            if (roleId != 0)
            {
                lock (Global.mInterClient.mItemDesp2)
                {
                    if (InterMsg.InterItemDef.IsMounstEquip(TypeID))
                    {
                        typeImageUrl = ToolsID2String.tran(curItem.mIconID);
                    }
                    else
                    {
                        typeImageUrl = ToolsID2String.tran(Global.mInterClient.mItemDesp2[roleId].mIconID);
                    }
                
                    imageUrl = "data/i/" + typeImageUrl + ImageFormat;
                    SetItemColor(curItem, roleId, 1);
                }
                imageBytes = Global.netload.LoadData(imageUrl, UIMsgType.ITEMTIPPANEL_ICONLOAD);
                des1 = Global.byte2texture(imageBytes);
                if (des1 == null)
                {
                    UpdataIconQueue.Add("mTip_BG_Two", imageUrl);
                }
                mTip_BG_Two.IconUrl = imageUrl;
                mTip_BG_Two.mTypeID = roleId;
            }
            SetBindingSprite(curItem, Binding_Sprite_One);

            if (MyItemDef != null)
            {
                interToolTip = "            已装备的道具\n";
                interToolTip += TipStringHander(Global.mInterClient.ItemTip(optItem, MyItemDef, interItem, ItemDef, true, false, false, 0, -1, -1));
                mLabelTipData_Three.text = interToolTip;
                mTip_Obj_Three.SetActive(true);
                // Uses slot 1, which gives a nonzero id only for categories 5 and 6.
                roleId = CheckRoleId(TypeID, 1);
                if (roleId != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (InterMsg.InterItemDef.IsMounstEquip(TypeID))
                        {
                            typeImageUrl = ToolsID2String.tran(optItem.mIconID);
                        }
                        else
                        {
                            typeImageUrl = ToolsID2String.tran(Global.mInterClient.mItemDesp2[roleId].mIconID);
                        }

                        imageUrl = "data/i/" + typeImageUrl + ImageFormat;
                        SetItemColor(optItem, roleId, 2);
                    }
                    imageBytes = Global.netload.LoadData(imageUrl, UIMsgType.ITEMTIPPANEL_ICONLOAD);
                    des2 = Global.byte2texture(imageBytes);
                    if (des2 == null)
                    {
                        UpdataIconQueue.Add("mTip_BG_Three", imageUrl);
                    }
                    mTip_BG_Three.IconUrl = imageUrl;
                    mTip_BG_Three.mTypeID = roleId;
                }
                SetBindingSprite(optItem, Binding_Sprite_Two);
            }
            else
            {
                mTip_Obj_Three.SetActive(false);
            }
        }
        else
        {
            // No item is in the first slot, so Three is hidden and Two may show the second slot
            // instead.
            mTip_Obj_Three.SetActive(false);
            if (MyItemDef != null)
            {
                interToolTip = "            已装备的道具\n";
                interToolTip += TipStringHander(Global.mInterClient.ItemTip(optItem, MyItemDef, interItem, ItemDef, true, false, false, 0, -1, -1));
                mLabelTipData_Two.text = interToolTip;
                mTip_Obj_Two.SetActive(true);
                int roleId = CheckRoleId(TypeID, 1);
                if (roleId != 0)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (InterMsg.InterItemDef.IsMounstEquip(TypeID))
                        {
                            typeImageUrl = ToolsID2String.tran(optItem.mIconID);
                        }
                        else
                        {
                            typeImageUrl = ToolsID2String.tran(Global.mInterClient.mItemDesp2[roleId].mIconID);
                        }

                        imageUrl = "data/i/" + typeImageUrl + ImageFormat;
                        // Panel index 1 because this item is shown in panel Two.
                        SetItemColor(optItem, roleId, 1);
                    }
                    imageBytes = Global.netload.LoadData(imageUrl, UIMsgType.ITEMTIPPANEL_ICONLOAD);
                    des1 = Global.byte2texture(imageBytes);
                    if (des1 == null)
                    {
                        UpdataIconQueue.Add("mTip_BG_Two", imageUrl);
                    }
                    mTip_BG_Two.IconUrl = imageUrl;
                    mTip_BG_Two.mTypeID = roleId;
                }
                SetBindingSprite(optItem, Binding_Sprite_One);
            }
            else
            {
                mTip_Obj_Two.SetActive(false);
            }
        }

        // Activated before the layout coroutine starts, because Unity only runs coroutines on an
        // active object.
        gameObject.SetActive(true);
        // The textures are passed so InitPos can size each background; a null one means those icon
        // bytes were not ready.
        StartCoroutine(wait(des, des1, des2));
    }

    /// <summary>
    /// Lays out the panels 0.05 s after Init, once the label text has been set. It then places each
    /// binding badge at an offset of -64, 51 from its background's RDSprite, at z -5.
    /// </summary>
    IEnumerator wait(Texture2D des, Texture2D des1, Texture2D des2) {
        yield return new WaitForSeconds(0.05f);
        
        InitPos(mLabelTipData_One.LinCon, des, des1, des2);
        
       Binding_Sprite_Main.transform.localPosition = mTip_BG_One.RDSprite.transform.localPosition + new Vector3(-64, 51, -5);
       Binding_Sprite_One.transform.localPosition = mTip_BG_Two.RDSprite.transform.localPosition + new Vector3(-64, 51, -5);
       Binding_Sprite_Two.transform.localPosition = mTip_BG_Three.RDSprite.transform.localPosition + new Vector3(-64, 51, -5);
       
       
    }

    /// <summary>
    /// Chooses the bound or unbound badge from the item flags. Bit 0 means bound, bit 1 means bound
    /// only for items that are not dissipative, and anything else is unbound. For example, flags 2
    /// on a dissipative item give unbound, and on any other item bound. item must be non-null.
    /// </summary>
    void SetBindingSprite(InterItem item,UITexture TargetSprite) {
        if ((item.mItemFlags & 0x1) != 0 || !InterItemDef.IsDissipative(item.mTypeID))
        {
            if ((item.mItemFlags & 1) != 0) 
            {
                TargetSprite.mainTexture = Res_Binding;
            }
            else if ((item.mItemFlags & 2) != 0)
            {
                TargetSprite.mainTexture = Res_Binding;
            }
            else
            {
                TargetSprite.mainTexture = Res_UnBinding;
            }
        }
        else
        {
            TargetSprite.mainTexture = Res_UnBinding;
        }
    }

    /// <summary>
    /// Retry step for Init: after 0.5 s it calls Init again with the saved item, type id and name.
    /// Because it is started by name, Init can cancel it, and deactivating the object stops it too.
    /// </summary>
    IEnumerator UpdataInterDef(object data)
    {
        yield return new WaitForSeconds(0.5f);
        Dictionary<string, object> param = data as Dictionary<string, object>;
        Init((InterItem)param["interItem"], (int)param["TypeID"], (string)param["ItemName"],0,-1);
    }

    /// <summary>
    /// Returns the description of the item the main character has equipped in the slot matching
    /// typeId, and returns that item through item. It returns null when the type is not equipment,
    /// has no such slot, or the slot is empty. Equipped items sit at negative positions derived
    /// from the category typeId / 10000.
    /// </summary>
    private InterItemDef GetItemDef(int typeId, int keyPos, out InterItem item)
    {
        int pos = 0;
        // When no slot matches, item ends as the last item scanned rather than null, so callers
        // use it only with a non-null result.
        item = null;
        if (!InterItemDef.IsEquipment(typeId) && !InterItemDef.IsMagicEquipment(typeId))
        {
            return null;
        }

        switch (typeId / 10000)
        {
            case 2://武器
            case 3://项链
            case 4://手镯
            case 7://衣服
            case 8://帽子
            case 9://鞋子
            case 10://腰带
            case 11://法宝
            case 12://头盔
            case 31://灵兽
                // Single-slot categories use position -(category*2) for slot 0 and have no slot 1.
                // For example, typeId 20345 is category 2 at position -4, and category 31 gives
                // -62.
                pos = keyPos == 0 ? -((typeId / 10000) * 2) : 0;
                break;
            case 5://戒指
                // Categories 5 and 6 have two slots each at adjacent positions: -10 and -11, or
                // -12 and -13.
                pos = keyPos == 0 ? -10 : -11;
                break;
            case 6://符印
                pos = keyPos == 0 ? -12 : -13;
                break;
        }

        // Position 0 means no slot: either an unlisted category or slot 1 of a single-slot
        // category.
        if (pos == 0)
        {
            return null;
        }
        // Takes the item lock and then the description lock inside it; the first item at the
        // position is used.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var tmpItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                item = tmpItem;
                if (item.mPosition == pos)
                {
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        return Global.mInterClient.mItemDesp2[item.mTypeID];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gives the type id of the item equipped in the matching slot, or 0 when there is no such slot
    /// or it is empty. The position table matches the one in GetItemDef, written out per category,
    /// but unlike GetItemDef it makes no equipment check first.
    /// </summary>
    private int CheckRoleId(int typeId, int keyPos)
    {
        int pos = 0;
        int ret = 0;
        switch (typeId / 10000)
        {
            case 2://武器
                pos = keyPos == 0 ? -4 : 0;
                break;
            case 3://项链
                pos = keyPos == 0 ? -6 : 0;
                break;
            case 4://手镯
                pos = keyPos == 0 ? -8 : 0;
                break;
            case 5://戒指
                pos = keyPos == 0 ? -10 : -11;
                break;
            case 6://符印
                pos = keyPos == 0 ? -12 : -13;
                break;
            case 7://衣服
                pos = keyPos == 0 ? -14 : 0;
                break;
            case 8://帽子
                pos = keyPos == 0 ? -16 : 0;
                break;
            case 9://鞋子
                pos = keyPos == 0 ? -18 : 0;
                break;
            case 10://腰带
                pos = keyPos == 0 ? -20 : 0;
                break;
            case 11://法宝
                pos = keyPos == 0 ? -22 : 0;
                break;
            case 12://头盔
                pos = keyPos == 0 ? -24 : 0;
                break;
            case 31://灵兽
                pos = keyPos == 0 ? -(62) : 0;
                break;
        }

        if (pos == 0)
        {
            return ret;
        }
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var tmpItem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem item = tmpItem;
                if (item.mPosition == pos)
                {
                    ret = item.mTypeID;
                    break;
                }
            }
        }
        return ret;
    }

	/// <summary>
	/// Turns the tooltip markup into label text. It removes a fixed hint phrase, turns &lt;br&gt;
	/// and &lt;br/&gt; into line breaks, drops &lt;/br&gt; and &lt;/font&gt;, and turns &lt;font
	/// color='#RRGGBB'&gt; into [RRGGBB]. Each key of coordinate.I_Color is then replaced by its
	/// value. For example, &lt;font color='#ff0000'&gt;A&lt;/font&gt; becomes [ff0000]A. Null or
	/// empty input is returned as it is.
	/// </summary>
	string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<br/>", "\n");
			desp = desp.Replace("</br>", string.Empty);
		    desp = desp.Replace("<font color='#", "[");
		    // Any '> in the text becomes ], not only the end of a font tag.
		    desp = desp.Replace("'>", "]");
			desp = desp.Replace("</font>", string.Empty);
            foreach (var item in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(item, coordinate.I_Color[item]);
            }
		}
		return desp;
	}

    /// <summary>
    /// Quality 1 to 5 selects a glow prefix only while the matching DisplayMap flag is on;
    /// otherwise the glow is switched off. panelIndex selects the panel: 0 is main, 1 is the
    /// first comparison and 2 is the second. Any other panelIndex changes nothing.
    /// </summary>
    void SetItemColor(InterItem interItem, int typeID, int panelIndex)
    {
        string color =string.Empty;
        int itemQuality = 0;
        // Mount equipment keeps its quality on the item instance, so interItem must be non-null
        // for those types; other types read the quality from the loaded description, which must
        // contain typeID.
        if (InterMsg.InterItemDef.IsMounstEquip(typeID))
        {
            itemQuality = interItem.mQuality;
        }
        else
        {
            itemQuality = Global.mInterClient.mItemDesp2[typeID].mQuality;
        }
        switch (itemQuality)
        {
            case 1:
                if(DisplayMap.mBlueEffectFlag)
                    color = "蓝";
                else
                    color = string.Empty;
                break;
            case 2:
                if(DisplayMap.mPurpleEffectFlag)
                    color = "紫";
                else
                    color = string.Empty;
                break;
            case 3:
                if(DisplayMap.mGoldenEffectFlag)
                    color = "金";
                else
                    color = string.Empty;
                break;
            case 4:
                if(DisplayMap.mOrangeEffectFlag)
                    color = "橙";
                else
                    color = string.Empty;
                break;
            case 5:
                if(DisplayMap.mRedEffectFlag)
                    color = "红";
                else
                    color = string.Empty;
                break;
            default:
                color = string.Empty;
                break;
        }
        // The prefix is stored only when a glow is shown; with no glow the old prefix stays, but
        // the cleared flag hides the sprite.
        if (color != string.Empty)
        {
            switch (panelIndex)
            {
                case 0:
                    ePanelEffectColor = color;
                    ePanelOpenEffect = true;
                    break;
                case 1:
                    mPanelEffectColor = color;
                    mPanel1OpenEffect = true;
                    break;
                case 2:
                    mPanel2EffectColor = color;
                    mPanel2OpenEffect = true;
                    break;
            }
        }
        else
        {
            switch (panelIndex)
            {
                case 0:
                    ePanelOpenEffect = false;
                    break;
                case 1:
                    mPanel1OpenEffect = false;
                    break;
                case 2:
                    mPanel2OpenEffect = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs once from Start. It caches the panels faded by SetPanelAlpha and gives the three glow
    /// sprites the effect atlas from _UiMsgReceive. It also hands each background the anchors, this
    /// object, Windows_BG and its own panel object. Background Three is wired only when Two exists,
    /// and each label is scaled to 26.
    /// </summary>
    public void InitData()
    {
        MyGameObject = gameObject;

        if (mTip_Obj_One != null)
        {
            mTip_Panel_One = mTip_Obj_One.GetComponent<UIPanel>();
        }
        if (mTip_BG_One != null)
        {
            mTip_BG_Panel_One = mTip_BG_One.gameObject.GetComponent<UIPanel>();
        }
        if (mTip_BG_Two != null)
        {
            mTip_BG_Panel_Two = mTip_BG_Two.gameObject.GetComponent<UIPanel>();
        }
        if (mTip_BG_Three != null)
        {
            mTip_BG_Panel_Three = mTip_BG_Three.gameObject.GetComponent<UIPanel>();
        }
        if (ItemEffect_One != null)
            ItemEffect_One.atlas = _UiMsgReceive.Res_ItemEffect;
        if (ItemEffect_Two != null)
            ItemEffect_Two.atlas = _UiMsgReceive.Res_ItemEffect;
        if (ItemEffect_Three != null)
            ItemEffect_Three.atlas = _UiMsgReceive.Res_ItemEffect;

        if (mTip_BG_Two != null)
        {
            mTip_BG_Two.DownAnchor = DownAnchor;
            mTip_BG_Two.RightAnchor = RightAnchor;
            mTip_BG_Two.DatePanel = MyGameObject;
            mTip_BG_Two.Panel = Windows_BG;
            mTip_BG_Two.mPanelObj = mTip_Obj_Two;
            mLabelTipData_Two.transform.localScale = new Vector3(26f, 26f, 1f);

            if (mTip_BG_Three != null)
            {
                mTip_BG_Three.DownAnchor = DownAnchor;
                mTip_BG_Three.RightAnchor = RightAnchor;
                mTip_BG_Three.DatePanel = MyGameObject;
                mTip_BG_Three.Panel = Windows_BG;
                mTip_BG_Three.mPanelObj = mTip_Obj_Three;
                mLabelTipData_Three.transform.localScale = new Vector3(26f, 26f, 1f);
            }
        }
        if (mTip_BG_One != null)
        {
            mTip_BG_One.DownAnchor = DownAnchor;
            mTip_BG_One.RightAnchor = RightAnchor;
            mTip_BG_One.DatePanel = MyGameObject;
            mTip_BG_One.Panel = Windows_BG;
            mTip_BG_One.mPanelObj = mTip_Obj_One;
            mLabelTipData_One.transform.localScale = new Vector3(26f, 26f, 1f);
        }
    }





    /// <summary>
    /// Sizes and places the visible panels from the available height, then fades them in. heightTmp
    /// is the distance between TopAnchor and DownAnchor; with them at 300 and -300 it is 600, so
    /// the main panel is 600 high and 400 wide.
    /// </summary>
    public void InitPos(int linCon, Texture2D ePanelIcon, Texture2D mPanelIcon, Texture2D mPanelIcon2)
    {
        int heightTmp = Mathf.Abs((int)(TopAnchor.localPosition.y - DownAnchor.localPosition.y));
        if (littlePanel != null)
            littlePanel.transform.localPosition = Vector3.zero;
        mTip_BG_One.height = heightTmp;
        mTip_BG_One.width = 400;
        // The main panel goes at heightTmp/2 - 190, corrected by the Windows_BG and tip offsets;
        // with 600 that is 110 before the correction. heightTmp/2 uses integer division.
        mTip_Obj_One.transform.localPosition = new Vector3(mTip_Obj_One.transform.localPosition.x, heightTmp / 2 - 190 - Windows_BG.transform.localPosition.y - MyGameObject.transform.localPosition.y, mTip_Obj_One.transform.localPosition.z);

        mTip_BG_One.ScaleHander(linCon, ePanelIcon);
        // Clip y shifts with the UI camera size, -252 at orthographicSize 1 and -326 at 1.2, and
        // the scroll view is sprung back to its start.
        mTip_BG_One.MaskPanel.clipRange = new Vector4(mTip_BG_One.MaskPanel.clipRange.x, -252 - (UICamera.mainCamera.orthographicSize - 1) * 370, mTip_BG_One.MaskPanel.clipRange.z, mTip_BG_One.MaskPanel.clipRange.w);
        mTip_BG_One.MaskPanel.transform.localPosition = Vector3.zero;
        SpringPanel mTip_BG_MaskPanelSpringPanel = mTip_BG_One.MaskPanel.GetComponent<SpringPanel>();
        if (mTip_BG_MaskPanelSpringPanel != null)
        {
            mTip_BG_MaskPanelSpringPanel.target = Vector3.zero;
            mTip_BG_MaskPanelSpringPanel.enabled = true;
        }
        // Panel Two sits to the right of the main panel, one main-panel width (400) further along
        // x.
        if (mTip_Obj_Two!=null&&mTip_Obj_Two.activeSelf)
        {
            if (mTip_Obj_Three.activeSelf)
            {
                // With Three visible the height is split and Two gets half of it. Two is placed at
                // heightTmp/4 - 30 and Three at -(heightTmp/4) - 30; with 600 those are 120 and
                // -180 before the offsets.
                mTip_Obj_Two.transform.localPosition = new Vector3(mTip_Obj_One.transform.localPosition.x + mTip_BG_One.width, heightTmp / 4 - 30 - MyGameObject.transform.localPosition.y - Windows_BG.transform.localPosition.y, mTip_Obj_One.transform.localPosition.z);
                mTip_BG_Two.height = heightTmp/2;
            }
            else {
                mTip_Obj_Two.transform.localPosition = new Vector3(mTip_Obj_One.transform.localPosition.x + mTip_BG_One.width, mTip_Obj_One.transform.localPosition.y, mTip_Obj_One.transform.localPosition.z);
                mTip_BG_Two.height = heightTmp;
            }
            mTip_BG_Two.ScaleHander(mLabelTipData_Two.LinCon, mPanelIcon);
            mTip_BG_Two.gameObject.SetActive(true);
            mTip_BG_Two.MaskPanel.clipRange = new Vector4(mTip_BG_Two.MaskPanel.clipRange.x, -252 - (UICamera.mainCamera.orthographicSize - 1) * 370, mTip_BG_Two.MaskPanel.clipRange.z, mTip_BG_Two.MaskPanel.clipRange.w);
            mTip_BG_Two.MaskPanel.transform.localPosition = Vector3.zero;
            SpringPanel mTip_BG_MaskPanel2SpringPanel = mTip_BG_Two.MaskPanel.GetComponent<SpringPanel>();
            if (mTip_BG_MaskPanel2SpringPanel != null)
            {
                mTip_BG_MaskPanel2SpringPanel.target = Vector3.zero;
                mTip_BG_MaskPanel2SpringPanel.enabled = true;
            }
            if (mTip_Obj_Three!=null&&mTip_Obj_Three.activeSelf)
            {
                mTip_Obj_Three.transform.localPosition = new Vector3(mTip_Obj_Two.transform.localPosition.x, -(heightTmp / 4) - 30 - MyGameObject.transform.localPosition.y - Windows_BG.transform.localPosition.y, mTip_Obj_Two.transform.localPosition.z);
                mTip_BG_Three.height = heightTmp/2;
                mTip_BG_Three.gameObject.SetActive(true);
                mTip_BG_Three.littlePanel = littlePanel;
                mTip_BG_Three.ScaleHander(mLabelTipData_Three.LinCon, mPanelIcon2);
                // With two stacked panels, Two's clip y is recomputed for the half height: -63.2
                // at orthographicSize 1 and -98.2 at 1.2.
                mTip_BG_Two.MaskPanel.clipRange = new Vector4(mTip_BG_Two.MaskPanel.clipRange.x, -63.2f + (1 - UICamera.mainCamera.orthographicSize) * 175, mTip_BG_Two.MaskPanel.clipRange.z, mTip_BG_Two.MaskPanel.clipRange.w);
                mTip_BG_Two.MaskPanel.transform.localPosition = Vector3.zero;
                SpringPanel mTip_BG_MaskPanel2SpringPanel1 = mTip_BG_Two.MaskPanel.GetComponent<SpringPanel>();
                if (mTip_BG_MaskPanel2SpringPanel1 != null)
                {
                    mTip_BG_MaskPanel2SpringPanel1.target = Vector3.zero;
                    mTip_BG_MaskPanel2SpringPanel1.enabled = true;
                }
                mTip_BG_Three.MaskPanel.clipRange = new Vector4(mTip_BG_Three.MaskPanel.clipRange.x, -63.2f + (1 - UICamera.mainCamera.orthographicSize) * 175, mTip_BG_Three.MaskPanel.clipRange.z, mTip_BG_Three.MaskPanel.clipRange.w);
                mTip_BG_Three.MaskPanel.transform.localPosition = Vector3.zero;
                SpringPanel mTip_BG_MaskPanel3SpringPanel = mTip_BG_Three.MaskPanel.GetComponent<SpringPanel>();
                if (mTip_BG_MaskPanel3SpringPanel != null)
                {
                    mTip_BG_MaskPanel3SpringPanel.target = Vector3.zero;
                    mTip_BG_MaskPanel3SpringPanel.enabled = true;
                }
            }
        }
        mTip_BG_One.gameObject.SetActive(true);

        // The panels become visible 0.2 s later through WaitSetPanelAlpha.
        StartCoroutine(WaitSetPanelAlpha());
        // The whole tip is moved by the Windows_BG offset, then kept at least 90 units right of
        // LeftAnchor, with z fixed at -260.
        transform.localPosition += new Vector3(Windows_BG.transform.localPosition.x, Windows_BG.transform.localPosition.y, 0);
        if (transform.localPosition.x < LeftAnchor.localPosition.x + 90)
        {
            transform.localPosition = new Vector3(LeftAnchor.localPosition.x + 90, transform.localPosition.y, -260);
        }
    }

    /// <summary>
    /// Sets full alpha after 0.2 s, so the panels appear only after the layout has run.
    /// </summary>
    IEnumerator WaitSetPanelAlpha()
    {
        yield return new WaitForSeconds(0.2f);
        SetPanelAlpha(true);
    }

















    /// <summary>
    /// 设置道具详细描述Panel的透明度
    /// </summary>
    /// <param name="FullAlpha">true:透明度为1,false:透明度为0</param>
    public void SetPanelAlpha(bool FullAlpha)
    {

        if (FullAlpha)
        {
            if (mTip_BG_Panel_One != null)
            {
                mTip_BG_Panel_One.alpha = 1f;
            }
            if (mTip_LabeL_Panel_One != null)
            {
                mTip_LabeL_Panel_One.alpha = 1f;
            }

            if (mTip_Panel_One != null)
            {
                mTip_Panel_One.alpha = 1f;
            }
            if (mTip_BG_Panel_Two != null)
            {
                mTip_BG_Panel_Two.alpha = 1f;
            }
            if (mTip_LabeL_Panel_Two != null)
            {
                mTip_LabeL_Panel_Two.alpha = 1f;
            }
            if (mTip_BG_Panel_Three != null)
            {
                mTip_BG_Panel_Three.alpha = 1f;
            }
            if (mTip_LabeL_Panel_Three != null)
            {
                mTip_LabeL_Panel_Three.alpha = 1f;
            }
        }
        else
        {
            if (mTip_Panel_One != null)
            {
                mTip_Panel_One.alpha = 0f;
            }
            if (mTip_BG_Panel_One != null)
            {
                mTip_BG_Panel_One.alpha = 0f;
            }
            if (mTip_LabeL_Panel_One != null)
            {
                mTip_LabeL_Panel_One.alpha = 0f;
            }
            if (mTip_BG_Panel_Two != null)
            {
                mTip_BG_Panel_Two.alpha = 0f;
            }
            if (mTip_LabeL_Panel_Two != null)
            {
                mTip_LabeL_Panel_Two.alpha = 0f;
            }
            if (mTip_BG_Panel_Three != null)
            {
                mTip_BG_Panel_Three.alpha = 0f;
            }
            if (mTip_LabeL_Panel_Three != null)
            {
                mTip_LabeL_Panel_Three.alpha = 0f;
            }
        }

        // The three label panels are switched off and on again after every alpha change, which
        // runs their disable and enable handling. They are used without null checks, so they must
        // be assigned.
        mTip_LabeL_Panel_One.gameObject.SetActive(false);
        mTip_LabeL_Panel_Two.gameObject.SetActive(false);
        mTip_LabeL_Panel_Three.gameObject.SetActive(false);
        mTip_LabeL_Panel_One.gameObject.SetActive(true);
        mTip_LabeL_Panel_Two.gameObject.SetActive(true);
        mTip_LabeL_Panel_Three.gameObject.SetActive(true);
    }
    /// <summary>
    /// Sends the button's function name to the target set by InitButton; after CloseTip the target
    /// is null and clicks do nothing. SendMessage reaches every script on the target that has a
    /// method of that name.
    /// </summary>
    public void ButtonClickHander(string FunctionName) {
        if (ButtonSendTarget != null)
        {
            ButtonSendTarget.SendMessage(FunctionName);
        }
    }

    /// <summary>
    /// Marks a click on the tip itself, so the next release Update handles keeps the tip open.
    /// </summary>
    public void Tip_Click()
    {
        isClickPanel = true;
    }
    /// <summary>
    /// Hides and resets the tip: turns the buttons off, fades and hides the panels, clears icon
    /// urls and type ids, and disarms closing. Deactivating the GameObject also stops its running
    /// coroutines, such as a pending UpdataInterDef retry or layout.
    /// </summary>
    void CloseTip()
    {
        ButtonSendTarget = null;
        for (int i = 0; i < ButtonArr.Count; i++)
        {
            ButtonArr[i].gameObject.SetActive(false);
        }
        SetPanelAlpha(false);
        mTip_BG_One.gameObject.SetActive(false);
        mTip_BG_Two.gameObject.SetActive(false);
        mTip_BG_Three.gameObject.SetActive(false);
        gameObject.SetActive(false);
        mTip_BG_One.IconUrl = string.Empty;
        mTip_BG_Two.IconUrl = string.Empty;
        mTip_BG_Three.IconUrl = string.Empty;
        mTip_BG_One.mTypeID = 0;
        mTip_BG_Two.mTypeID = 0;
        mTip_BG_Three.mTypeID = 0;
        ShowPanelOver = false;
    }

    void ClickSound(){
        Global.OpenCloseSound();
    }

}
