/*
 * Builds an achievement window: it fetches a version number and a JSON layout from the server,
 * caches both under the app's data folder, and turns the JSON into tabs of achievement rows. Start
 * runs DownLoadVer, which either loads the cached JSON or, when the server version is higher, runs
 * GetNetJson; both paths end in GetJsonDate, which fills mAchieveDate and then calls CreatTopObj.
 * CreatTopObj lays out one pooled tab per AchieveDate, sums their counts into TotalCount and
 * refreshes the point label, milestone labels and progress bar from the player's completed count.
 * TopClick fills the pooled rows for one tab, SetTopArrow shows or hides the scroll arrows as the
 * tab strip moves, and the achievement-change message recounts progress.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
/// <summary>
/// One tab as read from a "date" entry of the JSON: mKey matches tabs to clicks, mCount is added
/// into the window's TotalCount, and mContent holds the rows shown when the tab is selected.
/// Integer fields stay 0 when their JSON string is absent or does not parse.
/// </summary>
public class AchieveDate
{
	public int mKey;
	public int mCount;
	public string mTitle = string.Empty;
    public int mSpecial;
	public List<AchieveParam> mContent = new List<AchieveParam>();
}
/// <summary>
/// One row inside a tab, read from a "content" entry. mItem holds the non-empty pieces of the
/// "item" string split on '_', so "a_b" gives two entries and "a" gives one.
/// </summary>
public class AchieveParam
{
	public int mID;
	public string mName = string.Empty;
	public int mNeed;
	public string mAchieve = string.Empty;
	public string mReward = string.Empty;
    public List<string> mItem = new List<string>();
}

public class AchieveSystem : MonoBehaviour {
	public GameObject LeftArrow,RightArrow;
	public GameObject TopObj,CenterObj;
    public UISprite ProgressBar;
    public Transform TopTran,CenterTran,TopSelected;
    public UILabel TipLabel,LevelLabel,mLevelLabel;
	public  List<UILabel> AllCountLabel = new List<UILabel>();	
	public List<AchieveTop> AllTopObj = new List<AchieveTop>();
	public List<AchieveCenter> AllCenterObj = new List<AchieveCenter>();
	private List<AchieveDate> mAchieveDate = new List<AchieveDate>();
	/// <summary>
	/// Horizontal gap between tabs; SetTopArrow uses the same step to find where the strip ends.
	/// </summary>
	private float TopDis = 155f;
	/// <summary>
	/// Vertical gap between rows, so row i sits at y = -130 * i.
	/// </summary>
	private float CenterDis = 130f;
	/// <summary>
	/// Resting x of the tab strip after ClearTopObj; SetTopArrow measures scrolling against it.
	/// </summary>
	private float TopStartPosX = -390f;
    /// <summary>
    /// mCount is the player's completed achievements from GetmCount and TotalCount the sum of every
    /// tab's mCount; ClearProgress zeroes both before CreatTopObj rebuilds them.
    /// </summary>
    private int mCount,TotalCount;
    /// <summary>
    /// The same names are used for the server files and for the cached copies under LocalSavePath.
    /// </summary>
    private string VerFileName = "version.txt",JsonFileName = "uidate.json";
    private string LocalSavePath;
    /// <summary>
    /// Rest positions of the arrows; the looping tweens move each arrow 15 units outward from here,
    /// and the hide paths put it back here.
    /// </summary>
    private Vector3 LeftArrowPos = new Vector3(-501f,91f);
    private Vector3 RightArrowPos = new Vector3(501f,91f);
    /// <summary>
    /// Tab whose rows are shown, so a second click on it does not rebuild them.
    /// </summary>
    private AchieveTop CurTop;
    private UIDraggablePanel ScrollView;
	/// <summary>
	/// Added here and removed in OnDisable, so progress is only recounted while the window is
	/// enabled.
	/// </summary>
	void OnEnable()
	{
		AFEngine.MsgDispatch.AddListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE,OnAchieveChange);
	}
	void OnDisable()
	{
		AFEngine.MsgDispatch.RemoveListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE,OnAchieveChange);
	}
	// Use this for initialization
	void Awake () 
	{
        Global.mInterClient.IconTalk("AchieveWindow", string.Empty, "100");
        ScrollView = TopTran.GetComponent<UIDraggablePanel>();
        // With no argument the default branch runs, hiding both arrows and removing any tweens
        // until SetTopArrow picks a state.
        ChangeArrowAnim();
        TopSelected.gameObject.SetActive(false);
        ProgressBar.fillAmount = 0;
	}
    void Start()
    {
        // Set before the coroutine starts because DownLoadVer and the cache helpers read the files
        // through this path.
        LocalSavePath = Global.APP_Path + "/cache/data/achieve/";
        StartCoroutine(DownLoadVer());
        // The draggable panel reports each scroll move, so the arrows follow the strip position.
        ScrollView.panel.onChange += SetTopArrow;
    }
	void OnAchieveChange (object param) 
	{
        // Relabelling is skipped when the message did not change the completed count.
        int curcount = GetmCount();
        if (mCount == curcount)
        {
            return;
        }
        mCount = curcount;
        SetmPointLabel();
        SetAllPointLabels();
        SetProgressBar();
	}
    void CreatTopObj()
    {
        // Hides every pooled tab and resets mCount and TotalCount to 0, so the loop below starts
        // its sum from zero.
        ClearTopObj();
        for (int i = 0; i < mAchieveDate.Count; i++)
        {
            AchieveTop topbutton;
            // Tabs are pooled: existing ones are reused by index and new ones are cloned only past
            // the pool size; spare ones stay hidden from ClearTopObj.
            if (AllTopObj.Count > i)
                topbutton = AllTopObj[i];
            else
            {
                GameObject obj = (GameObject)Instantiate(TopObj);
                obj.transform.parent = TopTran;
                obj.transform.localScale = Vector3.one;
                topbutton = obj.GetComponent<AchieveTop>();
                AllTopObj.Add(topbutton);
            }
            topbutton.gameObject.SetActive(true);
            // Tabs sit side by side 155 units apart, starting at x = 0 inside the strip.
            topbutton.transform.localPosition = new Vector3(TopDis * i,0);
            topbutton.name = mAchieveDate[i].mKey + "_" + mAchieveDate[i].mTitle;
            topbutton.SetDate(mAchieveDate[i],this);
            // TotalCount comes from each tab's declared count, not from the number of its rows.
            TotalCount += mAchieveDate[i].mCount;
            if (i == 0)
            {
                // Selects the first tab so its rows appear without a click.
                topbutton.ClickButton();
            }
        }
        // Labels and bar are refreshed only after the loop, once TotalCount holds the full sum.
        SetTopArrow();
        mCount = GetmCount();
        SetmPointLabel();
        SetAllPointLabels();
        SetProgressBar();
    }
    void SetmPointLabel()
    {
        // NGUI colour tags: red until mCount reaches TotalCount, green afterwards, with [-]
        // closing the colour before the total; 12 of 50 shows a red 12 followed by " / 50".
        string _RedOrGreen = "[ff0000]";
        if (mCount >= TotalCount)
        {
            _RedOrGreen = "[00ff00]";
        }
        mLevelLabel.text = _RedOrGreen + mCount + "[-] / " + TotalCount;
    }
    void SetAllPointLabels()
    {
        for (int i = 0; i < AllCountLabel.Count; i++ )
        {
            int tempvalue = 0;
            if (i == 0)
            {
                tempvalue = 0;
            }
            else if (i == AllCountLabel.Count - 1)
            {
                tempvalue = TotalCount;
            }
            else
            {
                // The step is a float, so with 50 achievements and 4 labels it is 16.67 and the
                // inner labels read 16 and 33 while the last one is set to 50 directly.
                float dis = (float)TotalCount/(AllCountLabel.Count - 1);
                tempvalue = (int)(dis * i);
            }
            AllCountLabel[i].text = tempvalue.ToString();
            if (mCount >= tempvalue)
            {
                AllCountLabel[i].color = Color.yellow;
            }
            else
            {
                AllCountLabel[i].color = Color.gray;
            }
        }
    }
    void SetProgressBar()
    {
        // Ratio of completed to total, clamped to [0,1]; 30 of 50 fills the bar to 0.6, and a
        // count above the total stays at a full bar.
        float ratio = (float)mCount/TotalCount;
        if (ratio <= 0)
        {
            ratio = 0;
        }
        else if (ratio > 1)
        {
            ratio = 1;
        }
        ProgressBar.fillAmount = ratio;
    }
    int GetmCount()
    {
        int count = 0;
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            // The enumeration runs under a lock on the list object itself, so code that locks the
            // same object cannot change it mid-loop.
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                foreach (object o in Global.mInterClient.mMainCharacter.mAchList.Values)
                {
                    // Each value is cast to Dictionary<object, object> and its "state" to int; a
                    // value of another type makes the cast throw.
                    Dictionary<object, object> dict = (Dictionary<object, object>)o;
                    if (dict.ContainsKey("state"))
                    {
                        int _State = (int)dict["state"];
                        if (_State < 0)
                        {
                            continue;
                        }
                        if (Global.CheckBinary(_State, 1))
                        {
                            count++;
                        }
                    }
                }
            }
        }
        return count;
    }
	public void TopClick(AchieveTop topbutton)
	{
        // A click on the tab already shown does nothing.
        if (CurTop == topbutton)
        {
            return;
        }
		CurTop = topbutton;
        if (!TopSelected.gameObject.activeSelf)
        {
            TopSelected.gameObject.SetActive(true);
        }
        TopSelected.localPosition = topbutton.transform.localPosition;
		// Hides all rows and resets the row panel's scroll before refilling.
		ClearCenterObj();			
        foreach (AchieveDate item in mAchieveDate)
		{
			// Only the first AchieveDate with the clicked key is used; the break stops the search
			// there.
			if (item.mKey == topbutton.mKey)
			{
				for (int i = 0;i < item.mContent.Count;i++ )
				{
                    AchieveCenter centerbutton;
                    // Rows are pooled like tabs; rows past this tab's count stay hidden from
                    // ClearCenterObj.
                    if (AllCenterObj.Count > i)
                        centerbutton = AllCenterObj[i];
                    else
                    {
                        GameObject obj = (GameObject)Instantiate(CenterObj);
                        obj.transform.parent = CenterTran;
                        obj.transform.localScale = Vector3.one;
                        centerbutton = obj.GetComponent<AchieveCenter>();
                        AllCenterObj.Add(centerbutton);
                    }
                    centerbutton.gameObject.SetActive(true);
                    centerbutton.transform.localPosition = new Vector3(0,-CenterDis * i);
                    centerbutton.SetDate(item,item.mContent[i]);
				}
				break;
			}
		}
	}
    public void SetTopArrow()
    {
        // Chooses the arrow state from the strip's x. With TopStartPosX -390 and TopDis 155, x at
        // or above -545 means the strip is near its start, so only the right arrow shows (state
        // 2). The far end is -(TopStartPosX + TopDis * (n - 2)); for 10 tabs that is -850, so x at
        // or below -850 shows only the left arrow (state 1), and anything between shows both. The
        // start test wins where the ranges overlap, as with 8 tabs.
        if (TopTran.localPosition.x >= TopStartPosX - TopDis)
        {
            ChangeArrowAnim(2);
        }
        else if (TopTran.localPosition.x <= -(TopStartPosX + TopDis*(mAchieveDate.Count - 2)))
        {
            ChangeArrowAnim(1);
        }
        else
        {
            ChangeArrowAnim(0);
        }
    }
    /// <summary>
    /// State 0 shows both arrows, 1 only the left, 2 only the right, and any other value, including
    /// the default -1, hides both. A TweenPosition already on an arrow means its bounce is running,
    /// so a new one is started only when none exists; hiding an arrow destroys its tween and
    /// returns it to its rest position.
    /// </summary>
    void ChangeArrowAnim(int state = -1)
    {
        TweenPosition leftpos = LeftArrow.GetComponent<TweenPosition>();
        TweenPosition rightpos = RightArrow.GetComponent<TweenPosition>();
        float Duration = 0.5f;
        switch(state)
        {
            case 0:
                if (!LeftArrow.activeSelf)
                {
                    LeftArrow.SetActive(true);
                }
                if (!RightArrow.activeSelf)
                {
                    RightArrow.SetActive(true);
                }
                if (leftpos == null)
                {
                    Vector3 endpos = new Vector3(LeftArrowPos.x - 15,LeftArrowPos.y,LeftArrowPos.z);
                    // The tween loops between the rest position and 15 units outward, which makes
                    // the arrow bounce.
                    TweenPosition tweenpos = TweenPosition.Begin(LeftArrow, Duration, endpos);
                    tweenpos.from = LeftArrowPos;
                    tweenpos.to = endpos;
                    tweenpos.delay = 0;
                    tweenpos.style = UITweener.Style.Loop;
                }
                if (rightpos == null)
                {
                    Vector3 endpos = new Vector3(RightArrowPos.x + 15, RightArrowPos.y, RightArrowPos.z);
                    TweenPosition tweenpos = TweenPosition.Begin(RightArrow, Duration, endpos);
                    tweenpos.from = RightArrowPos;
                    tweenpos.to = endpos;
                    tweenpos.delay = 0;
                    tweenpos.style = UITweener.Style.Loop;
                    return;
                }                
                break;
            case 1:
                if (rightpos != null)
                {
                    GameObject.Destroy(rightpos);
                }
                if (RightArrow.activeSelf)
                {
                    RightArrow.SetActive(false);
                }
                RightArrow.transform.localPosition = RightArrowPos;
                if (!LeftArrow.activeSelf)
                {
                    LeftArrow.SetActive(true);
                }
                if (leftpos == null)
                {
                    Vector3 endpos = new Vector3(LeftArrowPos.x - 15, LeftArrowPos.y, LeftArrowPos.z);
                    TweenPosition tweenpos = TweenPosition.Begin(LeftArrow, Duration, endpos);
                    tweenpos.from = LeftArrowPos;
                    tweenpos.to = endpos;
                    tweenpos.delay = 0;
                    tweenpos.style = UITweener.Style.Loop;
                    return;
                }
                break;
            case 2:
                if (leftpos != null)
                {
                    GameObject.Destroy(leftpos);
                }
                if (LeftArrow.activeSelf)
                {
                    LeftArrow.SetActive(false);
                }
                LeftArrow.transform.localPosition = LeftArrowPos;
                if (!RightArrow.activeSelf)
                {
                    RightArrow.SetActive(true);
                }
                if (rightpos == null)
                {
                    Vector3 endpos = new Vector3(RightArrowPos.x + 15, RightArrowPos.y, RightArrowPos.z);
                    TweenPosition tweenpos = TweenPosition.Begin(RightArrow, Duration, endpos);
                    tweenpos.from = RightArrowPos;
                    tweenpos.to = endpos;
                    tweenpos.delay = 0;
                    tweenpos.style = UITweener.Style.Loop;
                    return;
                }
                break;
            default:
                if (leftpos != null)
                {
                    GameObject.Destroy(leftpos);
                }
                if (rightpos != null)
                {
                    GameObject.Destroy(rightpos);
                }
                if (LeftArrow.activeSelf)
                {
                    LeftArrow.SetActive(false);
                }
                if (RightArrow.activeSelf)
                {
                    RightArrow.SetActive(false);
                }
                LeftArrow.transform.localPosition = LeftArrowPos;
                RightArrow.transform.localPosition = RightArrowPos;
                break;
        }
    }
    /// <summary>
    /// Fetches the version file. A request error is only logged and no data is loaded; an
    /// unparsable version raises an alert; otherwise a higher server version triggers a download
    /// and an equal or lower one loads the cached JSON.
    /// </summary>
    IEnumerator DownLoadVer()
    {
        string url = "http://" + Global.GetBestIP() + "/asset/lhzt/data/json/achieve/" + VerFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error+"\nURL = "+url);
        }
        else
        {
            string verstring = www.text.Trim();
            int netver = 0;
            if (int.TryParse(verstring,out netver))
            {
                int localver = GetLocalVer();
                if (netver > localver)
                {
                    // The raw version bytes are passed on so they are written only together with a
                    // JSON that downloaded.
                    StartCoroutine(GetNetJson(www.bytes));
                }
                else
                {
                    // When either cached file is missing GetLocalVer returns 0, so any positive
                    // server version downloads; this branch meets an absent cache only if the
                    // server version is 0 or less, and then an empty string goes to GetJsonDate.
                    string json = GetLocalJson();
                    GetJsonDate(json);
                }
            }
            else
            {
                Global.Alert("服务器异常，请联系管理员！");
            }
        }
    }
    /// <summary>
    /// Downloads the JSON after DownLoadVer found a newer version; a request error is logged and
    /// leaves the window without data.
    /// </summary>
    IEnumerator GetNetJson(byte[] netverbytes)
    {
        string url = "http://" + Global.GetBestIP() + "/asset/lhzt/data/json/achieve/" + JsonFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
        }
        else
        {
            // The version and JSON are written only for a JSON that is not empty, so an empty
            // server reply leaves the old cache and version and the next open tries again.
            string json = www.text.Trim();
            if (!string.IsNullOrEmpty(json))
            {
                SaveNetParam(netverbytes, www.bytes);
                GetJsonDate(json);
            }
            else
            {
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }
    int GetLocalVer()
    {
        // Returns 0 unless both the version and the JSON are cached, so a half-written cache
        // forces a download whenever the server version is positive. A version that fails to parse
        // also yields 0, and read errors are logged and give 0.
        int ver = 0;
        if (File.Exists(LocalSavePath+VerFileName) && File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + VerFileName);
                string verstring = Encoding.UTF8.GetString(bytes);
                int.TryParse(verstring, out ver);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        return ver;
    }
    string GetLocalJson()
    {
        // Returns an empty string when the file is missing or cannot be read.
        string ret = string.Empty;
        if (File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + JsonFileName);
                ret = Encoding.UTF8.GetString(bytes);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        return ret;
    }
    /// <summary>
    /// The version is written before the JSON; a failure in either write is logged and not retried.
    /// </summary>
    void SaveNetParam(byte[] netverbytes,byte[] netjsonbytes)
    {
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    /// <summary>
    /// Parses the JSON into mAchieveDate. Expected shape: optional "tiplabel" and "levellabel"
    /// strings, and a "date" array of tabs with string fields key, count, title, special and a
    /// "content" array of rows with id, name, need, achieve, reward and item. Numbers are read as
    /// strings and parsed with TryParse, so a failed parse gives 0. An exception is logged with the
    /// full text; tabs added before it stay in the list and CreatTopObj is skipped.
    /// </summary>
    void GetJsonDate(string text)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(text.Trim());
            if (jd != null && LoginController.JsonDataContainsKey(jd, "tiplabel"))
            {
                TipLabel.text = (string)jd["tiplabel"];
            }
            if (jd != null && LoginController.JsonDataContainsKey(jd, "levellabel"))
            {
                LevelLabel.text = (string)jd["levellabel"];
            }
            if (jd != null && LoginController.JsonDataContainsKey(jd, "date"))
            {
                JsonData MainDate = jd["date"];
                if (MainDate != null)
                {
                    for (int i = 0; i < MainDate.Count; i++)
                    {
                        JsonData LabelJsonData = MainDate[i];
                        if (LabelJsonData != null)
                        {
                            AchieveDate label = new AchieveDate();
                            if (LoginController.JsonDataContainsKey(LabelJsonData, "key"))
                            {
                                int.TryParse((string)LabelJsonData["key"],out label.mKey);
                            }
                            if (LoginController.JsonDataContainsKey(LabelJsonData, "count"))
                            {
                                int.TryParse((string)LabelJsonData["count"], out label.mCount);
                            }
                            if (LoginController.JsonDataContainsKey(LabelJsonData, "title"))
                            {
                                label.mTitle = (string)LabelJsonData["title"];
                            }
                            if (LoginController.JsonDataContainsKey(LabelJsonData, "special"))
                            {
                                int.TryParse((string)LabelJsonData["special"], out label.mSpecial);
                            }
                            if (LoginController.JsonDataContainsKey(LabelJsonData, "content"))
                            {
                                JsonData buttonjd = LabelJsonData["content"];
                                if (buttonjd != null)
                                {
                                    for (int j = 0; j < buttonjd.Count; j++)
                                    {
                                        JsonData jsondata = buttonjd[j];
                                        if (jsondata != null)
                                        {
                                            AchieveParam achieveParam = new AchieveParam();
                                            if (LoginController.JsonDataContainsKey(jsondata, "id"))
                                            {
                                                int.TryParse((string)jsondata["id"], out achieveParam.mID);
                                            }
                                            if (LoginController.JsonDataContainsKey(jsondata, "name"))
                                            {
                                                achieveParam.mName = (string)jsondata["name"];
                                            }
                                            if (LoginController.JsonDataContainsKey(jsondata, "need"))
                                            {
                                                int.TryParse((string)jsondata["need"],out achieveParam.mNeed);
                                            }
                                            if (LoginController.JsonDataContainsKey(jsondata, "achieve"))
                                            {
                                                achieveParam.mAchieve = (string)jsondata["achieve"];
                                            }
                                            if (LoginController.JsonDataContainsKey(jsondata, "reward"))
                                            {
                                                achieveParam.mReward = (string)jsondata["reward"];
                                            }
                                            if (LoginController.JsonDataContainsKey(jsondata, "item"))
                                            {
                                                // "a_b_c" gives three items, "a" becomes "a_" and
                                                // gives one, and empty pieces from doubled or
                                                // trailing underscores are skipped.
                                                string itemstring = (string)jsondata["item"];                                                
                                                if (!string.IsNullOrEmpty(itemstring))
                                                {
                                                    if (!itemstring.Contains("_"))
                                                    {
                                                        itemstring += "_";
                                                    }
                                                    string[] itemnamelist = itemstring.Split('_');
                                                    for(int k = 0;k < itemnamelist.Length;k++)
                                                    {
                                                        if (string.IsNullOrEmpty(itemnamelist[k]))
                                                        {
                                                            continue;
                                                        }
                                                        achieveParam.mItem.Add(itemnamelist[k]);
                                                    }
                                                }
                                            }
                                            label.mContent.Add(achieveParam);
                                        }
                                    }
                                }
                            }
                            mAchieveDate.Add(label);
                        }
                    }
                    // Tabs are laid out only when at least one was read.
                    if(mAchieveDate.Count > 0)
                    {
                        CreatTopObj();
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message+"\n"+text);
        }   
    }
    void ClearTopObj()
    {
        for (int i = 0; i < AllTopObj.Count; i++)
        {
            if (AllTopObj[i] != null)
            {
                AllTopObj[i].Clear();
                AllTopObj[i].gameObject.SetActive(false);
            }
        }
        TopTran.localPosition = new Vector3(TopStartPosX, 91);
        UIPanel pan = TopTran.GetComponent<UIPanel>();
        // The clip centre is offset by +390 to cancel the strip's x of -390, keeping the 950 by
        // 150 visible area centred over the strip's parent origin.
        pan.clipRange = new Vector4(-TopStartPosX, 0, 950, 150);
        pan.clipSoftness = new Vector2(10, 1);
        ClearProgress();
    }
    void ClearProgress()
    {
        // Zeroes both counts so CreatTopObj can sum TotalCount afresh, and blanks the labels and
        // the bar.
        mCount = TotalCount = 0;
        mLevelLabel.text = string.Empty;
        foreach (UILabel item in AllCountLabel)
        {
            if (item != null)
            {
                item.text = string.Empty;
            }
        }
        ProgressBar.fillAmount = 0;
    }
    void ClearCenterObj()
    {
        for (int i = 0; i < AllCenterObj.Count; i++)
        {
            if (AllCenterObj[i] != null)
            {
                AllCenterObj[i].Clear();
                AllCenterObj[i].gameObject.SetActive(false);
            }
        }
        // A SpringPanel left from an earlier drag is destroyed so it cannot pull the panel away
        // from the reset position below.
        SpringPanel pan = CenterTran.GetComponent<SpringPanel>();
        if (pan != null)
        {
            GameObject.Destroy(pan);
        }
        // Returns the row list to its top, with a 1040 by 310 clip area centred at y = -88.
        CenterTran.localPosition = new Vector3(2, 34);
        UIPanel uipan = CenterTran.GetComponent<UIPanel>();
        uipan.clipRange = new Vector4(0, -88, 1040, 310);
        uipan.clipSoftness = new Vector2(1, 1);        
    }
}
