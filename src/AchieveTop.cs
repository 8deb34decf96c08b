/*
 * Displays one achievement group as a header with a title and a progress ring. SetDate binds the
 * group and the AchieveSystem that owns it, then draws progress. Progress counts the group members
 * whose state in the main character's achievement list is non-negative and passes
 * Global.CheckBinary(state, 1). Change messages whose id belongs to the bound group redraw it, and
 * a click is forwarded to the owner's TopClick.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using LitJson;
using AFEngine;

public class AchieveTop : MonoBehaviour
{
    public UILabel mName;
    public UILabel mPoint;
    public UISprite Round;
    public GameObject AllDown;

    /// <summary>
    /// Copied from the bound group's key; 0 while nothing is bound.
    /// </summary>
    public int mKey = 0;
    private AchieveDate mDate = null;
    private AchieveSystem mTarget = null;

    void OnEnable()
    {
        MsgDispatch.AddListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE, OnAchieveChange);
    }

    void Awake()
    {
        Clear();
    }

    public void SetDate(AchieveDate date, AchieveSystem target)
    {
        mDate = date;
        mTarget = target;

        mKey = date.mKey;
        mName.text = date.mTitle;

        SetLabelSprite();
    }

    /// <summary>
    /// Redraws only when the message id belongs to the bound group; before SetDate, or after Clear,
    /// every message is ignored.
    /// </summary>
    void OnAchieveChange(object param)
    {
        bool findone = false;

        if (param != null)
        {
            Dictionary<object, object> dic = (Dictionary<object, object>)param;

            if (dic != null)
            {
                if (dic.ContainsKey("id"))
                {
                    int id = 0;
                    id = (int)dic["id"];

                    if (mDate != null)
                    {
                        foreach (AchieveParam achieveParam in mDate.mContent)
                        {
                            if (id == achieveParam.mID)
                            {
                                findone = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (findone)
        {
            SetLabelSprite();
        }
    }

    /// <summary>
    /// For example, with mCount 5 and 2 done, the label shows the 2 in green as "2/5" and the ring
    /// fills to 0.4. With 0 done, the 0 is red and the fill is 0.001 rather than 0. When done is at
    /// least mCount, including any group whose mCount is 0, the label is cleared, AllDown is shown,
    /// and the ring is full with the "lvyhuan" sprite.
    /// </summary>
    void SetLabelSprite()
    {
        if (mDate != null)
        {
            int curCount = 0;

            foreach (AchieveParam achieveParam in mDate.mContent)
            {
                curCount += GetmCount(achieveParam.mID);
            }

            if (curCount >= mDate.mCount)
            {
                mPoint.text = string.Empty;
                AllDown.SetActive(true);
                Round.spriteName = "lvyhuan";
                Round.fillAmount = 1;
            }
            else
            {
                AllDown.SetActive(false);
                string color = "[ff0000]";

                if (curCount > 0)
                {
                    color = "[00ff00]";
                }

                mPoint.text = color + curCount + "[-]" + "/" + mDate.mCount;
                Round.spriteName = "hongyhuan";

                if (mDate.mCount > 0)
                {
                    float fillCount = (float)curCount / mDate.mCount;

                    if (fillCount <= 0)
                    {
                        fillCount = 0.001f;
                    }
                    else if(fillCount > 1)
                    {
                        fillCount = 1.0f;
                    }

                    Round.fillAmount = fillCount;
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 if the id is in the achievement list with a qualifying state, and 0 otherwise. It
    /// scans the keys linearly while holding a lock on the shared list.
    /// </summary>
    int GetmCount(int id)
    {
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                foreach (int key in Global.mInterClient.mMainCharacter.mAchList.Keys)
                {
                    if (key == id)
                    {
                        Dictionary<object, object> dic = (Dictionary<object, object>)Global.mInterClient.mMainCharacter.mAchList[key];

                        if (dic != null)
                        {
                            if (dic.ContainsKey("state"))
                            {
                                int st = (int)dic["state"];

                                if (st >= 0 && Global.CheckBinary(st, 1))
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Awake calls this, so a fresh header starts unbound, with empty labels and an empty ring.
    /// </summary>
    public void Clear()
    {
        mKey = 0;
        mDate = null;
        mTarget = null;

        mName.text = mPoint.text = string.Empty;
        Round.fillAmount = 0;

        AllDown.SetActive(false);
    }

    /// <summary>
    /// Does nothing until SetDate has bound an owner.
    /// </summary>
    public void ClickButton()
    {
        if (mTarget != null)
        {
            mTarget.TopClick(this);
        }
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }
}
