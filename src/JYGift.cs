/*
 * Builds a panel of gift rows, one per ButtonMSG entry, from a single server message, and sends a
 * row's stored request string when that row's button handler runs. SetDate takes the part of the
 * message before '?' and splits it by ';' into rows. Each row is split by '#' into an item list
 * and, only when UCVip is set, a state letter and request string. Each item spawns a prefab in
 * that row's panel and takes its icon and quality effect from the shared item description table.
 * When the description is not cached yet, the item is requested and retried every 0.5 s by
 * coroutine, and materials are cached per icon id so that items with the same icon share one
 * material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JYGift : MonoBehaviour
{
    /// <summary>
    /// Request strings sent by the button handlers at fixed indexes; SetDate overwrites them from
    /// the message only when UCVip is set.
    /// </summary>
    public List<string> ButtonMSG = new List<string>();

    /// <summary>
    /// Maps an icon id to the one material built for it. Later loads of the same icon destroy their
    /// fresh texture and reuse this material.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Holds only items whose description has been found; Update_Icon scans this list to apply late
    /// icon loads.
    /// </summary>
    private List<SevenDayItem> Items = new List<SevenDayItem>();

    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// This list and the LQButton, LQButtonBG and YLQ lists are indexed by row and need at least
    /// ButtonMSG.Count entries each.
    /// </summary>
    public List<Transform> ItemPanel = new List<Transform>();

    public List<GameObject> LQButton = new List<GameObject>();
    public List<UISprite> LQButtonBG = new List<UISprite>();
    public List<GameObject> YLQ = new List<GameObject>();

    public Shader Item_Shader;
    public UISprite ButtonBG;

    private bool UCVip = false;

    // Use this for initialization
    void Start()
    {
    }
    public void SetDate(string msg)
    {
        List<string> tmpMsg = new List<string>();
        for (int i = 0; i < ButtonMSG.Count; i++)
        {
            // Resets the claimed marker to its resting scale on every build, undoing the enlarged
            // scale that ButtonDate starts from.
            YLQ[i].transform.localScale = new Vector3(158, 99, 1);
            if (UCVip)
            {
                // Takes the part after '#' and before the first '_'. For the row
                // "n_1001_2:n_1002_5#E_req", the state is "E" and ButtonMSG[i] becomes "req"; a
                // letter other than E, D or O leaves the row as it was.
                string state = msg.Split('?')[0].Split(';')[i].Split('#')[1].Split('_')[0];
                switch (state)
                { 
                    case "E":
                        LQButtonBG[i].spriteName = "lingqu_a";
                        YLQ[i].SetActive(false);
                        LQButton[i].collider.enabled = true;
                        LQButton[i].SetActive(true);
                        break;
                    case "D":
                        LQButtonBG[i].spriteName = "lingqu_b";
                        YLQ[i].SetActive(false);
                        LQButton[i].collider.enabled = false;
                        LQButton[i].SetActive(true);
                        break;
                    case "O":
                        LQButton[i].SetActive(false);
                        YLQ[i].SetActive(true);
                        break;
                }
                ButtonMSG[i] = msg.Split('?')[0].Split(';')[i].Split('#')[1].Split('_')[1];
            }
            else
            {
                // Without UCVip, every row shows a greyed, non-clickable button, and ButtonMSG
                // keeps its inspector values.
                LQButtonBG[i].spriteName = "lingqu_b";
                YLQ[i].SetActive(false);
                LQButton[i].collider.enabled = false;
                LQButton[i].SetActive(true);
            }
            // Adds one entry per loop pass, so tmpMsg[i] always belongs to row i.
            tmpMsg.Add(msg.Split('?')[0].Split(';')[i].Split('#')[0]);
            string[] temp = tmpMsg[i].Split(':');
            for (int t = 0; t < temp.Length; t++)
            {
                // Skips the empty pieces produced by a leading, trailing or doubled ':'.
                if (temp[t] != string.Empty)
                {
                    GameObject Item = (GameObject)Instantiate(ItemPrefab);//实例化Item
                    Item.transform.parent = ItemPanel[i];//设置父节点
                    Item.transform.localScale = Vector3.one;
                    // Places items 120 units apart along x in the order they appear in the
                    // message.
                    Item.transform.localPosition = new Vector3(120*t,0,-1);
                    SevenDayItem ItemScript = Item.GetComponent<SevenDayItem>();
                    ItemScript.init(gameObject);
                    // Each item is "name_typeid_count": the first field names the object, the
                    // third is shown as the count and the second is parsed as the description key.
                    Item.name = temp[t].Split('_')[0];
                    ItemScript.Num.text = temp[t].Split('_')[2];

                    bool hasGet = false;
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        int typeid = -1;
                        int.TryParse(temp[t].Split('_')[1], out typeid);
                        // A cached description is applied at once; otherwise the description is
                        // requested and polled through UpdataInterDef.
                        if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
                        {
                            hasGet = true;
                            ItemScript.Pos = typeid;
                            Items.Add(ItemScript);
                            Texture2D tempIconTexture = null;
                            string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                            
                            ItemScript.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                            ItemScript.OpenEffect = true;
                            ItemScript.StartLoading = true;
                            ItemScript.mEffectID = UnityEngine.Random.Range(0, 4);
                            int quality = Global.mInterClient.mItemDesp2[typeid].mQuality;
                            //没优先级，后加东西，用switch不好判断，只能重复写
                            switch (quality)
                            {
                                case 1:
                                    if (DisplayMap.mBlueEffectFlag)
                                    {
                                        ItemScript.EffectColor = "蓝";
                                    }
                                    else
                                    {
                                        ItemScript.EffectColor = "";
                                    }
                                    break;
                                case 2:
                                    if (DisplayMap.mPurpleEffectFlag)
                                    {
                                        ItemScript.EffectColor = "紫";
                                    }
                                    else
                                    {
                                        ItemScript.EffectColor = "";
                                    }
                                    break;
                                case 3:
                                    if (DisplayMap.mGoldenEffectFlag)
                                    {
                                        ItemScript.EffectColor = "金";
                                    }
                                    else
                                    {
                                        ItemScript.EffectColor = "";
                                    }
                                    break;
                                case 4:
                                    if (DisplayMap.mOrangeEffectFlag)
                                    {
                                        ItemScript.EffectColor = "橙";
                                    }
                                    else
                                    {
                                        ItemScript.EffectColor = "";
                                    }
                                    break;
                                case 5:
                                    if (DisplayMap.mRedEffectFlag)
                                    {
                                        ItemScript.EffectColor = "红";
                                    }
                                    else
                                    {
                                        ItemScript.EffectColor = "";
                                    }
                                    break;
                                default:
                                    ItemScript.OpenEffect = false;
                                    break;
                            }
                            // Only the .jpg path is tried, tagged JYGIFT_ICONLOAD. Update_Icon
                            // builds the same path string to compare with its url, so the two
                            // formats must stay identical.
                            string str = "data/i/" + IconID + ".jpg";
                            byte[] Icon_byte = Global.netload.LoadData(str, UIMsgType.JYGIFT_ICONLOAD);
                            if (Icon_byte != null)
                            {
                                tempIconTexture = Global.byte2texture(Icon_byte);
                                if (tempIconTexture != null)
                                {
                                    // Keeps one material per icon: a repeat icon destroys the
                                    // texture just made and reuses the cached material, while a
                                    // new icon builds a material with Item_Shader and stores it.
                                    if (ItemMat.ContainsKey(IconID))
                                    {
                                        ItemScript.ItemTex.material = ItemMat[IconID];
                                        Destroy(tempIconTexture);
                                    }
                                    else
                                    {
                                        Material tempMat = new Material(Item_Shader);
                                        tempMat.mainTexture = tempIconTexture;
                                        ItemScript.ItemTex.material = tempMat;
                                        ItemMat[IconID] = tempMat;
                                    }
                                    tempIconTexture = null;
                                }
                                Icon_byte = null;
                            }
                        }

                        // The description is requested only here. The coroutine is started by
                        // name, which passes a single argument, so the type id and the item are
                        // packed into one dictionary.
                        if (!hasGet)
                        {
                            Global.mInterClient.GetItemDesp(typeid, "");
                            Dictionary<string, object> mUpdata  = new Dictionary<string, object>();
                            mUpdata.Add("typeid", typeid);
                            mUpdata.Add("mItem", ItemScript);
                            StartCoroutine("UpdataInterDef", mUpdata);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The message part before '?' is the row index, so "1?..." animates row 1.
    /// </summary>
    public void ButtonDate(string msg)//更新按钮
    {
        int h = -1;
        int.TryParse(msg.Split('?')[0], out h);

        LQButton[h].SetActive(false);
        // Starts the marker at ten times its resting scale, 1580 by 990, and tweens it linearly
        // down to 158 by 99 over 0.4 s; StopiTween then receives the marker object.
        YLQ[h].transform.localScale = new Vector3(1580, 990, 1);
        YLQ[h].SetActive(true);
        iTween.ScaleTo(YLQ[h], iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear,
                                             "islocal", true, "oncompleteTarget", gameObject, "oncomplete", "StopiTween", "oncompleteparams", YLQ[h]));
    }

    /// <summary>
    /// Runs on tween completion and stops any tweens still attached to the given object.
    /// </summary>
    void StopiTween(GameObject obj)
    {
        if (obj != null)
        {
            iTween.Stop(obj);
        }
    }

    /// <summary>
    /// Each of the three handlers sends the ButtonMSG entry at a fixed index, 0, 1 or 2, with the
    /// same IconTalk key, so ButtonMSG needs at least three entries before they are clicked.
    /// </summary>
    void shouchuang()//首冲豪礼按钮事件
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[0]);
    }

    void meiri()//每日豪礼按钮事件
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[1]);
    }

    void shouchong()//充值豪礼按钮事件
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[2]);
    }

    void ChongZhi()//充值按钮
    {
    }
    /// <summary>
    /// For every recorded item whose icon path equals url, loads the bytes again and applies the
    /// cached or newly built material. Items are recorded only after their description was found,
    /// so the table lookup has a key to read.
    /// </summary>
    public void Update_Icon(string url)
    {
        byte[] Icon_byte;
        Texture2D tempIconTexture = null;
        for (int i = 0; i < Items.Count; i++)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                InterMsg.InterItemDef mItem = Global.mInterClient.mItemDesp2[Items[i].Pos];
                string IconID = ToolsID2String.tran(mItem.mIconID);
                string str = "data/i/" + IconID + ".jpg";
                if (url == str)
                {
                    Icon_byte = Global.netload.LoadData(str, UIMsgType.JYGIFT_ICONLOAD);
                    if (Icon_byte != null)
                    {
                        tempIconTexture = Global.byte2texture(Icon_byte);
                        if (tempIconTexture != null)
                        {
                            if (ItemMat.ContainsKey(IconID))
                            {
                                Items[i].ItemTex.material = ItemMat[IconID];
                                Destroy(tempIconTexture);
                            }
                            else
                            {
                                Material tempMat = new Material(Item_Shader);
                                tempMat.mainTexture = tempIconTexture;
                                Items[i].ItemTex.material = tempMat;
                                ItemMat[IconID] = tempMat;
                            }
                            tempIconTexture = null;
                        }
                        Icon_byte = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.5 s before checking the description table again.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Does the same setup as SetDate's cached branch. On a miss it only restarts the 0.5 s wait
    /// without requesting the description again, so polling continues until the description
    /// appears.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> mUpdata = (Dictionary<string, object>)tmp;
        int typeid = (int)mUpdata["typeid"];
        SevenDayItem ItemScript = (SevenDayItem)mUpdata["mItem"];
        bool hasGet = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                hasGet = true;
                ItemScript.Pos = typeid;
                // The item is added only on success, which is what lets Update_Icon find it later.
                Items.Add(ItemScript);
                Texture2D tempIconTexture = null;
                string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);

                ItemScript.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                ItemScript.OpenEffect = true;
                ItemScript.StartLoading = true;
                ItemScript.mEffectID = UnityEngine.Random.Range(0, 4);
                switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
                {
                    case 1:
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            ItemScript.EffectColor = "蓝";
                        }
                        else
                        {
                            ItemScript.EffectColor = "";
                        }
                        break;
                    case 2:
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            ItemScript.EffectColor = "紫";
                        }
                        else
                        {
                            ItemScript.EffectColor = "";
                        }
                        break;
                    case 3:
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            ItemScript.EffectColor = "金";
                        }
                        else
                        {
                            ItemScript.EffectColor = "";
                        }
                        break;
                    case 4:
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            ItemScript.EffectColor = "橙";
                        }
                        else
                        {
                            ItemScript.EffectColor = "";
                        }
                        break;
                    case 5:
                        if (DisplayMap.mRedEffectFlag)
                        {
                            ItemScript.EffectColor = "红";
                        }
                        else
                        {
                            ItemScript.EffectColor = "";
                        }
                        break;
                    default:
                        ItemScript.OpenEffect = false;
                        break;
                }
                string str = "data/i/" + IconID + ".jpg";
                byte[] Icon_byte = Global.netload.LoadData(str, UIMsgType.JYGIFT_ICONLOAD);
                if (Icon_byte != null)
                {
                    tempIconTexture = Global.byte2texture(Icon_byte);
                    if (tempIconTexture != null)
                    {
                        if (ItemMat.ContainsKey(IconID))
                        {
                            ItemScript.ItemTex.material = ItemMat[IconID];
                            Destroy(tempIconTexture);
                        }
                        else
                        {
                            Material tempMat = new Material(Item_Shader);
                            tempMat.mainTexture = tempIconTexture;
                            ItemScript.ItemTex.material = tempMat;
                            ItemMat[IconID] = tempMat;
                        }
                        tempIconTexture = null;
                    }
                    Icon_byte = null;
                }
            }
            if (!hasGet)
            {
                Dictionary<string, object> tmpUpdata = new Dictionary<string, object>();
                tmpUpdata.Add("typeid", typeid);
                tmpUpdata.Add("mItem", ItemScript);
                StartCoroutine("UpdataInterDef", tmpUpdata);
            }
        }
    }

    /// <summary>
    /// Opens the shared item tip panel with a null first argument and the given pos value.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos);
    }
}
