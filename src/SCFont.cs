/*
 * At start, assigns Global.ShouChongFont as the font of every non-null label in the list set in
 * the inspector; an empty list changes nothing.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Xml.Serialization;
using UnityEngine;
using InterMsg;

public class SCFont : MonoBehaviour
{
    public List<UILabel> mLabelList;

    // Use this for initialization
    void Start()
    {
        if (mLabelList.Count > 0)
        {
            foreach (UILabel lbl in mLabelList)
            {
                if (lbl != null)
                {
                    lbl.font = Global.ShouChongFont;
                }
            }
        }
    }
}
