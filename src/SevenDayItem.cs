using UnityEngine;

/// <summary>
/// The item cell that reward and gift panels instantiate: the icon, the count, a loading spinner
/// until the icon is set, the quality glow frames, and a click that sends Item_Click(Pos) to the
/// panel given to init.
/// </summary>
public class SevenDayItem : MonoBehaviour
{
	public UITexture ItemTex;
	public UILabel Num;
	public GameObject Loading;
	public UISprite ItemEffect;

	/// <summary>
	/// The item's type id, sent back with Item_Click.
	/// </summary>
	public int Pos;

	public bool StartLoading = false;
	public bool OpenEffect = false;

	/// <summary>
	/// Glow prefix 蓝/紫/金/橙/红, or "" for no glow.
	/// </summary>
	public string EffectColor = string.Empty;

	public int mEffectID;

	private GameObject mTarget;
	private float mSpeed = 0.25f;
	private float mItemEffectTime;
	private float LoadingTime;

	public void init(GameObject target)
	{
		mTarget = target;
	}

	void Update()
	{
		// The spinner turns 25 degrees every 0.04 s until the icon has a texture.
		if (StartLoading && ItemTex.mainTexture == null)
		{
			LoadingTime += Time.deltaTime;
			if (LoadingTime >= 0.04f)
			{
				LoadingTime = 0;
				Loading.SetActive(true);
				Loading.transform.Rotate(new Vector3(0, 0, 25));
			}
		}
		else if (Loading.activeSelf)
		{
			Loading.SetActive(false);
		}

		// The glow steps through frames 0..3 of its colour every 0.25 s.
		bool glow = OpenEffect && ItemEffect.atlas != null && EffectColor != string.Empty;
		ItemEffect.gameObject.SetActive(glow);
		if (glow)
		{
			mItemEffectTime += Time.deltaTime;
			if (mItemEffectTime >= mSpeed)
			{
				mItemEffectTime = 0;
				ItemEffect.spriteName = EffectColor + "_0000" + mEffectID;
				ItemEffect.color = new Color(1f, 1f, 1f, 0.5f);
				mEffectID = (mEffectID + 1) % 4;
			}
		}
	}

	void OnClick()
	{
		mTarget.SendMessage("Item_Click", Pos);
	}
}
