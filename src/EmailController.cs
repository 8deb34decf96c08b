/*
 * Drives an NGUI mail window that lists mails, shows one mail's text and rewards, and lets rewards
 * be claimed. Start asks the server to open mail; LoadEmail then sorts the returned headers and
 * requests each title, and GetEmailTitle adds one row per reply. A click on a row runs ClickEmail,
 * which requests the body; GetEmailContent then fills the text and reward icons. AddEmail,
 * DeleteEmail and SuccessLingqu keep the rows current, with rows always 65 units apart under
 * mEmailListTran. Each handler casts its untyped param to the dictionary shape it reads, so a
 * param of another shape throws an InvalidCastException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



   /// <summary>
   /// Header of one mail; it implements IComparable so that List.Sort orders mails by Time.
   /// </summary>
   public class EmailData : IComparable
   {
    /// <summary>
    /// Server-side mail id, the key used by every request and row lookup.
    /// </summary>
    private int _index = 0;
    /// <summary>
    /// 邮件序号
    /// </summary>
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
    private string _title = string.Empty;
    /// <summary>
    /// 邮件标题
    /// </summary>
    public string Title
    {
        get { return _title; }
        set { _title = value; }
    }
    private string _content = string.Empty;
    /// <summary>
    /// 邮件正文
    /// </summary>
    public string Content
    {
        get { return _content; }
        set { _content = value; }
    }
    /// <summary>
    /// Read by the controller and EmailItem as 0, 1 or 2; only 0 sorts first and has its unread
    /// count lowered.
    /// </summary>
    private int _state = 0;
    /// <summary>
    /// 邮件状态
    /// </summary>
    public int State
    {
        get { return _state; }
        set { _state = value; }
    }
    /// <summary>
    /// Integer timestamp that is used only for sorting; AddEmail leaves it at 0.
    /// </summary>
    private int _time = 0;
    /// <summary>
    /// 邮件时间
    /// </summary>
    public int Time
    {
        get { return _time; }
        set { _time = value; }
    }
        /// <summary>
        /// A value of 1 marks a mail that has attachments, which enables the claim button in
        /// ClickEmail.
        /// </summary>
        private int _type = 0;

        public int Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }

        #region IComparable 成员

        /// <summary>
        /// Sorts newest first, because the other item's Time is compared with this one's: Times 5
        /// and 9 sort as 9, 5. Any argument that is not EmailData, null included, throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object right)
        {
            if (!(right is EmailData)) throw new ArgumentException("参数必须为EmailData类型");
            return ((EmailData)right).Time.CompareTo(this.Time);
        }

        #endregion

        /// <summary>
        /// 方便调试
        /// </summary>
        /// <returns></returns>
        public override string ToString()
           {
               return _title;
           }
   

}

/// <summary>
/// Owns the mail window; the public fields are scene references set in the inspector.
/// </summary>
public class EmailController:MonoBehaviour
{
    public Transform mEmailListTran;
    public UIPanel mEmailListUIPanel;
    public UIDraggablePanel mEmailListDragPanl;
    public EmailItem mItem;
    public GameObject mSelect;
    public GameObject mEmailContentPanel;
    public UILabel mEmailContentLab;
    public UILabel mEmailContentTitleLab;
    public GameObject mScrollBg;
    public UIPanel mContentUIPanel;
    public UIDraggablePanel mContentDragPanel;
    public BoxCollider mContentBoxCol;
    public Transform mRewardTran;
    public RewardItem mEmailRewardItem;
    public GameObject mLingquButton;
    public UISprite mYiLingquButton;

    /// <summary>
    /// Cached in Start and used for the loading indicator, the unread counter and tips.
    /// </summary>
    private UIMsgReceive _uiMsgRec;
    /// <summary>
    /// Headers from the last LoadEmail, sorted, plus any added by AddEmail; titles are filled in as
    /// replies arrive.
    /// </summary>
    private List<EmailData> mEmailDataList = new List<EmailData>();
    /// <summary>
    /// Number of rows placed so far; GetEmailTitle uses it to set the next row's y as mItemIndex *
    /// -65.
    /// </summary>
    private int mItemIndex;
    string mLingquMsg = string.Empty;
    /// <summary>
    /// Rewards of the mail now shown; UpdateReward reads it to fill icons whose item description
    /// arrived late.
    /// </summary>
    List<Dictionary<string, int>> mRewardList = new List<Dictionary<string, int>>();
    /// <summary>
    /// Rows kept so GetEmailContent can find and clear the previously selected one.
    /// </summary>
    List<EmailItem> mEmailItemList = new List<EmailItem>();
    /// <summary>
    /// Id of the mail that ClickEmail opened last; Lingqu claims its rewards.
    /// </summary>
    private int mIndex;
    public GameObject mJiantou;
    public UIScrollBar mScrollBar;
    public UISprite JiantouUp;
    public UISprite JiantouDown;
    /// <summary>
    /// Shows the loading indicator and hides the content and selection until data arrives, and
    /// fixes both panels' positions and clip ranges before the first request.
    /// </summary>
    void Start()
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        _uiMsgRec.JiaZai.SetActive(true);
        mEmailContentPanel.SetActive(false);
        mSelect.SetActive(false);
        this.mEmailListUIPanel.transform.localPosition = new Vector3(-245, -139, -1);
        mEmailListUIPanel.clipRange = new Vector4(252, -222, 492, 500);
        this.mContentUIPanel.transform.localPosition = new Vector3(6, -62, -2);
        mContentUIPanel.clipRange = new Vector4(225, -170, 450, 350);

        Global.mInterClient.OpenMail();
    }

    /// <summary>
    /// Animates the two scroll arrows while the list can be dragged, and hides both when it can't.
    /// </summary>
    void Update()
    {
        if (this.mEmailListDragPanl.enabled)
        {
            // Near one end of the scroll range only one arrow shows, and in between both show.
            if (this.mScrollBar.scrollValue > 0.99f)
            {
                this.JiantouUp.gameObject.SetActive(true);
                this.JiantouDown.gameObject.SetActive(false);
            }
            else if (this.mScrollBar.scrollValue < 0.01f)
            {
                this.JiantouUp.gameObject.SetActive(false);
                this.JiantouDown.gameObject.SetActive(true);
            }
            else
            {
                this.JiantouUp.gameObject.SetActive(true);
                this.JiantouDown.gameObject.SetActive(true);
            }
            // The up arrow moves 1 unit per frame from -90 toward -60 while fading by deltaTime;
            // at -60 it snaps back to -90 with full alpha, which loops the animation.
            if (this.JiantouUp.transform.localPosition.y < -60)
            {
                this.JiantouUp.transform.localPosition = this.JiantouUp.transform.localPosition + new Vector3(0, 1, 0);
                this.JiantouUp.alpha = this.JiantouUp.alpha - Time.deltaTime;
            }
            else
            {
                this.JiantouUp.transform.localPosition = new Vector3(this.JiantouUp.transform.localPosition.x, -90, this.JiantouUp.transform.localPosition.z);
                this.JiantouUp.alpha = 1;
            }
            // The down arrow mirrors this, moving from -620 down to -650 before it resets.
            if (this.JiantouDown.transform.localPosition.y > -650)
            {
                this.JiantouDown.transform.localPosition = this.JiantouDown.transform.localPosition + new Vector3(0, -1, 0);
                this.JiantouDown.alpha = this.JiantouDown.alpha - Time.deltaTime;
            }
            else
            {
                this.JiantouDown.transform.localPosition = new Vector3(this.JiantouDown.transform.localPosition.x, -620, this.JiantouDown.transform.localPosition.z);
                this.JiantouDown.alpha = 1;
            }
        }
        else
        {
            this.JiantouUp.gameObject.SetActive(false);
            this.JiantouDown.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the header list from a List&lt;Dictionary&lt;string,int&gt;&gt;; every entry must
    /// have the index, mailtime, content_type and istate keys, or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public void LoadEmail(object param)
    {
        this.mEmailDataList.Clear();
        // Row slots restart at the top; rows are created later, in GetEmailTitle.
        this.mItemIndex = 0;
       
       List<Dictionary<string,int>> mails =(List<Dictionary<string,int>>)param;
       for (int i=0;i< mails.Count;i++)
       {

            EmailData edData = new EmailData();
            edData.Index = mails[i]["index"];
            edData.Time = mails[i]["mailtime"];
            edData.Type = mails[i]["content_type"];//邮件类型
            edData.State = mails[i]["istate"];
            this.mEmailDataList.Add(edData);
       }
        // First ordering, newest first by Time, as EmailData.CompareTo defines.
        this.mEmailDataList.Sort();//排序
        EmailData temp = null;
        // Moves every State 0 mail ahead of the others while keeping the rest of the order. With
        // states [1,0,2,0], i=0 pulls the first 0 to the front ([0,1,2,0]) and i=1 pulls the last
        // 0 to slot 1 ([0,0,1,2]).
        for (int i = 0; i < mEmailDataList.Count; i++)
        {
            for (int j = i + 1; j < mEmailDataList.Count; j++)
            {
                temp = mEmailDataList[j];
                if (mEmailDataList[j].State == 0 && mEmailDataList[i].State != 0)
                {
                    mEmailDataList.RemoveAt(j);
                    mEmailDataList.Insert(i, temp);
                }

            }
        }


        // One title request per mail; each reply comes back through GetEmailTitle.
        for (int i = 0; i < mEmailDataList.Count; i++)//发协议 请求邮件标题
        {
           
            Global.mInterClient.GetMailTitle(mEmailDataList[i].Index);
        }
       // Dragging, and with it the arrows in Update, is enabled only for more than seven mails.
       if (mails.Count > 7)
        {
            this.mEmailListDragPanl.enabled = true;
        }
        else
        {
            this.mEmailListDragPanl.enabled = false;
        }

        this._uiMsgRec.JiaZai.SetActive(false);

        return;

    }


    /// <summary>
    /// Creates the list row for one title reply. Rows are stacked in the order replies arrive, not
    /// in the sorted order.
    /// </summary>
    public void GetEmailTitle(object param)
    {

       Dictionary<string, object> dicAttr = (Dictionary<string, object>)param;
       if (dicAttr != null)
        {
            // An istate of 100 in the reply makes this handler skip it, and no row is created.
            if ((int)dicAttr["istate"] == 100)
            {
                return;
            }

            foreach (EmailData data in this.mEmailDataList)
            {
                if (data.Index == (int)dicAttr["index"])
                    {
                    // The loop stops at the first matching header, so each reply makes at most one
                    // row.
                    EmailItem item = UnityEngine.Object.Instantiate(this.mItem) as EmailItem;
                    if (item != null)
                    {
                        item.transform.parent = this.mEmailListTran;
                        item.transform.localScale = Vector3.one;
                        // For example, the fourth reply (mItemIndex 3) is placed at y = -195.
                        item.transform.localPosition = new Vector3(0, this.mItemIndex * -65, -1);
                        UIButtonMessage msg = item.GetComponent<UIButtonMessage>();
                        if (msg != null)
                        {
                            // The row's click messages are sent to this controller.
                            msg.target = this.gameObject;
                        }
                        data.Title = (string)dicAttr["strTitle"];
                        item.SetData(data.Time, data.Title, data.Index, data.Type, data.State);
                        this.mEmailItemList.Add(item);
                        this.mItemIndex++;
                        break;
                    }
                }
            }
           
        }
        
    }



    /// <summary>
    /// Fills the content panel for one mail reply and places its reward icons, or removes the row
    /// when the reply has istate 100.
    /// </summary>
    public void GetEmailContent(object param)
    {
        // Turns drag limits back on; ClickEmail turns them off while it repositions the panel.
        mContentUIPanel.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
        mRewardList.Clear();
       Dictionary<string, object> dicAttr = (Dictionary<string, object>)param;
        if (dicAttr != null)
        {
            float BeginY = 0;
            bool isMove = false;
            foreach (Transform child in mEmailListTran)
            {
                EmailItem item = child.GetComponent<EmailItem>();
                if (item != null)
                {
                    if (item.mIndex == (int)dicAttr["index"])
                    {
                        // An istate of 100 means the row is removed: its y is kept so that the
                        // rows below it can be raised.
                        if ((int)dicAttr["istate"] == 100)
                        {
                            this.mItemIndex--;
                            BeginY = child.localPosition.y;
                            isMove = true;
                            this.mEmailContentPanel.SetActive(false);
                            // Unity's Destroy is deferred to the end of the frame, so this child
                            // stays in the current foreach and the loop goes on to shift the later
                            // rows.
                            UnityEngine.Object.Destroy(child.gameObject);
                            this.mSelect.SetActive(false);
                            Global.Alert("该邮件不存在，打开失败！");
                        }
                        else
                        {
                            this.mEmailContentLab.text = (string)dicAttr["strContent"];
                            // Marks this row as selected and stores the state from the reply.
                            item.SetData(item.mTime, item.mTitle, item.mIndex, item.mType, (int)dicAttr["istate"], true);
                            // Deselects the first other row that is still flagged as selected, by
                            // calling SetData again without is_selected.
                            foreach (EmailItem it in mEmailItemList)
                            {
                                if (it.mIsSelected)
                                {
                                    if (it.mIndex != item.mIndex)
                                    {
                                        it.SetData(it.mTime, it.mTitle, it.mIndex, it.mType, it.mState);
                                        break;
                                    }
                                }
                            }

                            // A null or empty items list hides both reward buttons and returns
                            // early, so the loading indicator and the collider timer are handled
                            // here as well.
                            List<Dictionary<string, int>> lt = (List<Dictionary<string, int>>)dicAttr["items"];
                            if (lt != null)
                            {
                                if (lt.Count == 0)
                                {
                                    mLingquButton.SetActive(false);
                                    this.mYiLingquButton.gameObject.SetActive(false);
                                    _uiMsgRec.JiaZai.SetActive(false);

                                    CancelInvoke("SetContentClick");
                                    Invoke("SetContentClick", 0.5f);

                                    return;
                                }
                            
                                mRewardList = lt;
                                // Loop stops after i = 20, so at most 21 icons are placed. Up to 5
                                // icons sit 105 apart at full size; 6 to 10 icons are shrunk with
                                // tighter spacing.
                                for (int i=0;i< lt.Count;i++)
                                {
                                    if (i > 20)
                                    {
                                        break;
                                    }
                                    RewardItem reward = UnityEngine.Object.Instantiate(this.mEmailRewardItem) as RewardItem;
                                    if (reward != null)
                                    {
                                        reward.transform.parent = this.mRewardTran;
                                        if (lt.Count <= 5)
                                        {
                                            reward.transform.localPosition = new Vector3(105 * i, 0, -1);
                                            reward.transform.localScale = Vector3.one;
                                        }
                                        else if (lt.Count == 6)//缩小到0.85
                                        {
                                            reward.transform.localPosition = new Vector3(90 * i, -8, -1);
                                            reward.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                                        }
                                        else if (lt.Count == 7)//缩小到0.7
                                        {
                                            reward.transform.localPosition = new Vector3(75 * i, -15, -1);
                                            reward.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                                        }
                                        else if (lt.Count == 8)//缩小到0.55
                                        {
                                            reward.transform.localPosition = new Vector3(60 * i, -23, -1);
                                            reward.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                                        }
                                        else if (lt.Count == 9)//缩小到0.6
                                        {
                                            reward.transform.localPosition = new Vector3(65 * i, -20, -1);
                                            reward.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                        }
                                        else if (lt.Count == 10)//缩小到0.5
                                        {
                                            reward.transform.localPosition = new Vector3(55 * i, -25, -1);
                                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                                        }
                                        else//第二行
                                        {
                                            // More than 10 icons are laid out in rows of 10,
                                            // spaced 55 apart at half scale. Icon i = 13 goes to
                                            // column 3, row 1, at (165, -55).
                                            int index = 0;
                                            int ihang = 0;
                                            index = i%10;
                                            ihang = i / 10;

                                            reward.transform.localPosition = new Vector3(55 * index, -55*ihang, -1);
                                            reward.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                                        }

                                        UIButtonMessage msg = reward.GetComponent<UIButtonMessage>();
                                        if (msg != null)
                                        {
                                            msg.target = this.gameObject;
                                        }

                                        int type_id = lt[i]["type_id"];
                                        // An icon is filled now if its item description is cached;
                                        // otherwise the description is requested and UpdateReward
                                        // retries after 0.5s. CancelInvoke keeps only one retry
                                        // pending.
                                        if (Global.mInterClient.mItemDesp2.ContainsKey(type_id))
                                        {
                                            int mIconid = Global.mInterClient.mItemDesp2[type_id].mIconID;
                                            string url = "data/i/" + ToolsID2String.tran(mIconid) + ".jpg";
                                            int num = lt[i]["num"];
                                            reward.SetData(url, string.Empty, Global.mInterClient.mItemDesp2[type_id].mName, num.ToString(),0);
                                        }
                                        else
                                        {
                                            Global.mInterClient.GetItemDesp(type_id, string.Empty);
                                            CancelInvoke("UpdateReward");
                                            Invoke("UpdateReward", 0.5f);
                                        }
                                    }
                                }
                                   
                            }
                            else
                            {
                                mLingquButton.SetActive(false);
                                this.mYiLingquButton.gameObject.SetActive(false);
                                _uiMsgRec.JiaZai.SetActive(false);

                                CancelInvoke("SetContentClick");
                                Invoke("SetContentClick", 0.5f);

                                return;
                            }
                        }


                        // A normal reply is handled once its row is found; a removal keeps looping
                        // to shift the rows below.
                        if (!isMove)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (isMove)
                        {
                            Vector3 temp = child.localPosition;
                            // Only rows below the removed one move up, by one 65-unit slot.
                            if (temp.y < BeginY)
                            {
                                child.localPosition += new Vector3(0, 65, 0);
                            }

                        }
                    }
                }
            }
            _uiMsgRec.JiaZai.SetActive(false);
        }
        // Resets the delay so the content collider is set 0.5s after the newest reply.
        CancelInvoke("SetContentClick");
        Invoke("SetContentClick",0.5f);
      

    }

    /// <summary>
    /// Enables the content collider only while mScrollBg is active; it runs on a delay after
    /// content arrives.
    /// </summary>
    void SetContentClick()
    {
        if (mScrollBg.activeSelf)
        {
            mContentBoxCol.enabled = true;
        }
        else
        {
            mContentBoxCol.enabled = false;
        }
    }

    /// <summary>
    /// Retries icons that are still blank. The reward children are matched to mRewardList by
    /// position, and each icon whose description is cached now is filled. While any is still
    /// missing, this method is scheduled again every 0.5s.
    /// </summary>
    private void UpdateReward()
    {
        int index=0;
        if (mRewardList.Count > 0)
        {
            foreach (Transform child in this.mRewardTran)
            {
                RewardItem item = child.GetComponent<RewardItem>();
                if ((item != null) && (this.mRewardList.Count > index))
                {
                    int type_id = this.mRewardList[index]["type_id"];

                    // An empty mUrl marks an icon that was not filled yet; filled icons are
                    // skipped but still use up an index.
                    if (string.IsNullOrEmpty(item.mUrl))
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(type_id))
                        {
                            int mIconid = Global.mInterClient.mItemDesp2[type_id].mIconID;
                            string url = "data/i/" + ToolsID2String.tran(mIconid) + ".jpg";
                            int num = this.mRewardList[index]["num"];
                            item.SetData(url,string.Empty, Global.mInterClient.mItemDesp2[type_id].mName, num.ToString(),0);
                        }
                        else
                        {
                            Global.mInterClient.GetItemDesp(type_id, string.Empty);
                            CancelInvoke("UpdateReward");
                            Invoke("UpdateReward", 0.5f);
                        }
                    }
                    index++;
                }
            }
        }
    }


    /// <summary>
    /// Puts a new unread mail at the top of the list: every row moves down one slot and the new row
    /// goes in at y = 0.
    /// </summary>
    public void AddEmail(object param)
    {
        Dictionary<string, object> dicAttr = (Dictionary<string, object>)param;
        if (dicAttr == null)
        {
            return;
        }
        EmailData data = new EmailData();
        data.Index = (int)dicAttr["index"];
        data.Type = (int)dicAttr["content_type"];
        data.Title = (string)dicAttr["strTitle"];
        // New mails are unread, so they get the unread background; Time keeps its default of 0.
        data.State = 0;
        this.mEmailDataList.Insert(0,data);
        // Moves every row down by 65 so the new row fits in slot 0.
        foreach (Transform child in mEmailListTran)
        {
            child.transform.localPosition -= new Vector3(0, 65, 0);
        }
        EmailItem item = UnityEngine.Object.Instantiate(this.mItem) as EmailItem;
        if (item != null)
        {
            item.transform.parent = this.mEmailListTran;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3(0, 0, -1);
            UIButtonMessage msg = item.GetComponent<UIButtonMessage>();
            if (msg != null)
            {
                msg.target = this.gameObject;
            }
            data.Title = (string)dicAttr["strTitle"];
            item.SetData(data.Time, data.Title, data.Index, data.Type, data.State);
            this.mEmailItemList.Add(item);
            // One more row means the next title reply lands one slot lower.
            this.mItemIndex++;
        }
      


    }


    /// <summary>
    /// Removes each listed mail id from the rows. The first pass records the row's y; the second
    /// pass destroys it and raises the rows below by 65.
    /// </summary>
    public void DeleteEmail(object param)
    {
        Dictionary<string, object> dicAttr = (Dictionary<string, object>)param;
        if (dicAttr == null)
        {
            return;
        }
        List<int> mailidList =(List<int>)dicAttr["index"];
        if (mailidList!=null)
        {
            if (mailidList.Count > 0)
            {
                for (int j = 0; j < mailidList.Count;j++)
                {
                    bool isMove = false;
                    float BeginY = 0;
                    foreach (Transform child in this.mEmailListTran)
                    {
                        EmailItem item = child.GetComponent<EmailItem>();
                        if (item != null && item.mIndex == mailidList[j])
                        {
                            BeginY = child.localPosition.y;
                            isMove = true;
                        }
                    }
                    foreach (Transform child in this.mEmailListTran)
                    {
                        EmailItem item = child.GetComponent<EmailItem>();
                        if (item != null)
                        {
                            if (item.mIndex == mailidList[j])
                            {
                                // Deleting an unread mail lowers the counter label, never below 0,
                                // and sends the EMail flag that is false once the count reaches 0.
                                if (item.mState == 0 && _uiMsgRec != null)
                                {
                                    int emailCount = 0;
                                    // The count is parsed from the label text, so text that isn't
                                    // a number counts as 0 and nothing is sent.
                                    int.TryParse(_uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text, out emailCount);
                                    if (emailCount > 0)
                                    {
                                        emailCount--;
                                        _uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text = emailCount.ToString();
                                        _uiMsgRec.littleMap.SetActivityParam();
                                        Dictionary<string, bool> dicActi = new Dictionary<string, bool>();
                                        if (emailCount == 0)
                                        {
                                            dicActi.Add("EMail", false);
                                        }
                                        else
                                        {
                                            dicActi.Add("EMail", true);
                                        }
                                        InterSource.Msgparam msgpa = new InterSource.Msgparam();
                                        msgpa.msgType = UIMsgType.SETLEFTACTIVITYLIST;
                                        msgpa.param = dicActi;
                                        _uiMsgRec.uiToui(msgpa);
                                    }

                                }
                                mEmailItemList.Remove(item);
                                UnityEngine.Object.Destroy(child.gameObject);

                            }
                            else
                            {
                                if (isMove)
                                {
                                    Vector3 temp = child.localPosition;
                                    if (temp.y < BeginY)
                                    {
                                        child.localPosition += new Vector3(0, 65, 0);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }


    }

    /// <summary>
    /// Handles a claim reply. Only an openstate of 100 updates the row with mailnewstate and keeps
    /// its selection.
    /// </summary>
    public void SuccessLingqu(object param)
    {
        Dictionary<string, int> dicAttr=(Dictionary<string, int>)param;
        if (dicAttr != null)
        {
            if (dicAttr["openstate"]==100)
            {
                foreach (Transform child in this.mEmailListTran)
                {
                    EmailItem item = child.GetComponent<EmailItem>();
                    if (item != null)
                    {
                        if (item.mIndex == dicAttr["index"])
                        {
                            item.SetData(item.mTime, item.mTitle, item.mIndex, item.mType, dicAttr["mailnewstate"], item.mIsSelected);
                            // If the claimed mail is the one on show, the claim button is swapped
                            // for the claimed mark.
                            if (item.mIsSelected)
                            {
                                mLingquButton.SetActive(false);
                                this.mYiLingquButton.gameObject.SetActive(true);


                                // The mark starts at 10 times its size and shrinks back to its
                                // original scale over 0.5s.
                                Vector3 targetVector = mYiLingquButton.transform.localScale;
                                mYiLingquButton.transform.localScale = new Vector3(mYiLingquButton.transform.localScale.x * 10, mYiLingquButton.transform.localScale.y * 10, 1);
                                iTween.ScaleTo(this.mYiLingquButton.gameObject, iTween.Hash("scale", targetVector, "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.linear));

                                break;
                            }
                        }
                    }
                }

            }
        }
    }
    /// <summary>
    /// Opens the mail whose row sent the click. It first resets the content panel and stops the
    /// animations left from the previous mail. A null sender only does this reset.
    /// </summary>
    void ClickEmail(GameObject sender)
    {
        this.mContentUIPanel.transform.localPosition = new Vector3(6, -62, -2);
        this.mContentUIPanel.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
        // Removing SpringPanel stops any spring motion that would move the panel away from the
        // position just set.
        SpringPanel spring = this.mContentUIPanel.GetComponent<SpringPanel>();
        {
            if (spring != null)
            {
                UnityEngine.Object.Destroy(spring);
            }
        }

        iTween.Stop(mYiLingquButton.gameObject);
        mYiLingquButton.MakePixelPerfect();

        this.mContentBoxCol.enabled = false;
        iTween.Stop(mEmailContentTitleLab.gameObject);
        mEmailContentTitleLab.transform.localPosition = Vector3.zero;
        if (sender!=null)
        {
            // Reward icons of the previous mail are destroyed before new ones arrive in
            // GetEmailContent.
            foreach (Transform child in mRewardTran)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }

            
            // The loading indicator is moved to the content label's world position, then shifted
            // locally to sit over the content area.
            this._uiMsgRec.JiaZai.transform.position = this.mEmailContentLab.transform.position;
            this._uiMsgRec.JiaZai.transform.localPosition = new Vector3(_uiMsgRec.JiaZai.transform.localPosition.x + 240, _uiMsgRec.JiaZai.transform.localPosition.y-188, -250);
            this._uiMsgRec.JiaZai.SetActive(true);
            this.mContentUIPanel.transform.localPosition = new Vector3(-10, -62, -2);
            this.mContentUIPanel.clipRange = new Vector4(237, -170, 511, 350);
            this.mSelect.SetActive(true);
            this.mEmailContentPanel.SetActive(true);
            this.mSelect.transform.localPosition = new Vector3(sender.transform.localPosition.x, sender.transform.localPosition.y, -7);
            EmailItem item = sender.GetComponent<EmailItem>();
            if (item != null)
            {
                mIndex = item.mIndex;
                // Attachment mails (type 1) show the claim button in state 0 or 1 and the claimed
                // mark in other states; all other mails show neither.
                if (item.mType==1)
                {
                    if (item.mState == 0 || item.mState == 1)
                    {
                        mLingquButton.SetActive(true);
                        this.mYiLingquButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        mLingquButton.SetActive(false);
                        this.mYiLingquButton.gameObject.SetActive(true);
                    }
                }
                else
                {
                    mLingquButton.SetActive(false);
                    this.mYiLingquButton.gameObject.SetActive(false);
                }
                // Opening an unread mail lowers the unread counter the same way DeleteEmail does.
                if (item.mState == 0 && _uiMsgRec != null)
                {
                    int emailCount = 0;
                    int.TryParse(_uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text, out emailCount);
                    if (emailCount > 0)
                    {
                        emailCount--;
                        _uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text = emailCount.ToString();
                        _uiMsgRec.littleMap.SetActivityParam();
                        Dictionary<string, bool> dicActi = new Dictionary<string, bool>();
                        if (emailCount == 0)
                        {
                            dicActi.Add("EMail", false);
                        }
                        else
                        {
                            dicActi.Add("EMail", true);
                        }
                        InterSource.Msgparam msgpa = new InterSource.Msgparam();
                        msgpa.msgType = UIMsgType.SETLEFTACTIVITYLIST;
                        msgpa.param = dicActi;
                        _uiMsgRec.uiToui(msgpa);
                    }
                   
                }
                mEmailContentTitleLab.text = item.mTitle;
                // Body request; the reply is handled by GetEmailContent.
                Global.mInterClient.GetMailData(item.mIndex);
                UIFont font = mEmailContentTitleLab.font;
                if (font == null)
                {
                    font = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
                }
                if (font != null)
                {
                    CancelInvoke("MoveTitle");
                    // Printed size is multiplied by 28 to get the width used here. Titles wider
                    // than 500 scroll after 0.5s; shorter ones are centred, so a width of 300
                    // gives an offset of (500 - 300) / 2 = 100.
                    int labelTextWidth = (int)(font.CalculatePrintedSize(mEmailContentTitleLab.text, false, UIFont.SymbolStyle.None).x * 28);
                    if (labelTextWidth > 500)
                    {
                        Invoke("MoveTitle", 0.5f);
                    }
                    else
                    {
                        int val = 500 - labelTextWidth;
                        mEmailContentTitleLab.transform.localPosition = new Vector3(val / 2, 0, 0);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Scrolls a wide title left so its end shows. A width of 644 gives moveNum = 644 - 500 + 56 =
    /// 200, moved at 20 units per second for 10s.
    /// </summary>
    void MoveTitle()
    {
        UIFont font = mEmailContentTitleLab.font;
        if (font == null)
        {
            font = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        }
        if (font != null)
        {
            int labelTextWidth = (int)(font.CalculatePrintedSize(mEmailContentTitleLab.text, false, UIFont.SymbolStyle.None).x * 28);
            if (labelTextWidth > 500)
                {
                // The title starts from 0 each pass, so each loop begins at the same place.
                mEmailContentTitleLab.transform.localPosition = Vector3.zero;
                    int moveNum = labelTextWidth - 500 + 56;
                    float time = moveNum / 20f;
                    iTween.MoveTo(mEmailContentTitleLab.gameObject, iTween.Hash("position", new Vector3(-moveNum, 0, 0), "time", time, "islocal", true, "EaseType", iTween.EaseType.linear,
                                                                      "oncomplete", "MoveOver", "oncompletetarget", gameObject));
                }
                else
                {
                    int val = 500 - labelTextWidth;
                    mEmailContentTitleLab.transform.localPosition = new Vector3(val/2 , 0, 0);
                }
        }
    }

    /// <summary>
    /// When the tween ends, MoveTitle runs again after a 3s pause, which repeats the scroll for as
    /// long as this object lives.
    /// </summary>
    void MoveOver()
    {
        CancelInvoke("MoveTitle");
        Invoke("MoveTitle",3f);
    }


    /// <summary>
    /// Sends the claim request only while the claim button is visible, for the mail stored in
    /// mIndex by ClickEmail.
    /// </summary>
    void Lingqu()
    {
        if (mLingquButton.activeSelf == true)
        {
            Global.mInterClient.GetMailItem(mIndex);
        }
    }

    /// <summary>
    /// Shows the tip for the clicked reward by its name; icons that have no name yet are ignored.
    /// </summary>
    public void ShowItemTips(GameObject sender)
    {
        if (sender!=null)
        {
            RewardItem item = sender.GetComponent<RewardItem>();
            if (item!=null)
            {
                if (!string.IsNullOrEmpty(item.mName))
                {
                _uiMsgRec._xmlDataParse.ShowItemTips(item.mName);
                }
            }
        }
    }

    /// <summary>
    /// Stops tweens on the objects that are still alive, so no tween keeps running on them after
    /// this object is destroyed.
    /// </summary>
    void OnDestroy()
     {
         if (this.mYiLingquButton != null)
         {
             iTween.Stop(this.mYiLingquButton.gameObject);
         }

         if (this.mEmailContentTitleLab != null)
         {
             iTween.Stop(this.mEmailContentTitleLab.gameObject);
         }
         
      
      }
}
