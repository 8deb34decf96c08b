using UnityEngine;

/// <summary>
/// The HUD's tip of the next feature to open: its icon, name and text. The shortcut bar clones the
/// icon for the feature's announcement.
/// </summary>
public class NewFunctionTip : MonoBehaviour
{
	public enum MyEnum
	{
		In,
		Out,
	}

	/// <summary>
	/// In while the tip shows a feature; Out hides it (no feature left to announce).
	/// </summary>
	public MyEnum NewFunctionStat = MyEnum.In;

	/// <summary>
	/// The feature's icon, with the UISprite children "Icon_Sprite", "IconName" and "Icon_Bg".
	/// </summary>
	public GameObject Icon;
	public UILabel Msg;
	public UILabel MsgDetail;

	public void Init(string icon, string msg, string msgDetail)
	{
		NewFunctionStat = MyEnum.In;
		Icon.transform.Find("Icon_Sprite").GetComponent<UISprite>().spriteName = icon;
		Icon.transform.Find("IconName").GetComponent<UISprite>().spriteName = icon;
		Msg.text = msg;
		MsgDetail.text = msgDetail;
	}

	void Update()
	{
		Icon.SetActive(NewFunctionStat == MyEnum.In);
		Msg.gameObject.SetActive(NewFunctionStat == MyEnum.In);
		MsgDetail.gameObject.SetActive(NewFunctionStat == MyEnum.In);
	}
}
