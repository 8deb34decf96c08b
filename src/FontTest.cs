/*
 * Switches the font on groups of UILabels. At start, every listed label gets Global.mFont14. The
 * Replace context command collects this object's labels and its children's, inactive ones
 * included, then clears the font of those using the font named A750-14 and records them.
 * RecoverA750-14 gives the recorded labels the font captured at creation and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Xml.Serialization;
using UnityEngine;
using InterMsg;

public class FontTest : MonoBehaviour
{
    public List<UILabel> mLabelList;
    /// <summary>
    /// Captured when the component is created, so it holds whatever Global.mFont14 was at that
    /// moment.
    /// </summary>
    UIFont afFontForRecover = Global.mFont14;

	// Use this for initialization
	void Start () 
    {
        if(mLabelList.Count>0)
        {
            foreach(UILabel lbl in mLabelList)
            {
                if(lbl!=null)
                {
                    lbl.font = Global.mFont14;
                }
            }
        }
	}
    void SetEmpty(UILabel[] lbls)
    {
                if(lbls!=null)
                {
                    for (int i = 0; i < lbls.Length; ++i)
                    {
                        if (lbls[i] != null && lbls[i].font != null)
                        {
                            if(lbls[i].font.name=="A750-14")
                            {
                                lbls[i].font = null;
                                // The Contains check keeps each label listed only once across
                                // repeated Replace runs.
                                if (mLabelList != null && !mLabelList.Contains(lbls[i]))
                                { mLabelList.Add(lbls[i]); }
                            }
                        }
                    }
                    Debug.Log("UILbale数量===" + lbls.Length + "；字体格式A750-14缓存成功！！！！");
                }    
    }

    [ContextMenu("Replace")]
    void Replace()
    {
        UILabel lbl = GetComponent<UILabel>();
        List<UILabel> lbls = new List<UILabel>();
        GetComponentsInChildren(true, lbls);
        if(lbl!=null)
        {
            lbls.Add(lbl);
        }
        SetEmpty(lbls.ToArray());
    }

    [ContextMenu("RecoverA750-14")]
    void RecoverAfFont()
    {
        if(afFontForRecover!=null && mLabelList!=null)
        {
            for (int i = 0; i < mLabelList.Count; ++i)
            {
                if(mLabelList[i]!=null)
                {
                    mLabelList[i].font = afFontForRecover;
                }
            }
            Debug.Log("UILabel字体恢复A750-14成功！！！！");
            mLabelList.Clear();
        }
    }
}
