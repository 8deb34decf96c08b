/*
 * Drives several HUD behaviours: a pulsing low-health border, swapping the joystick between sides,
 * iTween slide helpers, and a timed transaction icon. Each frame, Update reads the main
 * character's hp from Global.mInterClient. While hp is above 0 and at most 30% of max, Update fits
 * four border pieces to the anchors and fades the warning panel's alpha up and down, faster at
 * lower hp. Otherwise Update resets the alpha to 0. While mTransactionIcon is visible, Update also
 * places it according to whether the chat button is shown. ShowTransactionIcon stores a parameter
 * and starts a 15-second hide timer; OnTransactionClick passes the stored parameter on.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;

using InterMsg;
public class GamePanelController : MonoBehaviour
{

    //非join时使用这个锚点进行定位
    public Transform LeftAnchor;
    //非join时使用这个锚点进行定位
    public Transform RightAnchor;
    //非join时使用这个锚点进行定位
    public Transform TopAnchor;
    //非join时使用这个锚点进行定位
    public Transform DownAnchor;

    public bool mIsShowTask;

    /// <summary>
    /// ChangJoystaic swaps the sides of these two anchors.
    /// </summary>
    public UIAnchor JoystickAnchor, rotaryAnchor;
    public GameObject Joystick;
    public RotaryContrillers _rotaryContrillers;

    #region 血量报警
    public UIPanel mLessLifeWarnUIPanel;
    public GameObject mLessLifeWarnBgL;
    public GameObject mLessLifeWarnBgR;
    public GameObject mLessLifeWarnBgT;
    public GameObject mLessLifeWarnBgB;
    #endregion

    #region 邮件交易口令倒计时功能
    public GameObject mTransactionIcon;
    Vector3 transactionPosDown = new Vector3(255, 275, 0);           //邮件按钮未激活时  显示位置
    Vector3 transactionPosUp = new Vector3(202, 375, 0);             //邮件按钮激活时    显示位置

    /// <summary>
    /// Set by ShowTransactionIcon and passed unchanged to ShowTransactionConfirmPanel on click;
    /// each later call overwrites it.
    /// </summary>
    object transactionParam;
    #endregion

    void Update()
    {
        // Multiplying by 1.0f makes the ratio floating-point. Example: hp 250 of 1000 gives 0.25,
        // which is within 30% but above 20%, so mSpeed is 1.0. The hp > 0 test turns the warning
        // off at 0 hp.
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter.mHp > 0 && Global.mInterClient.mMainCharacter.mHp * 1.0f / Global.mInterClient.mMainCharacter.mMaxHp <= 0.3f)
        {
            // mSpeed is alpha change per second: 2 means a half cycle of 0.5 s at 10% or less, 1.5
            // at 20% or less, and 1 s otherwise.
            if (Global.mInterClient.mMainCharacter.mHp * 1.0f / Global.mInterClient.mMainCharacter.mMaxHp <= 0.1f)
            {
                mSpeed = 2f;
            }
            else if (Global.mInterClient.mMainCharacter.mHp * 1.0f / Global.mInterClient.mMainCharacter.mMaxHp <= 0.2f)
            {
                mSpeed = 1.5f;
            }
            else
            {
                mSpeed = 1.0f;
            }
            // The pieces are rebuilt every frame from the anchors. The left and right pieces take
            // the vertical anchor span as their x scale; the top and bottom pieces take the
            // horizontal span.
            mLessLifeWarnBgL.transform.localPosition = new Vector3(LeftAnchor.localPosition.x, 0, 0);
            mLessLifeWarnBgL.transform.localScale = new Vector3(Mathf.Abs(TopAnchor.localPosition.y - DownAnchor.localPosition.y), mLessLifeWarnBgL.transform.localScale.y, 1);
            mLessLifeWarnBgR.transform.localPosition = new Vector3(RightAnchor.localPosition.x, 0, 0);
            mLessLifeWarnBgR.transform.localScale = new Vector3(Mathf.Abs(TopAnchor.localPosition.y - DownAnchor.localPosition.y), mLessLifeWarnBgR.transform.localScale.y, 1);
            mLessLifeWarnBgT.transform.localPosition = new Vector3(0, TopAnchor.localPosition.y, 0);
            mLessLifeWarnBgT.transform.localScale = new Vector3(Mathf.Abs(RightAnchor.localPosition.x - LeftAnchor.localPosition.x), mLessLifeWarnBgT.transform.localScale.y, 1);
            mLessLifeWarnBgB.transform.localPosition = new Vector3(0, DownAnchor.localPosition.y, 0);
            mLessLifeWarnBgB.transform.localScale = new Vector3(Mathf.Abs(RightAnchor.localPosition.x - LeftAnchor.localPosition.x), mLessLifeWarnBgB.transform.localScale.y, 1);


            // mChangeFlag is the fade direction: false fades in, true fades out. It flips once
            // alpha reaches 1 or 0, so alpha bounces between them.
            if (mChangeFlag == false && mLessLifeWarnUIPanel.alpha < 1)
            {
                mLessLifeWarnUIPanel.alpha += Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha >= 1)
                {
                    mChangeFlag = true;
                }
            }
            else if (mChangeFlag == true && mLessLifeWarnUIPanel.alpha > 0)
            {
                mLessLifeWarnUIPanel.alpha -= Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha <= 0)
                {
                    mChangeFlag = false;
                }
            }
        }
        else
        {
            // Resetting the flag makes the next warning start by fading in from 0.
            mChangeFlag = false;
            mLessLifeWarnUIPanel.alpha = 0;
        }


        //位置刷新
        if(mTransactionIcon.activeSelf)
        {
            RefreshTransactionIconPostion();
        }

    }


    /// <summary>
    /// mChangeFlag and mSpeed are written by Update each frame as the fade direction and rate.
    /// </summary>
    private bool mShowFlag, mHideFlag, mChangeFlag;
    private float mSpeed;

    void ShowPanel()
    {

    }

    /// <summary>
    /// Returns early when RotaryContrillers.JoyDir already matches the requested side, so the
    /// mirroring below runs only on a real change.
    /// </summary>
    private void ChangJoystaic(bool isJoyLeft)
    {
        if ((isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Left) || (!isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right))
        {
            return;
        }
        var tpos = _rotaryContrillers.gameObject.transform;
        if (isJoyLeft) //左手
        {
            //摇杆锚
            JoystickAnchor.side = UIAnchor.Side.BottomLeft;
            //按钮锚
            rotaryAnchor.side = UIAnchor.Side.BottomRight;
            //摇杆的位置
            Joystick.transform.localPosition = new Vector3(194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
        }
        else   //右手
        {
            //摇杆锚
            JoystickAnchor.side = UIAnchor.Side.BottomRight;
            //按钮锚
            rotaryAnchor.side = UIAnchor.Side.BottomLeft;
            //摇杆的位置
            Joystick.transform.localPosition = new Vector3(-194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
        }
        // tpos is the same Transform, so its current x is negated; for example, 300 becomes -300.
        _rotaryContrillers.gameObject.transform.localPosition = new Vector3(-tpos.localPosition.x, tpos.localPosition.y, tpos.localPosition.z);
        _rotaryContrillers.ChangeJoyDir();
        // Clearing isAnchorTran makes UIJoystick.Update record the joystick's new rest position on
        // its next frame.
        Joystick.GetComponent<UIJoystick>().isAnchorTran = false;
    }

    /// <summary>
    /// Slides obj to x 0 over 0.3 s, linearly, keeping y and z.
    /// </summary>
    private void inMove(GameObject obj)
    {
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z),
           "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
    }

    private void inMoveToLeftScreen(GameObject obj)
    {
        float moveX = LeftAnchor.localPosition.x;
        if (obj != null)
        {
            iTween.MoveTo(obj, iTween.Hash("position", new Vector3(moveX, obj.transform.localPosition.y, obj.transform.localPosition.z),
           "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
        }
    }

    private void inMoveToRightScreen(GameObject obj)
    {
        float moveX = RightAnchor.localPosition.x;
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(moveX, obj.transform.localPosition.y, obj.transform.localPosition.z),
       "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
    }

    /// <summary>
    /// After the slide, iTween calls startPos by name on this GameObject with obj as the argument,
    /// so startPos must keep that name.
    /// </summary>
    private void outMove(GameObject obj)
    {
        float moveX = LeftAnchor.localPosition.x;
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(moveX, obj.transform.localPosition.y, obj.transform.localPosition.z),
            "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "startPos",
            "oncompleteparams", obj, "oncompletetarget", this.gameObject));
    }
    private void outMoveToRightScreen(GameObject obj)
    {
        float moveX = RightAnchor.localPosition.x;
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(moveX, obj.transform.localPosition.y, obj.transform.localPosition.z),
            "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "startPos",
            "oncompleteparams", obj, "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// Stops any tween left on obj and sets its y to 0, keeping the x the slide reached.
    /// </summary>
    private void startPos(GameObject obj)
    {
        if (obj != null)
        {
            iTween.Stop(obj);
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 0, obj.transform.localPosition.z);
        }
    }

    public void ShowTransactionIcon(object param)
    {
        transactionParam = param;
        mTransactionIcon.SetActive(true);

        RefreshTransactionIconPostion();

        // Stopping by name before starting restarts the 15-second timer on repeated calls instead
        // of running several timers. The string form is needed because StopCoroutine(string) only
        // stops coroutines started by name.
        StopCoroutine("DelayCloseTransactionIcon");
        StartCoroutine("DelayCloseTransactionIcon");
    }

    public void RefreshTransactionIconPostion()
    {
        // The chat button is looked up through Global.mUIReceive on every call, including once per
        // frame from Update.
        UIMsgReceive mUIReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        ChatMessage _ChatMessage = mUIReceive._ChatMessage;
        GameObject ChatButton= _ChatMessage.ChatButton;
        //按钮显示
        if (ChatButton.activeSelf)
        {
            mTransactionIcon.transform.localPosition = transactionPosUp;
        }
        else
        {
            mTransactionIcon.transform.localPosition = transactionPosDown;
        }
    }

    IEnumerator DelayCloseTransactionIcon()
    {
        yield return new WaitForSeconds(15f);
        mTransactionIcon.SetActive(false);
    }

    /// <summary>
    /// The pending hide coroutine is not stopped here; it still calls SetActive(false) when its 15
    /// s end.
    /// </summary>
    public void OnTransactionClick()
    {
        UIMsgReceive mUIReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        mUIReceive.ShowTransactionConfirmPanel(transactionParam);
        mTransactionIcon.SetActive(false);
    }
}
