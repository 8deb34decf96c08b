/*
 * Drives a two-tab panel: a recharge tab that lists cash tiers with their in-game currency value
 * and bonus badges, and a cumulative gift tab that shows claimable rewards, next-tier rewards and
 * a ring item. Init reads the exchange rate from #cash_yuanbao# tokens, fills the tier lists and
 * opens the recharge tab. InitRing builds the ring object that libaoInit later clones, so it must
 * run before Gift, which parses reward data and calls libaoInit to rebuild the gift tab. Missing
 * item descriptions are requested and polled every 0.5 s through UpdataInterDef and
 * RefreshItemDef, and Update_Icon applies icons as they finish loading. ItemMat shares one
 * material per icon ID, and the loading spinner stays shown while requests are pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System.Text.RegularExpressions;

public class ChongZhi : MonoBehaviour
{
	public UISprite ChongZhiBG;
	public UISprite LiBaoBG;
	public UISprite Title;
	public UISprite RightTitle;
	public Transform RightPanel;
	
	public GameObject CZPrefab;
	/// <summary>
	/// Prefabs indexed by tier, one per entry of CASH.
	/// </summary>
	public List<GameObject> BOX = new List<GameObject>();
	public GameObject ZENGSONG;
	public GameObject CZLB;
	public GameObject ItemPrefab;
	public GameObject ItemRing;
	/// <summary>
	/// Ring built by InitRing and kept as the template that libaoInit clones into the gift panel.
	/// </summary>
	private GameObject mRing;
	public Transform RingItem;
	/// <summary>
	/// Currency units per cash unit, taken from the last #cash_yuanbao# token in Init by integer
	/// division; e.g. #10_1000# gives 100. Gift and libaoInit divide by it, and chongzhiInit
	/// multiplies by it.
	/// </summary>
	private int DuiHuanLv;
	
	public UIMsgReceive _UIMsgReceive;
	public Shader Item_Shader;
	
	/// <summary>
	/// Ring item still waiting for its icon; Update_Icon applies the icon to it and then sets it to
	/// null.
	/// </summary>
	private SevenDayItem mRingObj;
	
	/// <summary>
	/// Parallel lists filled by PostBMPData: CASH[i] is a tier's cash amount and ZSYB[i] its bonus,
	/// where 0 means no bonus badge. Entries are appended on each call and never cleared.
	/// </summary>
	private List<int> CASH = new List<int>();
	private List<int> ZSYB = new List<int>();
	/// <summary>
	/// Items whose descriptions were known when they were set up; Update_Icon walks this list.
	/// Entries whose objects were destroyed stay in it and are skipped as null.
	/// </summary>
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// Material cache keyed by icon ID, so items that share an icon also share one material.
	/// </summary>
	private Dictionary<string ,Material> ItemMat = new Dictionary<string, Material>();
	/// <summary>
	/// Reward tokens from Gift, each '#name_typeid_amount#'. The hashes are kept until libaoInit
	/// strips them. Gift1 holds the claimable rewards and Gift2 the next tier's rewards.
	/// </summary>
	private List<string> Gift1 = new List<string>();
	private List<string> Gift2 = new List<string>();
	private string danwei = string.Empty;
	private string LeiJi = string.Empty;
	private string Needed = string.Empty;
	/// <summary>
	/// Set by InitRing when its name field is not '@'; libaoInit then shows Name in the bottom tip
	/// instead of the target amount.
	/// </summary>
	private bool RingHasLing = false;
	private string Name = string.Empty;
	private string BTMsg = string.Empty;
	/// <summary>
	/// Claimed stamp and claim button of the current gift panel, taken over by libaoInit and
	/// switched by SetBT.
	/// </summary>
	private GameObject YLQ;
	private GameObject LQButton;
	/// <summary>
	/// Claim state from Gift: 0 claimable, 1 shown but not clickable, 2 already claimed; -1 until a
	/// state letter is parsed.
	/// </summary>
	private int LQState = -1;
	private GameObject LiBaoPanel;
	/// <summary>
	/// Cleared by libaoInit in states 0 and 1, so the next SetBT plays the stamp animation once and
	/// then sets it back.
	/// </summary>
	private bool HasGet = true;
	private WWW getData;
	public GameObject Loading;
	public GameObject Round;
	public GameObject ShaLou;
	private float LoadingTime = 0f;
	/// <summary>
	/// Current tab: -1 none, 0 recharge, 1 gift. The click handlers use it to ignore clicks on the
	/// tab that is already active.
	/// </summary>
	private int UIState = -1;
	
	/// <summary>
	/// Sets the unit sign and the title, main sprite and label before any data arrives.
	/// </summary>
	void Start ()
	{
		// Unit sign prefixed to every cash amount shown.
		danwei = "\uFFE5";
		Title.spriteName = "chongzhi_bt";
		Zhu.spriteName = "1_100";
		Label2.text = "[00ff00]首个充值满[-]\n[fbbf01]10万元[-]\n[00ff00]立刻获赠[-]";
		Title.MakePixelPerfect();
		Zhu.MakePixelPerfect();
		Title.gameObject.SetActive(true);
		Zhu.gameObject.SetActive(true);
	}
	
	void FixedUpdate ()
	{
		// Spins the two spinner parts by 15 and 8 degrees about z each time at least 0.01 s has
		// built up, then restarts the count.
		LoadingTime += Time.deltaTime;
		if (LoadingTime >= 0.01f) {
			LoadingTime = 0f;
			Round.transform.Rotate(new Vector3(0, 0, 15));
			ShaLou.transform.Rotate(new Vector3(0, 0, 8));
		}
	}
	
	public void Init(string msg)
	{
		// Only the text before the first '?' is used.
		msg			= msg.Split('?')[0];
		
		// Each #cash_yuanbao# token sets DuiHuanLv to yuanbao / cash in integer division, so the
		// last token wins and any remainder is dropped: #30_2500# gives 83.
		Regex R = new Regex(@"#(.*?)#");
		MatchCollection M = R.Matches(msg);
    	if (M.Count > 0)
    	{
    		foreach(Match ma in M)
    		{
				string str = ma.Value;
				str = str.Replace("#",string.Empty);
				int cash = 0;
				int.TryParse(str.Split('_')[0],out cash);
				int yuanbao = 0;
				int.TryParse(str.Split('_')[1],out yuanbao);
				DuiHuanLv = yuanbao / cash;

				msg = msg.Replace(ma.Value,string.Empty);
    		}
    	}
		
		// Tier list as cash_bonus pairs. It has eight pairs, which fills the four two-column rows
		// that chongzhiInit can place.
		PostBMPData("10_0:30_0:50_500:100_1000:300_3000:500_7500:1000_20000:5000_125000");
		
	}
	
	/// <summary>
	/// Splits the list on ':' and each entry on '_' into CASH and ZSYB, skipping empty entries; an
	/// unparsable number becomes 0. Nothing happens for null or empty input; otherwise it ends by
	/// showing the recharge tab.
	/// </summary>
	private void PostBMPData(string type)
    {
		if (!string.IsNullOrEmpty(type)) {
	        for(int i = 0;i < type.Split(':').Length;i++){
	        	if (!string.IsNullOrEmpty(type.Split(':')[i])) {
		        	int cash = 0;
		            int.TryParse(type.Split(':')[i].Split('_')[0],out cash);
		            int yuanbao = 0;
		            int.TryParse(type.Split(':')[i].Split('_')[1],out yuanbao);
		            CASH.Add(cash);
		            ZSYB.Add(yuanbao);
	        	}
	        }
	        chongzhi_click();
		}
	}
	
	/// <summary>
	/// Expects 'x_type:name'. The number after the first '_' is the item type id, and a name of '@'
	/// means no owner yet.
	/// </summary>
	public void InitRing(string msg)
	{
		msg = msg.Split('?')[0];
		if (msg.Split(':')[1] != "@") {
			RingHasLing = true;
			Name = msg.Split(':')[1];
		}
		
		string IDString = msg.Split(':')[0].Split('_')[0];
		int type = 0;
		int.TryParse(msg.Split(':')[0].Split('_')[1],out type);
		
		// Built under RingItem and kept in mRing at the end as the template for libaoInit.
		GameObject go = (GameObject)Instantiate(ItemRing);
		go.transform.parent = RingItem;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		SevenDayItem SDI = go.GetComponent<SevenDayItem>();
		SDI.init(this.gameObject);
		SDI.gameObject.name = "麻痹戒指";
		SDI.Num.gameObject.transform.localPosition = new Vector3(SDI.Num.gameObject.transform.localPosition.x,
																 SDI.Num.gameObject.transform.localPosition.y,
																 -3f);
		SDI.Num.text = string.Empty;
		SDI.Pos = type;
		
		bool isExist = false;
		lock(Global.mInterClient.mItemDesp2) {
			if(Global.mInterClient.mItemDesp2.ContainsKey(type)) 
			{
				isExist = true;
				
				Texture2D t2d = new Texture2D (4,4,Global.TextureFormatMode,false);
				
				byte[] bt;
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[type].mIconID);
				
				SDI.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				SDI.OpenEffect = true;
				SDI.StartLoading = true;
				SDI.mEffectID = Random.Range(0, 4);
				// Quality 1 to 5 picks an effect colour, left empty when the matching DisplayMap
				// flag is off; any other quality turns the effect off. mEffectID falls in 0 to 3
				// because the int overload of Random.Range excludes the maximum.
				switch (Global.mInterClient.mItemDesp2[type].mQuality)
				{
				case 1:
					if (DisplayMap.mBlueEffectFlag) {
						SDI.EffectColor = "蓝";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 2:
					if (DisplayMap.mPurpleEffectFlag) {
						SDI.EffectColor = "紫";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 3:
					if (DisplayMap.mGoldenEffectFlag) {
						SDI.EffectColor = "金";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 4:
					if (DisplayMap.mOrangeEffectFlag) {
						SDI.EffectColor = "橙";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 5:
					if (DisplayMap.mRedEffectFlag) {
						SDI.EffectColor = "红";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				default:
					SDI.OpenEffect = false;
					break;
				}
				
				string path = "data/i/"+iconID+".jpg";
				// LoadData returns null while the icon is still loading. The ring then waits in
				// mRingObj for an Update_Icon call with the same path.
				bt = Global.netload.LoadData(path, UIMsgType.CHONGZHI_ICONLOAD);
				if(bt != null)
				{
					t2d = Global.byte2texture(bt);
					if(t2d != null)
					{
						if(ItemMat.ContainsKey(iconID))
						{
							SDI.ItemTex.material = ItemMat[iconID];
						}
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture = t2d;
							SDI.ItemTex.material = mat;
							ItemMat[iconID] = mat;
						}
						t2d = null;
					}
					bt = null;
				}
				else
				{
					mRingObj = SDI;
				}
			}
			
			// For an unknown type it asks the client for the description and polls for it every
			// 0.5 s. The ring also stays in mRingObj to receive its icon.
			if(!isExist)
			{
				mRingObj = SDI;
				
				Global.mInterClient.GetItemDesp(type,string.Empty);
				
				Dictionary<string,object> param = new Dictionary<string,object>();
				param.Add("typeid",type);
				param.Add("mItem",SDI);
				StartCoroutine("UpdataInterDef",param);
			}
		}
		mRing = go;
	}
	
	/// <summary>
	/// Expects two ':'-separated parts: the current tier, then the next tier. Turning '_[' and ']'
	/// into '#' makes each bracketed reward a #...# token. Each token is collected and cut out
	/// before the plain fields are read.
	/// </summary>
	public void Gift(string msg)
	{
		Gift1.Clear();
		Gift2.Clear();
		
		msg			= msg.Split('?')[0];
		msg 		= msg.Replace("_[","#");
		msg			= msg.Replace("]","#");
		
		string text1 = msg.Split (':') [0];
		
		Regex R = new Regex(@"#(.*?)#");
		MatchCollection M = R.Matches(text1);
    	if (M.Count > 0)
    	{
			// The fourth '_' field picks the claim state: E, D and O give 0, 1 and 2. Any other
			// value leaves LQState as it was.
			string State = text1.Split('_')[3];
			switch (State) {
			case "E":
				LQState = 0;
				break;
			case "D":
				LQState = 1;
				break;
			case "O":
				LQState = 2;
				break;
			}
					
        	foreach(Match ma in M)
        	{
				Gift1.Add(ma.Value);
				text1 = text1.Replace(ma.Value,string.Empty);
        	}
    	}
		int CASH1 = -1;
		int.TryParse(text1.Split('_')[0],out CASH1);
		// Shown in cash units: e.g. 500000 at a rate of 100 gives 5000.
		LeiJi			=	(CASH1 / DuiHuanLv).ToString ();
		BTMsg = text1.Split('_')[2];
		
		string text2 = msg.Split (':') [1];
		
		Regex R2 = new Regex(@"#(.*?)#");
		MatchCollection M2 = R2.Matches(text2);
    	if (M2.Count > 0)
    	{
        	foreach(Match ma2 in M2)
        	{
				Gift2.Add(ma2.Value);
				text2 = text2.Replace(ma2.Value,string.Empty);
        	}
    	}
		int CASH2 = -1;
		// The next tier's amount is the third field when there are more than two fields, otherwise
		// the second.
		if(text2.Split('_').Length > 2) {
			int.TryParse(text2.Split('_')[2],out CASH2);
		} else {
			int.TryParse(text2.Split('_')[1],out CASH2);
		}
		Needed	=	(CASH2 / DuiHuanLv).ToString ();
		
		libaoInit();
	}
	
	/// <summary>
	/// Replaces the claim button with the claimed stamp. If a claim was pending, the stamp shrinks
	/// from ten times its size (1580 by 990) to 158 by 99 in 0.4 s, and ReqOpen then asks for fresh
	/// gift data. HasGet stops a second call from repeating this.
	/// </summary>
	public void SetBT(string msg)
	{
		LQButton.SetActive(false);
		YLQ.SetActive(true);
		if (!HasGet) {
			YLQ.transform.localScale = new Vector3(1580, 990, 1);
			iTween.ScaleTo(YLQ, iTween.Hash("scale", new Vector3(158, 99, 1), "time", 0.4f, "easeType", iTween.EaseType.linear, "islocal", true, "oncomplete", "ReqOpen","oncompletetarget",this.gameObject));
			HasGet = true;
		}
	}
	
	private void OnDestroy()
	{
		if(YLQ != null)
		{
			// Stops the stamp tween so its completion callback does not run after this object is
			// gone.
			iTween.Stop(YLQ);
		}
	}
	
	/// <summary>
	/// Shows the spinner and sends the same 'jfdh' request as libao_click.
	/// </summary>
	private void ReqOpen()
	{
		Loading.SetActive(true);
		Global.mInterClient.IconTalk("jfdh",string.Empty,"100");
	}
	
	/// <summary>
	/// Called with the path of an icon that finished loading. Each item in Items, then the pending
	/// ring, whose icon has that path gets the cached material or a new one made with Item_Shader.
	/// Items[i].Pos can be looked up directly because an item enters Items only after its
	/// description exists.
	/// </summary>
	public void Update_Icon(string url)
	{
		byte[] bt;
		Texture2D t2d = new Texture2D (4,4,Global.TextureFormatMode,false);
		for(int i = 0 ; i < Items.Count    ;    i ++)
		{
			// Destroyed items compare equal to null in Unity and are skipped.
			if(Items[i] == null)
				continue;
			
			lock(Global.mInterClient.mItemDesp2) {
				InterItemDef def = Global.mInterClient.mItemDesp2[Items[i].Pos];
				
				string iconID = ToolsID2String.tran(def.mIconID);
				
				string path = "data/i/"+iconID+".jpg";
				
				if(url == path)
				{
					bt = Global.netload.LoadData(path, UIMsgType.CHONGZHI_ICONLOAD);
					
					if(bt != null)
					{
						t2d = Global.byte2texture(bt);
						if(t2d != null)
						{
							if(ItemMat.ContainsKey(iconID))
							{
								Items[i].ItemTex.material = ItemMat[iconID];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture = t2d;
								Items[i].ItemTex.material = mat;
								ItemMat[iconID] = mat;
							}
							t2d = null;
						}
						
						bt = null;
					}
				}
			}
		}
		
		if(mRingObj != null)
		{
			lock(Global.mInterClient.mItemDesp2) {
				// The ring's description may not have come yet; RefreshItemDef sets the ring up then.
				InterItemDef def;
				if(!Global.mInterClient.mItemDesp2.TryGetValue(mRingObj.Pos, out def))
					return;
				
				string iconID = ToolsID2String.tran(def.mIconID);
				
				string path = "data/i/"+iconID+".jpg";
				
				if(url == path)
				{
					bt = Global.netload.LoadData(path, UIMsgType.CHONGZHI_ICONLOAD);
					if(bt != null)
					{
						t2d = Global.byte2texture(bt);
						
						if(t2d != null)
						{
							if(ItemMat.ContainsKey(iconID))
							{
								mRingObj.ItemTex.material = ItemMat[iconID];
							}
							else
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture = t2d;
								mRingObj.ItemTex.material = mat;
								ItemMat[iconID] = mat;
							}
							// The gift panel's ring may have been cloned before the icon came.
							if(LiBaoPanel != null)
							{
								foreach(SevenDayItem ring in LiBaoPanel.GetComponent<CZLB>().RingItem.GetComponentsInChildren<SevenDayItem>())
									ring.ItemTex.material = mRingObj.ItemTex.material;
							}
							// Cleared only after the icon is applied, so a failed decode leaves
							// the ring waiting for a later call.
							mRingObj = null;
							t2d = null;
						}
						
						bt = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs RefreshItemDef after half a second. It is started by name so StartCoroutine can pass
	/// the parameter dictionary.
	/// </summary>
	private IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Takes {typeid, mItem}. It stops if the item was destroyed meanwhile, e.g. by a rebuilt
	/// panel. Otherwise it sets the item up once the description exists, or schedules another check
	/// in 0.5 s, so polling goes on until one of the two happens.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string,object> param = (Dictionary<string,object>)tmp;
		
		int			typeid		= (int)param["typeid"];
		SevenDayItem SDI = (SevenDayItem)param["mItem"];
		
		if(SDI == null)
			return ;
		
		bool isExist = false;
		lock(Global.mInterClient.mItemDesp2) {
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid)) 
			{
				isExist = true;
				SDI.Pos = typeid;
				// Added here so Update_Icon can apply the icon if LoadData below returns null.
				Items.Add(SDI);
				
				Texture2D t2d = new Texture2D (4,4,Global.TextureFormatMode,false);
				
				byte[] bt;
				string iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
				
				
				SDI.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				SDI.OpenEffect = true;
				SDI.StartLoading = true;
				SDI.mEffectID = Random.Range(0, 4);
				switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
				{
				case 1:
					if (DisplayMap.mBlueEffectFlag) {
						SDI.EffectColor = "蓝";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 2:
					if (DisplayMap.mPurpleEffectFlag) {
						SDI.EffectColor = "紫";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 3:
					if (DisplayMap.mGoldenEffectFlag) {
						SDI.EffectColor = "金";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 4:
					if (DisplayMap.mOrangeEffectFlag) {
						SDI.EffectColor = "橙";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				case 5:
					if (DisplayMap.mRedEffectFlag) {
						SDI.EffectColor = "红";
					} else {
						SDI.EffectColor = string.Empty;
					}
					break;
				default:
					SDI.OpenEffect = false;
					break;
				}
				
				string path = "data/i/"+iconID+".jpg";
				bt = Global.netload.LoadData(path, UIMsgType.CHONGZHI_ICONLOAD);
				if(bt != null)
				{
					t2d = Global.byte2texture(bt);
					if(t2d != null)
					{
						if(ItemMat.ContainsKey(iconID))
						{
							SDI.ItemTex.material = ItemMat[iconID];
						}
						else
						{
							Material mat = new Material(Item_Shader);
							mat.mainTexture = t2d;
							SDI.ItemTex.material = mat;
							ItemMat[iconID] = mat;
						}
						t2d = null;
					}
					bt = null;
				}
			}
			
			if(!isExist)
			{
				param = new Dictionary<string,object>();
				param.Add("typeid",typeid);
				param.Add("mItem",SDI);
				StartCoroutine("UpdataInterDef",param);
			}
		}
	}
	
	private void chongzhi_click()
	{
		// A click on the active tab does nothing.
		if (UIState == 0) {
			return;
		}
		UIState = 0;
		ChangeUI();
	}
	
	private void libao_click()
	{
		if (UIState == 1) {
			return;
		}
		UIState = 1;
		ChangeUI();
		// The gift tab stays empty, with the spinner shown, until the data request is answered.
		Loading.SetActive(true);
		Global.mInterClient.IconTalk("jfdh",string.Empty,"100");
	}
	
	private void Item_Click(int pos)
	{
		// Opens the item tip for the given pos value; the other arguments are fixed.
		_UIMsgReceive.itemTipPanel.Init(null,pos,string.Empty,0,-1);
	}
	
	/// <summary>
	/// Swaps the tab button and title sprites and clears the right panel. Only the recharge tab is
	/// rebuilt here; libaoInit builds the gift tab later.
	/// </summary>
	private void ChangeUI()
	{
		switch (UIState) {
		case 0:
			ChongZhiBG.spriteName = "annius_a";
			LiBaoBG.spriteName = "annius_b";
			RightTitle.spriteName = "chongzhi_1";
			RightTitle.MakePixelPerfect();
			ClearRight();
			chongzhiInit();
			break;
		case 1:
			ChongZhiBG.spriteName = "annius_b";
			LiBaoBG.spriteName = "annius_a";
			RightTitle.spriteName = "leichonglibao";
			RightTitle.MakePixelPerfect();
			ClearRight();
			break;
		}
	}
	
	private void ClearRight()
	{
		// This also destroys LiBaoPanel when it is present. After that it compares equal to null,
		// and libaoInit clones a new one.
		foreach (Transform t in RightPanel) {
			Destroy(t.gameObject);
		}
	}
	
	/// <summary>
	/// Lays the tiers out in two columns (x -218 and 195) and up to four rows 136 apart, from y 158
	/// down to -250. For example, tier 5 goes to column 1, row 2, at (195, -114). A tier past the
	/// eighth gets y 0. Each tier needs a matching prefab in BOX.
	/// </summary>
	private void chongzhiInit()
	{
		for (int i = 0; i < CASH.Count; i ++) {
			GameObject go = (GameObject)Instantiate(CZPrefab);
			go.name = "CZPrefab"+i;
			go.transform.parent = RightPanel;
			go.transform.localScale = Vector3.one;
			float x = 0;
			float y = 0;
			switch (i % 2) {
			case 0:
				x = -218f;
				break;
			case 1:
				x = 195f;
				break;
			}
			switch (i / 2) {
			case 0:
				y = 158f;
				break;
			case 1:
				y = 22f;
				break;
			case 2:
				y = -114f;
				break;
			case 3:
				y = -250f;
				break;
			}
			go.transform.localPosition = new Vector3(x,y,-1f);
			CZPrefab _CZPrefab = go.GetComponent<CZPrefab>();
			_CZPrefab._UIMsgReceive = _UIMsgReceive;
			// Currency shown is cash times rate: 100 at a rate of 100 shows 10000.
			_CZPrefab.yuanbao.text = (CASH[i] * DuiHuanLv) + string.Empty;
			_CZPrefab.rmb.text = danwei+CASH[i];
			_CZPrefab.Money = CASH[i];
			
			GameObject Box = (GameObject)Instantiate(BOX[i]);
			Box.transform.parent = _CZPrefab.gameObject.transform;
			Box.transform.localScale = Vector3.one;
			Box.transform.localPosition = new Vector3(-108f,0,-1f);
			
			// The bonus badge appears only for a positive bonus.
			if (ZSYB[i] > 0) {
				GameObject zengsong = (GameObject)Instantiate(ZENGSONG);
				zengsong.transform.parent = _CZPrefab.gameObject.transform;
				zengsong.transform.localScale = Vector3.one;
				zengsong.transform.localPosition = new Vector3(-200f,-48f,-2f);
				zengsong.GetComponent<ZengSong>().yuanbao.text = ZSYB[i] + string.Empty;
			}
		}
		Loading.SetActive(false);
	}
	
	public UISprite Zhu;
	public UILabel Label2;
	private static Dictionary<string, int> nz;
	
	/// <summary>
	/// Rebuilds the gift tab from the fields Gift filled. The panel is cloned once and reused while
	/// it exists, but its reward rows and ring are destroyed and rebuilt on each call. Needs mRing
	/// from InitRing.
	/// </summary>
	private void libaoInit ()
	{
		if (LiBaoPanel == null) {
			LiBaoPanel = (GameObject)Instantiate (CZLB);
			LiBaoPanel.transform.parent = RightPanel;
			LiBaoPanel.transform.localScale = Vector3.one;
			LiBaoPanel.transform.localPosition = new Vector3 (-12f, 0f, -1f);
		}
		
		CZLB _CZLB = LiBaoPanel.GetComponent<CZLB> ();
		if (!RingHasLing) {
			_CZLB.BottomTip1.text = "全服首个累计充值" + danwei + "       万的玩家可获得";
			// Target amount in cash units: 1000 at a rate of 100 shows 10.
			_CZLB.BottomTip2.text = (1000 / DuiHuanLv) + string.Empty;
			_CZLB.BottomTip1.gameObject.SetActive (true);
			_CZLB.BottomTip2.gameObject.SetActive (true);
		} else {
			_CZLB.BottomTip1.text = "[00ff00]" + Name + "[-] \n\n              累计充值已达到" + danwei + "10万,可获得";
			_CZLB.BottomTip2.text = string.Empty;
			_CZLB.BottomTip1.gameObject.SetActive (true);
			_CZLB.BottomTip2.gameObject.SetActive (false);
		}
		
		// Each call clones a fresh ring into RingItem in place of the earlier one.
		foreach (Transform t in _CZLB.RingItem) {
			Destroy (t.gameObject);
		}
		GameObject ring = (GameObject)Instantiate(mRing);
		ring.name = "麻痹戒指";
		ring.transform.parent = _CZLB.RingItem;
		ring.transform.localPosition = Vector3.zero;
		ring.transform.localScale = Vector3.one;

		SevenDayItem _Item = ring.GetComponent<SevenDayItem>();
		_Item.init(this.gameObject);
		
		if (Gift1.Count < 1) {
			_CZLB.TopItemAndButton.SetActive (false);
			_CZLB.TopTip.text = "您累计充值金额为" +danwei+ ":                                \n\n\n                                  您没有可以领取的奖励";
		} else {
			_CZLB.TopItemAndButton.SetActive (true);
			_CZLB.TopTip.text = "您累计充值金额为" +danwei+ ":                                \n您可以领取的奖励为:";
			_CZLB.BTMsg = BTMsg;
			YLQ = _CZLB.YLQ;
			LQButton = _CZLB.LQButton;
			// State 0 enables the button, state 1 shows it with its collider off, and state 2
			// hides it behind the claimed stamp. Both unclaimed states clear HasGet for SetBT.
			switch (LQState) {
			case 0:
				HasGet = false;
				_CZLB.LQButton.SetActive (true);
				_CZLB.LQButton.collider.enabled = true;
				_CZLB.LQButtonBG.spriteName = "lingqu_a";
				_CZLB.YLQ.SetActive (false);
				break;
			case 1:
				HasGet = false;
				_CZLB.LQButton.SetActive (true);
				_CZLB.LQButton.collider.enabled = false;
				_CZLB.LQButtonBG.spriteName = "lingqu_b";
				_CZLB.YLQ.SetActive (false);
				break;
			case 2:
				_CZLB.LQButton.SetActive (false);
				_CZLB.YLQ.SetActive (true);
				break;
			}
			
			foreach (Transform t in _CZLB.TopItem) {
				Destroy (t.gameObject);
			}
			
			for (int i=0; i<Gift1.Count; i++) {
				// After stripping, the token layout is name_typeid_amount, and the name becomes
				// the object name.
				Gift1 [i] = Gift1 [i].Replace ("#", string.Empty);
				GameObject Tip1 = (GameObject)Instantiate (ItemPrefab);
				Tip1.transform.parent = _CZLB.TopItem;
				// Rewards are laid out left to right, 125 apart.
				Tip1.transform.localPosition = new Vector3 ((float)i * 125f, 0, -1f);
				Tip1.transform.localScale = Vector3.one;
				
				SevenDayItem SDI = Tip1.GetComponent<SevenDayItem> ();
				SDI.init (this.gameObject);
				SDI.gameObject.name = Gift1 [i].Split ('_') [0];
				SDI.Num.gameObject.transform.localPosition = new Vector3 (SDI.Num.gameObject.transform.localPosition.x,
				                                                          SDI.Num.gameObject.transform.localPosition.y,
				                                                          -3f);
				
				int yi = 0;
				int wan = 0;
				int amount = 0;
				
				int.TryParse (Gift1 [i].Split ('_') [2], out amount);
				
				// Amounts are shortened. Over 99999999 they show hundred-millions plus 'E' and
				// ten-thousands plus 'W', e.g. 250000000 gives 2E5000W. Over 9999 they show
				// ten-thousands only, truncated, e.g. 123456 gives 12W. Anything smaller shows the
				// plain number.
				if (amount > 99999999) {
					yi = amount / 100000000;
					amount = amount - yi * 100000000;
					wan = amount / 10000;
					SDI.Num.text = yi + "E" + wan + "W";
				} else if (amount > 9999) {
					wan = amount / 10000;
					SDI.Num.text = wan + "W";
				} else {
					SDI.Num.text = amount + string.Empty;
				}
				
				// Known types are set up and loaded now. Unknown ones are requested and polled,
				// and they enter Items only when RefreshItemDef finds the description.
				bool isExist = false;
				lock (Global.mInterClient.mItemDesp2) {
					int typeid = -1;
					int.TryParse (Gift1 [i].Split ('_') [1], out typeid);
					if (Global.mInterClient.mItemDesp2.ContainsKey (typeid)) {
						isExist = true;
						SDI.Pos = typeid;
						Items.Add (SDI);
						
						Texture2D t2d = new Texture2D (4, 4, Global.TextureFormatMode, false);
						
						byte[] bt;
						string iconID = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [typeid].mIconID);
						
						SDI.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
						SDI.OpenEffect = true;
						SDI.StartLoading = true;
						SDI.mEffectID = Random.Range (0, 4);
						switch (Global.mInterClient.mItemDesp2 [typeid].mQuality) {
						case 1:
							if (DisplayMap.mBlueEffectFlag) {
								SDI.EffectColor = "蓝";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 2:
							if (DisplayMap.mPurpleEffectFlag) {
								SDI.EffectColor = "紫";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 3:
							if (DisplayMap.mGoldenEffectFlag) {
								SDI.EffectColor = "金";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 4:
							if (DisplayMap.mOrangeEffectFlag) {
								SDI.EffectColor = "橙";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 5:
							if (DisplayMap.mRedEffectFlag) {
								SDI.EffectColor = "红";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						default:
							SDI.OpenEffect = false;
							break;
						}
						string path = "data/i/" + iconID + ".jpg";
						bt = Global.netload.LoadData (path, UIMsgType.CHONGZHI_ICONLOAD);
						if (bt != null) {
							t2d = Global.byte2texture (bt);
							if (t2d != null) {
								if (ItemMat.ContainsKey (iconID)) {
									SDI.ItemTex.material = ItemMat [iconID];
								} else {
									Material mat = new Material (Item_Shader);
									mat.mainTexture = t2d;
									SDI.ItemTex.material = mat;
									ItemMat [iconID] = mat;
								}
								t2d = null;
							}
							bt = null;
						}
					}
					
					if (!isExist) {
						Global.mInterClient.GetItemDesp (typeid, string.Empty);
						Dictionary<string, object> param = new Dictionary<string, object> ();
						param.Add ("typeid", typeid);
						param.Add ("mItem", SDI);
						StartCoroutine ("UpdataInterDef", param);
					}
				}
			}
		}
		
		_CZLB.LeiJi.text = LeiJi;

		// No next-tier rewards means the top reward was already claimed, so the required amount is
		// hidden.
		if (Gift2.Count < 1) {
			_CZLB.CenterItem.gameObject.SetActive (false);
			_CZLB.CenterTip.text = "\n\n\n\n                                      您已领取最高奖励";
			_CZLB.Needed1.gameObject.SetActive (false);
		} else {
			_CZLB.CenterItem.gameObject.SetActive (true);
			_CZLB.CenterTip.text = "再充值" + danwei +"                  可以领取如下奖励:";
			_CZLB.Needed1.gameObject.SetActive (true);
			_CZLB.Needed1.text = Needed;
			
			foreach (Transform t in _CZLB.CenterItem) {
				Destroy (t.gameObject);
			}
			
			// Same setup as the claimable rewards, placed under CenterItem.
			for (int i=0; i<Gift2.Count; i++) {
				Gift2 [i] = Gift2 [i].Replace ("#", string.Empty);
				GameObject Tip2 = (GameObject)Instantiate (ItemPrefab);
				Tip2.transform.parent = _CZLB.CenterItem;
				Tip2.transform.localPosition = new Vector3 ((float)i * 125f, 0, -1f);
				Tip2.transform.localScale = Vector3.one;
				
				SevenDayItem SDI = Tip2.GetComponent<SevenDayItem> ();
				SDI.init (this.gameObject);
				SDI.gameObject.name = Gift2 [i].Split ('_') [0];
				SDI.Num.gameObject.transform.localPosition = new Vector3 (SDI.Num.gameObject.transform.localPosition.x,
				                                                          SDI.Num.gameObject.transform.localPosition.y,
				                                                          -3f);
				int yi = 0;
				int wan = 0;
				int amount = 0;
				int.TryParse (Gift2 [i].Split ('_') [2], out amount);
				if (amount > 99999999) {
					yi = amount / 100000000;
					amount = amount - yi * 100000000;
					wan = amount / 10000;
					SDI.Num.text = yi + "E" + wan + "W";
				} else if (amount > 9999) {
					wan = amount / 10000;
					SDI.Num.text = wan + "W";
				} else {
					SDI.Num.text = amount + string.Empty;
				}
				
				bool isExist = false;
				lock (Global.mInterClient.mItemDesp2) {
					int typeid = -1;
					int.TryParse (Gift2 [i].Split ('_') [1], out typeid);
					if (Global.mInterClient.mItemDesp2.ContainsKey (typeid)) {
						isExist = true;
						SDI.Pos = typeid;
						Items.Add (SDI);
						
						Texture2D t2d = new Texture2D (4, 4, Global.TextureFormatMode, false);
						
						byte[] bt;
						string iconID = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [typeid].mIconID);
						
						SDI.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
						SDI.OpenEffect = true;
						SDI.StartLoading = true;
						SDI.mEffectID = Random.Range (0, 4);
						switch (Global.mInterClient.mItemDesp2 [typeid].mQuality) {
						case 1:
							if (DisplayMap.mBlueEffectFlag) {
								SDI.EffectColor = "蓝";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 2:
							if (DisplayMap.mPurpleEffectFlag) {
								SDI.EffectColor = "紫";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 3:
							if (DisplayMap.mGoldenEffectFlag) {
								SDI.EffectColor = "金";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 4:
							if (DisplayMap.mOrangeEffectFlag) {
								SDI.EffectColor = "橙";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						case 5:
							if (DisplayMap.mRedEffectFlag) {
								SDI.EffectColor = "红";
							} else {
								SDI.EffectColor = string.Empty;
							}
							break;
						default:
							SDI.OpenEffect = false;
							break;
						}
						string path = "data/i/" + iconID + ".jpg";
						bt = Global.netload.LoadData (path, UIMsgType.CHONGZHI_ICONLOAD);
						if (bt != null) {
							t2d = Global.byte2texture (bt);
							if (t2d != null) {
								if (ItemMat.ContainsKey (iconID)) {
									SDI.ItemTex.material = ItemMat [iconID];
								} else {
									Material mat = new Material (Item_Shader);
									mat.mainTexture = t2d;
									SDI.ItemTex.material = mat;
									ItemMat [iconID] = mat;
								}
								t2d = null;
							}
							bt = null;
						}
					}
					
					if (!isExist) {
						Global.mInterClient.GetItemDesp (typeid, string.Empty);
						Dictionary<string, object> param = new Dictionary<string, object> ();
						param.Add ("typeid", typeid);
						param.Add ("mItem", SDI);
						StartCoroutine ("UpdataInterDef", param);
					}
				}
			}
		}
		// Hides the spinner shown by libao_click or ReqOpen.
		Loading.SetActive (false);
		return;
	}

	/// <summary>
	/// Delegates to Global.OpenCloseSound.
	/// </summary>
	private void PlaySound(){
		Global.OpenCloseSound();
	}
}
