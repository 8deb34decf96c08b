using UnityEngine;

/// <summary>
/// A recharge tile of ChongZhi: the ingots and the price it shows, and the cash amount (Money) that
/// its click asks billing to charge through the SDK bridge (Recieve.ChargeCoin), with the loading
/// spinner up until billing's endpoint answers.
/// </summary>
public class CZPrefab : MonoBehaviour
{
	public UIMsgReceive _UIMsgReceive;
	public UILabel yuanbao;
	public UILabel rmb;
	public int Money;

	void OnClick()
	{
		_UIMsgReceive.JiaZai.SetActive(true);
		FindObjectOfType<Recieve>().ChargeCoin(Money);
	}
}
