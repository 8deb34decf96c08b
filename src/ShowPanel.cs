/*
 * TaskTips shows a task notice, fades its panel out three seconds after the latest notice, then
 * sends CLOSETASKTIPS through uiToui. ShowPanel lays out an item detail frame from scene anchors
 * in Start and keeps the close button and icon aligned in Update. SetEffect finds the item's
 * quality by name in the shared description table; if the item is missing, it requests the
 * description and polls through the UpdateData coroutine. Quality and the per-colour DisplayMap
 * flags decide whether Update animates the effect sprite. Clicks and closes mostly just raise
 * flags for other code to read.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System;
using System.Collections.Generic;

public class TaskTips : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // Alpha drops by each frame's elapsed seconds, so a fade from 1 takes about one second
        // whatever the frame rate.
        if (mCloseFlag)
        {
            if (mUIPanel.alpha > 0)
            {
                mUIPanel.alpha -= Time.deltaTime;
            }
            else
            {
                // Clearing the flag before sending makes the close message go out once per fade.
                mCloseFlag = false;
                CloseTaskTipStart();
            }
        }
    }

    public void AddTaskTips(object msg)
    {
        TaskLabel.text = TipStringHander((string)msg);
        // Cancelling first restarts the three second timer, so rapid notices keep the tip open
        // until three seconds after the last one; a fade already under way is called off.
        mCloseFlag = false;
        mUIPanel.alpha = 1;
        CancelInvoke("CloseTaskTips");
        Invoke("CloseTaskTips", 3f);
    }

    /// <summary>
    /// Turns tag markup into label markup, for example "&lt;font color='#ff0000'&gt;x&lt;/font&gt;"
    /// becomes "[ff0000]x", and line-break tags become newlines; null or empty text is returned
    /// unchanged.
    /// </summary>
    private string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            // A fixed prompt phrase is stripped from the text.
            desp = desp.Replace("按Ctrl+左键发送至聊天框", string.Empty);
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            // This must run after the font opening is replaced, so the quote and angle bracket
            // that ended the attribute become the closing square bracket; any other quote-bracket
            // pair in the text is changed too.
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            // Each key of coordinate.I_Color is then replaced with its mapped value.
            foreach (string afterStr in coordinate.I_Color.Keys)
            {
                desp = desp.Replace(afterStr, coordinate.I_Color[afterStr]);
            }
        }
        return desp;
    }

    /// <summary>
    /// Only raises the flag; Update performs the fade and sends the close message.
    /// </summary>
    private void CloseTaskTips()
    {
        mCloseFlag = true;
    }

    /// <summary>
    /// gc_clean travels as the message parameter to the receiver.
    /// </summary>
    private void CloseTaskTipStart(bool gc_clean = true)
    {
        InterSource.Msgparam msgToui = new InterSource.Msgparam();
        msgToui.msgType = UIMsgType.CLOSETASKTIPS;
        msgToui.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui", msgToui);
    }

    public UILabel TaskLabel;

    /// <summary>
    /// Set by the three second timer and cleared by a new notice or when the fade ends.
    /// </summary>
    private bool mCloseFlag;

    public UIPanel mUIPanel;

}
//--------------------------------------------------------------------------------------------------------
// 鼠标点击物品，弹出面板的处理，区分装备 ，药品，技能书
//--------------------------------------------------------------------------------------------------------
public class ShowPanel : MonoBehaviour
{
    //使用各个sprite拼出面板
    public UISprite bgSprite;
    public UISprite DSprite;
    public UISprite LDSprite;
    public UISprite LSprite;
    public UISprite LTSprite;
    public UISprite RDSprite;
    public UISprite RSprite;
    public UISprite RTSprite;
    public UISprite TSprite;
    public UISprite Close;

    public UISprite EffectSP;

    public UIPanel panel;

    public UITexture texture;
    public UITexture bdTexture;//绑定状态UITexture

    public UITexture cube;

    public UILabel label;

    /* 绑定状态材质文件 */
    public Texture Res_Binding;
    public Texture Res_UnBinding;

    private Transform DownAnchor;
    private Transform TopAnchor;
    private Transform RightAnchor;
    private Transform LeftAnchor;

    /// <summary>
    /// Width is fixed in Start; height comes from the distance between the top and bottom anchors.
    /// </summary>
    private int width;
    private int height;

    private float MoveY;

    public bool isClosePanel = false;
    public bool isClickPanel = false;

    /// <summary>
    /// Counts description requests made by SetEffect and UpdateData together; it is never reset, so
    /// a panel sends at most ten.
    /// </summary>
    private int mIndex = 0; //防止死循环

    /// <summary>
    /// The close button position recorded at the end of Start, compared in Update.
    /// </summary>
    private Vector3 MoveVec;

    private UIMsgReceive _uiMsgRec;

    /// <summary>
    /// mEffectTime collects frame time until it reaches mEffectUpdateTime, so each effect frame
    /// lasts 0.25 s.
    /// </summary>
    private bool mShowEffect = false;
    private float mEffectTime = 0f;
    private float mEffectUpdateTime = 0.25f;

    // Initialise Panel
    public void Init(float y)
    {
        MoveY = y;
    }

    void Start()
    {
        //坐标系的基本构建
        isClosePanel = false;
        isClickPanel = false;

        //各个锚点
        width = 400;

        DownAnchor = GameObject.Find("DownAnchor").transform;
        TopAnchor = GameObject.Find("TopAnchor").transform;
        RightAnchor = GameObject.Find("RightAnchor").transform;

        //锚点计算
        height = Mathf.Abs((int)(TopAnchor.localPosition.y - DownAnchor.localPosition.y));
        Transform viewBase = bgSprite.transform;

        //基础框架设置
        bgSprite.transform.localScale = new Vector3(width, height, 1);
        cube.transform.localScale = new Vector3(width, height, 1);

        // Edges sit at the mid-height of their side and corners at the top and bottom; with height
        // 600, the left edge sits 300 below the base and is scaled to 50 by 550, and integer
        // division rounds odd heights down.
        LSprite.transform.localPosition = new Vector3(viewBase.localPosition.x, viewBase.localPosition.y - height / 2, -2);
        LSprite.transform.localScale = new Vector3(50, height - 50, 1);

        LDSprite.transform.localPosition = new Vector3(viewBase.localPosition.x, viewBase.localPosition.y - height, -2);

        LTSprite.transform.localPosition = new Vector3(viewBase.localPosition.x, viewBase.localPosition.y, -2);

        RSprite.transform.localScale = new Vector3(50, height - 50, 1);
        RSprite.transform.localPosition = new Vector3(viewBase.localPosition.x + width, viewBase.localPosition.y - height / 2, -1);

        RDSprite.transform.localPosition = new Vector3(viewBase.localPosition.x + width, viewBase.localPosition.y - height, -2);

        RTSprite.transform.localPosition = new Vector3(viewBase.localPosition.x + width, viewBase.localPosition.y, -2);
        bdTexture.transform.position = RDSprite.transform.position;
        // The binding icon starts at the bottom-right corner and is pulled 60 left and 65 up into
        // the frame.
        bdTexture.transform.localPosition = bdTexture.transform.localPosition + new Vector3(-60, 65, 0);

        TSprite.transform.localPosition = new Vector3(viewBase.localPosition.x + width / 2, viewBase.localPosition.y, -1);
        TSprite.transform.localScale = new Vector3(width - 50, 50, 0);

        DSprite.transform.localPosition = new Vector3(viewBase.localPosition.x + width / 2, viewBase.localPosition.y - height, -1);
        DSprite.transform.localScale = new Vector3(width - 50, 50, 0);

        //额外处理拉伸时会计算错误，为实现刷新面板，新加一个层
        panel.clipRange = new Vector4(width / 2f + viewBase.localPosition.x, -(height / 2f - viewBase.localPosition.y), width, height - 11);

        // The close button moves 5 left and sits 5 below the frame top, at z -5 in front of the
        // frame sprites.
        Close.transform.localPosition = new Vector3(Close.transform.localPosition.x - 5, viewBase.localPosition.y - 5, -5f);
        MoveVec = Close.transform.localPosition;

        // The item icon goes left of the close button by the button's width plus 235, level with
        // it, and is 90 by 90.
        texture.transform.localPosition = new Vector3(Close.transform.localPosition.x - Close.transform.localScale.x - 235,
                                              Close.transform.localPosition.y, -5);
        texture.transform.localScale = new Vector3(90, 90, 1);

        // The effect uses the icon's position at z -6, one step in front of the icon.
        EffectSP.transform.localPosition = new Vector3(texture.transform.localPosition.x,
                                                       texture.transform.localPosition.y, -6);
    }

    void Update()
    {
        // When the recorded button y differs from the top anchor's y relative to this panel minus
        // 10, the button is re-pinned 5 below the background top and the icon follows it.
        if (MoveVec.y != TopAnchor.transform.localPosition.y - base.gameObject.transform.localPosition.y - 10)
        {
            Close.transform.localPosition = new Vector3(Close.transform.localPosition.x,
                    bgSprite.transform.localPosition.y - 5, -5);
            texture.transform.localPosition
            = new Vector3(Close.transform.localPosition.x - Close.transform.localScale.x - 235, Close.transform.localPosition.y, -5);
        }

        if (mShowEffect)
        {
            if (mEffectTime < mEffectUpdateTime)
            {
                mEffectTime += Time.deltaTime;
            }
            else
            {
                // Reads the number after the underscore and advances it through 0 to 3 with
                // wraparound; "prefix_00001" becomes "prefix_00002", and "prefix_00003" becomes
                // "prefix_00000". A name with no underscore or no number counts as 0.
                mEffectTime = 0f;
                Int32 index = 0;
                string[] effectList = EffectSP.spriteName.Split(new Char[] { '_' });
                if (effectList.Length > 1)
                {
                    Int32.TryParse(effectList[1], out index);
                }

                index++;
                if (index > 3)
                {
                    index = 0;
                }
                EffectSP.spriteName = effectList[0] + "_0000" + index.ToString();
            }
        }
    }

    /// <summary>
    /// Hides the effect and stops any pending poll first, so an earlier item's lookup cannot show
    /// its effect on this one.
    /// </summary>
    public void SetEffect(string item_name)
    {
        EffectSP.gameObject.SetActive(false);
        StopCoroutine("UpdateData");
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        bool find = false;
        int quality = 0;
        bool showEffect = false;
        // Scans every definition under a lock on the table, matching by name; the first match
        // gives the quality.
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef itemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (itemDef.mName == item_name)
                {
                    quality = itemDef.mQuality;
                    find = true;
                    break;
                }
            }
        }
        // Returning here leaves mShowEffect as it was while the sprite stays hidden; UpdateData
        // finishes the job after each half-second wait.
        if (!find && mIndex < 10)//如果没找到，再发送一次请求
        {
            mIndex++;
            Global.mInterClient.GetItemDesp(0, item_name);
            StartCoroutine("UpdateData", item_name);
            return;
        }
        else
        {
            // Only qualities 1 to 5 can show an effect, each gated by its own DisplayMap flag; any
            // other quality, including 0 when the name was never found, shows nothing.
            switch (quality)
            {
                case 1:
                    if (DisplayMap.mBlueEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 2:
                    if (DisplayMap.mPurpleEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 3:
                    if (DisplayMap.mGoldenEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 4:
                    if (DisplayMap.mOrangeEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 5:
                    if (DisplayMap.mRedEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
            }
            if (showEffect)
            {
                EffectSP.gameObject.SetActive(true);
                EffectSP.atlas = _uiMsgRec.Res_ItemEffect;
                // Each quality starts on frame 00001 of its own sprite set in the item effect
                // atlas.
                switch (quality)
                {
                    case 1:
                        EffectSP.spriteName = "蓝_00001";
                        break;
                    case 2:
                        EffectSP.spriteName = "紫_00001";
                        break;
                    case 3:
                        EffectSP.spriteName = "金_00001";
                        break;
                    case 4:
                        EffectSP.spriteName = "橙_00001";
                        break;
                    case 5:
                        EffectSP.spriteName = "红_00001";
                        break;
                }
            }
        }
        mShowEffect = showEffect;
    }

    /// <summary>
    /// Retries the lookup after 0.5 s, requesting again and restarting itself while the item is
    /// missing and fewer than ten requests were made. It relies on _uiMsgRec, which SetEffect sets
    /// before starting it, and leaves mShowEffect untouched if the item is never found.
    /// </summary>
    private IEnumerator UpdateData(string item_name)
    {
        yield return new WaitForSeconds(0.5f);
        bool find = false;
        int quality = 0;
        bool showEffect = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef itemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (itemDef.mName == item_name)
                {
                    quality = itemDef.mQuality;
                    find = true;
                    break;
                }
            }
        }
        if (!find && mIndex < 10)//如果没找到，再发送一次请求
        {
            mIndex++;
            Global.mInterClient.GetItemDesp(0, item_name);
            StopCoroutine("UpdateData");
            StartCoroutine("UpdateData", item_name);
        }
        if (find)
        {
            switch (quality)
            {
                case 1:
                    if (DisplayMap.mBlueEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 2:
                    if (DisplayMap.mPurpleEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 3:
                    if (DisplayMap.mGoldenEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 4:
                    if (DisplayMap.mOrangeEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 5:
                    if (DisplayMap.mRedEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
            }
            if (showEffect)
            {
                EffectSP.gameObject.SetActive(true);
                EffectSP.atlas = _uiMsgRec.Res_ItemEffect;
                switch (quality)
                {
                    case 1:
                        EffectSP.spriteName = "蓝_00001";
                        break;
                    case 2:
                        EffectSP.spriteName = "紫_00001";
                        break;
                    case 3:
                        EffectSP.spriteName = "金_00001";
                        break;
                    case 4:
                        EffectSP.spriteName = "橙_00001";
                        break;
                    case 5:
                        EffectSP.spriteName = "红_00001";
                        break;
                }
            }
            mShowEffect = showEffect;
        }
    }

    //设置绑定状态
    public void SetBindingSprite(InterItem item)
    {
        // Bit 1 always means bound. Otherwise, a non-dissipative item is bound only if bit 2 is
        // set, and a dissipative item is unbound; for example, flags 2 give unbound on a
        // dissipative item but bound on any other.
        if ((1 & item.mItemFlags) != 0 ||
             !InterItemDef.IsDissipative(item.mTypeID))
        {
            if ((1 & item.mItemFlags) != 0)
            {
                bdTexture.mainTexture = Res_Binding;
            }
            else if ((2 & item.mItemFlags) != 0)
            {
                bdTexture.mainTexture = Res_Binding;
            }
            else
            {
                bdTexture.mainTexture = Res_UnBinding;
            }
        }
        else
        {
            bdTexture.mainTexture = Res_UnBinding;
        }
    }

    /// <summary>
    /// With DisplayMap.mShowXunzhang set, clears it and destroys the panel; otherwise only raises
    /// isClosePanel for other code to act on.
    /// </summary>
    void ClosePanel()
    {
        if (DisplayMap.mShowXunzhang)
        {
            DisplayMap.mShowXunzhang = false;
            Destroy(base.gameObject);
        }
        else
        {
            isClosePanel = true;
        }
    }

    /// <summary>
    /// Only records the click; the panel does not act on it itself.
    /// </summary>
    void ClickPanel()
    {
        isClickPanel = true;
    }
}
