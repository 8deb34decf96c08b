/*
 * Runs an NPC dialog window. It renders the dialog HTML held by the shared XmlDataParse into a
 * list of generated labels, then maps the labels' links onto fixed buttons and purpose-built
 * panels, chosen by the NPC name and by how many links were generated. StartInsertData clears the
 * previous content and hides every panel. It pulls "##…##" markers out of the HTML into side
 * labels or fields, assigns the HTML and schedules ShowButton; after that, Update reruns
 * ShowButton about once a second. Click handlers forward link texts to XmlDataParse, post UI
 * messages through Global.mUIReceive, or open a quantity panel that keeps label, slider and price
 * in step within 1–99. Selection state (mDjhcIndex, mDjhcJob and the "xycm_reward_state"
 * PlayerPrefs key) is shared between ShowButton and the handlers that copy a chosen link onto a
 * confirm button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Almost every field is a scene reference. Many lists are read at fixed positions (mButtonList
/// 0–2, mZbhcSelectBgList 0–9, mSczbButtonLabList 0–3), so the scene must supply at least that many
/// entries.
/// </summary>
public class DialogControllerSpecial : MonoBehaviour
{
    public GameObject mWindow;
    /// <summary>
    /// The name label in StartInsertData is read through this reference before the method looks up
    /// the parser again from the "Game" object, so this reference must already be set on the first
    /// call.
    /// </summary>
    public XmlDataParse _xmlDataParse = null;
    public GameObject mContent;
    /// <summary>
    /// Hosts the NGUIHTML and NGUIDemo components. Its children are the labels generated from the
    /// HTML; ShowButton and CheckButton scan them in child order, and a child counts as a button
    /// only if it has both a UILabel and an NGUILinkText.
    /// </summary>
    public GameObject mHtmlList;
    /// <summary>
    /// While this panel is active, Update re-reads and clamps the quantity label every frame and
    /// recomputes the total price.
    /// </summary>
    public GameObject mBuyPanel;

    public NGUIHTML mHtml;
    public UILabel mNpcNameLabel;
    /// <summary>
    /// Set by ClickButton to the link of the last clicked button; BuyItem later sends it with "||"
    /// and the chosen quantity appended.
    /// </summary>
    public string mLinkText=string.Empty;
    public string Name=string.Empty;

    public NGUIDemo mNguiDemo;

    public UIMsgReceive uiMsgRec;
    string mButtonText=string.Empty;
    /// <summary>
    /// Each label's parent is the object that is shown or hidden and that carries the NGUILinkText,
    /// so the link and the visibility live on the parent, not on the label.
    /// </summary>
    public List<UILabel> mButtonList;
    /// <summary>
    /// ClickMobai compares the sender against entries 1 and 2 to decide which balance check
    /// applies; entry 0 has no check.
    /// </summary>
    public List<GameObject> mMobaiButtonList;
    /// <summary>
    /// Receives the text of the first three "##…##" markers in StartInsertData, with the delimiters
    /// removed.
    /// </summary>
    public List<UILabel> mMobaiJingyan;
    public NGUILinkText mFreeButton;
    /// <summary>
    /// Set by ShowButPanel for each item type; Update multiplies it by the clamped quantity to fill
    /// the total label.
    /// </summary>
    public int mOneItemPrice = 0;//一袋药剂的价格
    public UIDraggablePanel mUIDragPanel;

    public GameObject mScrollBg;
    public GameObject mWlzbPanel;
    public GameObject mNotEnoughGoldTips;
    public GameObject mNotEnoughYuanbaoTips;

    /// <summary>
    /// Used by the four-link, seven-link and seventeen-link layouts. Entry 2 is the confirm button
    /// that SetZbhcSelectBg fills in state 1.
    /// </summary>
    public List<UILabel> mSczbButtonLabList;
    public GameObject mSczbButtonPanel;

    public GameObject mXycmSelectPanel;
    /// <summary>
    /// Highlight objects. Each parent carries a link and is moved onto a generated label;
    /// SetXycmSelectState turns on the one entry whose index matches.
    /// </summary>
    public List<GameObject> mXycmSelectList;

    public List<GameObject> mZbhcButtonList;
    public List<UILabel> mZbhcLabList;
    public GameObject mZbhcPanel;

    public GameObject mZbhcSelectPanel;
    /// <summary>
    /// Row highlights. The parent of each entry carries the row's link and position, and
    /// SetZbhcSelectBg activates the entry at the selected index.
    /// </summary>
    public List<GameObject> mZbhcSelectBgList;
    /// <summary>
    /// Retry counter for CheckButton. It is never cleared on a pass that finds no mismatch.
    /// </summary>
    private int mCheckIndex = 0;

    public GameObject mZbhsPanel;
    /// <summary>
    /// Filled in pairs: entries 2k and 2k+1 get the two halves of the k-th "a_b" marker. At most
    /// five markers are read, so at most ten entries are used.
    /// </summary>
    public List<UILabel> mHuishouLabList;
    public List<UILabel> mHuishouBtnLabList;
    public GameObject mDjhcPanel;
    public List<UILabel> mDjhcJobList;
    /// <summary>
    /// Three tab sprites. "biapqian_a" marks the selected tab and "biapqian_b" marks the others.
    /// </summary>
    public List<UISprite> mDjhcSpList;
    /// <summary>
    /// Parsed from a lone "##…##" marker in StartInsertData. Value 1 selects the first tab, 2 the
    /// second, and anything else the third. The value is kept when the HTML has no single marker.
    /// </summary>
    private int mDjhcJob = 0;

    public GameObject mDhszPanel;
    public List<UILabel> mDhszButtonLabList;
    /// <summary>
    /// Indexed in step with XmlDataParse.mDhszTextList, so it needs at least as many entries as
    /// that list has.
    /// </summary>
    public List<UILabel> mDhszTipsLabList;
    public List<UILabel> mDhszWxNumLabList;

    /// <summary>
    /// Slots are used as [0] item name, [1] quantity, [2] total price and [3] unit price.
    /// </summary>
    public UILabel[] buyLabel;

    public GameObject mJyhyPanel;
    public List<UILabel> mJyhyButtonLabList;
    public GameObject mLine;

    private int Price_Type = 0;
    /// <summary>
    /// Rewritten every frame by Update from buyLabel[1] while the buy panel is open.
    /// </summary>
    private int count = 0;  //购买数量
    public UISlider mSlider;

    /// <summary>
    /// Counts up in unscaled seconds; when it reaches one second, Update resets it and rebuilds the
    /// buttons.
    /// </summary>
    private float mCheckButtonTime = 0f;
    /// <summary>
    /// Selected row index. StartInsertData resets it to 0 and ClickHechengSelect sets it.
    /// ShowButton passes it back to SetZbhcSelectBg on each pass, so a selection survives the
    /// periodic rebuilds.
    /// </summary>
    private int mDjhcIndex = 0;

    private static Dictionary<string, int> kf = null;
    private static Dictionary<string, int> kg = null;
    private static Dictionary<string, int> kh = null;
    // Use this for initialization
    void Start()
    {
        // Fixed starting layout for the content panel. NGUI reads clipRange as centre x, centre y,
        // width and height, so this clips to an 810×325 area centred at (400, -171).
        mContent.transform.localPosition = new Vector3(-390f, 183f, -2f);

        UIPanel panel = mContent.GetComponent<UIPanel>();
        if(panel != null)
        {
            panel.clipRange = new Vector4(400, -171, 810, 325);
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        if (mBuyPanel != null && mBuyPanel.activeSelf)
        {
            // The unit price is rewritten every frame, so a change to mOneItemPrice shows up
            // without reopening the panel.
            buyLabel[3].text = mOneItemPrice.ToString();
            // A label that fails to parse leaves count at 0, which the clamp below raises to 1.
            int.TryParse(buyLabel[1].text, out count);

            int max = 99;
            int min = 1;
            // Keeps a typed or stale quantity in 1–99. For example, "150" becomes 99 with the
            // slider at 1.0, and "0" becomes 1.
            if (count > max)
            {
                count = max;
            }
            else if (count < min)
            {
                count = min;
            }
            buyLabel[1].text = count.ToString();
            // The slider maps 1–99 onto value/99, so a quantity of 1 sits at about 0.0101, the
            // same value ShowButPanel sets.
            mSlider.sliderValue = (float)count / (float)99;
            // For example, a unit price of 980 and a count of 3 give 2940. The largest price set
            // here is 5000, which times 99 is 495000 and fits easily in an int.
            int allprice = mOneItemPrice * count;
            buyLabel[2].text = allprice.ToString();
        }

        if (this.gameObject.activeSelf)
        {
            // Rebuilds the button layout about once a second, so the buttons keep up with children
            // that the HTML component adds or removes after StartInsertData.
            if (mCheckButtonTime < 1f)
            {
                // Unscaled time keeps the one-second period when the game runs faster, slower or
                // is paused.
                mCheckButtonTime += Time.unscaledDeltaTime;
            }
            else
            {
                // The counter resets to zero rather than subtracting one second, so the leftover
                // fraction is dropped and each period runs slightly over a second.
                mCheckButtonTime = 0f;
                ShowButton();
            }
        }
    }

    /// <summary>
    /// Loads new dialog content. It clears the old generated children, hides every special panel,
    /// applies marker handling according to the NPC name, assigns the HTML and then schedules the
    /// first ShowButton. Call it each time the parser holds a new dialog.
    /// </summary>
    public void StartInsertData()
    {
        // ShowButton moves this line up to -43 for one four-link layout, so every new dialog puts
        // it back to -164.
        mLine.transform.localPosition = new Vector3(mLine.transform.localPosition.x, -164f, mLine.transform.localPosition.z);
        // Unity's Destroy takes effect at the end of the frame, so the old children are still
        // present for the rest of this call. ShowButton is scheduled for later rather than called
        // here.
        foreach (Transform t in mHtmlList.transform)
        {
            Destroy(t.gameObject);
        }
        mBuyPanel.SetActive(false);

        // Re-enabled here. ShowButton then turns dragging off again if the last generated child
        // fits inside the view.
        mUIDragPanel.enabled = true;

        for(int i=0;i<mButtonList.Count;i++)
        {
            mButtonList[i].transform.parent.gameObject.SetActive(false);
        }
        mNotEnoughGoldTips.SetActive(false);
        mNotEnoughYuanbaoTips.SetActive(false);
        mSczbButtonPanel.SetActive(false);
        mWlzbPanel.SetActive(false);
        mXycmSelectPanel.SetActive(false);

        mZbhcPanel.SetActive(false);
        mZbhcSelectPanel.SetActive(false);
        mZbhsPanel.SetActive(false);
        mDjhcPanel.SetActive(false);
        mDhszPanel.SetActive(false);
        mJyhyPanel.SetActive(false);

        // A new dialog always starts with row 0 selected.
        mDjhcIndex = 0;

        DisplayMap.mDialogImgIndex = 0;

        this.mNpcNameLabel.text = _xmlDataParse.mTalkNPCName;
        this.mContent.transform.localPosition = new Vector3(-386f, 183f, -2f);
        UIPanel panel = mContent.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipRange = new Vector4(400, -171, 810, 325);
        }

        this.mHtmlList.transform.localPosition = new Vector3(8, -15, -2);
        // Looks up the parser again from the scene object named "Game" on every call. The name
        // label set above used the reference held before this lookup.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        this.mHtml = this.mHtmlList.GetComponent<NGUIHTML>();
        // Width and font size are set before the HTML is assigned, so the new content is laid out
        // with them.
        this.mHtml.maxLineWidth = 800;
        this.mHtml.mFontSize = 28;

        string mDialogHtml = _xmlDataParse.mDialogHtml;
        // These two NPC-name and phrase pairs are tested the same way in ShowButton to pick the
        // three-button panel.
        if((_xmlDataParse.mTalkNPCName == "武林争霸" && mDialogHtml.Contains("膜拜武林盟主"))
            || (_xmlDataParse.mTalkNPCName == "皇城争霸" && mDialogHtml.Contains("膜拜皇城城主")))
        {
            // The lazy pattern matches each marker separately: "##a## x ##b##" gives "##a##" and
            // "##b##" rather than one match covering both.
            Regex r1 = new Regex(@"##(.*?)##");
            MatchCollection mc1 = r1.Matches(mDialogHtml);
            if (mc1.Count > 0)
            {
                int index = 0;
                foreach (Match m in mc1)
                {
                    // Only the first three matches are copied and removed; any later markers stay
                    // in the HTML text.
                    if (index < 3)
                    {
                        // For example, "##120##" becomes "120" on the label. The Replace on the
                        // next line removes every copy of that marker text, not just the first.
                        mMobaiJingyan[index].text = m.Value.Replace("##", string.Empty);
                        mDialogHtml = mDialogHtml.Replace(m.Value, string.Empty);
                        index++;
                    }
                }
            }

            this.mHtml.html = mDialogHtml;
        }
        else if (_xmlDataParse.mTalkNPCName == "装备合成" || _xmlDataParse.mTalkNPCName == "战士合成" || _xmlDataParse.mTalkNPCName == "法师合成" || _xmlDataParse.mTalkNPCName == "道士合成")
        {
            Regex r1 = new Regex(@"##(.*?)##");
            MatchCollection mc1 = r1.Matches(mDialogHtml);
            // A single marker carries the tab number, for example "##2##" gives mDjhcJob 2. A
            // non-numeric marker makes TryParse set it to 0, which later selects the third tab.
            if (mc1.Count == 1)
            {
                Match m = mc1[0];
                if (m != null)
                {
                    int.TryParse(m.Value.Replace("##", string.Empty), out mDjhcJob);
                    mDialogHtml = mDialogHtml.Replace(m.Value, string.Empty);
                }
            }
            else if (mc1.Count > 0)
            {
                int index = 0;
                foreach (Match m in mc1)
                {
                    if (index < 5)
                    {
                        string matchStr = m.Value.Replace("##", string.Empty);
                        string[] strArr = matchStr.Split('_');
                        if (strArr.Length > 1)
                        {
                            mHuishouLabList[index * 2].text = strArr[0];
                            mHuishouLabList[index * 2 + 1].text = strArr[1];
                        }

                        mDialogHtml = mDialogHtml.Replace(m.Value, string.Empty);
                        index++;
                    }
                }
            }
            this.mHtml.html = mDialogHtml;
        }
        else
        {
            // Any other NPC gets the HTML exactly as the parser holds it, with no marker handling.
            this.mHtml.html = _xmlDataParse.mDialogHtml;
        }

        this.mNpcNameLabel.text = _xmlDataParse.mTalkNPCName;
        this.mButtonText = _xmlDataParse.mDialogButtonText;
        this.mNguiDemo = this.mHtmlList.GetComponent<NGUIDemo>();
        // Points the generated-list helper on mHtmlList at this dialog object.
        this.mNguiDemo.mTarget = this.gameObject;

        // The three bottom buttons stay hidden until ShowButton decides which ones the content
        // needs.
        this.mButtonList[0].transform.parent.gameObject.SetActive(false);
        this.mButtonList[1].transform.parent.gameObject.SetActive(false);
        this.mButtonList[2].transform.parent.gameObject.SetActive(false);

        // Cancelling first means repeated calls within 0.3 seconds leave only one pending
        // ShowButton.
        this.CancelInvoke("ShowButton");
        this.Invoke("ShowButton", 0.3f);
    }

    public void UpdateData()
    {
    }

    /// <summary>
    /// Compares every link on the generated children with mButtonStrList, the snapshot taken by the
    /// last ShowButton. If any link is missing from the snapshot, it hides the panels, reassigns
    /// the HTML and layout, and rebuilds the buttons.
    /// </summary>
    private void CheckButton()
    {
        bool hasError = false;
        foreach(Transform t in mHtmlList.transform)
        {
            NGUILinkText link = t.GetComponent<NGUILinkText>();
            // A link counts as missing when ShowButton has not seen it since the last rebuild,
            // meaning the children have changed after the buttons were mapped.
            if(link != null && !mButtonStrList.Contains(link.linkText))
            {
                hasError = true;
                break;
            }
        }

        if (hasError)
        {
            // Traced from 0: six consecutive mismatching calls each rebuild and raise the counter
            // to 6. The seventh call resets it to 0 and returns without rebuilding, and then the
            // cycle repeats.
            if (mCheckIndex > 5)
            {
                mCheckIndex = 0;
                return;
            }

            mCheckIndex++;

            mBuyPanel.SetActive(false);
            mNotEnoughGoldTips.SetActive(false);
            mNotEnoughYuanbaoTips.SetActive(false);
            mSczbButtonPanel.SetActive(false);
            mWlzbPanel.SetActive(false);
            mXycmSelectPanel.SetActive(false);

            mZbhcPanel.SetActive(false);
            mZbhcSelectPanel.SetActive(false);
            mZbhsPanel.SetActive(false);
            mDjhcPanel.SetActive(false);
            mDhszPanel.SetActive(false);

            // Assigns the parser's HTML as it is, without the marker stripping that
            // StartInsertData applies.
            this.mHtml.html = _xmlDataParse.mDialogHtml;
            this.mNpcNameLabel.text = _xmlDataParse.mTalkNPCName;
            this.mContent.transform.localPosition = new Vector3(-390f, 183f, -2f);
            this.mHtmlList.transform.localPosition = new Vector3(2, -15, -2);

            UIPanel panel = mContent.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.clipRange = new Vector4(400, -171, 810, 325);
            }

            this.mButtonList[0].transform.parent.gameObject.SetActive(false);
            this.mButtonList[1].transform.parent.gameObject.SetActive(false);
            this.mButtonList[2].transform.parent.gameObject.SetActive(false);

            ShowButton();
        }
    }

    /// <summary>
    /// Clears the task flag before closing, so the flag is off whether or not the close message is
    /// handled.
    /// </summary>
    public void CloseButtonClicked()
    {
        DisplayMap.mIsDoingTask = false;
        CloseDialog();
    }

    /// <summary>
    /// Closing is requested by posting QUITDIALOGPANEL through Global.mUIReceive's "uiToui" message
    /// rather than by deactivating this object.
    /// </summary>
    public void CloseDialog()
    {
        InterSource.Msgparam msgParam = new InterSource.Msgparam();
        msgParam.msgType = UIMsgType.QUITDIALOGPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }

    /// <summary>
    /// Closes the dialog first, so the dialog is gone even when the distance check below fails.
    /// </summary>
    public void GetTaskButton()
    {
        CloseDialog();
        
        DisplayObjectPlayer dop = DisplayMap.mLayerMid.find_object((uint)_xmlDataParse.mCurNpcID);
        if (dop != null)
        {
            // Both axes are checked separately in logic units. For example, a player at (10,10)
            // and an NPC at (16,12) differ by 6 on x, so the alert is shown and the task flag
            // stays unset.
            if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - dop.mLogicPositionX) > 5
                || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - dop.mLogicPositionY) > 5)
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
    }

    /// <summary>
    /// Link texts collected by the last ShowButton, in child order; CheckButton compares against
    /// it.
    /// </summary>
    public List<string> mButtonStrList = new List<string>();

    /// <summary>
    /// Gathers the links of the generated labels, then lays them out. The two NPC-name and phrase
    /// pairs from StartInsertData get the three-button panel whatever the link count. Otherwise the
    /// number of links selects the layout: 1, up to 3, 4, 5, 6, 7, 8 or 17, with NPC-name checks
    /// inside some counts. Any other count leaves the panels as they already are.
    /// </summary>
    public void ShowButton()
    {
        mButtonStrList.Clear();

        if (mHtmlList.transform.childCount > 0)
        {
            Transform o = mHtmlList.transform.GetChild(mHtmlList.transform.childCount - 1);
            // If the last child sits below -285, the content runs past the visible area and
            // dragging is enabled; otherwise dragging is disabled. For example, a last child at y
            // = -300 turns dragging on.
            if (o.localPosition.y < -285f)
            {
                mUIDragPanel.enabled = true;
            }
            else
            {
                mUIDragPanel.enabled = false;
            }
        }

        int index = 0;
        List<string> linkList = new List<string>();
        List<string> labelTextList = new List<string>();

        // The three lists grow together, so they stay parallel and index always equals their
        // length.
        foreach (Transform o in mHtmlList.transform)
        {
            NGUILinkText link = o.GetComponent<NGUILinkText>();
            if (link != null)
            {
                UILabel label = o.GetComponent<UILabel>();
                if (label != null)
                {
                    labelTextList.Add(label.text);
                    linkList.Add(link.linkText);
                    mButtonStrList.Add(link.linkText);
                    index++;
                }
            }
        }
        // Tests the parser's raw HTML, which still contains its markers, with the same condition
        // StartInsertData used.
        if ((this._xmlDataParse.mTalkNPCName == "武林争霸" && this._xmlDataParse.mDialogHtml.Contains("膜拜武林盟主"))
            || (this._xmlDataParse.mTalkNPCName == "皇城争霸" && this._xmlDataParse.mDialogHtml.Contains("膜拜皇城城主")))
        {
            mWlzbPanel.SetActive(true);

            // All three buttons are filled only when there are at least three links; with fewer,
            // they keep their previous links.
            if (linkList.Count > 2)
            {
                for (int i = 0; i < 3; i++)
                {
                    NGUILinkText mMobaibutton = mMobaiButtonList[i].GetComponent<NGUILinkText>();
                    if (mMobaibutton != null)
                    {
                        mMobaibutton.linkText = linkList[i];
                    }
                }
            }

            // The free button gets link 0, the same link as the first of the three buttons.
            NGUILinkText mFreeButtonlinktext = mFreeButton.GetComponent<NGUILinkText>();
            if (mFreeButtonlinktext != null && linkList.Count > 0)
            {
                mFreeButtonlinktext.linkText = linkList[0];
            }

            this.mButtonList[0].transform.parent.gameObject.SetActive(false);
            this.mButtonList[1].transform.parent.gameObject.SetActive(true);
            this.mButtonList[2].transform.parent.gameObject.SetActive(false);
            // The fourth link, if present, goes to the middle bottom button. With fewer links,
            // that button is still shown but keeps its old text and link.
            if (labelTextList.Count > 3)
            {
                this.mButtonList[1].text = labelTextList[3];
                NGUILinkText button = this.mButtonList[1].transform.parent.GetComponent<NGUILinkText>();
                if (button != null)
                {
                    button.linkText = linkList[3];
                }
            }
        }
        else
        {
            mWlzbPanel.SetActive(false);
            // A single link goes to the third bottom button (index 2), not the first.
            if (index == 1)
            {
                this.mButtonList[0].transform.parent.gameObject.SetActive(false);
                this.mButtonList[1].transform.parent.gameObject.SetActive(false);
                this.mButtonList[2].transform.parent.gameObject.SetActive(true);
                NGUILinkText button = this.mButtonList[2].transform.parent.GetComponent<NGUILinkText>();
                if (button != null)
                {
                    button.linkText = linkList[0];
                }
                if (linkList.Count > 0 && !string.IsNullOrEmpty(linkList[0]))
                {
                    this.mButtonList[2].text = labelTextList[0];
                }
            }
            else if (index <= 3)
            {
                // Covers zero, two and three links. Button i is shown only if link i exists and is
                // non-empty. For example, two links show buttons 0 and 1 and hide button 2; zero
                // links hide all three.
                for (int i = 0; i < this.mButtonList.Count; i++)
                {
                    if (i < index && linkList.Count > i && !string.IsNullOrEmpty(linkList[i]))
                    {
                        NGUILinkText button = this.mButtonList[i].transform.parent.GetComponent<NGUILinkText>();
                        if (button != null)
                        {
                            button.linkText = linkList[i];
                        }
                        this.mButtonList[i].transform.parent.gameObject.SetActive(true);
                        this.mButtonList[i].text = labelTextList[i];
                    }
                    else
                    {
                        this.mButtonList[i].transform.parent.gameObject.SetActive(false);
                    }
                }
            }
            else if (index == 4)
            {
                // This layout indexes labelTextList by the Jyhy list, so that list may hold at
                // most four entries. The bottom buttons are not touched in this branch.
                if (_xmlDataParse.mTalkNPCName == "九游会员")
                {
                    mLine.transform.localPosition = new Vector3(mLine.transform.localPosition.x, -43f, mLine.transform.localPosition.z);
                    mJyhyPanel.SetActive(true);
                    for (int i = 0; i < this.mJyhyButtonLabList.Count; i++)
                    {
                        mJyhyButtonLabList[i].text = labelTextList[i];
                        NGUILinkText button = this.mJyhyButtonLabList[i].transform.parent.GetComponent<NGUILinkText>();
                        if (button != null)
                        {
                            button.linkText = linkList[i];
                        }
                    }
                }
                else
                {
                    // Every bottom button is hidden, and all four links go to the Sczb panel,
                    // which therefore needs at most four entries.
                    UILabel[] mButtonArr = this.mButtonList.ToArray();
                    foreach (UILabel o in mButtonArr)
                    {
                        o.transform.parent.gameObject.SetActive(false);
                    }
                    mSczbButtonPanel.SetActive(true);

                    for (int i = 0; i < this.mSczbButtonLabList.Count; i++)
                    {
                        mSczbButtonLabList[i].text = labelTextList[i];
                        this.mSczbButtonLabList[i].transform.parent.gameObject.SetActive(true);
                        NGUILinkText button = this.mSczbButtonLabList[i].transform.parent.GetComponent<NGUILinkText>();
                        if (button != null)
                        {
                            button.linkText = linkList[i];
                        }
                    }
                }
            }
            else if (index == 5)
            {
                // Five links for these exact names: the first three go to the Zbhc panel, the
                // fourth to bottom button 0 and the fifth to bottom button 1.
                if (_xmlDataParse.mTalkNPCName == "装备合成" || _xmlDataParse.mTalkNPCName == "战士合成" || _xmlDataParse.mTalkNPCName == "法师合成" || _xmlDataParse.mTalkNPCName == "道士合成")
                {
                    mZbhcPanel.SetActive(true);

                    NGUILinkText button = null;
                    for (int i = 0; i < 5;i++)
                    {
                        if (i < 3)
                        {
                            mZbhcLabList[i].text = labelTextList[i];
                            button = mZbhcButtonList[i].GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                button.linkText = linkList[i];
                            }
                        }
                        else if (i == 3)
                        {
                            this.mButtonList[0].transform.parent.gameObject.SetActive(true);
                            this.mButtonList[0].text = labelTextList[i];
                            button = this.mButtonList[0].transform.parent.GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                button.linkText = linkList[i];
                            }
                        }
                        else if (i == 4)
                        {
                            this.mButtonList[1].transform.parent.gameObject.SetActive(true);
                            this.mButtonList[1].text = labelTextList[i];
                            button = this.mButtonList[1].transform.parent.GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                button.linkText = linkList[i];
                            }
                        }
                    }
                }
                else if (_xmlDataParse.mTalkNPCName.Contains("除魔师"))
                {
                    mXycmSelectPanel.SetActive(true);

                    int normalindex = 0;
                    NGUILinkText button = null;
                    foreach(Transform o in mHtmlList.transform)
                    {
                        UILabel label = o.GetComponent<UILabel>();
                        if (label != null)
                        {
                            if (label.text.Contains("1倍奖励"))
                            {
                                // x and y come from the matched label. z is taken from slot 0's
                                // parent for every slot, so all slots stay at one depth.
                                mXycmSelectList[0].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                button = mXycmSelectList[0].transform.parent.GetComponent<NGUILinkText>();
                                if (button != null)
                                {
                                    button.linkText = linkList[0];
                                }
                            }
                            else if (label.text.Contains("1.5倍奖励"))
                            {
                                if (normalindex == 0)
                                {
                                    mXycmSelectList[1].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[1].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[1];
                                    }
                                }
                                else if (normalindex == 1)
                                {
                                    mXycmSelectList[2].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[2].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[2];
                                    }
                                }
                                normalindex++;
                            }
                            else if (label.text.Contains("2倍奖励"))
                            {
                                mXycmSelectList[3].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                button = mXycmSelectList[3].transform.parent.GetComponent<NGUILinkText>();
                                if (button != null)
                                {
                                    button.linkText = linkList[3];
                                }
                                // With five links there is only one '2倍奖励' choice, so slot 4 is
                                // hidden.
                                mXycmSelectList[4].transform.parent.gameObject.SetActive(false);
                            }
                        }
                    }
                    // The fifth label names the confirm button. Its link is whichever reward link
                    // is currently selected.
                    this.mButtonList[2].transform.parent.gameObject.SetActive(true);
                    this.mButtonList[2].text = labelTextList[4];
                    button = this.mButtonList[2].transform.parent.GetComponent<NGUILinkText>();
                    // The stored choice is used directly as an index into linkList, so it must be
                    // below the link count. It is written by SetXycmSelectState from a slot index.
                    if (PlayerPrefs.HasKey("xycm_reward_state"))
                    {
                        int state = PlayerPrefs.GetInt("xycm_reward_state");
                        this.SetXycmSelectState(state);
                        if (button != null)
                        {
                            button.linkText = linkList[state];
                        }
                    }
                    else
                    {
                        // With no stored choice, slot 0 is selected; this also writes the key, so
                        // later passes take the branch above.
                        this.SetXycmSelectState(0);
                        if (button != null)
                        {
                            button.linkText = linkList[0];
                        }
                    }
                }
            }
            else if (index == 6)
            {
                // These names are matched with Contains here, unlike the exact comparisons in the
                // five-link branch.
                if (_xmlDataParse.mTalkNPCName.Contains("装备合成") || _xmlDataParse.mTalkNPCName.Contains("战士合成") || _xmlDataParse.mTalkNPCName.Contains("法师合成") || _xmlDataParse.mTalkNPCName.Contains("道士合成"))
                {
                    mZbhsPanel.SetActive(true);

                    NGUILinkText button = null;
                    // The first links go to the Huishou buttons, and link 5 goes to bottom button
                    // 1. This list must not hold more than six entries, or labelTextList is
                    // indexed past its end.
                    for (int i = 0; i < mHuishouBtnLabList.Count; i++)
                    {
                        mHuishouBtnLabList[i].text = labelTextList[i];
                        button = mHuishouBtnLabList[i].transform.parent.GetComponent<NGUILinkText>();
                        if (button != null)
                        {
                            button.linkText = linkList[i];
                        }
                    }

                    this.mButtonList[1].transform.parent.gameObject.SetActive(true);
                    this.mButtonList[1].text = labelTextList[5];
                    button = this.mButtonList[1].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[5];
                    }
                }
                else if (_xmlDataParse.mTalkNPCName.Contains("除魔师"))
                {
                    mXycmSelectPanel.SetActive(true);

                    int normalindex = 0;
                    int awardindex = 0;
                    NGUILinkText button = null;
                    foreach (Transform o in mHtmlList.transform)
                    {
                        UILabel label = o.GetComponent<UILabel>();
                        if (label != null)
                        {
                            if (label.text.Contains("1倍奖励"))
                            {
                                mXycmSelectList[0].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                button = mXycmSelectList[0].transform.parent.GetComponent<NGUILinkText>();
                                if (button != null)
                                {
                                    button.linkText = linkList[0];
                                }
                            }
                            else if (label.text.Contains("1.5倍奖励"))
                            {
                                if (normalindex == 0)
                                {
                                    mXycmSelectList[1].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[1].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[1];
                                    }
                                }
                                else if (normalindex == 1)
                                {
                                    mXycmSelectList[2].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[2].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[2];
                                    }
                                }
                                normalindex++;
                            }
                            else if (label.text.Contains("2倍奖励"))
                            {
                                if (awardindex == 0)
                                {
                                    mXycmSelectList[3].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[3].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[3];
                                    }
                                }
                                else if (awardindex == 1)
                                {
                                    mXycmSelectList[4].transform.parent.gameObject.SetActive(true);
                                    mXycmSelectList[4].transform.parent.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y, mXycmSelectList[0].transform.parent.localPosition.z);
                                    button = mXycmSelectList[4].transform.parent.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        button.linkText = linkList[4];
                                    }
                                }
                                awardindex++;
                            }
                        }
                    }
                    this.mButtonList[2].transform.parent.gameObject.SetActive(true);
                    this.mButtonList[2].text = labelTextList[5];
                    button = this.mButtonList[2].transform.parent.GetComponent<NGUILinkText>();
                    if (PlayerPrefs.HasKey("xycm_reward_state"))
                    {
                        int state = PlayerPrefs.GetInt("xycm_reward_state");
                        this.SetXycmSelectState(state);
                        if (button != null)
                        {
                            button.linkText = linkList[state];
                        }
                    }
                    else
                    {
                        this.SetXycmSelectState(0);
                        if (button != null)
                        {
                            button.linkText = linkList[0];
                        }
                    }
                }
            }
            else if (index == 7)
            {
                // Seven links for a name containing this text: the tips come from the parser's
                // text list, and the first links are expected to read "name_count".
                if (_xmlDataParse.mTalkNPCName.Contains("兑换使者"))
                {
                    mDhszPanel.SetActive(true);

                    if (_xmlDataParse.mDhszTextList.Count > 0)
                    {
                        for (int i = 0; i < _xmlDataParse.mDhszTextList.Count; i++)
                        {
                            // Converts the HTML font tags into NGUI colour markup before the text
                            // is placed on the label.
                            string str = ColorPreHander(_xmlDataParse.mDhszTextList[i]);
                            mDhszTipsLabList[i].text = str;
                        }
                    }

                    for (int i = 0; i < mDhszButtonLabList.Count; i++)
                    {
                        // For example, "X_5" becomes "X[00ff00](5)[-]", with the count shown in
                        // green by NGUI markup. A label without '_' keeps its previous text and
                        // link.
                        string[] strArr = labelTextList[i].Split('_');
                        if (strArr.Length > 1)
                        {
                            mDhszButtonLabList[i].text = strArr[0] + "[00ff00](" + strArr[1] + ")[-]";
                            NGUILinkText button = mDhszButtonLabList[i].transform.parent.GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                button.linkText = linkList[i];
                            }
                        }
                    }

                    mSczbButtonPanel.SetActive(true);
                    // Only the last Sczb button is shown, with the seventh link; the others are
                    // hidden.
                    for (int i = 0; i < this.mSczbButtonLabList.Count; i++)
                    {
                        if (i == mSczbButtonLabList.Count - 1)
                        {
                            mSczbButtonLabList[i].transform.parent.gameObject.SetActive(true);
                            mSczbButtonLabList[i].text = labelTextList[6];
                            NGUILinkText button = this.mSczbButtonLabList[i].transform.parent.GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                button.linkText = linkList[6];
                            }
                        }
                        else
                        {
                            mSczbButtonLabList[i].transform.parent.gameObject.SetActive(false);
                        }
                    }

                    int wuxing = 0;
                    int jinxing = 0;
                    int huoxing = 0;
                    int tuxing = 0;
                    int shuixing = 0;
                    int muxing = 0;

                    // The lock is held on the character's item collection for the whole
                    // enumeration.
                    lock (Global.mInterClient.mMainCharacter.mItems)
                    {
                        // Adds up mZipNum across all stacks of each of six type ids into six
                        // separate counters. Items of any other type are ignored.
                        foreach (InterMsg.InterItem o in Global.mInterClient.mMainCharacter.mItems.Values)
                        {
                            if (o.mTypeID == 10220)
                            {
                                wuxing += o.mZipNum;
                            }
                            else if (o.mTypeID == 10215)
                            {
                                jinxing += o.mZipNum;
                            }
                            else if (o.mTypeID == 10218)
                            {
                                huoxing += o.mZipNum;
                            }
                            else if (o.mTypeID == 10219)
                            {
                                tuxing += o.mZipNum;
                            }
                            else if (o.mTypeID == 10217)
                            {
                                shuixing += o.mZipNum;
                            }
                            else if (o.mTypeID == 10216)
                            {
                                muxing += o.mZipNum;
                            }
                        }
                    }

                    // The six totals are split over two labels, each number wrapped in green NGUI
                    // markup.
                    mDhszWxNumLabList[0].text = "您目前拥有：五行珠：[00ff00]" + wuxing.ToString() + "[-]个  金行珠：[00ff00]" + jinxing.ToString() + "[-]个 火行珠：[00ff00]" + huoxing.ToString() + "[-]个";
                    mDhszWxNumLabList[1].text = "土行珠：[00ff00]" + tuxing.ToString() + "[-]个  水行珠：[00ff00]" + shuixing.ToString() + "[-]个 木行珠：[00ff00]" + muxing.ToString() + "[-]个";
                }
            }
            else if (index == 8)
            {
                // Eight links: generated labels whose text is exactly "0" to "4" and that carry a
                // link get row highlights 0–4, placed 20 units to their right and bound to links
                // 0–4.
                if (_xmlDataParse.mTalkNPCName.Contains("装备合成") || _xmlDataParse.mTalkNPCName.Contains("战士合成") || _xmlDataParse.mTalkNPCName.Contains("法师合成") || _xmlDataParse.mTalkNPCName.Contains("道士合成"))
                {
                    mZbhcSelectPanel.SetActive(true);

                    NGUILinkText button = null;
                    foreach (Transform o in this.mHtmlList.transform)
                    {
                        UILabel html = o.GetComponent<UILabel>();
                        if (html != null)
                        {
                            button = html.GetComponent<NGUILinkText>();
                            if (button != null)
                            {
                                switch (html.text)
                                {
                                    case "0":
                                        mZbhcSelectBgList[0].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 20f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.parent.localPosition.z);
                                        button = mZbhcSelectBgList[0].transform.parent.GetComponent<NGUILinkText>();
                                        if (button != null)
                                        {
                                            button.linkText = linkList[0];
                                        }
                                        break;
                                    case "1":
                                        mZbhcSelectBgList[1].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 20f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.parent.localPosition.z);
                                        button = mZbhcSelectBgList[1].transform.parent.GetComponent<NGUILinkText>();
                                        if (button != null)
                                        {
                                            button.linkText = linkList[1];
                                        }
                                        break;
                                    case "2":
                                        mZbhcSelectBgList[2].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 20f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.parent.localPosition.z);
                                        button = mZbhcSelectBgList[2].transform.parent.GetComponent<NGUILinkText>();
                                        if (button != null)
                                        {
                                            button.linkText = linkList[2];
                                        }
                                        break;
                                    case "3":
                                        mZbhcSelectBgList[3].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 20f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.parent.localPosition.z);
                                        button = mZbhcSelectBgList[3].transform.parent.GetComponent<NGUILinkText>();
                                        if (button != null)
                                        {
                                            button.linkText = linkList[3];
                                        }
                                        break;
                                    case "4":
                                        mZbhcSelectBgList[4].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 20f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.parent.localPosition.z);
                                        button = mZbhcSelectBgList[4].transform.parent.GetComponent<NGUILinkText>();
                                        if (button != null)
                                        {
                                            button.linkText = linkList[4];
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // Rows 5–9 are used only by the seventeen-link layout, so they are hidden
                    // here.
                    for (int i = 5; i < 10; i++)
                    {
                        mZbhcSelectBgList[i].transform.parent.gameObject.SetActive(false);
                    }

                    this.mButtonList[0].transform.parent.gameObject.SetActive(true);
                    // Links 5 and 6 go to bottom buttons 0 and 1. Button 2 gets only the eighth
                    // label's text here; its link comes from SetZbhcSelectBg below.
                    this.mButtonList[0].text = labelTextList[5];
                    button = this.mButtonList[0].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[5];
                    }

                    this.mButtonList[1].transform.parent.gameObject.SetActive(true);
                    this.mButtonList[1].text = labelTextList[6];
                    button = this.mButtonList[1].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[6];
                    }

                    this.mButtonList[2].transform.parent.gameObject.SetActive(true);
                    this.mButtonList[2].text = labelTextList[7];

                    // State 0 makes the selected row's link go to bottom button 2.
                    SetZbhcSelectBg(mDjhcIndex, 0);
                }
            }
            else if (index == 17)
            {
                // Seventeen links for these exact names: links 0–2 are the tabs, rows are placed
                // on the labels "0" to "9", and Sczb buttons 0, 1 and 3 take links 13, 14 and 16.
                if (_xmlDataParse.mTalkNPCName == "装备合成" || _xmlDataParse.mTalkNPCName == "战士合成" || _xmlDataParse.mTalkNPCName == "法师合成" || _xmlDataParse.mTalkNPCName == "道士合成")
                {
                    mSczbButtonPanel.SetActive(true);
                    mZbhcSelectPanel.SetActive(true);
                    mDjhcPanel.SetActive(true);

                    NGUILinkText button = null;
                    mDjhcJobList[0].text = labelTextList[0];
                    mDjhcJobList[1].text = labelTextList[1];
                    mDjhcJobList[2].text = labelTextList[2];

                    // For example, mDjhcJob 2 highlights the middle tab; a value of 0 or 3
                    // highlights the third.
                    if (mDjhcJob == 1)
                    {
                        mDjhcSpList[0].spriteName = "biapqian_a";
                        mDjhcSpList[1].spriteName = "biapqian_b";
                        mDjhcSpList[2].spriteName = "biapqian_b";
                    }
                    else if (mDjhcJob == 2)
                    {
                        mDjhcSpList[0].spriteName = "biapqian_b";
                        mDjhcSpList[1].spriteName = "biapqian_a";
                        mDjhcSpList[2].spriteName = "biapqian_b";
                    }
                    else
                    {
                        mDjhcSpList[0].spriteName = "biapqian_b";
                        mDjhcSpList[1].spriteName = "biapqian_b";
                        mDjhcSpList[2].spriteName = "biapqian_a";
                    }

                    // NGUI's MakePixelPerfect resizes each sprite to its new sprite's native size,
                    // which the two sprite names may differ in.
                    mDjhcSpList[0].MakePixelPerfect();
                    mDjhcSpList[1].MakePixelPerfect();
                    mDjhcSpList[2].MakePixelPerfect();

                    button = mDjhcSpList[0].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[0];
                    }
                    button = mDjhcSpList[1].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[1];
                    }
                    button = mDjhcSpList[2].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[2];
                    }

                    // Rows are matched by label text "0" to "9", placed 80 units to the label's
                    // right, and given the generated label's own link rather than a fixed index
                    // into linkList.
                    foreach (Transform o in this.mHtmlList.transform)
                    {
                        UILabel html = o.GetComponent<UILabel>();
                        if (html != null)
                        {
                            switch (html.text)
                            {
                                case "0":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[0].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[0].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[0].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[0].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "1":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[1].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[1].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[1].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[1].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "2":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[2].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[2].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[2].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[2].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "3":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[3].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[3].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[3].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[3].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "4":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[4].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[4].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[4].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[4].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "5":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[5].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[5].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[5].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[5].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "6":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[6].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[6].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[6].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[6].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "7":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[7].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[7].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[7].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[7].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "8":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[8].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[8].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[8].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[8].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                case "9":
                                    button = html.GetComponent<NGUILinkText>();
                                    if (button != null)
                                    {
                                        mZbhcSelectBgList[9].transform.parent.gameObject.SetActive(true);
                                        mZbhcSelectBgList[9].transform.parent.localPosition = new Vector3(html.transform.localPosition.x + 80f, html.transform.localPosition.y, mZbhcSelectBgList[9].transform.localPosition.z);
                                        NGUILinkText button2 = mZbhcSelectBgList[9].transform.parent.GetComponent<NGUILinkText>();
                                        if (button2 != null)
                                        {
                                            button2.linkText = button.linkText;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // State 1 makes the selected row's link go to Sczb button 2, whose text is the
                    // sixteenth label.
                    SetZbhcSelectBg(mDjhcIndex, 1);

                    mSczbButtonLabList[0].text = labelTextList[13];
                    mSczbButtonLabList[0].transform.parent.gameObject.SetActive(true);
                    button = this.mSczbButtonLabList[0].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[13];
                    }

                    mSczbButtonLabList[1].text = labelTextList[14];
                    mSczbButtonLabList[1].transform.parent.gameObject.SetActive(true);
                    button = this.mSczbButtonLabList[1].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[14];
                    }

                    mSczbButtonLabList[2].text = labelTextList[15];
                    mSczbButtonLabList[2].transform.parent.gameObject.SetActive(true);

                    mSczbButtonLabList[3].text = labelTextList[16];
                    mSczbButtonLabList[3].transform.parent.gameObject.SetActive(true);
                    button = this.mSczbButtonLabList[3].transform.parent.GetComponent<NGUILinkText>();
                    if (button != null)
                    {
                        button.linkText = linkList[16];
                    }
                }
            }
        }
    }

    /// <summary>
    /// The tab index is parsed from the sender's object name, so tab objects must be named "0", "1"
    /// and "2"; a non-numeric name selects tab 0. The tab's link is then passed to the parser.
    /// </summary>
    private void ClickDjhcJob(GameObject sender)
    {
        if (sender != null)
        {
            int index = 0;
            int.TryParse(sender.name, out index);

            for (int i = 0; i < mDjhcSpList.Count; i++)
            {
                if (i == index)
                {
                    mDjhcSpList[i].spriteName = "biapqian_a";
                    mDjhcSpList[i].MakePixelPerfect();
                }
                else
                {
                    mDjhcSpList[i].spriteName = "biapqian_b";
                    mDjhcSpList[i].MakePixelPerfect();
                }
            }

            NGUILinkText mNGUILinkText = sender.GetComponent<NGUILinkText>();
            if (mNGUILinkText != null)
            {
                this._xmlDataParse.ParseLinkText(mNGUILinkText.linkText, string.Empty, false,0);
            }
        }
    }

    /// <summary>
    /// The choice is saved before the highlights change. An index outside the list turns every
    /// highlight off.
    /// </summary>
    private void SetXycmSelectState(int index)
    {
        PlayerPrefs.SetInt("xycm_reward_state", index);
        for (int i = 0; i < mXycmSelectList.Count; i++)
        {
            if (i == index)
            {
                mXycmSelectList[i].SetActive(true);
            }
            else
            {
                mXycmSelectList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// button_state picks the confirm button that receives the selected row's link: 0 is bottom
    /// button 2 and 1 is Sczb button 2. Any other value updates the highlight only.
    /// </summary>
    private void SetZbhcSelectBg(int index, int button_state)
    {
        for (int i = 0; i < mZbhcSelectBgList.Count; i++)
        {
            if (i == index)
            {
                mZbhcSelectBgList[i].SetActive(true);
                NGUILinkText text = mZbhcSelectBgList[i].transform.parent.GetComponent<NGUILinkText>();
                if (text != null)
                {
                    NGUILinkText button = null;
                    if (button_state == 0)
                    {
                        button = this.mButtonList[2].transform.parent.GetComponent<NGUILinkText>();
                    }
                    else if (button_state == 1)
                    {
                        button = this.mSczbButtonLabList[2].transform.parent.GetComponent<NGUILinkText>();
                    }
                    if (button != null)
                    {
                        button.linkText = text.linkText;
                    }
                }
            }
            else
            {
                mZbhcSelectBgList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The slot index comes from the sender's name and is saved through SetXycmSelectState. The
    /// slot's link is copied to bottom button 2, the confirm button of both reward layouts.
    /// </summary>
    private void ClickXycmSelect(GameObject sender)
    {
        if (sender != null)
        {
            int index = 0;
            int.TryParse(sender.name, out index);
            this.SetXycmSelectState(index);

            NGUILinkText text = sender.GetComponent<NGUILinkText>();
            if (text != null)
            {
                NGUILinkText button = this.mButtonList[2].transform.parent.GetComponent<NGUILinkText>();
                if (button != null)
                {
                    button.linkText = text.linkText;
                }
            }
        }
    }

    /// <summary>
    /// Stores the index so the periodic ShowButton keeps the row. The active Djhc panel shows the
    /// seventeen-link layout, whose confirm button is the Sczb one.
    /// </summary>
    private void ClickHechengSelect(GameObject sender)
    {
        if (sender != null)
        {
            int index = 0;
            int.TryParse(sender.name, out index);

            this.mDjhcIndex = index;
            if (mDjhcPanel.activeSelf)
            {
                SetZbhcSelectBg(index, 1);
            }
            else
            {
                SetZbhcSelectBg(index, 0);
            }
        }
    }

    /// <summary>
    /// Reassigns the parser's current HTML without clearing children or rebuilding buttons; the
    /// next periodic ShowButton picks up the change.
    /// </summary>
    public void UpdateDialogUI()
    {
        if (mHtml != null)
        {
            this.mHtml.html = _xmlDataParse.mDialogHtml;
        }
    }

    /// <summary>
    /// Sends this dialog's object as the message parameter with the CHANGEUIDEPTH type.
    /// </summary>
    public void OtherClick()
    {
        InterSource.Msgparam msgParam = new InterSource.Msgparam();
        msgParam.msgType = UIMsgType.CHANGEUIDEPTH;
        msgParam.param = this.gameObject;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }

    public void onBtnDemoClicked(GameObject sender)
    {
    }

    /// <summary>
    /// The sender must not be null. A link on a label with text is parsed together with that text;
    /// a link on an object without label text is sent to GotoTheTarget instead.
    /// </summary>
    public void onLinkClicked(GameObject sender)
    {
        NGUILinkText mNGUILinkText = sender.GetComponent<NGUILinkText>();
        UILabel mLabel=sender.GetComponent<UILabel>();
        string tLabel=string.Empty;
        if(mLabel!=null)
        {
            tLabel=mLabel.text;
        }
        if (mNGUILinkText != null)
        {
            if (tLabel != string.Empty)
            {
                this._xmlDataParse.ParseLinkText(mNGUILinkText.linkText,tLabel,false,0);
            }
            else
            {
                this._xmlDataParse.GotoTheTarget(mNGUILinkText.linkText);
            }
        }
    }

    private void ClickButton(GameObject sender)
    {
        if (sender != null)
        {
            NGUILinkText mNGUILinkText = sender.GetComponent<NGUILinkText>();
            if (mNGUILinkText != null)
            {
                this.mLinkText = mNGUILinkText.linkText;
                // These link texts open the local quantity panel instead of going straight to the
                // parser, and two different links can share one panel type.
                if (mNGUILinkText.linkText == "event:talk_gmtm" || mNGUILinkText.linkText == "event:talk_buytmd")
                {
                    this.ShowButPanel("gmtm");
                }
                else if (mNGUILinkText.linkText == "event:talk_gmtmd" || mNGUILinkText.linkText == "event:talk_buytmd1")
                {
                    this.ShowButPanel("gmtmd");
                }
                else if (mNGUILinkText.linkText == "event:talk_gmzqlpd")
                {
                    this.ShowButPanel("gmzqlpd");
                }
                else if (mNGUILinkText.linkText == "event:talk_buydoubleexp" || mNGUILinkText.linkText == "event:itemtalk_buydoubleexp")
                {
                    this.ShowButPanel("buydoubleexp");
                }
                else if (mNGUILinkText.linkText == "event:talk_buymxs" || mNGUILinkText.linkText == "event:itemtalk_buymxs")
                {
                    this.ShowButPanel("buymxs");
                }
                else if (mNGUILinkText.linkText == "event:talk_buygjys" || mNGUILinkText.linkText == "event:itemtalk_buygjys")
                {
                    this.ShowButPanel("buygjys");
                }
                else
                {
                    // For any other link, the text of the first direct child that has a UILabel is
                    // passed with the link; deeper descendants are not searched.
                    UILabel mLabel = null;
                    string t = string.Empty;
                    foreach (Transform tf in sender.transform)
                    {
                        mLabel = tf.GetComponent<UILabel>();
                        if (mLabel != null)
                        {
                            t = mLabel.text;
                            break;
                        }
                    }
                    this._xmlDataParse.ParseLinkText(mNGUILinkText.linkText, t, false,0);
                }
            }
        }
    }

    /// <summary>
    /// Fills the quantity panel for the given type: unit price, item name, quantity "1", and total
    /// and unit labels both equal to the price, since num is 1. An unrecognised type still shows
    /// the panel, with the previous price and labels.
    /// </summary>
    private void ShowButPanel(string type)
    {
        this.mBuyPanel.SetActive(true);
        int num = 1;
        int totalprice = 0;
        switch (type)
        {
            case "gmtm":
                mOneItemPrice = 100;
                buyLabel[1].text = "1";
                buyLabel[0].text = "屠魔点10点";
                totalprice = num * mOneItemPrice;
                string gmtmPrice = totalprice.ToString();
                buyLabel[2].text = gmtmPrice;
                buyLabel[3].text = gmtmPrice;
                break;
            case "gmtmd":
                mOneItemPrice = 980;
                buyLabel[1].text = "1";
                buyLabel[0].text = "屠魔点100点";
                totalprice = num * mOneItemPrice;
                string gmtmdPrice = totalprice.ToString();
                buyLabel[2].text = gmtmdPrice;
                buyLabel[3].text = gmtmdPrice;
                break;
            case "gmzqlpd":
                mOneItemPrice = 5000;
                buyLabel[1].text = "1";
                buyLabel[0].text = "正气点50点";
                totalprice = num * mOneItemPrice;
                string gmzqlpdPrice = totalprice.ToString();
                buyLabel[2].text = gmzqlpdPrice;
                buyLabel[3].text = gmzqlpdPrice;
                break;
            case "buydoubleexp":
                mOneItemPrice = 310;
                buyLabel[1].text = "1";
                buyLabel[0].text = "双倍经验药水";
                totalprice = num * mOneItemPrice;
                string buydoubleexp = totalprice.ToString();
                buyLabel[2].text = buydoubleexp;
                buyLabel[3].text = buydoubleexp;
                break;
            case "buymxs":
                mOneItemPrice = 268;
                buyLabel[1].text = "1";
                buyLabel[0].text = "魔血石";
                totalprice = num * mOneItemPrice;
                string buymxs = totalprice.ToString();
                buyLabel[2].text = buymxs;
                buyLabel[3].text = buymxs;
                break;
            case "buygjys":
                mOneItemPrice = 68;
                buyLabel[1].text = "1";
                buyLabel[0].text = "攻击药水";
                totalprice = num * mOneItemPrice;
                string buygjys = totalprice.ToString();
                buyLabel[2].text = buygjys;
                buyLabel[3].text = buygjys;
                break;
        }
        // About 1/99, matching the quantity of 1 written above.
        this.mSlider.sliderValue = 0.01010101f;
    }

    /// <summary>
    /// Converts the slider back to a quantity. The value times 99 is truncated, then raised by one
    /// when the dropped fraction is above 0.9, so float error in k/99*99 (for example 40.99997)
    /// still gives k. Then it clamps to 1–99 and snaps the slider.
    /// </summary>
    private void OnSliderChange()
    {
        int max = 99;
        int min = 1;
        float value = mSlider.sliderValue * (float)99;
        int intValue = (int)(mSlider.sliderValue * (float)99);
        // For example, a slider at 0.5 gives 49.5, which stays 49 and snaps to 49/99. A slider at
        // 0.0101 gives 0.99999, whose fraction is above 0.9, so the quantity is 1.
        if (value - (float)intValue > 0.9f)
        {
            intValue += 1;
        }

        if (intValue < min)
        {
            intValue = min;
        }
        else if (intValue > max)
        {
            intValue = max;
        }
        mSlider.sliderValue = (float)intValue / (float)99;
        buyLabel[1].text = intValue.ToString();
    }

    private void CancleButton_Click()
    {
        this.mBuyPanel.SetActive(false);
    }

    /// <summary>
    /// The quantity label is kept in 1–99 by Update while the panel is open. The message looks like
    /// "event:talk_gmtm||3" when the last clicked link was that one and the quantity is 3.
    /// </summary>
    private void BuyItem()
    {
        CloseBuyPanel();
        string text = this.mLinkText + "||" + buyLabel[1].text;
        _xmlDataParse.ParseLinkText(text, string.Empty,false,0);
    }

    private void CloseBuyPanel()
    {
        this.mBuyPanel.SetActive(false);
    }

    public void ClickMobai(GameObject sender)
    {
        if (sender != null)
        {
            // The check stops the click before any link is parsed: button 1 needs mGameMoney of at
            // least 500000 and button 2 needs mVCoin of at least 158; otherwise the matching tip
            // panel is shown.
            if (sender == mMobaiButtonList[1])
            {
                if (((Global.mInterClient.mMainCharacter).mGameMoney) < 500000)
                {
                    mNotEnoughGoldTips.SetActive(true);
                    return;
                }
            }
            else if (sender == mMobaiButtonList[2])
            {
                if ((Global.mInterClient.mMainCharacter).mVCoin < 158)
                {
                    mNotEnoughYuanbaoTips.SetActive(true);
                    return;
                }
            }

            NGUILinkText mNGUILinkText = sender.GetComponent<NGUILinkText>();
            if (mNGUILinkText != null)
            {
                this._xmlDataParse.ParseLinkText(mNGUILinkText.linkText, string.Empty, false, 0);
            }
        }
    }

    /// <summary>
    /// This local count hides the field of the same name. An unparsable label starts at 0, so Plus
    /// gives 1; the value stops at 99.
    /// </summary>
    private void Plus()
    {
        int count = 0;
        int.TryParse(buyLabel[1].text, out count);

        int max = 99;
        if (count < max)
        {
            count++;
        }
        mSlider.sliderValue = (float)count / (float)99;
        buyLabel[1].text = count.ToString();
    }

    /// <summary>
    /// Stops at 1. An unparsable label gives 0 and stays 0 here, and Update then raises it to 1 on
    /// the next frame while the panel is open.
    /// </summary>
    private void Minus()
    {
        int count = 0;
        int.TryParse(buyLabel[1].text, out count);

        int min = 1;
        if (count > min)
        {
            count--;
        }
        mSlider.sliderValue = (float)count / (float)99;
        buyLabel[1].text = count.ToString();
    }

    private void BuyGold()
    {
        Global.mInterClient.VcoinShopList(0, 0);
    }

    private void CancelBuyYuanbao()
    {
        this.mNotEnoughYuanbaoTips.SetActive(false);  
    }

    private void CancelBuyGold()
    {
        this.mNotEnoughGoldTips.SetActive(false);
    }

    /// <summary>
    /// Posts OPENCHONGZHIPANEL through the same "uiToui" route used to close the dialog.
    /// </summary>
    private void Chongzhi()
    {
        InterSource.Msgparam msgParam = new InterSource.Msgparam();
        msgParam.msgType = UIMsgType.OPENCHONGZHIPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgParam);
    }

    /// <summary>
    /// Rewrites HTML font tags as NGUI colour markup. For example, "&lt;font
    /// color='#ff0000'&gt;A&lt;/font&gt;" becomes "[ff0000]A[-]". Every "'&gt;" in the string is
    /// replaced, not only those that close a font tag, and null or empty input is returned
    /// unchanged.
    /// </summary>
    private string ColorPreHander(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            str = str.Replace("<font color='#", "[");
            str = str.Replace("'>", "]");
            str = str.Replace("</font>", "[-]");
        }
        return str;
    }

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
