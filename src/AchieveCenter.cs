/*
 * Shows one achievement entry and its claim button. SetDate stores a date group and an achievement
 * record, fills the name, requirement and reward labels, adds one reward item per non-empty item
 * string and sets the button. While the component is enabled it listens for achievement-change
 * messages. When the changed id belongs to the shown entry, it rebuilds only the requirement label
 * and the button, both read under a lock on the main character's achievement list. Item icons load
 * through coroutines that keep retrying until the item description and image bytes arrive, and
 * Clear runs from Awake so the panel starts empty.
 */
using AFEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchieveCenter : MonoBehaviour
{
    public UILabel mName;           //成就名称
    public UILabel mLabel1;         //成就要求
    public UILabel mLabel2;         //成就奖励
    public UISprite ButtonBG;       //领取按钮
    public UIGrid ItemGrid;         //物品列表
    public GameObject ItemPrefab;   //UI物品预制

    /// <summary>
    /// Resolved in Start, so it stays null until Start has run; GetItemTexture and Item_Click both
    /// read it.
    /// </summary>
    private UIMsgReceive _UIMsgReceive; //道具提示板

    /// <summary>
    /// Both this and mParam are null after Clear, and every handler checks mParam before reading
    /// it.
    /// </summary>
    private AchieveDate mDate;          //成就日期结构
    private AchieveParam mParam;        //成就结构

    #region 公共接口

    void OnEnable()
    {
        // Adding here and removing in OnDisable keeps the registration balanced across enable and
        // disable cycles, so a hidden panel does not react to changes.
        MsgDispatch.AddListener((Int32)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((Int32)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    void Awake()
    {
        // Empties the labels, destroys any children already in the grid and greys the button
        // before the first SetDate call.
        Clear();
    }

    void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    /// <param name="date"></param>
    /// <param name="param"></param>
    public void SetDate(AchieveDate date, AchieveParam param)
    {
        // Both fields must be set first, because SetLabel1, CreatItem and SetButton read them
        // rather than taking arguments.
        mDate = date;
        mParam = param;
        //成就名
        mName.text = mParam.mName;
        //成就条件
        SetLabel1();
        //成就奖励
        string content = "[fecb41]奖励：[-]" + mParam.mReward;
        // The colour markup stays in front of the text either way, so an empty reward still shows
        // the label followed by a placeholder word.
        if (string.IsNullOrEmpty(mParam.mReward))
            content += "无";
        mLabel2.text = content;
        //奖励物品
        CreatItem();
        //改变按钮状态
        SetButton();
    }

    /// <summary>
    /// 成就改变时调用
    /// </summary>
    /// <param name="obj"></param>
    void OnAchieveChange(object obj)
    {
        // The cast and the (int) unbox assume the payload is a Dictionary<object, object> that
        // holds a boxed int under "id"; any other payload type throws InvalidCastException.
        bool changed = false;
        if (obj != null)
        {
            Dictionary<object, object> Param =
            (Dictionary<object, object>)obj;
            if (Param != null && Param.ContainsKey("id"))
            {
                int id = (int)Param["id"];
                if (mDate != null && mParam != null)
                {
                    // A special entry matches only on its own id, while any other entry matches
                    // when any id in the date group's content list equals the message id. For
                    // example, content ids 101, 102 and 103 with message id 102 set changed.
                    if (mDate.mSpecial == 1)  //成就类特殊显示
                    {
                        if (mParam.mID == id)
                        {
                            changed = true;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < mDate.mContent.Count; i++)
                        {
                            if (mDate.mContent[i].mID == id)
                            {
                                changed = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Only the progress label and the button are refreshed; the name, reward text and reward
        // items keep what SetDate wrote.
        if (changed)
        {
            SetLabel1();
            SetButton();
        }
    }

    /// <summary>
    /// 设置成就要求的界面元素
    /// </summary>
    void SetLabel1()
    {
        if (mParam != null)
        {
            string content = "[fecb41]成就：[-]" + mParam.mAchieve;
            // Writes a red 0 for every "?" first, so the label still shows zero progress when no
            // matching record is found in the list.
            mLabel1.text = content.Replace("?", "[ff0000]0[-]");
            if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
            {
                // The list is read under a lock on the list object itself, the same object
                // SetButton locks.
                lock (Global.mInterClient.mMainCharacter.mAchList)
                {
                    // Key stays 0 when nothing matches, so the lookup that follows then checks id
                    // 0.
                    int Key = 0;
                    if (mDate != null)
                    {
                        if (mDate.mSpecial == 1)
                        {
                            if (Global.mInterClient.mMainCharacter.mAchList.ContainsKey(mParam.mID))
                            {
                                Key = mParam.mID;
                            }
                        }
                        else
                        {
                            // Walks the content list from last to first, so the last listed id
                            // that has a record supplies progress. With ids 101, 102 and 103 and
                            // records for 101 and 102, Key becomes 102.
                            for (int i = mDate.mContent.Count - 1; i >= 0; i--)
                            {
                                if (Global.mInterClient.mMainCharacter.mAchList.ContainsKey(mDate.mContent[i].mID))
                                {
                                    Key = mDate.mContent[i].mID;
                                    break;
                                }
                            }
                        }
                    }

                    if (Global.mInterClient.mMainCharacter.mAchList.ContainsKey(Key))
                    {
                        Dictionary<object, object> value =
                        (Dictionary<object, object>)Global.mInterClient.mMainCharacter.mAchList[Key];
                        if (value != null && value.ContainsKey("exp"))
                        {
                            int exp = (int)value["exp"];
                            string titleColor = "[ff0000]";
                            // Progress is capped at the requirement and turns white once reached.
                            // With mNeed 50, an exp of 80 shows a white 50, while an exp of 30
                            // shows a red 30.
                            if (exp >= mParam.mNeed)
                            {
                                exp = mParam.mNeed;
                                titleColor = "[ffffff]";
                            }
                            string temp = content.Replace("?", titleColor + exp.ToString() + "[-]");
                            // For key type 3 with a requirement over 100, exp is shown as level
                            // and remainder per 100, and an exact multiple above 0 rolls down: 250
                            // shows "2转50", 300 shows "2转100", 0 shows "0转0".
                            if (mDate.mKey == 3 && mParam.mNeed > 100)
                            {
                                int NumLevel = 0;
                                if (exp % 100 == 0 && exp > 0)
                                {
                                    NumLevel = exp / 100 - 1;
                                }
                                else
                                {
                                    NumLevel = exp / 100;
                                }
                                int NumScore = exp - NumLevel * 100;
                                // Replaces into content, not temp, so the plain number written
                                // just before is discarded for this key type.
                                temp = content.Replace("?", titleColor + NumLevel.ToString() + "转" + NumScore.ToString() + "[-]");
                            }
                            mLabel1.text = temp;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    void SetButton()
    {
        // Starts disabled, so a missing record, a missing "state" key, a negative state or a
        // failed first CheckBinary test all end in "D".
        bool disable = true;

        if (mParam != null && Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                if (Global.mInterClient.mMainCharacter.mAchList.ContainsKey(mParam.mID))
                {
                    Dictionary<object, object> value =
                    (Dictionary<object, object>)Global.mInterClient.mMainCharacter.mAchList[mParam.mID];
                    if (value != null && value.ContainsKey("state"))
                    {
                        int state = (int)value["state"];
                        // A non-negative state that passes CheckBinary with 1 makes the button
                        // active, and CheckBinary with 2 then chooses "O" over "E".
                        if (state >= 0 && Global.CheckBinary(state, 1))
                        {
                            disable = false;
                            if (Global.CheckBinary(state, 2))
                            {
                                FreshButton("O");
                            }
                            else
                            {
                                FreshButton("E");
                            }
                        }
                    }
                }
            }
        }

        if (disable)
        {
            FreshButton("D");
        }
    }

    /// <summary>
    /// 刷新按钮状态 d=禁用,e=可领,o=已领
    /// </summary>
    /// <param name="state"></param>
    public void FreshButton(string state = "D")
    {
        // ButtonBG must carry a BoxCollider. An unrecognised state string changes neither the
        // collider nor the sprite, but MakePixelPerfect still runs.
        BoxCollider collider = ButtonBG.GetComponent<BoxCollider>();
        switch (state)
        {
            case "E":
                collider.enabled = true;
                ButtonBG.spriteName = "anniu";
                break;
            case "D":
                collider.enabled = false;
                ButtonBG.spriteName = "huianniu";
                break;
            case "O":
                collider.enabled = false;
                ButtonBG.spriteName = "yilingqu";
                break;
        }
        // Resizes the sprite to the native size of whichever sprite name is now set.
        ButtonBG.MakePixelPerfect();
    }

    #endregion

    #region 物品显示

    /// <summary>
    /// 创建物品UI
    /// </summary>
    void CreatItem()
    {
        if (mParam != null)
        {
            for (int i = 0; i < mParam.mItem.Count; i++)
            {
                if (string.IsNullOrEmpty(mParam.mItem[i]))
                    continue;
                int pos = 0;
                int count = 0;
                // Each item string has the form "<id>x<count>", so "1005x3" gives pos 1005 and
                // count 3. "12" with no x gives count 0, and any part that fails to parse becomes
                // 0 through TryParse.
                string[] temp = mParam.mItem[i].Split('x');
                if (temp.Length > 0)
                {
                    int.TryParse(temp[0], out pos);
                    if (temp.Length > 1)
                        int.TryParse(temp[1], out count);
                }

                // Each instance is parented under the grid with unit scale and zero position; the
                // grid lays the instances out later in Reposition.
                GameObject Item = (GameObject)Instantiate(ItemPrefab);//实例化Item
                Item.transform.parent = ItemGrid.transform;//设置父节点
                Item.transform.localScale = Vector3.one;
                Item.transform.localPosition = Vector3.zero;
                SevenDayItem ItemScript = Item.GetComponent<SevenDayItem>();
                ItemScript.init(gameObject);
                ItemScript.Pos = pos;
                ItemScript.Num.text = count.ToString();

                // Starts one icon coroutine per item with no initial wait.
                StartCoroutine(GetItemTexture(ItemScript));
            }

            // Invoke finds the method by its name string and waits 0.1 s, so renaming Reposition
            // would silently stop the layout.
            Invoke("Reposition", 0.1f);
        }
    }

    void Reposition()
    {
        ItemGrid.Reposition();  //重新光滑排序
    }

    /// <summary>
    /// 获取物品贴图
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="waitCount"></param>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0)
    {
        // The first call waits 0, and retries started from within this method wait 0.5 s.
        yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                // When the description is not cached, the method requests it and schedules itself
                // again. This repeats every 0.5 s until the description appears or the item object
                // is destroyed, which Unity's null check also catches.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.Pos))
                {
                    Global.mInterClient.GetItemDesp(Item.Pos, "");
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                }
                else
                {
                    //物品效果UI
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // The int overload of Random.Range excludes its upper bound, so the id is 0 to
                    // 3.
                    Item.mEffectID = UnityEngine.Random.Range(0, 4);
                    int quality = Global.mInterClient.mItemDesp2[Item.Pos].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor(quality);
                    // An empty colour from GetEffectColor turns the quality effect off for this
                    // item.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.Pos].mIconID);

                    string str = "data/i/" + IconID + ".png";

                    // Tries the .png path first, then the .jpg path. If neither returns bytes,
                    // LoadDone keeps polling the .jpg path.
                    byte[] Icon_byte = Global.netload.LoadData(str);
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
                        str = "data/i/" + IconID + ".jpg";

                        Icon_byte = Global.netload.LoadData(str);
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
                            StartCoroutine(LoadDone(Item, str));
                        }
                    }
                }
            }
        }
    }
    IEnumerator LoadDone(SevenDayItem Item, string str)
    {
        // Calls LoadData on the same path every 0.1 s until it returns bytes or the item object is
        // destroyed; the loop has no other exit.
        while (true)
        {
            if (Item == null)
            {
                break;
            }

            byte[] Icon_byte = Global.netload.LoadData(str);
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
        yield break;
    }

    /// <summary>
    /// 物品被点击
    /// </summary>
    /// <param name="pos"></param>
    void Item_Click(int pos)
    {
        // Opens the shared item tip panel with a null first argument and the given pos value.
        _UIMsgReceive.itemTipPanel.Init(null, pos);
    }

    #endregion

    /// <summary>
    /// 界面初始化为空
    /// </summary>
    public void Clear()
    {
        mDate = null;
        mParam = null;

        // The chained assignment sets all three labels to the same empty string.
        mName.text = mLabel1.text = mLabel2.text = string.Empty;

        // Destroy is deferred to the end of the frame, so destroying children while enumerating
        // the transform does not disturb the loop.
        foreach (Transform child in ItemGrid.transform)
        {
            if (child != null)
                Destroy(child.gameObject);
        }
        // Uses the default "D", so a cleared panel shows a greyed, non-clickable button.
        FreshButton();
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    public void ClickButton()
    {
        if (mParam != null)
        {
            // Only sends the request; the button state changes later, only through SetDate or
            // OnAchieveChange.
            Global.mInterClient.ReqAchGift(mParam.mID);
        }
    }

    /// <summary>
    /// 按钮声音
    /// </summary>
    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
