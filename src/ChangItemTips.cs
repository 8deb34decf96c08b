/*
 * Shows a popup for a newly received item: AddChangItemTip spawns a SevenDayItem child, fills in
 * its name, combat value, effect and icon from the cached item description, and starts a
 * countdown. If the description is not cached yet, it is requested, and RefreshItemDef polls for
 * it every half second. When the countdown ends, ChangeItem_Click uses the matching bag item and
 * sets isChang. Update then plays a grow-then-shrink animation that ends in CloseChange. Icon
 * materials are cached per icon id in ItemMat and reused by later calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using AFEngine;

public class ChangItemTips : MonoBehaviour
{
	public UILabel ZHANDOULI;
	public UILabel NAME;
	public UILabel TIME;
	public Shader Item_Shader;
	
	/// <summary>
	/// Bag slot passed to BagUseItem; it keeps its last value (initially 0) when no matching bag
	/// item is found.
	/// </summary>
	int position=0;
	/// <summary>
	/// Type id from the message, used both as the key into mItemDesp2 and to match bag items.
	/// </summary>
	int typeID = 0;
	ShowPanel sp;
	
	/// <summary>
	/// Drives the closing animation in Update; isLarge and isSmall mark its two phases, and
	/// scaleTime is the current scale, set to 1 in Start.
	/// </summary>
	private bool isChang = false;
	private bool isLarge = false;
	private bool isSmall = false;
	private float scaleTime = 0f;
	
	public GameObject ItemPrefab;
	
	public UIMsgReceive _UIMsgReceive;
	
	/// <summary>
	/// Materials keyed by icon id, so the same icon shares one material instead of one per popup.
	/// </summary>
	Dictionary<string,Material> ItemMat = new Dictionary<string, Material>();
	
	/// <summary>
	/// Last item whose description was applied; its Pos holds the type id that Update_RoleIcon
	/// looks up.
	/// </summary>
	SevenDayItem Items;
	
	void Start()
	{
		scaleTime = 1f;
		isLarge = true;
		isSmall = false;
	}
	
	void Update()
	{
		if(isChang)
		{
			// Scale is applied before stepping, so the first animated frame is at the starting
			// scale of 1.
			gameObject.transform.localScale = new Vector3(scaleTime,scaleTime,1);
			if(isLarge)
			{
				// Growing at 2 per second takes about 0.15 s to go from 1 to 1.3; isSmall is
				// checked afterwards, so the flip frame also shrinks.
				scaleTime += Time.deltaTime*2;
				if(scaleTime>=1.3f)
				{
					isLarge = false;
					isSmall = true;
				}
			}
			if(isSmall)
			{
				// Shrinking at 4 per second takes about 0.33 s to go from 1.3 to 0.
				scaleTime -= Time.deltaTime*4;
				if(scaleTime<=0)
				{
					isChang = false;
					CloseChange();
				}
			}
		}
	}		
		
	 
	
	bool StartCountTime = false;
	float cTime = 0f;
	int TimeCount = 0;
	void FixedUpdate()
	{
		if(StartCountTime)
		{
			// FixedUpdate runs less often in real time when timeScale drops, so dividing by
			// timeScale keeps the count in real seconds.
			cTime += Time.deltaTime/Time.timeScale;
			// TimeCount 0 to 5 writes labels 5 down to 0, one per second. The tick after TimeCount
			// reaches 6 uses the item, so about six seconds pass.
			if(TimeCount<6)
			{
				if(cTime>=1f)
				{
					cTime = 0;
					switch(TimeCount)
					{
						case 0:TIME.text = "[00ff00]5[-] 秒后自动装备";break;
						case 1:TIME.text = "[00ff00]4[-] 秒后自动装备";break;
						case 2:TIME.text = "[00ff00]3[-] 秒后自动装备";break;
						case 3:TIME.text = "[00ff00]2[-] 秒后自动装备";break;
						case 4:TIME.text = "[00ff00]1[-] 秒后自动装备";break;
						case 5:TIME.text = "[00ff00]0[-] 秒后自动装备";break;	
					}
					
					TimeCount++;
				}
			}
			else
			{
				// Reset before the call so the use fires only once per countdown.
				StartCountTime = false;
				TimeCount = 0;
				ChangeItem_Click();
			}
				
		}
	}
	
	/// <summary>
	/// msg must be a boxed int type id, or the cast below throws.
	/// </summary>
	public void AddChangItemTip(object msg)
	{
		GameObject ib = (GameObject)Instantiate(ItemPrefab);
		ib.transform.parent = this.gameObject.transform;
		ib.transform.localScale = Vector3.one;
		ib.transform.localPosition = new Vector3(-185,0,-1);
		
		
		SevenDayItem sdi = ib.GetComponent<SevenDayItem>();
		sdi.init(this.gameObject);
		
		typeID = (int)msg;
		
		//检测是否已有装备
		lock(Global.mInterClient.mMainCharacter.mItems)
        {
            // The first bag item of this type becomes It for Item_Click; items at non-bag
            // positions are skipped.
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
				
				if(! InterItemDef.IsPosInBag(item.mPosition))
				{
					continue;
				}
				if(item.mTypeID == typeID)
				{
					It = item;
					break;
				}
			}
			
			
		}
		
		// The countdown starts whether or not the description is cached.
		StartCountTime = true;
		
		bool isHave = false;
		
		lock(Global.mInterClient.mItemDesp2)
        {
			
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				isHave = true;
			
				//更新名字，图标框，图标
				sdi.Pos = typeID;
				// Recorded so Update_RoleIcon can later match the icon url against this item.
				Items = sdi;
				
				Texture2D iconTexture = null;
			
				NAME.text = Global.mInterClient.mItemDesp2[typeID].mName;
				
				ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[typeID].mComatEffectiveness;
				
			
				byte[] buffer ;
				string Id = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
				
				//更新物品特效
				sdi.ItemEffect.atlas =  _UIMsgReceive.Res_ItemEffect;
				sdi.OpenEffect = true;
				sdi.StartLoading = true;
				
				//设定特效id
				sdi.mEffectID = UnityEngine.Random.Range(0,4);
				
				//设定特效颜色
				int erank = Global.mInterClient.mItemDesp2[typeID].mQuality;
				// An empty colour from GetEffectColor turns the effect off.
				sdi.EffectColor = EquipUtil.GetEffectColor(erank);
				if(sdi.EffectColor.Equals(string.Empty))
				{
					sdi.OpenEffect = false;
				}
	
	
				string url = "data/i/" + Id + ".jpg";
				// On a null buffer nothing is applied here; Update_RoleIcon applies the icon when
				// called with this same url.
				buffer = Global.netload.LoadData(url,UIMsgType.SHOWCHANGITEM);
				if (null != buffer)
	            {
	               iconTexture = Global.byte2texture(buffer);
	               if (null != iconTexture)
					{
						// The cached material already has its texture, so the freshly decoded one
						// is destroyed.
						if(ItemMat.ContainsKey(Id))
						{
							sdi.ItemTex.material = ItemMat[Id];
							Destroy(iconTexture);
						}
						else
						{
							Material m = new Material(Item_Shader);
							m.mainTexture = iconTexture;
							sdi.ItemTex.material = m;
							ItemMat[Id] = m;
						}
		
		
						iconTexture = null;
					
					}
					buffer = null;
				}	
			}
		
			if(!isHave)
			{
				// Requests the description, then polls for it through the coroutine.
				Global.mInterClient.GetItemDesp(typeID, string.Empty);
				Dictionary<string,object> dic = new Dictionary<string, object>();
				dic.Add("typeid", typeID);
				dic.Add("mItem",sdi);
				// The coroutine is started by name, so the string must match the method name.
				StartCoroutine("UpdataInterDef", dic);
			}	
		}	
	}
	
	
	/// <summary>
	/// Items must be set and its Pos present in mItemDesp2, or the indexer throws. Urls for other
	/// icons are ignored.
	/// </summary>
	public void Update_RoleIcon(string url)
	{
		Texture2D iconTexture = null;
		
		byte[] buffer;
		string Id;
		
		lock(Global.mInterClient.mItemDesp2)
        {
			InterItemDef mitem = Global.mInterClient.mItemDesp2[Items.Pos];
			Id = ToolsID2String.tran(mitem.mIconID);
			string url2 = "data/i/" + Id + ".jpg";
			
			if(url == url2)
			{
			
				buffer = Global.netload.LoadData(url,UIMsgType.SHOWCHANGITEM);
				if (null != buffer)
		        {
		        	iconTexture = Global.byte2texture(buffer);
		        	if (null != iconTexture)
					{
					
						if(ItemMat.ContainsKey(Id))
						{
							Items.ItemTex.material = ItemMat[Id];
							Destroy(iconTexture);
						}
						else
						{
							Material m = new Material(Item_Shader);
							m.mainTexture = iconTexture;
							Items.ItemTex.material = m;
							ItemMat[Id] = m;
						}
		
		
						iconTexture = null;
					
					}
					buffer = null;
				}
			}	
			
		}
		
	}
	
		
	
	
	/// <summary>
	/// Waits half a second before each check.
	/// </summary>
	private IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats the cached-description branch of AddChangItemTip; while the description is missing,
	/// it reschedules itself with no retry limit.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> param = (Dictionary<string, object>)tmp;
		int Kind = (int)param["typeid"];
		SevenDayItem sdi = (SevenDayItem)param["mItem"];
		bool isHave = false;
		
		lock(Global.mInterClient.mItemDesp2)
        {
			if(Global.mInterClient.mItemDesp2.ContainsKey(Kind))
			{
				isHave = true;
			
				//更新名字，图标框，图标
				sdi.Pos = Kind;
				Items = sdi;
				
				Texture2D iconTexture = null;
			
				NAME.text = Global.mInterClient.mItemDesp2[Kind].mName;
				
				ZHANDOULI.text = "+" + Global.mInterClient.mItemDesp2[Kind].mComatEffectiveness;
				
			
				byte[] buffer ;
				string Id = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Kind].mIconID);
				
				//更新物品特效
				sdi.ItemEffect.atlas =  _UIMsgReceive.Res_ItemEffect;
				sdi.OpenEffect = true;
				sdi.StartLoading = true;
				
				//设定特效id
				sdi.mEffectID = UnityEngine.Random.Range(0,4);
				
				//设定特效颜色
				int erank = Global.mInterClient.mItemDesp2[Kind].mQuality;
				sdi.EffectColor = EquipUtil.GetEffectColor(erank);
				if(sdi.EffectColor.Equals(string.Empty))
				{
					sdi.OpenEffect = false;
				}
	
	
				string url = "data/i/" + Id + ".jpg";
				buffer = Global.netload.LoadData(url,UIMsgType.SHOWCHANGITEM);
				if (null != buffer)
	            {
	               iconTexture = Global.byte2texture(buffer);
	               if (null != iconTexture)
					{
						if(ItemMat.ContainsKey(Id))
						{
							sdi.ItemTex.material = ItemMat[Id];
							Destroy(iconTexture);
						}
						else
						{
							Material m = new Material(Item_Shader);
							m.mainTexture = iconTexture;
							sdi.ItemTex.material = m;
							ItemMat[Id] = m;
						}
		
		
						iconTexture = null;
					
					}
					buffer = null;
				}	
			}
			
		
			if(!isHave)
			{
				param = new Dictionary<string, object>();
				param.Add("typeid", Kind);
				param.Add("mItem",sdi);
				StartCoroutine("UpdataInterDef", param);
			}	
		}

	}
	
	
	/// <summary>
	/// Matching bag item found by AddChangItemTip; cleared by CloseChange.
	/// </summary>
	InterItem It = null;
	
	/// <summary>
	/// Reopens the item tip panel for the found item, and does nothing if none was found.
	/// </summary>
	void Item_Click(int pos)
	{
		//重新发送装备提示,自己装备
		if(It != null)
		_UIMsgReceive.itemTipPanel.Init(It,0,string.Empty, 0,-1);
	}
	
	/// <summary>
	/// Finds the bag slot of the first item of this type, uses one of it, and starts the closing
	/// animation.
	/// </summary>
	void ChangeItem_Click()
	{
		//使用物品
		lock(Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
				
				if(! InterItemDef.IsPosInBag(item.mPosition))
				{
					continue;
				}
				if(item.mTypeID == typeID)
				{
					position = item.mPosition;
					break;
				}
			}
			
		}
		Global.mInterClient.BagUseItem(position, typeID, 1);
		
		// The animation in Update calls CloseChange when the scale reaches 0.
		isChang = true;
	}
	
	void Close()
	{
		CloseChange();
	}
	
	/// <summary>
	/// Clears the found item and the chat flag, then asks the UI receiver to close the popup.
	/// </summary>
	public void CloseChange(bool gc_clean=true)
	{
		It = null;
		
		ChatMessage.isChangItem = false;
		
		InterSource.Msgparam Msgparam = new InterSource.Msgparam();
		// CLOSECHANGITEMTIPS is the message type the UI receiver uses to close this popup;
		// gc_clean is passed along as its parameter.
		Msgparam.msgType = UIMsgType.CLOSECHANGITEMTIPS;
		Msgparam.param = gc_clean;
		Global.mUIReceive.SendMessage("uiToui", Msgparam);
	}
	
	void ButtonSound()
	{
		Global.OpenCloseSound();
	}
}
