/*
 * Shows one mail row: its title, a marker for unclaimed attachments and a background chosen by
 * read state. SetData is the only way the controller changes a row, and it also starts or stops
 * the title scroll. A selected row with a long title scrolls it left, waits 3s in MoveOver, and
 * scrolls again.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmailItem:MonoBehaviour
{
    public UILabel mTitleLab;//标题


    public GameObject mGiftState;//是否有附件
    public List<UISprite> mItemBgSpList;//标题背景SP集合
    public GameObject mTextTitlePanel;//标题父物体
    public bool mIsSelected;//是否被选中
    public string mTitle=string.Empty;
    public int mTime;
    public int mIndex;
    public int mState=0;
    public int mType;//邮件类型
    private int mTextLimitLength=0;



    /// <summary>
    /// Selecting a row that was not selected starts the title scroll; deselecting cancels it and
    /// puts the title back at 0.
    /// </summary>
    public void SetData(int time,string title,int index,int type,int state,bool is_selected = false)
    {
        mTitle = title;
        mTime = time;
        mIndex = index;
        mState = state;
        mTitleLab.text = title;
        mType = type;
        // Type 1 mails in any state other than 2 show the marker, which leaves less title room:
        // 430 instead of 484.
        if ((type == 1) && (state!=2))
        {
            mGiftState.SetActive(true);
            mTextLimitLength = 430;
        }
        else
        {
            mGiftState.SetActive(false);
            mTextLimitLength = 484;
        }

        if (state == 0)//未读
        {
            mItemBgSpList[0].spriteName = "zhaitiao_l_zuo";
            mItemBgSpList[1].spriteName = "zhaitiao_l_zuo";
            mItemBgSpList[2].spriteName = "zhaitiao_l_zhong";
        }
        else
        {
            mItemBgSpList[0].spriteName = "zhaitiao_zuo";
            mItemBgSpList[1].spriteName = "zhaitiao_zuo";
            mItemBgSpList[2].spriteName = "zhaitiao_zhong";
        }
        if (is_selected)
        {
            if (mTextLimitLength > 0)
            {
                if (mIsSelected==false)
                {
                    MoveTitle();
                }
            }
            else
            {
                iTween.Stop(mTitleLab.gameObject);
                mTitleLab.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            CancelInvoke("MoveTitle");
            iTween.Stop(mTitleLab.gameObject);
            mTitleLab.transform.localPosition = new Vector3(0, 0, 0);
        }
        mIsSelected = is_selected;
    }

    /// <summary>
    /// Width is printed size times 32. With a width of 530 and a limit of 484, moveNum = 78, so the
    /// scroll takes 3.9s.
    /// </summary>
    void MoveTitle()
    {

        UIFont font = mTitleLab.font;
        if (font == null)
        {
            font = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        }
        if (font != null)
        {
            int labelTextWidth = (int)(font.CalculatePrintedSize(mTitleLab.text, false, UIFont.SymbolStyle.None).x * 32);
            if (labelTextWidth > mTextLimitLength)
            {
                mTitleLab.transform.localPosition = Vector3.zero;
                int moveNum = labelTextWidth - mTextLimitLength +32;
                float time = moveNum / 20f;
                iTween.MoveTo(mTitleLab.gameObject, iTween.Hash("position", new Vector3(-moveNum, 0, 0), "time", time, "islocal", true, "EaseType", iTween.EaseType.linear,
                                 "oncomplete", "MoveOver", "oncompletetarget", this.gameObject));
            }
        }


    }

    void MoveOver()
    {
        CancelInvoke("MoveTitle");
        Invoke("MoveTitle", 3f);
    }
    public void SetUIDragPanel()
    {


    }

    void OnDestroy()
     {
         if (this.mTitleLab != null)
         {
             iTween.Stop(this.mTitleLab.gameObject);
         }
      }
}
