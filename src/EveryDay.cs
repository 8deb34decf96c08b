/*
 * Builds and animates a daily sign-in reward grid. EveryDay.SetData parses a delimited string into
 * up to four rows of seven cells. For each entry it creates an EVERYDayObj and sets its count
 * label, state sprite and ZheZhao. It then looks up the item descriptor in
 * Global.mInterClient.mItemDesp2 under a lock, and when the descriptor is absent a coroutine
 * retries every half second. Icons come from Global.netload and become materials cached by icon
 * name; Update_Icon reapplies that step for a given URL. Each cell runs its own spinner and
 * quality effect, clicks come back through SendMessage("Item_Click"), and ButtonState later marks
 * a claimed day by its 1-based index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One grid cell. SetData fills its public fields when it creates the cell, and Update runs the
/// spinner and the quality effect independently of each other.
/// </summary>
public class EVERYDayObj : MonoBehaviour
{
    public UITexture ItemTex;
    public UnityEngine.GameObject IsVip;
    public UnityEngine.GameObject ZheZhao;
    public UnityEngine.GameObject Loading;
    public UISprite State;
    public UILabel Num;
    /// <summary>
    /// The object that receives Item_Click with Pos; SetData sets this to the EveryDay object.
    /// </summary>
    public GameObject mTarget;
    /// <summary>
    /// Starts as entry field 2. Once the descriptor is found it is set again to the same parsed
    /// type id, and both Item_Click and Update_Icon key on it.
    /// </summary>
    public int Pos;

    /// <summary>
    /// Entry field 4, passed to IconTalk on every click, claimable or not.
    /// </summary>
    public string ButtonMSG = string.Empty;

    /// <summary>
    /// Frame time gathered since the last spinner step; it is reset to zero at each step, so any
    /// overshoot is dropped.
    /// </summary>
    private float LoadingTime;
    public bool StartLoading = false;

    public UISprite ItemEffect;
    public bool OpenEffect = false;
    public string EffectColor = string.Empty;
    /// <summary>
    /// Current effect frame, from 0 to 3; SetData seeds it randomly.
    /// </summary>
    public int mEffectID;
    /// <summary>
    /// Seconds per effect frame, so a four-frame cycle lasts one second.
    /// </summary>
    float mSpeed = 0.25f;
    private float mItemEffectTime;

    /// <summary>
    /// True only for the entry whose state code is k; it decides which branch OnClick takes.
    /// </summary>
    public bool CouldLQ;

    void Update()
    {
        // A hidden icon also hides the spinner, even while loading is requested.
        if (Loading != null && ItemTex.gameObject.activeSelf == false)
        {
            Loading.SetActive(false);
        }
        //动态菊花
        if (Loading != null)
        {
            // Spins only while loading is requested and ItemTex has no texture yet; once
            // mainTexture is set, the else branch hides it.
            if (StartLoading && ItemTex.mainTexture == null)
            {
                LoadingTime += Time.deltaTime;
                // At most one 25-degree step per 0.04 s, which is at most 25 steps or 625 degrees
                // a second; slower frames give fewer steps.
                if (LoadingTime >= 0.04f)
                {
                    if (!Loading.activeSelf)
                    {
                        // The spinner first appears only after 0.04 s without a texture.
                        Loading.SetActive(true);
                    }
                    LoadingTime = 0;
                    Loading.transform.Rotate(new Vector3(0, 0, 25));
                }
            }
            else
            {
                if (Loading.activeSelf)
                {
                    Loading.SetActive(false);
                }
            }
        }
        //动态显示紫蓝等
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }

            mItemEffectTime += Time.deltaTime;
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0;
                // The sprite name is the colour prefix, then _0000, then the frame id, so frames 0
                // to 3 are requested for each colour.
                ItemEffect.spriteName = EffectColor + "_0000" + mEffectID;
                if (ItemEffect.color.a < 120 || ItemEffect.color.a > 130)
                {
                    ItemEffect.color = new Color(1f, 1f, 1f, 0.5f);
                }
                mEffectID++;
                // Wraps to give the sequence 0, 1, 2, 3, 0, and so on.
                if (mEffectID > 3)
                {
                    mEffectID = 0;
                }
            }
        }
        // Hides the effect as soon as any condition for showing it is gone.
        if ((!OpenEffect || ItemEffect.atlas == null || EffectColor == string.Empty))
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }

    void OnClick()
    {
        // A claimable cell with ZheZhao and State both hidden only sends IconTalk. Every other
        // cell first asks EveryDay to open the item tip for Pos.
        if (CouldLQ && ZheZhao.activeSelf == false && State.gameObject.activeSelf==false)
        {
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);
        }
        else
        {
            mTarget.SendMessage("Item_Click", Pos);
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);   
        }
    }
}

public class EveryDay : MonoBehaviour
{
    public GameObject ItemPanel;
    public GameObject ItemPrefab;
    /// <summary>
    /// Supplies the effect atlas for cells and the item tip panel used by Item_Click.
    /// </summary>
    public UIMsgReceive _UIMsgReceive;
    public GameObject HelpDesp;
    int HelpStatus = 0;//0关闭 1开启
    /// <summary>
    /// Placed just in front of the cell marked k and pulsed by Update, HalfAnim and EndAnim.
    /// </summary>
    public GameObject XuanZhong;
    /// <summary>
    /// Used for every material this component creates for an icon.
    /// </summary>
    public Shader Item_Shader;
    public UILabel Day;
    public GameObject LinePrefab;
    /// <summary>
    /// One material per icon name, shared by every cell that shows that icon. The first decoded
    /// texture for a name is kept, and later copies are destroyed.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Cells whose descriptor has been found, in the order found. Update_Icon scans only these, so
    /// each lookup by Pos uses a key that was present when the cell was added.
    /// </summary>
    private List<EVERYDayObj> Items = new List<EVERYDayObj>();
    public int OpenState = -1;
    /// <summary>
    /// Filled in grid order by SetData so that ButtonState can reach a cell by its 1-based index.
    /// </summary>
    public List<UISprite> AllState = new List<UISprite>();
    public List<GameObject> AllZheZhao = new List<GameObject>();

    void Start()
    {
        // Everything stays hidden until SetData has built the grid.
        HelpDesp.SetActive(false);
        XuanZhong.SetActive(false);
        ItemPanel.SetActive(false);
    }

    /// <summary>
    /// Gate for the pulse loop. Update starts a grow only while it is set and clears it at once,
    /// and EndAnim sets it again after the shrink, so one grow-then-shrink pair runs at a time.
    /// </summary>
    bool Anim = false;
    void Update()
    {
        // One cycle lasts 0.6 s: grow to 96 in 0.3 s, then HalfAnim shrinks back to 70 in 0.3 s.
        // While XuanZhong is inactive, no new cycle starts.
        if (XuanZhong.activeSelf && Anim)
        {
            Anim = false;
            iTween.ScaleTo(XuanZhong, iTween.Hash("scale", new Vector3(96, 96, 1), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "HalfAnim", "oncompletetarget", gameObject));
        }
    }

    void HalfAnim()
    {
        iTween.ScaleTo(XuanZhong, iTween.Hash("scale", new Vector3(70, 70, 1), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "EndAnim", "oncompletetarget", gameObject));
    }

    void EndAnim()
    {
        // Re-arms the loop; the next Update starts another grow if XuanZhong is still active.
        Anim = true;
    }

    /// <summary>
    /// Expects the text before the first '?' as 'day_count#entry:entry:...'. Each entry splits on
    /// '_' into day number, object name, type id, count, ButtonMSG and state code, plus an optional
    /// VIP flag, so it must carry at least six fields. For example '3_2#1_a_1001_500_m_y' shows 3
    /// as the Day text with count 2, and the first cell is day 1 with a label of 500 and the y
    /// state.
    /// </summary>
    public void SetData(string msg)
    {
        Day.text = msg.Split('?')[0].Split('#')[0].Split('_')[0];
        int CurrentCount = 0;
        // A count that fails to parse becomes 0, so every day above 0 counts as not yet reached.
        int.TryParse(msg.Split('?')[0].Split('#')[0].Split('_')[1], out CurrentCount);

        //四行七列
        string[] items = msg.Split('?')[0].Split('#')[1].Split(':');
        // Reset so that index 0 in these lists matches the first entry of this call.
        AllState.Clear();
        AllZheZhao.Clear();
        // An empty entry, such as after a trailing ':', ends the grid; the panel is still shown.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == string.Empty)
            {
                break;
            }

            GameObject obj = (GameObject)Instantiate(ItemPrefab);
            // The cell object is named after entry field 1.
            obj.name = items[i].Split('_')[1];
            obj.transform.parent = ItemPanel.transform;
            obj.transform.localScale = Vector3.one;
            // Seven columns 140 apart starting at x -420, and rows 120 apart starting at y 120.
            // Entry 9 falls in column 2, row 1, at (-140, 0).
            float X = -420 + (i % 7) * 140;
            float Y = 120 - (i / 7) * 120;
            obj.transform.localPosition = new Vector3(X, Y, -1);
            EVERYDayObj EItem = obj.GetComponent<EVERYDayObj>();
            // Lets the cell's OnClick send Item_Click back to this component.
            EItem.mTarget = gameObject;

            AllState.Add(EItem.State);
            AllZheZhao.Add(EItem.ZheZhao);

            int posit = 0;
            int.TryParse(items[i].Split('_')[2], out posit);
            EItem.Pos = posit;

            //数量
            int yi = 0;
            int wan = 0;
            int num = 0;
            int.TryParse(items[i].Split('_')[3], out num);
            // Example: 250000000 gives yi 2 with 50000000 left, wan 5000, shown as 2E5000W. 45678
            // takes the next branch and shows 4W. Remainders are dropped by integer division.
            if (num > 99999999)
            {
                yi = num / 100000000;
                num -= yi * 100000000;
                wan = num / 10000;
                EItem.Num.text = yi + "E" + wan + "W";
            }
            else if (num > 9999)
            {
                wan = num / 10000;
                EItem.Num.text = wan + "W";
            }
            else
            {
                EItem.Num.text = num.ToString();
            }

            EItem.ButtonMSG = items[i].Split('_')[4];

            //画分割线
            if (i % 7 == 6 && i < 28)
            {
                GameObject line = (GameObject)Instantiate(LinePrefab);
                line.transform.parent = ItemPanel.transform;
                line.transform.localScale = Vector3.one;
                line.transform.localPosition = new Vector3(0, Y - 60, 0);
            }
            int DayNumber = 0;
            int.TryParse(items[i].Split('_')[0], out DayNumber);
            // Days after the current count hide ZheZhao and State, and reached days show both.
            // With a count of 5, day 6 hides them and day 5 shows them.
            if (DayNumber > CurrentCount)
            {
                EItem.ZheZhao.SetActive(false);
                EItem.State.gameObject.SetActive(false);
            }
            else
            {
                EItem.ZheZhao.SetActive(true);
                EItem.State.gameObject.SetActive(true);
            }
            if (items[i].Split('_')[5] != null)
            {
                // The state code overrides the day-based visibility. k moves the highlight onto
                // this cell, clears both overlays and makes the cell claimable. w and y only
                // change the State sprite. Any other code leaves things as set above. With several
                // k entries, the highlight ends on the last one.
                switch (items[i].Split('_')[5])
                {
                    case "k":
                        XuanZhong.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z - 4);
                        XuanZhong.SetActive(true);
                        Anim = true;
                        EItem.ZheZhao.SetActive(false);
                        EItem.State.gameObject.SetActive(false);
                        EItem.CouldLQ = true;
                        break;
                    case "w":
                        EItem.State.spriteName = "weilingqu";
                        EItem.State.MakePixelPerfect();
                        EItem.CouldLQ = false;
                        break;
                    case "y"://领取了一个物品后，当前这天剩余物品都显示已领取
                        EItem.State.spriteName = "gouxuan";
                        EItem.State.MakePixelPerfect();
                        EItem.CouldLQ = false;
                        break;
                }
            }

            // The VIP field is optional; without it, IsVip keeps the state it has in the prefab.
            if(items[i].Split('_').Length>6)
            {
                if(items[i].Split('_')[6]=="1")
                {
                    EItem.IsVip.SetActive(true);
                }
                else
                {
                    EItem.IsVip.SetActive(false);
                }
            }

            #region icon type
            //icon type
            bool result = false;
            // Every read of mItemDesp2 in this component happens inside a lock on the table
            // itself.
            lock (Global.mInterClient.mItemDesp2)
            {
                int TypeID = -1;
                // Parses the same field as posit above.
                int.TryParse(items[i].Split('_')[2], out TypeID);//itemid

                if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
                {
                    result = true;
                    InterMsg.InterItemDef mItem = Global.mInterClient.mItemDesp2[TypeID];
                    EItem.Pos = TypeID;
                    Items.Add(EItem);
                    Texture2D mTexture = null;

                    
                    string IconName = ToolsID2String.tran(mItem.mIconID);
                    EItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    EItem.OpenEffect = true;
                    EItem.StartLoading = true;

                    // The integer overload of Random.Range excludes its maximum, so the starting
                    // frame is 0 to 3.
                    EItem.mEffectID = UnityEngine.Random.Range(0, 4);
                    // Qualities 1 to 5 each choose a colour prefix when their DisplayMap flag is
                    // on, and an empty prefix otherwise. Any other quality switches the effect off
                    // entirely.
                    switch (mItem.mQuality)
                    {
                        case 1:
                    if (DisplayMap.mBlueEffectFlag == true)
                        {
                                EItem.EffectColor = "蓝";
                            }
                    else
                        {
                                EItem.EffectColor = string.Empty;
                            }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag == true)
                            {
                                EItem.EffectColor = "紫";
                            }
                            else
                            {
                                EItem.EffectColor = string.Empty;
                            }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag == true)
                            {
                                EItem.EffectColor = "金";
                            }
                            else
                            {
                                EItem.EffectColor = string.Empty;
                            }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag == true)
                            {
                                EItem.EffectColor = "橙";
                            }
                            else
                            {
                                EItem.EffectColor = string.Empty;
                            }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag == true)
                            {
                                EItem.EffectColor = "红";
                            }
                            else
                            {
                                EItem.EffectColor = string.Empty;
                            }
                            break;
                        default:
                            EItem.OpenEffect = false;
                            break;
                    }
                    //下载地址拼接
                    string itemUrl = "data/i/" + IconName + ".jpg";
                    // When LoadData returns null, no material is set here and the spinner keeps
                    // turning; Update_Icon, given this same URL, applies the icon later.
                    byte[] data = Global.netload.LoadData(itemUrl, UIMsgType.SIGNIN_ICONLOAD);
                    if (data != null)
                    {
                            mTexture = Global.byte2texture(data);
                            if (mTexture != null)
                            {
                                // A cached material is reused, so the texture just decoded is
                                // destroyed rather than kept twice.
                                if (ItemMat.ContainsKey(IconName))
                                {
                                    EItem.ItemTex.material = ItemMat[IconName];
                                    Destroy(mTexture);
                                }
                                else
                                {
                                    Material mat = new Material(Item_Shader);
                                    mat.mainTexture = mTexture;
                                    EItem.ItemTex.material = mat;
                                    ItemMat[IconName] = mat;
                                }
                                mTexture = null;
                            }
                            data = null;
                        }
                    }

                // The missing descriptor is requested through GetItemDesp, and the cell is handed
                // to UpdataInterDef, which keeps retrying until the type id appears.
                if (!result)
                {
                    Global.mInterClient.GetItemDesp(TypeID, string.Empty);
                    Dictionary<string, object> param=new Dictionary<string,object>();
                    param.Add("typeid",TypeID);
                    param.Add("mItem",EItem);
                    StartCoroutine("UpdataInterDef",param);
                }
            }
            #endregion
        }
        ItemPanel.transform.localPosition = new Vector3(0f, 32, -1f);
        // The clip region is centred at (0, -60) and measures 1062 by 460.
        ItemPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -60, 1062, 460);
        ItemPanel.SetActive(true);
    }

    /// <summary>
    /// Expects 'index_daytext' before the first '?'. The index is 1-based into AllState and
    /// AllZheZhao, so 3 means the third parsed entry. A value of 0 or a non-number only updates
    /// Day. Otherwise the State sprite becomes gouxuan and grows from zero to 94 by 77 in 0.3 s,
    /// and the highlight is stopped and hidden.
    /// </summary>
    public void ButtonState(string msg)
    {
        int index = 0;
        int.TryParse(msg.Split('?')[0].Split('_')[0], out index);
        Day.text = msg.Split('?')[0].Split('_')[1];
        if (index > 0)
        {
            AllState[index - 1].spriteName = "gouxuan";
            AllState[index - 1].gameObject.transform.localScale = new Vector3(0, 0, 1);
            iTween.Stop(XuanZhong);
            XuanZhong.SetActive(false);
            AllZheZhao[index - 1].SetActive(true);
            AllState[index - 1].gameObject.SetActive(true);
            iTween.ScaleTo(AllState[index - 1].gameObject, iTween.Hash("scale", new Vector3(94, 77, 1), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true, "oncompleteTarget", gameObject, "oncomplete", "StopiTween", "oncompleteparams", AllState[index - 1].gameObject));
        }
    }
    /// <summary>
    /// Receives the animated State object through oncompleteparams once its grow has finished.
    /// </summary>
    void StopiTween(GameObject obj)
    {
        if(obj!=null)
        {
            iTween.Stop(obj);
        }
    }

    #region 自寻址
    void OnDestroy()
    {
        // Stops the pulse tween on XuanZhong, so its oncomplete callbacks no longer call into this
        // component.
        iTween.Stop(XuanZhong);
    }
    /// <summary>
    /// Reloads the icon for every listed cell whose descriptor icon resolves to exactly this URL.
    /// Cells that share an icon all receive the one cached material.
    /// </summary>
    public void Update_Icon(string url)
    {
        byte[] data;
        Texture2D mTexture = null;
        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                InterMsg.InterItemDef mItem = Global.mInterClient.mItemDesp2[Items[i].Pos];
                string IconName = ToolsID2String.tran(mItem.mIconID);
                string itemUrl = "data/i/" + IconName + ".jpg";
                if (url == itemUrl)
                {
                    data = Global.netload.LoadData(itemUrl, UIMsgType.SIGNIN_ICONLOAD);
                    if (data != null)
                    {
                        mTexture = Global.byte2texture(data);
                        if (mTexture != null)
                        {
                            if (ItemMat.ContainsKey(IconName))
                            {
                                Items[i].ItemTex.material = ItemMat[IconName];
                                Destroy(mTexture);
                            }
                            else
                            {
                                Material mat = new Material(Item_Shader);
                                mat.mainTexture = mTexture;
                                Items[i].ItemTex.material = mat;
                                ItemMat[IconName] = mat;
                            }
                            mTexture = null;
                        }
                        data = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新post def
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        // Waits half a second before each retry.
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);

    }
    /// <summary>
    /// Runs the same descriptor, effect and icon steps as SetData for one cell. If the type id is
    /// still absent, it schedules another UpdataInterDef with a fresh parameter dictionary, so
    /// retries continue every 0.5 s with no limit and without another GetItemDesp call.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        // Expects the keys typeid, an int, and mItem, an EVERYDayObj, as built by SetData.
        Dictionary<string, object> param = (Dictionary<string, object>)tmp;
        int TypeID = (int)param["typeid"];
        EVERYDayObj item = (EVERYDayObj)param["mItem"];
        bool result = false;

        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
            {
                result = true;
                InterMsg.InterItemDef mItem = Global.mInterClient.mItemDesp2[TypeID];

                item.Pos = TypeID;
                Items.Add(item);
                Texture2D mTexture = null;

                string IconName = ToolsID2String.tran(mItem.mIconID);
                item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                item.OpenEffect = true;
                item.StartLoading = true;

                item.mEffectID = UnityEngine.Random.Range(0, 4);
                switch (mItem.mQuality)
                {
                    case 1:
                        if (DisplayMap.mBlueEffectFlag == true)
                        {
                            item.EffectColor = "蓝";
                        }
                        else
                        {
                            item.EffectColor = string.Empty;
                        }
                        break;
                    case 2:
                        if (DisplayMap.mPurpleEffectFlag == true)
                        {
                            item.EffectColor = "紫";
                        }
                        else
                        {
                            item.EffectColor = string.Empty;
                        }
                        break;
                    case 3:
                        if (DisplayMap.mGoldenEffectFlag == true)
                        {
                            item.EffectColor = "金";
                        }
                        else
                        {
                            item.EffectColor = string.Empty;
                        }
                        break;
                    case 4:
                        if (DisplayMap.mOrangeEffectFlag == true)
                        {
                            item.EffectColor = "橙";
                        }
                        else
                        {
                            item.EffectColor = string.Empty;
                        }
                        break;
                    case 5:
                        if (DisplayMap.mRedEffectFlag == true)
                        {
                            item.EffectColor = "红";
                        }
                        else
                        {
                            item.EffectColor = string.Empty;
                        }
                        break;
                    default:
                        item.OpenEffect = false;
                        break;
                }
                //下载地址拼接
                string itemUrl = "data/i/" + IconName + ".jpg";
                byte[] data = Global.netload.LoadData(itemUrl, UIMsgType.SIGNIN_ICONLOAD);
                if (data != null)
                {
                    mTexture = Global.byte2texture(data);
                    if (mTexture != null)
                    {
                        if (ItemMat.ContainsKey(IconName))
                        {
                            item.ItemTex.material = ItemMat[IconName];
                            Destroy(mTexture);
                        }
                        else
                        {
                            Material mat = new Material(Item_Shader);
                            mat.mainTexture = mTexture;
                            item.ItemTex.material = mat;
                            ItemMat[IconName] = mat;
                        }
                        mTexture = null;
                    }
                    data = null;
                }
            }

            if (!result)
            {
                param = new Dictionary<string, object>();
                param.Add("typeid", TypeID);
                param.Add("mItem", item);
                StartCoroutine("UpdataInterDef", param);
            }
        }
    }
    #endregion

    #region item过程
    /// <summary>
    /// Once the descriptor was found, pos is the cell's type id.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0,-1);
    }
    #endregion

    void Help_Click()
    {
        // HelpStatus mirrors the visibility of HelpDesp, so each click flips both together.
        if (HelpStatus == 0)
        {
            HelpDesp.SetActive(true);
            HelpStatus = 1;
        }
        else
        {
            HelpDesp.SetActive(false);
            HelpStatus = 0;
        }
    }

    void CloseDesp()
    {
        HelpDesp.SetActive(false);
        // Also resets HelpStatus, so the next Help_Click opens the help again.
        HelpStatus = 0;
    }
    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
