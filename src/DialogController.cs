/*
 * Drives an NPC dialog window. StartInsertData pulls the dialog HTML, NPC name, button text and
 * reward list from the XmlDataParse on the "Game" object, then rebuilds the content, task button
 * and reward icons; CleanData tears them down again. The button text ("acpt", "done" or anything
 * else) picks the button sprite and decides whether the task panel shows. GetTaskButton then
 * checks the distance to the NPC, plays an animation and hands off to XmlDataParse. Closing and
 * depth changes are requested as messages to Global.mUIReceive, and the reward layout shares the
 * static DisplayMap.mDialogImgIndex counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using AFEngine;

public class DialogController : MonoBehaviour {
	//窗口
	public GameObject mWindow;
	public XmlDataParse _xmlDataParse;
	public GameObject mContent;//显示对话内容的面板
	public GameObject mHtmlList;//显示对话内容
	public GameObject mJiantou;//显示按钮上的箭头
	public GameObject mNotAllowTouch; //对话过渡

	public NGUIHTML mHtml;
	public UILabel mNpcNameLabel;//NPC名字
	
	public NGUIDemo mNguiDemo;

    public ChatMessage _chatMessage;
    /// <summary>
    /// Holds the dialog's button text copied from XmlDataParse; "acpt" and "done" select the accept
    /// and finish paths in ShowButton and GetTaskButton, and any non-empty value makes
    /// onLinkClicked close the dialog first.
    /// </summary>
    private string mButtonText = string.Empty;
    /// <summary>
    /// Link that GetTaskButton follows through GotoTheTarget instead of calling
    /// XmlDataParse.GetTaskButton; it is only filled by ShowButton's fallback branch and is cleared
    /// on every StartInsertData.
    /// </summary>
    public string mTaskLinktext = string.Empty;
    /// <summary>
    /// Last clicked link, kept so BuyItem can append a quantity to it.
    /// </summary>
    public string mLinkText = string.Empty;

    public int mOneItemPrice = 0;
    public UILabel mItemNumLab;
    public UILabel mItemNameLab;
    public UILabel mItemPriceLab;

    public GameObject mButtonBg;
    public GameObject mButtonContent;

    public UISprite mButtonStateImg;
    public UILabel mTaskNameLab;
    public RewardItem mRewardImgPref;
    public Transform mRewardImgList;

    public GameObject mScrollBackground;

    public UIDragPanelContents uiContentDragContents;
    public UIAnchor uiAnchor;

    public GameObject mTaskPanel;
    public int mDialogState = 0;

    private UIMsgReceive uiMsgRec;

    public Transform mContentBgL;
    public Transform mContentBgR;

	void Start () {
		// These are the same position and clip values StartInsertData restores, so the content
		// starts from one known layout.
		mContent.transform.localPosition = new Vector3 (-232, 240, -2);
		UIPanel panel = mContent.GetComponent<UIPanel>();
		if( panel!= null ){
			panel.clipRange = new Vector4 (230, -110, 460, 220);
		}
        uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // Cached once here; ShowRewardImg skips the clip reset while this is null.
        mRewardTranUIPanel = mRewardImgList.GetComponent<UIPanel>();
	}

    public void StopItween()
    {
    }

    /// <summary>
    /// Clears labels and destroys every child of the reward list, the HTML list and the HTML
    /// object, then stops mJiantou's tween and parks it at x = -11, hidden.
    /// </summary>
    public void CleanData() {
        mNpcNameLabel.text = string.Empty;
        mTaskNameLab.text = string.Empty;

        foreach (Transform tran in mRewardImgList)
        {
            Destroy(tran.gameObject);
        }

        foreach (Transform item in mHtmlList.transform)
        {
            Destroy(item.gameObject);
        }

        foreach (Transform item in mHtml.transform)
        {
            Destroy(item.gameObject);
        }
        if (mJiantou != null)
        {
            iTween.Stop(mJiantou);
        }
        mJiantou.transform.localPosition = new Vector3(-11, mJiantou.transform.localPosition.y, mJiantou.transform.localPosition.z);
        mJiantou.SetActive(false);
    }

    /// <summary>
    /// Runs 0.8 s after StartInsertData, ending the blocking overlay and restoring the clamping
    /// that was turned off while the new content was laid out.
    /// </summary>
    void HideNotAllowTouch()
    {
        mNotAllowTouch.SetActive(false);
        mContent.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
        // Drag on the content is enabled only while the scroll background is shown.
        if (mScrollBackground.activeSelf)
        {
            uiContentDragContents.enabled = true;
        }
        else
        {
            uiContentDragContents.enabled = false;
        }

    }

    /// <summary>
    /// Rebuilds the whole dialog from XmlDataParse's current fields, so those fields must already
    /// hold the new dialog before this is called.
    /// </summary>
    public void StartInsertData()
    {
        mJiantou.SetActive(false);

        // Resets the shared layout counter; ShowRewardImg resets it again before placing icons.
        DisplayMap.mDialogImgIndex = 0;

        // Cleared before ShowButton so that a link from an earlier dialog cannot be followed by
        // this one's button.
        mTaskLinktext = string.Empty;


        mNotAllowTouch.SetActive(true);
        mContent.transform.localPosition = new Vector3 (-232, 240, -2);
        UIPanel panel = mContent.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipRange = new Vector4(230, -110, 460, 220);
        }
        // Clamping stays off until HideNotAllowTouch turns it back on.
        mContent.GetComponent<UIDraggablePanel>().restrictWithinPanel = false;
        // Removes any SpringPanel still moving the content, so it cannot pull the content away
        // from the position set here.
        StopMoveDown();
        mHtmlList.transform.localPosition = new Vector3(2, -15, -2);

        // Looked up on every call, not cached.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        mHtml = mHtmlList.GetComponent<NGUIHTML>();
        mHtml.maxLineWidth = 470;
        mHtml.html = _xmlDataParse.mDialogHtml;

        mTaskNameLab.text = _xmlDataParse.mTalkNPCName;

        mNpcNameLabel.text = _xmlDataParse.mTalkNPCName;
        mButtonText = _xmlDataParse.mDialogButtonText;

        mNguiDemo = mHtmlList.GetComponent<NGUIDemo>();
        mNguiDemo.mTarget = this.gameObject;

        // Cancelling first keeps calls made in quick succession from stacking several pending
        // hides.
        CancelInvoke("HideNotAllowTouch");
        Invoke("HideNotAllowTouch",0.8f);
        
        ShowButton();
        ShowRewardImg();
    }

	public void UpdateData(){
	}

    public void CloseButtonClicked() {
        DisplayMap.mIsDoingTask = false;
        CloseDialog();
    }

	/// <summary>
	/// Only sends QUITDIALOGPANEL to the UI receiver; this object does not hide itself.
	/// </summary>
	public void CloseDialog(){
        InterSource.Msgparam param = new InterSource.Msgparam();

        param.msgType = UIMsgType.QUITDIALOGPANEL;
                                                    
        Global.mUIReceive.SendMessage("uiToui", param);
	}

	/// <summary>
	/// The dialog closes before the range check, so a refused request still leaves the dialog
	/// closed.
	/// </summary>
	public void GetTaskButton(){
        CloseDialog();
        DisplayObjectPlayer npc = DisplayMap.mLayerMid.find_object((uint)_xmlDataParse.mCurNpcID);
        if (npc != null)
        {
            // Each axis is checked on its own: with the player at (10,10) and the NPC at (16,12),
            // dx = 6 > 5, so the request is refused.
            if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - npc.mLogicPositionX) > 5 || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - npc.mLogicPositionY) > 5)
            {
                Global.Alert("距离太远了！");
                return;
            }
        }
        else
        {
            Global.Alert("距离太远了！");
            return;
        }
        DisplayMap.mIsDoingTask = true;
        if (mButtonText == "acpt")
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("GameController/Prefab/TaskAnim/TaskAnim"));
            if (obj != null && mWindow != null)
            {
                obj.transform.parent = mWindow.transform;
                obj.transform.localPosition = new Vector3(-60, -160, -200);
                obj.transform.localScale = new Vector3(450, 78, 1);
                DisplayMap.mIsShowTaskAnim = true;
            }
            // Sets XmlDataParse.mIsGetTask only when the dialog HTML contains a particular phrase.
            if (mHtml.html.Contains("五行轮回"))
            {
                XmlDataParse.mIsGetTask = true;
            }
        }
        else if (mButtonText == "done")
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("GameController/Prefab/TaskAnim/TaskFinishAnim"));
            if (obj != null && mWindow != null)
            {
                obj.transform.parent = mWindow.transform;
                obj.transform.localPosition = new Vector3(-60, -160, -200);
                obj.transform.localScale = new Vector3(450, 78, 1);
                DisplayMap.mIsShowTaskAnim = true;
            }
        }
        // A link stored by ShowButton's fallback branch takes priority over the plain task
        // request.
        if (mTaskLinktext != string.Empty)
        {
            _xmlDataParse.GotoTheTarget(mTaskLinktext);
        }
        else
        {
            _xmlDataParse.GetTaskButton();
        }

        // Auto-fly only on accept, with VIPTIME > 0 and a character at level 10 or higher;
        // FlyButtonClick delays the flight by 1 s.
        if (UIMsgReceive.VIPTIME > 0 && Global.mInterClient.mMainCharacter.mLevel >= 10 && mButtonText == "acpt")
        {
            FlyButtonClick();
        }
    }

    /// <summary>
    /// Picks the button state. "acpt" and "done" show the accept and finish sprites directly.
    /// Otherwise a pending task link, or failing that a finish text, is moved from XmlDataParse
    /// into mTaskLinktext and cleared there so it is used once. With neither, the task panel is
    /// hidden.
    /// </summary>
    public void ShowButton()
    {
        UIPanel panel = mContent.GetComponent<UIPanel>();
        if (mButtonText == "acpt")
        {
            mTaskPanel.SetActive(true);
            mButtonStateImg.spriteName = "lingqurw";
            mJiantou.SetActive(true);
            // Cancel before Invoke so that repeated calls start only one tween.
            CancelInvoke("MoveJiantou");
            Invoke("MoveJiantou", 0.5f);
        }
        else if (mButtonText == "done")
        {
            mTaskPanel.SetActive(true);
            mButtonStateImg.spriteName = "wanchengrw";
            mJiantou.SetActive(true);
            CancelInvoke("MoveJiantou");
            Invoke("MoveJiantou", 0.5f);
        }
        else
        {
            if (_xmlDataParse.mTaskLinktext != string.Empty)
            {
                mTaskPanel.SetActive(true);
                mButtonStateImg.spriteName = "lingqurw";
                mTaskLinktext = _xmlDataParse.mTaskLinktext;
                _xmlDataParse.mTaskLinktext = string.Empty;
                mJiantou.SetActive(true);
                CancelInvoke("MoveJiantou");
                Invoke("MoveJiantou", 0.5f);
            }
            else if (!string.IsNullOrEmpty(_xmlDataParse.mFinishText))
            {
                mTaskPanel.SetActive(true);
                mButtonStateImg.spriteName = "wanchengrw";
                mTaskLinktext = _xmlDataParse.mFinishText;
                _xmlDataParse.mFinishText = string.Empty;
                mJiantou.SetActive(true);
                CancelInvoke("MoveJiantou");
                Invoke("MoveJiantou", 0.5f);
            }
            else
            {
                mTaskPanel.SetActive(false);
            }
        }
    }

    void MoveJiantou()
    {
        // Loops pingPong between the current local position and (60, -295) every 0.5 s until
        // CleanData or OnDisable stops it.
        iTween.MoveTo(mJiantou, iTween.Hash("position", new Vector3(60, -295f, -2), "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
    }

    public void UpdateDialogUI()
    {
        // mHtml is only assigned in StartInsertData, so nothing refreshes before the first dialog
        // is built.
        if (mHtml != null)
        {
            mHtml.html = _xmlDataParse.mDialogHtml;
            // ShowRewardImg lays the icons out from the first slot, so the shown ones go first.
            foreach (Transform tran in mRewardImgList)
            {
                Destroy(tran.gameObject);
            }
            ShowRewardImg();
        }
    }

    /// <summary>
    /// Asks the UI receiver to change this dialog's depth, passing this object as the message
    /// parameter.
    /// </summary>
    public void OtherClick()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        
        param.msgType = UIMsgType.CHANGEUIDEPTH;

        param.param = this.gameObject;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    public void onBtnDemoClicked(GameObject sender) {
    }
    /// <summary>
    /// 点击链接
    /// </summary>
    /// <param name="sender"></param>
	public void onLinkClicked( GameObject sender ) {
        if (sender != null)
        {
            _chatMessage.ShowItemPos = sender.transform.position;
        }
        // A non-empty button text means a task dialog is open, so it is closed before the link
        // runs.
        if (mButtonText != string.Empty)
        {
            CloseDialog();
        }
        NGUILinkText linkText = sender.GetComponent<NGUILinkText>();
        UILabel otherText = sender.GetComponent<UILabel>();
        string otherName = string.Empty;
        if (otherText != null)
        {
            otherName = otherText.text;
        }
        if (linkText != null)
        {
            mLinkText = linkText.linkText;
            // A label on the sender routes the link through ParseLinkText with the label text;
            // without one it goes straight to GotoTheTarget.
            if (otherName != string.Empty)
            {
                _xmlDataParse.ParseLinkText(linkText.linkText, otherName, false, 0);
            }
            else
            {
                _xmlDataParse.GotoTheTarget(linkText.linkText);
            }
        }
	}

    void ShowButPanel(string type)
    { 

    }

    void BuyItem()
    {
        CloseBuyPanel();
        // Appends the quantity from the item count label to the stored link, separated by "||".
        string linkText = mLinkText + "||" + mItemNumLab.text;
        _xmlDataParse.ParseLinkText(linkText, string.Empty, false, 0);
    }

    void CloseBuyPanel()
    {
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }

    public void StopMoveDown()
    {
        SpringPanel sp=mContent.GetComponent<SpringPanel>();
        if (sp != null)
        {
            Destroy(sp);
        }
    }

    UIPanel mRewardTranUIPanel;
    public void ShowRewardImg()
    {
        // Scrolls the reward strip back to its start and resets its clip before the new icons are
        // placed.
        mRewardImgList.localPosition = new Vector3(-242.6f, mRewardImgList.localPosition.y, mRewardImgList.localPosition.z);
        if (mRewardTranUIPanel != null)
        {
            mRewardTranUIPanel.clipRange = new Vector4(239.5f, -62.5f, 530.0f, 149.4f);
        }
        DisplayMap.mDialogImgIndex = 0;
        if (_xmlDataParse.mRewardImgUrlList.Count > 0 && mRewardImgPref != null)
        {
            foreach (string str in _xmlDataParse.mRewardImgUrlList)
            {
                // Each entry is split on '_'; only entries with at least three parts make an icon,
                // and the first three parts go to SetData.
                string[] urlList = str.Split(new char[] { '_' });
                if (urlList.Length > 2)
                {
                    RewardItem mItem = Instantiate(mRewardImgPref) as RewardItem;
                    if (mItem != null)
                    {
                        mItem.gameObject.layer = mRewardImgList.gameObject.layer;
                        mItem.transform.parent = mRewardImgList;
                        // Icons are spaced 130 units apart by valid entry, so the third accepted
                        // entry lands at x = 260; a skipped entry does not advance the index.
                        mItem.transform.localPosition = new Vector3((DisplayMap.mDialogImgIndex * 130), 0, -10);
                        mItem.transform.localScale = Vector3.one;

                        UIButtonMessage uiMessage = mItem.GetComponent<UIButtonMessage>();
                        if (uiMessage != null)
                        {
                            // Routes the icon's button message to this controller, where
                            // ShowItemTips can handle it.
                            uiMessage.target = this.gameObject;
                        }
                        mItem.SetData(urlList[0], urlList[1], urlList[2], "1", 0);
                        UIDragPanelContents dragPanelCon = mItem.GetComponent<UIDragPanelContents>();
                        if (dragPanelCon != null)
                        {
                            // Lets dragging an icon scroll the reward strip.
                            dragPanelCon.draggablePanel = mRewardImgList.GetComponent<UIDraggablePanel>();
                        }
                        DisplayMap.mDialogImgIndex++;
                    }
                }
            }
        }
    }

    void FlyButtonClick()
    {
        DisplayMap.mTarget.StopGoto();
        // Records the fly request in XmlDataParse before FlyToTask runs 1 s later.
        _xmlDataParse.mDialogFlyIsClicked = true;
        _xmlDataParse.mFlyButtonState = 0;
        Invoke("FlyToTask", 1.0f);
    }

    void FlyToTask()
    { 
        DisplayMap.mIsDoTask = true;
        DisplayMap.mIsDoingTask = true;
        _xmlDataParse.Click_FlyButton();
    }

    void TalkToTmzc()
    {
        // Advances a fixed chain, talk_jinru then talk_jinru1 through talk_jinru9, then
        // talk_huicheng10; e.g. state "event:talk_jinru3" sends "event:talk_jinru4". Any other
        // state does nothing.
        switch (DisplayMap.mTmzcState)
        {
            case "event:talk_jinru":
                _xmlDataParse.ParseLinkText("event:talk_jinru1", string.Empty, false, 0);
                break;
            case "event:talk_jinru1":
                _xmlDataParse.ParseLinkText("event:talk_jinru2", string.Empty, false, 0);
                break;
            case "event:talk_jinru2":
                _xmlDataParse.ParseLinkText("event:talk_jinru3", string.Empty, false, 0);
                break;
            case "event:talk_jinru3":
                _xmlDataParse.ParseLinkText("event:talk_jinru4", string.Empty, false, 0);
                break;
            case "event:talk_jinru4":
                _xmlDataParse.ParseLinkText("event:talk_jinru5", string.Empty, false, 0);
                break;
            case "event:talk_jinru5":
                _xmlDataParse.ParseLinkText("event:talk_jinru6", string.Empty, false, 0);
                break;
            case "event:talk_jinru6":
                _xmlDataParse.ParseLinkText("event:talk_jinru7", string.Empty, false, 0);
                break;
            case "event:talk_jinru7":
                _xmlDataParse.ParseLinkText("event:talk_jinru8", string.Empty, false, 0);
                break;
            case "event:talk_jinru8":
                _xmlDataParse.ParseLinkText("event:talk_jinru9", string.Empty, false, 0);
                break;
            case "event:talk_jinru9":
                _xmlDataParse.ParseLinkText("event:talk_huicheng10", string.Empty, false, 0);
                break;
        }
    }

    public void ShowItemTips(GameObject sender)
    {
        if (sender != null)
        {
            RewardItem rewardItem = sender.GetComponent<RewardItem>();
            // Icons without a name show no tips.
            if (rewardItem != null && !string.IsNullOrEmpty(rewardItem.mName))
            {
                _xmlDataParse.ShowItemTips(rewardItem.mName);
            }
        }
    }
	
    /// <summary>
    /// Stops the looping tween so it does not keep running while the dialog is inactive.
    /// </summary>
    void OnDisable() {
        if (mJiantou != null)
        {
            iTween.Stop(mJiantou);
        }
    }

    static Dictionary<string, int> ke = null;
}
