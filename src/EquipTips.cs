/*
 * Shows a message as an equipment tip, then after 30 seconds sends a CLOSEEQUIPTIPS message to the
 * UI receiver through uiToui.
 */
using UnityEngine;
using InterMsg;

public class EquipTips : MonoBehaviour {

	public UILabel EquipTipLabel;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ShowEquipTips(object msg)
	{
		EquipTipLabel.text = (string)msg;
		Invoke("CloseShowEquipTips", 30f
			);
	}
	
	void CloseShowEquipTips()
	{
		// Timed closes always pass true as the cleanup flag.
		CloseShowEquipTips(true);
	}

	public void CloseShowEquipTips(bool gc_clean = true)
	{
		InterSource.Msgparam msgToui = new InterSource.Msgparam();
        msgToui.msgType = UIMsgType.CLOSEEQUIPTIPS;
        msgToui.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui", msgToui);
	}
}
