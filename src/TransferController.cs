/*
 * Turns a click on a transfer-panel button into a destination link and then closes the panel.
 * Start caches the XmlDataParse found on the "Game" object. ClickToFly reads the clicked object's
 * name and builds "event:" plus a mode taken from the static DisplayMap.mTransferState plus a code
 * chosen by the name's first segment. It hands the result to ParseLinkText and sends
 * QUITTRANSFERPANEL through Global.mUIReceive. CloseUI sends only the close message, and PlaySound
 * only calls Global.OpenCloseSound.
 */
using UnityEngine;
using System;

public class TransferController : MonoBehaviour {
    XmlDataParse _xmlDataParse;
	// Use this for initialization
	void Start () 
    {
        // This must run before ClickToFly, which calls ParseLinkText on the component cached here.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void ClickToFly(GameObject sender)
    {
        if (sender != null)
        {
            // The first '_'-separated segment of the button name picks the destination, so "3_btn"
            // gives segment "3"; a name with no '_' does nothing.
            string[] strs = sender.name.Split('_');
            if (strs.Length > 1)
            {                
                string linkText = "event:";
                // mTransferState 0 adds "talk_", 1 adds "itemtalk_", and any other value adds no
                // mode.
                if (DisplayMap.mTransferState == 0)
                {                    
                    linkText += "talk_";
                }
                else
                    if (DisplayMap.mTransferState == 1)
                    {                       
                        linkText += "itemtalk_";
                    }

                // A segment outside "0" to "19" matches no case and leaves the link with no
                // destination code, so state 0 yields just "event:talk_".
                switch (strs[0])
                {
                    case "0":
                        linkText += "xhc";
                        break;
                    case "1":
                        linkText += "bqwc";
                        break;
                    case "2":
                        linkText += "tc";
                        break;
                    case "3":
                        linkText += "bjxd";
                        break;
                    case "4":
                        linkText += "dssg";
                        break;
                    case "5":
                        linkText += "swsm";
                        break;
                    case "6":
                        linkText += "fqkd";
                        break;
                    case "7":
                        linkText += "smsd";
                        break;
                    case "8":
                        linkText += "wmsy";
                        break;
                    case "9":
                        linkText += "wgdyc";
                        break;
                    case "10":
                        linkText += "digong1";
                        break;
                    case "11":
                        linkText += "dongxue1";
                        break;
                    case "12":
                        linkText += "boss";
                        break;
                    case "13":
                        linkText += "bsmz";
                        break;
                    case "14":
                        linkText += "qhsj";
                        break;
                    case "15":
                        linkText += "sc";
                        break;
                    case "16":
                        linkText += "zzgj";
                        break;
                    case "17":
                        linkText += "dyry";
                        break;
                    case "18":
                        linkText += "smdl";
                        break;
                    case "19":
                        linkText += "zjzd";
                        break;
                }

                // The close message is sent only after the link text has been handed to the
                // parser.
                _xmlDataParse.ParseLinkText(linkText, string.Empty ,false ,0 );                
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
