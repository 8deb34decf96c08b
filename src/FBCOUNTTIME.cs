/*
 * Runs on-screen countdowns. FBCOUNTTIME counts down from the limit given to setData in
 * half-second ticks of unscaled time. It posts H_INSTANCE_REMOVECOUNTDOWN to Global.mUIReceive
 * when that limit is zero or has passed, and for one particular title it also posts H_BEGIN_BATTLE
 * near the end. On one named map it spawns a ShenShiZhiTaLevel label under a top anchor that it
 * creates once. PKCOUNTTIME plays a three-step slide-in, then counts down whole seconds by
 * switching sprite names, and posts H_END_ARRIVED after zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本倒计时
/// </summary>
public class FBCOUNTTIME : MonoBehaviour
{
    public UILabel time;
    public UILabel title;

    public GameObject Res_Time;
    public GameObject TimeAnchor;
    int limittime = 0;//副本的限制时间
    /// <summary>
    /// Unscaled seconds elapsed since setData; only its whole part is compared with the limit.
    /// </summary>
    float counttime = 0;
    int lefttime = 0;
    int hour;
    int min;
    int sec;
    string displayhour;
    string displaymin;
    string displaysec;
    /// <summary>
    /// Time since the last display tick; it is reset to 0 at each tick.
    /// </summary>
    float dealtime = 0;
    /// <summary>
    /// Stays false until setData receives a nonzero limit; Update does nothing before then.
    /// </summary>
    bool initflag = false;
    bool isPKType = false;
    bool PKStart = false;

    public void setData(object data)
    {
        // Expects a limittime key holding an int and a msg key holding a string.
        Dictionary<object, object> tmpdata = (Dictionary<object, object>)data;
        limittime = (int)tmpdata["limittime"];//副本的限制时间
        // A zero limit shows nothing and asks the UI at once to remove the countdown.
        if (limittime != 0)
        {
            title.text = (string)tmpdata["msg"];
            if ((string)tmpdata["msg"] == "竞猜倒计时")
            {
                isPKType = true;
            }
            // Resetting both counters makes a repeat call restart from the full new limit.
            counttime = 0;
            dealtime = 0;
            initflag = true;
            // Only on the map whose name equals this literal.
            if(Global.mInterClient.mMap.mName=="神识之塔")
            {
                // The anchor is created once and reused by later calls. It sits at the top of the
                // UI camera's view, moved down by 0.24 of the screen.
                if (TimeAnchor == null)
                {
                    TimeAnchor = new GameObject();
                    TimeAnchor.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform;
                    TimeAnchor.transform.localScale = Vector3.one;
                    UIAnchor uIAnchor= TimeAnchor.AddComponent<UIAnchor>();
                    uIAnchor.uiCamera = UICamera.mainCamera;
                    uIAnchor.side = UIAnchor.Side.Top;
                    uIAnchor.relativeOffset = new Vector2(0, -0.24f);
                }
                string str = title.text;
                if (!string.IsNullOrEmpty(str))
                {
                    // Two characters of the title are replaced with D and L before the spawned
                    // label shows it.
                    str = str.Replace("第", "D");
                    str = str.Replace("层", "L");
                }
                GameObject obj = (GameObject)Instantiate(Res_Time);
                obj.transform.parent = TimeAnchor.transform;
                obj.transform.localScale = new Vector3(32, 32, 1);
                // Starts one screen width to the left; ShenShiZhiTaLevel.Start then moves it to x
                // 0, 200 below the anchor.
                obj.transform.localPosition = new Vector3(-Screen.width, 0, 0);
                ShenShiZhiTaLevel ssztLevel = obj.GetComponent<ShenShiZhiTaLevel>();
                ssztLevel._Label.text = str;
   
                ssztLevel.Anchor = TimeAnchor.transform;
            }

        }
        else
        {
            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)InterMsg.MessageType.H_INSTANCE_REMOVECOUNTDOWN;//副本倒计时
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!initflag)
        {
            return;
        }
        // Unscaled time keeps the countdown in real seconds when the game is slowed, sped up or
        // paused.
        counttime += Time.unscaledDeltaTime;
        dealtime += Time.unscaledDeltaTime;
        if (dealtime >= 0.5f)//0.5s更新一次
        {
            dealtime = 0;
            // Example: a limit of 3725 at 0 s elapsed gives 1 h, 2 min, 5 s, shown as 01:02:05,
            // and a limit of 125 shows 02:05. Because elapsed time is truncated, a limit of 10
            // still shows 00:00 between 10.0 and 10.99 s.
            if (limittime >= (int)counttime)
            {
                lefttime = limittime - (int)counttime;
                min = (lefttime % 3600) / 60;
                hour = lefttime / 3600;
                sec = lefttime % 60;
                if (hour < 10)
                {
                    displayhour = "0" + hour.ToString();
                }
                else
                {
                    displayhour = hour.ToString();
                }
                if (min < 10)
                {
                    displaymin = "0" + min.ToString();
                }
                else
                {
                    displaymin = min.ToString();
                }
                if (sec < 10)
                {
                    displaysec = "0" + sec.ToString();
                }
                else
                {
                    displaysec = sec.ToString();
                }
                if (displayhour != "00")
                {
                    time.text = displayhour + ":" + displaymin + ":" + displaysec;
                }
                else
                {
                    time.text = displaymin + ":" + displaysec;
                    // Matches the rendered text, so the battle start depends on the mm:ss format
                    // and needs a tick that lands on the 8-second mark. Two ticks show 00:08, so
                    // the first clears isPKType and the battle starts once.
                    if (isPKType == true && time.text == "00:08")
                    {
                        PKStart = true;
                        isPKType = false;
                    }
                }
            }
            else
            {
                // Runs once the whole elapsed seconds exceed the limit: auto-fight state is reset
                // to 0 and the UI is asked to remove the countdown.
                DisplayMap.mAutoFightState = 0;
                InterSource.Msgparam msg = new InterSource.Msgparam();
                msg.msgType = (int)InterMsg.MessageType.H_INSTANCE_REMOVECOUNTDOWN;//副本倒计时
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
        }
        // Checked outside the half-second block, so the battle message goes out in the same frame
        // the flag is set.
        if (PKStart == true)
        {
            PKStart = false;
            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)InterMsg.MessageType.H_BEGIN_BATTLE;//PK开始
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
    }
}
public class PKCOUNTTIME : MonoBehaviour
{
    public UISprite Tex;
    int limittime = 0;//副本的限制时间
    float counttime = 0;
    int lefttime = 0;
    float dealtime = 0;
    bool initflag = false;
    /// <summary>
    /// Its local x plus 100 is the exit position used by both slide-outs.
    /// </summary>
    public UIAnchor rightAnchor;

    /// <summary>
    /// Counting begins only when the intro chain ends in onAnimationEnd, so the limit is measured
    /// from then and not from this call.
    /// </summary>
    public void setData(int time)
    {
        limittime = time;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(-80, 0, this.gameObject.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationHalf1", "onCompleteTarget", this.gameObject));
    }
    // Update is called once per frame
    void Update()
    {
        if (!initflag)
        {
            return;
        }
        counttime += Time.unscaledDeltaTime;
        dealtime += Time.unscaledDeltaTime;
        // Ticks once a second, so each number stays up for about a second.
        if (dealtime >= 1f)
        {
            dealtime = 0;
            if (limittime >= (int)counttime)
            {
                lefttime = limittime - (int)counttime;
                // Until five seconds remain, the counter stays where the intro left it, at the
                // right anchor's x plus 100; at 5 it jumps to x 0.
                if (lefttime == 5)
                {
                    this.gameObject.transform.localPosition = new Vector3(0, 0, this.gameObject.transform.localPosition.z);
                }
                // Needs a sprite named after each remaining number, from the limit down to "0".
                Tex.spriteName = lefttime.ToString();
                Tex.MakePixelPerfect();
                if (Tex.spriteName == "0")
                {
                    Tex.gameObject.transform.localScale = new Vector3(126, 68, 1);
                    iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, this.gameObject.transform.localPosition.z), "time", 0.7f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", this.gameObject));
                }
                else
                {
                    // Each new number shrinks from ten times its size back to normal over the
                    // one-second tick.
                    this.gameObject.transform.localScale = new Vector3(10, 10, 1);
                    iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 1f, "easeType", iTween.EaseType.linear, "islocal", true));
                }
            }
            else
            {
                // Runs once whole elapsed seconds pass the limit, one tick after 0 is shown.
                InterSource.Msgparam msg = new InterSource.Msgparam();
                msg.msgType = (int)InterMsg.MessageType.H_END_ARRIVED;//PK结束
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
        }
    }

    //一开始从屏幕右边移到屏幕中间动画执行完成后调用
    void onAnimationHalf1()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(80, 0, this.gameObject.transform.localPosition.z), "time", 1f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationHalf2", "onCompleteTarget", this.gameObject));
    }

    //从屏幕中间移到屏幕左边动画执行完成后调用
    void onAnimationHalf2()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x + 100, 0, this.gameObject.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.linear, "islocal", true, "onComplete", "onAnimationEnd", "onCompleteTarget", this.gameObject));
    }

    //动画结束后调用
    void onAnimationEnd()
    {
        // The slide-out after 0 also ends here; initflag is already true by then.
        initflag = true;
    }

    void OnDestroy()
    {
        if (this.gameObject != null)
        {
            iTween.Stop(this.gameObject);
        }
    }
}
/// <summary>
/// A floating label for the map handled in FBCOUNTTIME.setData, placed relative to Anchor, which
/// setData assigns before Start runs.
/// </summary>
public class ShenShiZhiTaLevel : MonoBehaviour
{
    public Transform Anchor;
    public UILabel _Label;
    void Start()
    {
        float fY = Anchor.transform.localPosition.y;
        // Keeps only the anchor's y, placing the label 200 below it at x 0.
        transform.localPosition = new Vector3(0, fY - 200, 0);
    }
    public void MoveOver()
    {
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeOut()
    {
        while (true)
        {
            // Alpha drops by 0.2 per frame, so from full alpha the object is destroyed after about
            // four frames.
            _Label.alpha -= 0.2f;
            if (_Label.alpha <= 0.2f)
            {
                GameObject.Destroy(gameObject);
            }
            yield return false;
        }
    }
}
