/*
 * Drives a floating tip label through fade-in, a three second wait and fade-out, then destroys it.
 * Update counts the wait and checks for removal, and coroutines change the alpha. In the MoveOut
 * status, Init instead slides the label to local (0,130,0) over 0.3 s with iTween and destroys it
 * when the slide ends. MessageTip pairs a message text with its type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TipsLabel : MonoBehaviour
{
    public enum LabelStat
    {
        In,
        Wait,
        Out,
        MoveOut,
        Die
    }
    public LabelStat mStatus = LabelStat.In;
    public float WaitTime = 0;
    public UILabel Label;
    public UISprite LabelBg;
    public float FadeInSp = 0.01f; //默认值0.01f

    void Start()
    {
        Init();
        Invoke("BgInit", 0.01f);
    }

    /// <summary>
    /// The background is the printed text size times the font size, plus 10 on each axis; a printed
    /// size of (6,1) at size 14 gives a 94 by 24 background.
    /// </summary>
    private void BgInit()
    {
        UIFont font = Global.mFont14;
        Vector2 printedSize = font.CalculatePrintedSize(Label.text, false, UIFont.SymbolStyle.None) * Label.font.size;
        LabelBg.transform.localScale = new Vector3(printedSize.x + 10, printedSize.y + 10, 1);
    }

    void Update()
    {
        if (mStatus == LabelStat.Wait)
        {
            WaitTime += Time.deltaTime;
            // After three seconds in Wait, Init switches to Out and starts the fade-out.
            if (WaitTime >= 3.0f)
            {
                Init();
            }
        }
        else if (mStatus == LabelStat.Die)
        {
            moveOver();
        }
    }

    /// <summary>
    /// Acts only on In, Wait and MoveOut; Out and Die leave the label alone.
    /// </summary>
    public void Init()
    {
        switch (mStatus)
        {
            case LabelStat.In:
                StartCoroutine(FadeIn());
                break;
            case LabelStat.Wait:
                mStatus = LabelStat.Out;
                StartCoroutine(FadeOut());
                break;
            case LabelStat.MoveOut:
                iTween.MoveTo(base.gameObject, iTween.Hash("position", new Vector3(0f, 130f, 0f), "time", 0.3f, "islocal", true,
                    "EaseType", iTween.EaseType.linear, "oncomplete", "moveOver", "oncompleteTarget", base.gameObject));
                break;
        }
    }

    private void moveOver()
    {
        Destroy(base.gameObject);
    }

    void OnDestroy()
    {
        if (base.gameObject != null)
        {
            iTween.Stop(base.gameObject);
        }
    }

    IEnumerator FadeIn()
    {
        float FadeTime = 0.0f;
        bool Fadeing = true;
        while (Fadeing)
        {
            FadeTime += Time.deltaTime;
            // Each time FadeInSp seconds have built up, alpha rises by 0.04, so a fade from 0
            // takes 25 steps of at most one per frame.
            if (FadeTime >= FadeInSp)
            {
                FadeTime = 0.0f;
                Label.alpha += 0.04f;
                LabelBg.alpha += 0.04f;
                if (Label.alpha >= 1.0f)
                {
                    Fadeing = false;
                    mStatus = LabelStat.Wait;
                    Label.alpha = 1.0f;
                    LabelBg.alpha = 1.0f;
                    yield return false;
                }
            }
            yield return true;
        }
    }
    IEnumerator FadeOut()
    {
        float FadeTime = 0.0f;
        bool Fadeing = true;
        while (Fadeing)
        {
            FadeTime += Time.deltaTime;
            // Steps every 0.008 s, so at normal frame rates alpha falls by 0.04 each frame and
            // reaches 0 after 25 steps.
            if (FadeTime >= 0.008f)
            {
                FadeTime = 0.0f;
                Label.alpha -= 0.04f;
                LabelBg.alpha -= 0.04f;
                if (Label.alpha <= 0.0f)
                {
                    Fadeing = false;
                    // The Die status makes Update destroy the label on the next frame.
                    mStatus = LabelStat.Die;
                    yield return false;
                }
            }
            yield return true;
        }
    }
}

/// <summary>
/// MessageTip is a plain holder: a message text, and a type that defaults to System.
/// </summary>
internal class MessageTip
{
    public enum MessageType
    {
        System,
        Get,
        Lose
    }

    public MessageTip.MessageType mType = MessageTip.MessageType.System;

    public string mMessage = string.Empty;
}
