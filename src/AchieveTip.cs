/*
 * Shows a pop-up tip for achievement change messages. Start fetches a version number from the
 * server and compares it with the cached one, then parses either freshly downloaded JSON (which is
 * also cached) or the cached JSON into mAchieveDate. Once at least one group is parsed, CheckTip
 * runs every 0.5 seconds and shows the oldest queued message whenever no tip is visible.
 * OnAchieveChange queues messages with showflag 1, and closes the visible tip when a message with
 * another showflag names its id. ShowTip fills the labels and spawns one item icon, whose texture
 * GetItemTexture and LoadDone resolve over later frames.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using LitJson;
using AFEngine;

public class AchieveTip : MonoBehaviour
{
    /// <summary>
    /// Root of the visible tip; its active state is what CheckTip and OnAchieveChange read to
    /// decide whether a tip is currently showing.
    /// </summary>
    public GameObject mObj;
    public GameObject ItemPrefab;
    public Transform ItemTran;
    public UILabel mName;
    public UILabel mLabel1;
    public UILabel mLabel2;

    /// <summary>
    /// Id of the achievement in the visible tip, or 0 when none; ClickButton sends it with the gift
    /// request.
    /// </summary>
    private int mID = 0;
    /// <summary>
    /// Set to true only by a JSON "autohidetip" value of exactly "true"; nothing here sets it back
    /// to false.
    /// </summary>
    private bool AutoHide = false;

    private string LocalSavePath = string.Empty;
    private UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Both names serve as the last part of the server URLs and as the file names under
    /// LocalSavePath.
    /// </summary>
    private string VerFileName = "version.txt";
    private string JsonFileName = "uidate.json";

    /// <summary>
    /// First-in, first-out queue of raw message dictionaries: OnAchieveChange appends, CheckTip
    /// removes the head, and ClearAll empties it.
    /// </summary>
    private List<object> PList = new List<object>();
    /// <summary>
    /// Appended to by every GetJsonDate call and never cleared; ShowTip searches it for the id to
    /// display.
    /// </summary>
    private List<AchieveDate> mAchieveDate = new List<AchieveDate>();

    void OnEnable()
    {
        MsgDispatch.AddListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    /// <summary>
    /// Clear calls this again to re-hide the labels and the tip root.
    /// </summary>
    void Awake()
    {
        mLabel1.gameObject.SetActive(false);
        mLabel2.gameObject.SetActive(false);
        mObj.SetActive(false);
    }
    
    void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -250f);

        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

        LocalSavePath = Global.APP_Path + "/cache/data/achieve/";

        StartCoroutine(DownLoadVer());
    }

    /// <summary>
    /// Messages with a negative state, or lacking any of id, flag or showflag, are ignored. With
    /// showflag 1 the message is queued whole. With any other showflag, the tip closes only if it
    /// is visible and shows that id; queued entries with the same id stay in PList.
    /// </summary>
    void OnAchieveChange(object param)
    {
        if (param != null)
        {
            Dictionary<object, object> dic = (Dictionary<object, object>)param;

            if (dic != null)
            {
                if (dic.ContainsKey("state") && (int)dic["state"] >= 0)
                {
                    if (dic.ContainsKey("id") && dic.ContainsKey("flag") && dic.ContainsKey("showflag"))
                    {
                        int id = (int)dic["id"];
                        int flag = (int)dic["flag"];
                        int showflag = (int)dic["showflag"];

                        if (showflag == 1)
                        {
                            PList.Add(param);
                        }
                        else
                        {
                            if (mObj.activeSelf && id == mID)
                            {
                                Clear();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs on the InvokeRepeating timer started by GetJsonDate, so at most one queued tip is shown
    /// per 0.5 second tick, and only after the previous tip has been hidden.
    /// </summary>
    void CheckTip()
    {
        if (PList.Count < 1)
        {
            return;
        }

        if (mObj.activeSelf)
        {
            return;
        }

        if (PList.Count > 0)
        {
            ShowTip(PList[0]);

            PList.RemoveAt(0);
        }
    }

    /// <summary>
    /// mObj is activated and mID set before the lookup, so an id missing from mAchieveDate still
    /// shows the tip with the labels Clear left empty. The search stops at the first AchieveParam
    /// whose mID matches.
    /// </summary>
    void ShowTip(object param)
    {
        if (param != null)
        {
            Dictionary<object, object> dic = (Dictionary<object, object>)param;

            if (dic != null)
            {
                if (dic.ContainsKey("id"))
                {
                    mObj.SetActive(true);

                    if (AutoHide)
                    {
                        // Invoke counts scaled game time, so the delay becomes 5 real seconds at
                        // any nonzero scale; for example, at timeScale 2 it waits 10 game seconds,
                        // which pass in 5 real seconds.
                        Invoke("Clear", 5 * Time.timeScale);
                    }

                    mID = (int)dic["id"];

                    foreach (AchieveDate date in mAchieveDate)
                    {
                        foreach (AchieveParam achieveParam in date.mContent)
                        {
                            if (achieveParam.mID == mID)
                            {
                                mName.text = achieveParam.mName;
                                mLabel1.text = achieveParam.mAchieve.Replace("?/", string.Empty);
                                mLabel2.text = achieveParam.mReward;
                                mName.transform.localPosition = new Vector3(-164f, -2f, -2f);

                                // Only the first item entry is shown. It has the form position x
                                // count; for example "1005x3" gives itemPos 1005 and itemCount 3,
                                // while "1005" leaves the count at 0. A part that fails to parse
                                // also gives 0.
                                if (achieveParam.mItem.Count > 0 && !string.IsNullOrEmpty(achieveParam.mItem[0]))
                                {
                                    int itemPos = 0;
                                    int itemCount = 0;
                                    string[] sz = achieveParam.mItem[0].Split('x');

                                    if (sz.Length > 0)
                                    {
                                        int.TryParse(sz[0], out itemPos);

                                        if (sz.Length > 1)
                                        {
                                            int.TryParse(sz[1], out itemCount);
                                        }
                                    }

                                    // The icon becomes a child of ItemTran, which is how Clear
                                    // finds it and destroys it.
                                    GameObject item = (GameObject)Instantiate(ItemPrefab);
                                    item.transform.parent = ItemTran;
                                    item.transform.localScale = Vector3.one;
                                    item.transform.localPosition = Vector3.zero;

                                    SevenDayItem script = item.GetComponent<SevenDayItem>();
                                    script.init(this.gameObject);

                                    script.Pos = itemPos;
                                    script.Num.text = itemCount.ToString();

                                    StartCoroutine(GetItemTexture(script));
                                }

                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits waitCount seconds, then checks whether the item description for Item.Pos is known. If
    /// not, it requests the description and starts a fresh copy of itself 0.5 seconds later, with
    /// no limit on retries. Once the description is present, it sets up the effect, then tries the
    /// .png icon, then the .jpg icon. If both loads return null, LoadDone keeps polling the .jpg
    /// path.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0f)
    {
        yield return new WaitForSeconds(waitCount);

        if (Item != null)
        {
            // mItemDesp2 is shared with Global.mInterClient, so reads here are guarded by a lock
            // on that same dictionary.
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.Pos))
                {
                    Global.mInterClient.GetItemDesp(Item.Pos, string.Empty);
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                }
                else
                {
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // The int overload of Random.Range excludes its upper bound, so this gives 0,
                    // 1, 2 or 3.
                    Item.mEffectID = UnityEngine.Random.Range(0, 4);

                    int quality = Global.mInterClient.mItemDesp2[Item.Pos].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor(quality);

                    // An empty effect colour for the item's quality turns the effect off again
                    // after it was enabled above.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }

                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.Pos].mIconID);
                    string path = @"data/i/" + IconID + ".png";

                    byte[] Icon_byte = Global.netload.LoadData(path, 0);

                    if (Icon_byte != null)
                    {
                        Texture2D des = Global.byte2texture(Icon_byte);

                        if (des != null)
                        {
                            Item.ItemTex.mainTexture = des;

                            des = null;
                        }

                        Icon_byte = null;
                    }
                    else
                    {
                        path = @"data/i/" + IconID + ".jpg";
                        Icon_byte = Global.netload.LoadData(path, 0);

                        if (Icon_byte != null)
                        {
                            Texture2D des = Global.byte2texture(Icon_byte);

                            if (des != null)
                            {
                                Item.ItemTex.mainTexture = des;

                                des = null;
                            }

                            Icon_byte = null;
                        }
                        else
                        {
                            StartCoroutine(LoadDone(Item, path));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls the given path every 0.1 seconds until data arrives or the item is destroyed, which
    /// Unity reports as null. There is no retry limit.
    /// </summary>
    IEnumerator LoadDone(SevenDayItem Item, string str)
    {
        while (true)
        {
            if (Item == null)
            {
                break;
            }

            byte[] Icon_byte = Global.netload.LoadData(str, 0);

            if (Icon_byte != null)
            {
                Texture2D des = Global.byte2texture(Icon_byte);

                if (des != null)
                {
                    Item.ItemTex.mainTexture = des;

                    des = null;
                }

                Icon_byte = null;

                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Opens the shared item tip panel for the given item position.
    /// </summary>
    void Item_Click(int pos)
    {
        _UIMsgReceive.itemTipPanel.Init(null, pos, string.Empty, 0, -1);
    }

    /// <summary>
    /// Unlike Clear, this also drops every queued message, so nothing further is shown until new
    /// messages arrive.
    /// </summary>
    public void ClearAll()
    {
        Clear();

        PList.Clear();
    }

    /// <summary>
    /// Hides the tip and resets it so that CheckTip can show the next queued entry on its next
    /// tick.
    /// </summary>
    void Clear()
    {
        // A tip closed early leaves its auto-hide pending; it must not hide the next tip.
        CancelInvoke("Clear");

        // Destroys every spawned item icon under ItemTran.
        foreach (Transform item in ItemTran)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }

        mName.text = mLabel1.text = mLabel2.text = string.Empty;
        mID = 0;

        Awake();
    }

    /// <summary>
    /// After Clear this sends 0, because Clear resets mID.
    /// </summary>
    public void ClickButton()
    {
        Global.mInterClient.ReqAchGift(mID);
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Startup chain: this coroutine, then GetLocalVer, then either GetNetJson or GetLocalJson,
    /// then GetJsonDate. A network error is only logged, so no data is loaded and CheckTip is never
    /// scheduled.
    /// </summary>
    IEnumerator DownLoadVer()
    {
        string url = @"http://" + Global.GetBestIP() + @"/asset/lhzt/data/json/achieve/" + VerFileName;

        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
        }
        else
        {
            // The text is trimmed so a trailing newline does not break parsing. For example,
            // server "5" against local 3 downloads new JSON, while server "3" against local 3
            // reads the cached JSON.
            string verstring = www.text.Trim();
            int netver = 0;

            if (int.TryParse(verstring, out netver))
            {
                int localver = GetLocalVer();

                if (netver > localver)
                {
                    // The raw server bytes are passed on so the cached version file holds exactly
                    // what the server sent.
                    StartCoroutine(GetNetJson(www.bytes));
                }
                else
                {
                    string json = GetLocalJson();

                    GetJsonDate(json);
                }
            }
            else
            {
                // A version that is not a number shows an alert and loads no data at all.
                Global.Alert("服务器异常，请联系管理员！");
            }
        }
    }

    /// <summary>
    /// Returns 0 unless both the version file and the JSON file exist, so a missing cached JSON
    /// triggers a download whenever the server version is above 0. Read errors are logged and also
    /// give 0.
    /// </summary>
    int GetLocalVer()
    {
        int localver = 0;

        if (File.Exists(LocalSavePath + VerFileName) && File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] LocalByte = Global.ReadBytes(LocalSavePath + VerFileName);

                string verstring = Encoding.UTF8.GetString(LocalByte);

                int.TryParse(verstring, out localver);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        return localver;
    }

    /// <summary>
    /// Downloads the JSON, caches it together with the version bytes, and parses it. On a network
    /// error nothing is cached or parsed.
    /// </summary>
    IEnumerator GetNetJson(byte[] netverbytes)
    {
        string url = @"http://" + Global.GetBestIP() + @"/asset/lhzt/data/json/achieve/" + JsonFileName;

        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
        }
        else
        {
            string netjson = www.text.Trim();

            // The cache is written only for a body that is not empty, so an empty body leaves the
            // old cache and version.
            if (!string.IsNullOrEmpty(netjson))
            {
                // Both files are written inside one try. If the JSON write fails, the new version
                // file may already be on disk.
                SaveNetParam(netverbytes, www.bytes);

                GetJsonDate(netjson);
            }
            else
            {
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }

    /// <summary>
    /// Returns an empty string when the file is missing or cannot be read, and that empty string is
    /// still passed to GetJsonDate.
    /// </summary>
    string GetLocalJson()
    {
        string localjson = string.Empty;

        if (File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] LocalByte = Global.ReadBytes(LocalSavePath + JsonFileName);

                localjson = Encoding.UTF8.GetString(LocalByte);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }

        return localjson;
    }

    void SaveNetParam(byte[] netverbytes, byte[] netjsonbytes)
    {
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);

            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// Every field is read as a JSON string and numbers are parsed with TryParse, so unparseable
    /// text gives 0. A field that is not a string makes its cast throw; the catch then logs the
    /// error and the text, groups added before that point remain in mAchieveDate, and CheckTip is
    /// not scheduled by this call.
    /// </summary>
    void GetJsonDate(string text)
    {
        try
        {
            JsonData data = JsonMapper.ToObject(text.Trim());

            if (data != null)
            {
                if (LoginController.JsonDataContainsKey(data, @"autohidetip"))
                {
                    string value = (string)data["autohidetip"];

                    if (value == "true")
                    {
                        AutoHide = true;
                    }
                }

                if (LoginController.JsonDataContainsKey(data, @"date"))
                {
                    JsonData Jsondate = data["date"];

                    if (Jsondate != null)
                    {
                        for (int Ni = 0; Ni < Jsondate.Count; Ni++)
                        {
                            JsonData date = Jsondate[Ni];

                            if (date != null)
                            {
                                AchieveDate adate = new AchieveDate();

                                if (LoginController.JsonDataContainsKey(date, @"key"))
                                {
                                    int.TryParse((string)date["key"], out adate.mKey);
                                }

                                if (LoginController.JsonDataContainsKey(date, @"count"))
                                {
                                    int.TryParse((string)date["count"], out adate.mCount);
                                }

                                if (LoginController.JsonDataContainsKey(date, @"title"))
                                {
                                    adate.mTitle = (string)date["title"];
                                }

                                if (LoginController.JsonDataContainsKey(date, @"special"))
                                {
                                    int.TryParse((string)date["special"], out adate.mSpecial);
                                }

                                if (LoginController.JsonDataContainsKey(date, @"content"))
                                {
                                    JsonData contentdate = date["content"];

                                    if (contentdate != null)
                                    {
                                        for (int Ni2 = 0; Ni2 < contentdate.Count; Ni2++)
                                        {
                                            JsonData content = contentdate[Ni2];

                                            if (content != null)
                                            {
                                                AchieveParam param = new AchieveParam();

                                                if (LoginController.JsonDataContainsKey(content, @"id"))
                                                {
                                                    int.TryParse((string)content["id"], out param.mID);
                                                }

                                                if (LoginController.JsonDataContainsKey(content, @"name"))
                                                {
                                                    param.mName = (string)content["name"];
                                                }

                                                if (LoginController.JsonDataContainsKey(content, @"need"))
                                                {
                                                    int.TryParse((string)content["need"], out param.mNeed);
                                                }

                                                if (LoginController.JsonDataContainsKey(content, @"achieve"))
                                                {
                                                    param.mAchieve = (string)content["achieve"];
                                                }

                                                if (LoginController.JsonDataContainsKey(content, @"reward"))
                                                {
                                                    param.mReward = (string)content["reward"];
                                                }

                                                if (LoginController.JsonDataContainsKey(content, @"item"))
                                                {
                                                    string item = (string)content["item"];

                                                    if (!string.IsNullOrEmpty(item))
                                                    {
                                                        // Ensures at least one underscore so a single entry
                                                        // still splits cleanly. For example, "1005x3"
                                                        // becomes "1005x3_", which yields one entry, and
                                                        // "1005x3_2001x1" yields two. Empty parts are
                                                        // skipped.
                                                        if (!item.Contains("_"))
                                                        {
                                                            item += "_";
                                                        }

                                                        string[] szItem = item.Split('_');

                                                        for (int i = 0; i < szItem.Length; i++)
                                                        {
                                                            if (string.IsNullOrEmpty(szItem[i]))
                                                            {
                                                                continue;
                                                            }

                                                            param.mItem.Add(szItem[i]);
                                                        }
                                                    }
                                                }

                                                adate.mContent.Add(param);
                                            }
                                        }
                                    }
                                }

                                mAchieveDate.Add(adate);
                            }
                        }

                        // The tip polling starts only after parsing has produced at least one
                        // group.
                        if(mAchieveDate.Count > 0)
                        {
                            InvokeRepeating("CheckTip", 0.0f, 0.5f);
                        }
                    }
                }
            }
        }
        catch(Exception ex)
        {
            Debug.Log(ex.Message + "\n" + text);
        }
    }
}
