using UnityEngine;

/// <summary>
/// A row of the title list (TitlePanel.itemPrefab): the title's picture, a mark when it is worn,
/// one when it is not owned, and the light of the selected row. A click on the row (a
/// UIButtonMessage calling OnItemClick) selects it in the panel.
/// </summary>
public class TitleItem : MonoBehaviour
{
	public UITexture texturePic;
	public GameObject objUsed;
	public GameObject objNotHas;
	public GameObject selectLight;

	private TitleDef mTitleDef;
	private TitlePanel mPanel;

	public void Init(TitleDef titleDef, TitlePanel panel)
	{
		mTitleDef = titleDef;
		mPanel = panel;
		objUsed.SetActive(TitleUtil.CheckUsed(titleDef));
		objNotHas.SetActive(!TitleUtil.CheckHas(titleDef));
		SetSelectLightActive(false);
		TitleUtil.LoadOneTitleTexture(titleDef.picName, texturePic);
	}

	public void SetSelectLightActive(bool active)
	{
		selectLight.SetActive(active);
	}

	public TitleDef GetTitleDef()
	{
		return mTitleDef;
	}

	public void OnItemClick()
	{
		mPanel.SelectTitle(this);
	}
}
