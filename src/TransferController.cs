using UnityEngine;
using System;

public class TransferController : MonoBehaviour {
    XmlDataParse _xmlDataParse;
	// Use this for initialization
	void Start () 
    {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The button name's first '_'-separated part picks the destination. A name without '_' does
    /// nothing.
    /// </summary>
    void ClickToFly(GameObject sender)
    {
        if (sender != null)
        {
            string[] strs = sender.name.Split('_');
            if (strs.Length > 1)
            {                
                // The prefix depends on DisplayMap.mTransferState. Any state other than 0 or 1
                // adds no prefix, leaving "event:" followed by the location code.
                string temp = "event:";
                if (DisplayMap.mTransferState == 0)
                {                    
                    temp += "talk_";
                }
                else
                    if (DisplayMap.mTransferState == 1)
                    {                       
                        temp += "itemtalk_";
                    }

                // An index not listed here adds no location code, so the link text ends at the
                // prefix.
                switch (strs[0])
                {
                    case "0":
                        temp += "xhc";
                        break;
                    case "1":
                        temp += "bqwc";
                        break;
                    case "2":
                        temp += "tc";
                        break;
                    case "3":
                        temp += "bjxd";
                        break;
                    case "4":
                        temp += "dssg";
                        break;
                    case "5":
                        temp += "swsm";
                        break;
                    case "6":
                        temp += "fqkd";
                        break;
                    case "7":
                        temp += "smsd";
                        break;
                    case "8":
                        temp += "wmsy";
                        break;
                    case "9":
                        temp += "wgdyc";
                        break;
                    case "10":
                        temp += "digong1";
                        break;
                    case "11":
                        temp += "dongxue1";
                        break;
                    case "12":
                        temp += "boss";
                        break;
                    case "13":
                        temp += "bsmz";
                        break;
                    case "14":
                        temp += "qhsj";
                        break;
                    case "15":
                        temp += "sc";
                        break;
                    case "16":
                        temp += "zzgj";
                        break;
                    case "17":
                        temp += "dyry";
                        break;
                    case "18":
                        temp += "smdl";
                        break;
                    case "19":
                        temp += "zjzd";
                        break;
                }

                // The link is handled first, then the same message CloseUI sends is posted.
                _xmlDataParse.ParseLinkText(temp, string.Empty ,false ,0 );                
                InterSource.Msgparam param = new InterSource.Msgparam();
                param.msgType = UIMsgType.QUITTRANSFERPANEL;
                Global.mUIReceive.SendMessage("uiToui", param);
            }
        }
    }

    /// <summary>
    /// Sends the same QUITTRANSFERPANEL message that follows a successful ClickToFly.
    /// </summary>
    void CloseUI()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = UIMsgType.QUITTRANSFERPANEL;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
