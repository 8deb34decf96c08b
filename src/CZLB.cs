using UnityEngine;

/// <summary>
/// The cumulative-recharge gift tab that ChongZhi fills: the ring prize's tips and slot, the
/// claimable tier's rewards and claim button (or its claimed stamp), the total, and the next tier's
/// rewards with the amount still needed. BTMsg is the claim command of the claimable tier.
/// </summary>
public class CZLB : MonoBehaviour
{
	public UILabel BottomTip1;
	public UILabel BottomTip2;
	public UILabel TopTip;
	public UILabel LeiJi;
	public UILabel CenterTip;
	public UILabel Needed1;

	public Transform RingItem;
	public Transform TopItem;
	public Transform CenterItem;

	public GameObject TopItemAndButton;
	public GameObject YLQ;
	public GameObject LQButton;
	public UISprite LQButtonBG;

	public string BTMsg = string.Empty;

	/// <summary>
	/// The claim button: the server answers with ChongZhi.SetBT when the tier was claimable.
	/// </summary>
	void Lingqu()
	{
		Global.mInterClient.IconTalk("jfdh", string.Empty, BTMsg);
	}
}
