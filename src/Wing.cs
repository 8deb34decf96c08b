/*
 * Drives a wing screen with tabs 0 to 3: wing upgrade, feather synthesis, wing refine, and refine
 * stone composing. Item definitions, bag items and money are read from Global.mInterClient under
 * locks, and requests go back out through IconTalk, ReqWingRefine and ReqComposeRefineStone.
 * Replies come back in through RefreshData and the handlers for messages 6405 and 6406.
 * Definitions and icons that are not ready yet are retried by coroutines every one or two seconds,
 * or parked in WaitIcon until Update_WingIcon receives their URL. Update animates the wing preview
 * through drawWing, turns the loading spinners and sets the scroll arrows. RefreshData type 0 must
 * fill WingParamArr before any wing can be selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Wing : MonoBehaviour {
	
	public ItemTipPanel itemTipPanel;
	/// <summary>
	/// Index of the tab ChangePanel last activated: 0 wing upgrade, 1 feather, 2 refine, 3 stone
	/// compose. drawWing reads it to decide which wing animation to load, so it has to be set
	/// before ReLoadWing is raised.
	/// </summary>
	private int PanelStat = 0;
    public GameObject WingPanel;
    public GameObject FeatherPanel;
    public GameObject RefiningPanel;
    public GameObject CompoundPanel;
    public UISprite WingSprite;
    public UISprite GridPanel;
    public Shader Item_Shader;
    public List<UISprite> buttonList;
    public List<GameObject> PanelList;

    /// <summary>
    /// One WingItem per wing row built by InitWing, in type order 310002 to 310013.
    /// SelectWingTarget, RefreshData and Update_WingIcon search it by ItemTypeID, Msg or icon URL.
    /// </summary>
    private List<WingItem> WingItemArr = new List<WingItem>();
    /// <summary>
    /// Flat list of cost fields appended by RefreshData type 0. WingTargetParam reads it by fixed
    /// index: entry 2k is the coin cost and entry 2k + 1 is need_FeatherEx for wing 310002 + k.
    /// While it is empty, SelectWingTarget refuses to run.
    /// </summary>
    private List<string> WingParamArr = new List<string>();
    /// <summary>
    /// Material slots whose icon bytes had not loaded, each mapped to the URL it still waits for.
    /// Update_WingIcon fills a slot when its URL arrives. SelectWingTarget clears the map, so a
    /// late icon never lands on a slot that now shows another target.
    /// </summary>
    private Dictionary<UITexture, string> WaitIcon = new Dictionary<UITexture, string>();
    /// <summary>
    /// Target name of the one-click offer from RefreshData type 3, used only in the alert shown
    /// when YuanBao is short.
    /// </summary>
    private string FastTagetName = string.Empty;
    /// <summary>
    /// Request code for the selected upgrade, 1102 to 1113 as set by WingTargetParam. It stays -1
    /// until the first selection, and RefreshData type 0 auto-selects a target only while it is -1.
    /// </summary>
    private int LevelUpId = -1;
    private bool AutoSelectTarget = true;
    /// <summary>
    /// Set once tabs 2 and 3 have been revealed, so Update stops polling the refine attributes.
    /// </summary>
    private bool isShowRefineAndCompose = false;


    // 炼化 
    public GameObject WingRefineHelp;
    public GameObject ComposeStoneHelp;
	public GameObject Res_WingItem;
    public Transform WingItemPanel;
    private UIPanel WingItemPanelobj;
    public UILabel Attacks;
    public UILabel Magic;
    public UILabel Taoism;
    public UILabel Life;
    public UILabel AttacksDefense;
    public UILabel MagicDefense;
    public UILabel TargetName;
    public UILabel TargetLevel;
    public UILabel LevelName;
    public UILabel LevelLevel;
    public UISprite WingActivatingStat;
    public tk2dSprite TargetWing;
    public tk2dSprite TargetWing1;
    public Transform TargetWingLoading;
    public Transform TargetWingLoading1;
    /// <summary>
    /// True while a wing animation is being fetched. Update spins the three loading icons while it
    /// holds, and drawWing clears it once the frames exist or when there is no wing to load.
    /// </summary>
    private bool WingLoading = false;
    /// <summary>
    /// Seconds since the spinners last turned; reset at every 0.04 second step.
    /// </summary>
    private float LoadingTime = 0f;
    /// <summary>
    /// Wing type shown on the upgrade tab, -1 before any selection. WingTargetParam,
    /// WingStatisticalCont and RefreshItemDesp all read it.
    /// </summary>
    private int TargetWingTypeID = -1;
    public UITexture MaterialTexture1;
    public UITexture MaterialTexture2;
    public UITexture MaterialTexture3;
    public UILabel WingMateriallabel1;
    public UILabel WingMateriallabel2;
    public UILabel WingMateriallabel3;
    public UILabel WingMateriallabel4;
    public Transform SelectSprite;
    public UITexture NextWingStat;
    public Texture NextWingStatConfirm;
    public Texture NextWingStatUnConfirm;
    public GameObject WingUpSprite;
    public GameObject WingDownSprite;
    public GameObject Res_WingLevelUpEffect;
    private GameObject WingLevelUpEffect;
    public UISprite LevelUpButton;
    public GameObject FastLevel;
    public tk2dSprite FastLevelTexture;
    public UILabel FastLevelTarget;
    public UILabel FastLevelYuanBao;
    public UILabel FastLevelNeedYuanBao;
    /// <summary>
    /// Collection FastLevelTexture holds in the scene, captured in Start and used as the blank
    /// collection. drawWing and CloseFastLevel reset sprites to it, and drawWing compares against
    /// it to tell whether the one-click preview still needs the loaded animation.
    /// </summary>
    tk2dSpriteCollectionData tk2dSpriteDefault;
    /// <summary>
    /// YuanBao price of the one-click offer from RefreshData type 3. YuanBaoLevelUp compares the
    /// balance with it before sending.
    /// </summary>
    private int needYuanBao = 0;
    /// <summary>
    /// Code of the one-click offer. 0 means there is nothing to send. YuanBaoLevelUp sets it back
    /// to 0 after sending, so each offer is sent only once.
    /// </summary>
    private int FastLevelKey = 0;
    /// <summary>
    /// Type IDs in the first two material slots, kept so WingTip can open the tip for the slot
    /// clicked.
    /// </summary>
    private int MaterialItem1TypeId = 0;
    private int MaterialItem2TypeId = 0;

    // 翅膀限制信息
    private string Str_TargetLevel = string.Empty;
    private string Str_NeedFeatherLevel = string.Empty;
    // 羽毛数量
    private int need_Feather = 0;
    // 羽毛ID
    private int need_FeatherID = 0;
    // 羽灵
    private int need_FeatherEx = 0;
    // 金币
    private int need_Coin = 0;
    /// <summary>
    /// Set by WingStatisticalCont when the previous wing is equipped, and cleared when any material
    /// is short. LevelUp sends the upgrade only while it is true; otherwise it opens the one-click
    /// dialog.
    /// </summary>
    private bool ConfirmLevelUp = false;

    public InterSource.NetLoaderAnimation mLoader;
    /// <summary>
    /// Animation for the current wing, pending or loaded. drawWing polls it on every tick until it
    /// yields a sprite collection.
    /// </summary>
    InterSource.DisplayAnim WingAnim = null;
    /// <summary>
    /// Set by the first SelectWingTarget and not cleared anywhere here, so drawWing keeps animating
    /// from then on.
    /// </summary>
    private bool LoadWing = false;
    /// <summary>
    /// Makes drawWing blank the previews and start a new load on its next tick. drawWing clears it
    /// as soon as the load starts.
    /// </summary>
    private bool ReLoadWing = false;
    /// <summary>
    /// Icon ID parsed from the selected wing's definition. drawWing uses it to name the animation
    /// loaded on tab 0.
    /// </summary>
    private int WingIconID = 0;
    /// <summary>
    /// Total seconds drawWing has accumulated. Frames advance until mTick passes this value, so one
    /// slow frame plays several animation steps.
    /// </summary>
    float Sp_time = 0.0f;
    //帧
    float mTick = 0.0f;


    // 羽毛
    public GameObject Res_FeatherItem;
    public Transform FeatherItemPanel;
    private UIPanel FeatherItemPanelObj;
    public UILabel SynthesisNumLabel;
    public UILabel FeatherMateriallabel1;
    public UILabel FeatherMateriallabel2;
    public UILabel FeatherMateriallabel3;
    public UILabel FeatherMateriallabel4;
    public UITexture FeatherMaterialTexture1;
    public UITexture FeatherMaterialTexture2;
    public UITexture FeatherMaterialTexture3;
    public UITexture FeatherMaterialTexture4;
    public GameObject FeatherUpSprite;
    public GameObject FeatherDownSprite;
    public Transform FeatherSelectSprite;
    // 目标细节
    private string Str_TargetFeatherLevel = string.Empty;
    private string Str_NeedFeatherLevel_Feather = string.Empty;
    /// <summary>
    /// Feather selected on tab 1. It is -1 until InitFeather selects 10847, and Synthesis refuses
    /// to send while it is -1.
    /// </summary>
    private int TargetFeatherTypeID = -1;
    /// <summary>
    /// True when the bag holds at least three of the feather one grade below the target. Synthesis
    /// and SynthesisEX only send while it holds.
    /// </summary>
    private bool ConfirmSynthesis = false;
    private List<WingItem> FeatherItemArr = new List<WingItem>();
    // 玩家羽毛包统计
    private Dictionary<int, int> FeatherNum = new Dictionary<int, int>();

    public List<WingRefineStoneItem> RefineStoneList = new List<WingRefineStoneItem>();
    public List<WingRefineInfoItem> RefineAttrList = new List<WingRefineInfoItem>();
    private string Wing_Refine_Path = "Json/Wing/wing_refine";

    private string Refining_Stone_Path = "Json/Wing/refine_stone_compose";
    /// <summary>
    /// Stone colour codes 1 to 7 as they appear in the compose data. Each value selects one of the
    /// seven info lists and one of the seven row lists below.
    /// </summary>
    private enum RefineType
    {
        red = 1,
        orange,
        yellow,
        green,
        cyan,
        blue,
        purple
    }
    /// <summary>
    /// Compose entries grouped by colour in HaddleData, then registered in RefineStoneInfoDic under
    /// that colour.
    /// </summary>
    private List<WingRefineStoneInfo> RefineStoneInfoList1 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList2 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList3 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList4 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList5 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList6 = new List<WingRefineStoneInfo>();
    private List<WingRefineStoneInfo> RefineStoneInfoList7 = new List<WingRefineStoneInfo>();
    public List<WingRefineStoneItem> CostItemList = new List<WingRefineStoneItem>();

    /// <summary>
    /// Parent row for each colour, kept so RefleshItemCount can update that colour's total after a
    /// compose.
    /// </summary>
    private Dictionary<int, RefineStoneItemParant> RefineStoneItemParentDic = new Dictionary<int, RefineStoneItemParant>();
    private List<RefineStoneItem> RefineStoneItemList1 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList2 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList3 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList4 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList5 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList6 = new List<RefineStoneItem>();
    private List<RefineStoneItem> RefineStoneItemList7 = new List<RefineStoneItem>();
    /// <summary>
    /// Every child row of every colour. It is used to highlight the selection by name, and when it
    /// is non-empty HaddleData treats the list as already built.
    /// </summary>
    private List<RefineStoneItem> AllRefineStoneItemList = new List<RefineStoneItem>();

    /// <summary>
    /// Colour to compose entries. HaddleData fills it with Add, which throws on a repeated key, so
    /// it has to be empty whenever HaddleData reaches that point; ClearItem empties it on a
    /// rebuild.
    /// </summary>
    private Dictionary<int, List<WingRefineStoneInfo>> RefineStoneInfoDic = new Dictionary<int, List<WingRefineStoneInfo>>();

    // 炼化成功
    private GameObject WingLevelUpEffect1;
    private GameObject WingLevelUpEffect2;
    private GameObject WingLevelUpEffect3;
    /// <summary>
    /// Type of the equipped wing shown on the refine tab, 0 when the wing slot is empty. drawWing
    /// loads its animation when PanelStat is 2.
    /// </summary>
    private int PreRefineWingId = 0;
    private int WingRefineLevel = 0;
    public tk2dSprite PreRefiningtWing;
    public Transform TargetWingLoading2;
    public UILabel WingRefineLevelLabel;
    public UILabel WingLevelLabel;
    public UILabel WingNameLevelLabel;
    /// <summary>
    /// Set by a refine reply and cleared once a child stone row is created. HaddleData rebuilds an
    /// already-built stone list only while it is true.
    /// </summary>
    private bool IsRefineSuccess = false;


    public WingRefineStoneItem TargetItem;
    public WingRefineStoneItem CostItem1;
    public WingRefineStoneItem CostItem2;
    public WingRefineStoneItem CostItem3;
    public WingRefineStoneItem LuckyItem;
    public UIGrid ItemGrid;
    public GameObject RefineStoneParentPrefab;
    public RefineStoneItem RefineStoneItemPrefab;
    /// <summary>
    /// Stone chosen in the compose list. OnClickCompose sends this ID, and the compose reply
    /// redraws the choice from the stored colour, name and rate.
    /// </summary>
    private int PreSelectTargetId = 0;
    private int PreSelectTargetColor;
    private string PreSelectTargetName;
    /// <summary>
    /// 1 while a lucky item is placed and 0 otherwise. It is sent with the compose request and
    /// shown as a 100% rate.
    /// </summary>
    private int IsUseLuckyItem = 0;
    /// <summary>
    /// Type ID that is counted and shown as the lucky item.
    /// </summary>
    private int LuckyItemId = 140071;
    /// <summary>
    /// Base success rate of the selected stone. It is shown again when the lucky item is removed or
    /// runs out.
    /// </summary>
    private int PreLuckyValue = 0;
    public UITexture LuckyItemTex;
    public UILabel ComposeAddSuccessLabel;
    public GameObject AllLuckPanel;
    public List<UITexture> AllLuckTex = new List<UITexture>();
    /// <summary>
    /// Lucky items in the bag, as last counted by SetLuckyItemTex or RefleshChildCountDone.
    /// Luck_Click and UseLuck1 offer the item only when this is above 0.
    /// </summary>
    private int LuckyItemCount = 0;
    public UIPanel UIGridPanel;
    /// <summary>
    /// Vertical step between stone rows. A row is placed at offest * index, so index 2 gives y -130
    /// before the grid repositions it.
    /// </summary>
    private int offest = -65;
    /// <summary>
    /// Row counter shared by parent and child rows. It starts at -1, so the first parent row gets
    /// index 0.
    /// </summary>
    private int index = -1;


    /// <summary>
    /// Registers the refine reply (6405) and compose reply (6406) handlers only while the object is
    /// enabled. OnDisable removes the same two handlers, so the two methods must be kept in step.
    /// </summary>
    private void OnEnable()
    {
        AFEngine.MsgDispatch.AddListener(6405, UpdataWingRefinePanel);
        AFEngine.MsgDispatch.AddListener(6406, UpdataRefineStoneComposePanel);
    }

    private void OnDisable()
    {
        AFEngine.MsgDispatch.RemoveListener(6405, UpdataWingRefinePanel);
        AFEngine.MsgDispatch.RemoveListener(6406, UpdataRefineStoneComposePanel);
    }

	// Use this for initialization
    void Awake()
    {
        // Sets the visibility of tabs 2 and 3 before the first frame. If the refine data arrives
        // later, Update reveals the tabs then.
        ShowState();
    }
	/// <summary>
	/// Requests every missing wing and feather definition plus the two currency items, then builds
	/// both lists, records the highest wing owned and starts the JSON load. The UIPanel lookups
	/// come after the lists are built; the initial feather selection of 10847 does not scroll, so
	/// they are not needed until later.
	/// </summary>
	void Start () {
	    //进来锁定翅膀和羽毛
		int WingType = 0;
		string TempWingTypeNum = String.Empty;
		// Builds the wing type IDs 310001 to 310013 from "3100" plus the two-digit i + 1; for
		// example, i = 5 gives "310006". In the same pass it asks for the feather definitions
		// 10846 to 10858 that are not cached yet.
		for(int i=0;i<13;i++){
			TempWingTypeNum = (i+1<10) ? "0"+(i+1):(i+1).ToString();
			int.TryParse("3100"+TempWingTypeNum,out WingType);
			if(!Global.mInterClient.mItemDesp2.ContainsKey(WingType)){Global.mInterClient.GetItemDesp(WingType,String.Empty);}
            if (!Global.mInterClient.mItemDesp2.ContainsKey(10846 + i)) { Global.mInterClient.GetItemDesp(10846+i, String.Empty); }
		}
		if(!Global.mInterClient.mItemDesp2.ContainsKey(10898)){Global.mInterClient.GetItemDesp(10898, String.Empty);}//羽灵
        Global.mInterClient.GetItemDesp(19057, String.Empty);//金币

		// Shared animation loader that drawWing asks for wing animations.
		mLoader = DisplayMap.mAnimLoader;

        InitWing();
		InitFeather();
		
		// Records the highest wing owned before any selection, so SelectWingTarget can mark
		// targets above it as not activated.
		WingActivating();
        WingItemPanelobj = WingItemPanel.GetComponent<UIPanel>();
        FeatherItemPanelObj = FeatherItemPanel.GetComponent<UIPanel>();
        Global.mInterClient.IconTalk("chibang", string.Empty, "100");//更新翅膀
		// Captured here, before the first Update calls drawWing, because drawWing and
		// CloseFastLevel reset sprites to this collection.
		tk2dSpriteDefault = FastLevelTexture.Collection;

        WingInfoLoader.Instance.StartNetLoadJsonFile();
	}
	
	// Update is called once per frame
	void Update () {
        // Tabs 2 and 3 stay hidden until the character has refine attributes with a level of 0 or
        // more. This check runs every frame until that happens, then the flag turns it off.
        if (!isShowRefineAndCompose)
        {
            if (Global.mInterClient.mMainCharacter.mWingRefineAttributes != null)
            {
                if (Global.mInterClient.mMainCharacter.mWingRefineAttributes.mRefineLevel >= 0)
                {
                    buttonList[2].transform.parent.gameObject.SetActive(true);
                    buttonList[3].transform.parent.gameObject.SetActive(true);
                    isShowRefineAndCompose = true;
                }
            }
        }

        drawWing ();
		// While loading, each spinner turns 25 degrees every 0.04 seconds, which is about 25 steps
		// or 625 degrees a second. When loading ends, the spinners are hidden.
		if(WingLoading){
			LoadingTime += Time.deltaTime;
			if(LoadingTime >= 0.04f){
				if(!TargetWingLoading.gameObject.activeSelf){TargetWingLoading.gameObject.SetActive(true);}
				if(!TargetWingLoading1.gameObject.activeSelf){TargetWingLoading1.gameObject.SetActive(true);}
                if (!TargetWingLoading2.gameObject.activeSelf) { TargetWingLoading2.gameObject.SetActive(true); }
				LoadingTime = 0f;
				TargetWingLoading.transform.Rotate(new Vector3(0f,0f,25f));
				TargetWingLoading1.transform.Rotate(new Vector3(0f,0f,25f));
                TargetWingLoading2.transform.Rotate(new Vector3(0f, 0f, 25f));
			}
		}else{
			if(TargetWingLoading.gameObject.activeSelf){TargetWingLoading.gameObject.SetActive(false);}
			if(TargetWingLoading1.gameObject.activeSelf){TargetWingLoading1.gameObject.SetActive(false);}
            if (TargetWingLoading2.gameObject.activeSelf) { TargetWingLoading2.gameObject.SetActive(false); }
		}
		// Arrow visibility follows the list offset. Below -40 only the down arrow shows, above the
		// upper bound only the up arrow shows, and in between both show. The upper bound is 400
		// for the wing list and 460 for the feather list.
		if(WingPanel.activeSelf){
			if(WingItemPanel.localPosition.y < -40f){
				if(WingUpSprite.activeSelf){WingUpSprite.SetActive(false);}
				if(!WingDownSprite.activeSelf){WingDownSprite.SetActive(true);}
			}else if(WingItemPanel.localPosition.y > 400f){
				if(WingDownSprite.activeSelf){WingDownSprite.SetActive(false);}
				if(!WingUpSprite.activeSelf){WingUpSprite.SetActive(true);}
			}else{
				if(!WingDownSprite.activeSelf){WingDownSprite.SetActive(true);}
				if(!WingUpSprite.activeSelf){WingUpSprite.SetActive(true);}
			}
		}else{
			if(FeatherItemPanel.localPosition.y < -40f){
				if(FeatherUpSprite.activeSelf){FeatherUpSprite.SetActive(false);}
				if(!FeatherDownSprite.activeSelf){FeatherDownSprite.SetActive(true);}
			}else if(FeatherItemPanel.localPosition.y > 460f){
				if(FeatherDownSprite.activeSelf){FeatherDownSprite.SetActive(false);}
				if(!FeatherUpSprite.activeSelf){FeatherUpSprite.SetActive(true);}
			}else{
				if(!FeatherDownSprite.activeSelf){FeatherDownSprite.SetActive(true);}
				if(!FeatherUpSprite.activeSelf){FeatherUpSprite.SetActive(true);}
			}
		}

    }

    /// <summary>
    /// Shows tabs 2 and 3 when the refine level is 0 or more and hides them when it is negative.
    /// With no refine attributes yet, it leaves both tabs as they were set in the scene.
    /// </summary>
    void ShowState()
    {
        if (Global.mInterClient.mMainCharacter.mWingRefineAttributes != null)
        {
            if (Global.mInterClient.mMainCharacter.mWingRefineAttributes.mRefineLevel >= 0)
            {
                buttonList[2].transform.parent.gameObject.SetActive(true);
                buttonList[3].transform.parent.gameObject.SetActive(true);
                isShowRefineAndCompose = true;
            }
            else
            {
                buttonList[2].transform.parent.gameObject.SetActive(false);
                buttonList[3].transform.parent.gameObject.SetActive(false);
            }
        }
       
    }

    /// <summary>
    /// Takes the URL of an icon that has loaded. Every wing row, feather row or waiting material
    /// slot whose path equals that URL reloads the bytes and gets a new material. Rows are matched
    /// by the same "data/i/" + icon + ".jpg" path used when they were built, so that pattern must
    /// stay the same in every place.
    /// </summary>
    public void Update_WingIcon(string url){
		string UrlStr = String.Empty;
		for(int i=0;i<WingItemArr.Count;i++){
			UrlStr = "data/i/"+WingItemArr[i].ItemIconID+".jpg";
			if(UrlStr == url){
				byte[] Icon = Global.netload.LoadData(UrlStr, UIMsgType.WINGPANEL_ICONLOAD);
				if(Icon != null){
					Texture2D tex = Global.byte2texture(Icon);
					if(tex != null){
						Material mat = new Material(Item_Shader);
						mat.mainTexture = tex;
						WingItemArr[i].ItemTexture.material = mat;
						WingItemArr[i].ItemTexture.transform.localScale = new Vector3(85f,85f,1f);
						tex = null;
					}
				}
			}
		}
		
		for(int i=0;i<FeatherItemArr.Count;i++){
			UrlStr = "data/i/"+FeatherItemArr[i].ItemIconID+".jpg";
			if(UrlStr == url){
				byte[] Icon = Global.netload.LoadData(UrlStr, UIMsgType.WINGPANEL_ICONLOAD);
				if(Icon != null){
					Texture2D tex = Global.byte2texture(Icon);
					if(tex != null){
						Material mat = new Material(Item_Shader);
						mat.mainTexture = tex;
						FeatherItemArr[i].ItemTexture.material = mat;
						FeatherItemArr[i].ItemTexture.transform.localScale = new Vector3(85f,85f,1f);
						tex = null;
					}
				}
			}
		}
		// Filled slots stay in WaitIcon; only SelectWingTarget clears the map.
		foreach(UITexture key in WaitIcon.Keys){
			string WaitIconURL = WaitIcon[key];
			if(url == WaitIconURL){
				byte[] Icon = Global.netload.LoadData(url, UIMsgType.WINGPANEL_ICONLOAD);
				if(Icon != null){
					Texture2D tex = Global.byte2texture(Icon);
					if(tex != null){
						Material mat = new Material(Item_Shader);
						mat.mainTexture = tex;
						key.material = mat;
						key.transform.localScale = new Vector3(85f,85f,1f);
						tex = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits two seconds, then tries to fill a row from its definition: name, icon ID, count label
	/// and texture. If the definition or the icon bytes are still missing, it starts a fresh copy
	/// of itself, so each row keeps one retry pending until both exist. ItemType 0 scales the icon
	/// to 90, and any other value scales it to 75.
	/// </summary>
	IEnumerator UpdateItemDesp(WingItem wingItem, int typeid, int ItemType){
		yield return new WaitForSeconds(2f);
		string IconID =string.Empty;
		lock(Global.mInterClient.mItemDesp2){
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeid)){
				IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                wingItem.ItemLabelName = Global.mInterClient.mItemDesp2[typeid].mName;
				wingItem.ItemIconID = IconID; 
				byte[] Icon_byte = Global.netload.LoadData("data/i/"+IconID+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
				if(wingItem.ItemLabel != null){
					if(FeatherNum.ContainsKey(typeid)){
						wingItem.ItemLabel.text = wingItem.ItemLabelName+"([29c300]"+FeatherNum[typeid]+"[-])";
					}else{
						wingItem.ItemLabel.text = wingItem.ItemLabelName+"([29c300]"+0+"[-])";
					}
				}
		  	    if(Icon_byte != null){
					Texture2D des = Global.byte2texture(Icon_byte);
			  		if(des != null){
               	 		Material mat = new Material(Item_Shader);
                 		mat.mainTexture = des;
						wingItem.ItemTexture.material = mat;
						if(ItemType == 0){
							wingItem.ItemTexture.transform.localScale = new Vector3(90f,90f,1f);
						}else{
							wingItem.ItemTexture.transform.localScale = new Vector3(75f,75f,1f);
						}
						des = null;
			  		}
		  	    }else{
			  		StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
		  	    }
			}else{
				StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
			}
		}
		//更新翅膀羽毛数量（接收到定义之后）
		if(typeid == 10847 && TargetFeatherTypeID == 10847){
			SelectFeatherTarget("10847");//修复翅膀无法默认选择二级翅膀羽毛的问题
		}
	}

	/// <summary>
	/// Takes data messages chosen by Type: 0 is the cost table, 1 is an upgrade taking effect, 2 is
	/// a feather bag change, and 3 is the one-click price. Types 0 and 1 target the wing after the
	/// equipped one, or the equipped one itself at 310013 and above. They scroll the list toward it
	/// and move the NextWingStat marker onto that row.
	/// </summary>
	public void RefreshData(int Type , string msg){
		switch (Type)
		{
		case 0:
			//---------------任务数据--------------
			string[] ParamStr_PortionList = msg.Split( new Char[]{'?'},StringSplitOptions.RemoveEmptyEntries);//划分剧情任务数据和Help信息
			// Only the text before the first '?' is used. Each ';' part is split on '#' and every
			// field is appended in order, so "a#b;c#d?x" adds a, b, c and d.
			ParamStr_PortionList = ParamStr_PortionList[0].Split( new Char[]{';'},StringSplitOptions.RemoveEmptyEntries);//划分炼化任务和羽化任务数据
			for(int i=0;i<ParamStr_PortionList.Length;i++){
				string[] ParamStrArr = ParamStr_PortionList[i].Split( new Char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
				for(int j=0;j<ParamStrArr.Length;j++){
					WingParamArr.Add(ParamStrArr[j]);
				}
			}

			if(LevelUpId == -1){
				NextWingStat.gameObject.SetActive(false);
				int WingType = 310002;
				lock(Global.mInterClient.mMainCharacter.mItems){
					if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62)){//翅膀槽
						InterMsg.InterItem mWingItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
						if(mWingItem != null){
							int scrollOffset = 0;
							// Below 310013 the next wing is the target. With 310005 equipped,
							// 310006 is selected and the list scrolls (310006 - 310002) * 50 = 200
							// units, reduced so y does not pass 424. The clip range moves the same
							// amount the other way, so the clipped area stays put on screen while
							// the content moves.
							if(mWingItem.mTypeID < 310013){
								SelectWingTarget((mWingItem.mTypeID+1).ToString());
								scrollOffset = (mWingItem.mTypeID+1-310002)*50;
								if(WingItemPanel.transform.localPosition.y + scrollOffset > 424f){
									scrollOffset = (int)(424f-WingItemPanel.transform.localPosition.y);
								}
								WingItemPanel.transform.localPosition += new Vector3(0f,scrollOffset,0f);
								WingItemPanelobj.clipRange-= new Vector4(0f,scrollOffset,0f,0f);
								WingType = mWingItem.mTypeID+1;
							}else{
								SelectWingTarget(mWingItem.mTypeID.ToString());
								scrollOffset = (mWingItem.mTypeID-310002)*50;
								if(WingItemPanel.transform.localPosition.y + scrollOffset > 424f){
									scrollOffset = (int)(424f-WingItemPanel.transform.localPosition.y);
								}
								WingItemPanel.transform.localPosition += new Vector3(0f,scrollOffset,0f);
								WingItemPanelobj.clipRange-= new Vector4(0f,scrollOffset,0f,0f);
								WingType = mWingItem.mTypeID;
							}
						}
					}else{
						SelectWingTarget("310002");
					}
				}
				// SelectWingTarget has already run WingTargetParam for this same wing, so
				// WingLevelUpConfirm checks against this target's costs.
				for(int i=0;i<WingItemArr.Count;i++){
					if(WingItemArr[i].ItemTypeID == WingType){
						NextWingStat.transform.parent = WingItemArr[i].gameObject.transform;
						NextWingStat.transform.localPosition = new Vector3(16.3f,17f,-3f);
						if(WingLevelUpConfirm(WingType)){
							NextWingStat.mainTexture = NextWingStatConfirm;
						}else{
							NextWingStat.mainTexture = NextWingStatUnConfirm;
						}
						NextWingStat.gameObject.SetActive(true);
					}
				}
			}
			break;
		// WingActivating runs first so that the activation mark drawn by SelectWingTarget counts
		// the new wing.
		case 1:
			//---------------升级激活--------------
			WingActivating();
			int WingType1 = 310002;
			NextWingStat.gameObject.SetActive(false);
			lock(Global.mInterClient.mMainCharacter.mItems){
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62)){//翅膀槽
					InterMsg.InterItem mWingItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
					if(mWingItem != null){
						if(mWingItem.mTypeID < 310013){
							SelectWingTarget((mWingItem.mTypeID+1).ToString());
							int scrollOffset = (mWingItem.mTypeID+1-310002)*50;
							if(WingItemPanel.transform.localPosition.y + scrollOffset > 424f){
								scrollOffset = (int)(424f-WingItemPanel.transform.localPosition.y);
							}
							WingItemPanel.transform.localPosition += new Vector3(0f,scrollOffset,0f);
							WingItemPanelobj.clipRange-= new Vector4(0f,scrollOffset,0f,0f);
							WingType1 = mWingItem.mTypeID+1;
						}else{
							SelectWingTarget(mWingItem.mTypeID.ToString());
							int scrollOffset = (mWingItem.mTypeID-310002)*50;
							if(WingItemPanel.transform.localPosition.y + scrollOffset > 424f){
								scrollOffset = (int)(424f-WingItemPanel.transform.localPosition.y);
							}
							WingItemPanel.transform.localPosition += new Vector3(0f,scrollOffset,0f);
							WingItemPanelobj.clipRange-= new Vector4(0f,scrollOffset,0f,0f);
							WingType1 = mWingItem.mTypeID;
						}
					}
				}else{
					// With no wing equipped, the current target is selected again so its labels
					// and costs are redrawn.
					SelectWingTarget(TargetWingTypeID.ToString());
				}
			}
			for(int i=0;i<WingItemArr.Count;i++){
				if(WingItemArr[i].ItemTypeID == WingType1){
					NextWingStat.transform.parent = WingItemArr[i].gameObject.transform;
					NextWingStat.transform.localPosition = new Vector3(16.3f,17f,-3f);
					if(WingLevelUpConfirm(WingType1)){
						NextWingStat.mainTexture = NextWingStatConfirm;
					}else{
						NextWingStat.mainTexture = NextWingStatUnConfirm;
					}
					NextWingStat.gameObject.SetActive(true);
				}
			}
			break;
		// Counting comes before reselecting, so the material colours and the synthesis count use
		// the new bag contents.
		case 2:
			//---------------羽毛数据--------------
			FeatherStatisticalCont();
			//更新选择对象信息
			SelectFeatherTarget(TargetFeatherTypeID.ToString());
			break; 
		case 3:
			//---------------立即完成数据--------------
			string[] ParamStrArr_YB = msg.Split( new Char[]{'?'},StringSplitOptions.RemoveEmptyEntries);
			ParamStrArr_YB = ParamStrArr_YB[0].Split( new Char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
			int.TryParse(ParamStrArr_YB[0],out needYuanBao);
            if (needYuanBao <= 0)
            {
                FastLevelNeedYuanBao.text = "[fbc501]0[-] 兑换翅膀材料一键升级";
            }
            else
            {
                FastLevelNeedYuanBao.text = "[fbc501]" + needYuanBao + "[-] 兑换翅膀材料一键升级";
            }
			FastTagetName = ParamStrArr_YB[1];
			int.TryParse(ParamStrArr_YB[2],out FastLevelKey);
			break;
		}
	}
	
	#region 翅膀相关
	/// <summary>
	/// Builds twelve rows for wings 310002 to 310013, 100 units apart starting at y 161; the fourth
	/// row (i = 3) sits at -139. Each row is given SelectWingTarget as its function name and its
	/// type ID as its message. A row whose definition or icon is not ready gets an UpdateItemDesp
	/// retry, and a missing definition also skips the icon load for now.
	/// </summary>
	private void InitWing(){
		float rowStep = -100f; 
		string url = String.Empty;
		for(int i=0; i<12; i++){
			int key = 310002 + i;
			GameObject go = Instantiate(Res_WingItem) as GameObject;
			go.transform.parent = WingItemPanel;
			go.transform.localPosition = new Vector3(0,161f + (rowStep * i),-1);
			go.transform.localScale=new Vector3(1f,1f,1f);
			WingItem wingItem = go.GetComponent<WingItem>();
			wingItem.target = gameObject;
			wingItem.functionName = "SelectWingTarget";
			wingItem.Msg = key.ToString();
			wingItem.ItemTypeID = key;
			WingItemArr.Add(wingItem);
			lock(Global.mInterClient.mItemDesp2)
            {
				if(Global.mInterClient.mItemDesp2.ContainsKey(key)){
					url = ToolsID2String.tran(Global.mInterClient.mItemDesp2[key].mIconID);
					wingItem.ItemLabelName = Global.mInterClient.mItemDesp2[key].mName;
					wingItem.ItemIconID = url;
				}else{
					url = key.ToString();
					wingItem.ItemIconID = url;
					StartCoroutine(UpdateItemDesp(wingItem,key,0));
					continue;
				}
				
				byte[] Icon_byte = Global.netload.LoadData("data/i/"+url+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
				if(Icon_byte != null){
					Texture2D des = Global.byte2texture(Icon_byte);
					if(des != null)
					{
						Material mat = new Material(Item_Shader);
						mat.mainTexture = des;
						wingItem.ItemTexture.material = mat;
						wingItem.ItemTexture.transform.localScale = new Vector3(90f,90f,1f);
						des = null;
					}
	            }else{
	            	StartCoroutine(UpdateItemDesp(wingItem,key,0));
	            }
			}
		}
	}

    /// <summary>
    /// 选择翅膀
    /// </summary>
    /// <param name="strMsg"></param>
    public void SelectWingTarget(string strMsg){
        // Selection is locked while the one-click upgrade dialog is open, so the cost shown there
        // keeps matching its target, and until the cost table that WingTargetParam reads arrives.
        if(FastLevel.activeSelf || WingParamArr.Count == 0){return;}
		// Makes strMsg the upgrade target. WingTargetParam loads the costs first, because the
		// marker test, the material slots and WingStatisticalCont all read them. The method then
		// highlights and scrolls to the row, sets the activation sprite, and fills the stat labels
		// and the three material slots: previous wing, required feather and 19057. Text that does
		// not parse becomes type 0.
		int TargetType = 0;
		#region 点击翅膀菜单
		int.TryParse(strMsg,out TargetType);
		string url = String.Empty;
		// Raising both flags makes drawWing blank the preview and load the new wing's animation on
		// its next tick.
		LoadWing = true;ReLoadWing = true;
		TargetWingTypeID = TargetType;
		WaitIcon.Clear();
		WingTargetParam();

		// A coroutine can be stopped by name only if it was started by name, as RefreshItemDesp
		// always is. This ends any retry left over from an earlier target.
		StopCoroutine("RefreshItemDesp");

		// The marker is not moved here. It only changes texture when the target has a row, and
		// stays on the row where RefreshData placed it.
		for(int i=0;i<WingItemArr.Count;i++){
			if(WingItemArr[i].ItemTypeID == TargetWingTypeID){
				if(WingLevelUpConfirm(TargetWingTypeID)){
					NextWingStat.mainTexture = NextWingStatConfirm;
				}else{
					NextWingStat.mainTexture = NextWingStatUnConfirm;
				}
				NextWingStat.gameObject.SetActive(true);
			}
		}

		#region 切换目标高亮
		for(int i=0;i<WingItemArr.Count;i++){
			if(WingItemArr[i].Msg == strMsg){
				SelectSprite.parent = WingItemArr[i].gameObject.transform;
				SelectSprite.transform.localPosition = new Vector3(0f,0f,-2f);
				SelectSprite.gameObject.SetActive(true);break;
			}
		}
		
		// Targets above 310003 scroll to (id - 310004) * 100, so 310007 moves the list to y 300.
		// Lower targets leave the list where it is.
		if(TargetWingTypeID > 310003 && TargetWingTypeID < 310029){
			float scrollTarget = (TargetWingTypeID-310004)*100;
			// By name, so the move toward an earlier selection stops instead of pulling against this one.
			StopCoroutine("MoveWingItems");
			StartCoroutine("MoveWingItems", scrollTarget);
		}
		#endregion
		
		TargetLevel.text = Str_TargetLevel;
		LevelLevel.text = TargetLevel.text;
		// Compares the target with the highest wing WingActivating saved under this character's
		// name. PlayerPrefs returns 0 when nothing was saved, which marks every wing as not
		// activated.
		if(TargetWingTypeID > PlayerPrefs.GetInt("WingActivatingLevel_" + Global.mInterClient.mMainCharacter.mName)){
			WingActivatingStat.spriteName = "weijihuo";
		}else{
			WingActivatingStat.spriteName = "yijihuo";
		}
		
		lock(Global.mInterClient.mItemDesp2){
			if(Global.mInterClient.mItemDesp2.ContainsKey(TargetType)){
				InterMsg.InterItemDef itemDesp = Global.mInterClient.mItemDesp2[TargetType];
				if(itemDesp != null){
					Attacks.text = itemDesp.mDCMax.ToString();
					Magic.text = itemDesp.mMCMax.ToString();
					Taoism.text = itemDesp.mSCMax.ToString();
					Life.text = itemDesp.mMaxHp.ToString();
					AttacksDefense.text = itemDesp.mACMax.ToString();
					MagicDefense.text = itemDesp.mMACMax.ToString();
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID)){
						itemDesp = Global.mInterClient.mItemDesp2[TargetWingTypeID];
						url = ToolsID2String.tran(itemDesp.mIconID);
						int.TryParse(url,out WingIconID);
						TargetName.text = WingNameHander(Global.mInterClient.mItemDesp2[TargetWingTypeID].mName);
						LevelName.text = TargetName.text;
					}
					// The previous wing is the first material and its label starts red.
					// WingStatisticalCont turns it white when that wing is equipped, and LevelUp
					// uses this colour as its check that the wing is equipped.
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID-1)){
						itemDesp = Global.mInterClient.mItemDesp2[TargetWingTypeID-1];
						url = ToolsID2String.tran(itemDesp.mIconID);
						WingMateriallabel1.text = itemDesp.mName;
						WingMateriallabel1.color = Color.red;
					}else{
						url = (TargetWingTypeID-1).ToString();
					}
					// The slots are keyed by type ID, so the three IDs must differ for Add to
					// succeed. Feathers 10847 to 10858, wings from 310001 and 19057 never collide.
					Dictionary<int,UITexture> info = new Dictionary<int, UITexture> ();
			    	info.Add(TargetWingTypeID-1,MaterialTexture1);
			    	info.Add(need_FeatherID,MaterialTexture2);
	                info.Add(19057, MaterialTexture3);
					MaterialItem1TypeId = TargetWingTypeID-1;
					MaterialItem2TypeId = need_FeatherID;
			    	foreach(int key in info.Keys){
				    	if(Global.mInterClient.mItemDesp2.ContainsKey(key)){
					    	itemDesp = Global.mInterClient.mItemDesp2[key];
					    	url = ToolsID2String.tran(itemDesp.mIconID);
					    	if(key == TargetWingTypeID){
	                            WingMateriallabel1.text = Global.mInterClient.mItemDesp2[TargetWingTypeID - 1].mName;
							}
				    	}else{
							// A slot without a definition loses its material, so it does not keep
							// showing the previous target's icon.
							info[key].material = null;
							continue;
				    	}
				    	byte[] Icon_byte = Global.netload.LoadData("data/i/"+url+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
				    	if(Icon_byte != null){
					    	Texture2D des = Global.byte2texture(Icon_byte);
					    	if(des != null)
					   	    {
								Material mat = new Material(Item_Shader);
								mat.mainTexture = des;
								info[key].material = mat;
								info[key].transform.localScale = new Vector3(85f,85f,1f);
								des = null;
					   	 	}
				    	}else{
				    		// Icon bytes are not in yet, so the slot is parked in WaitIcon until
				    		// Update_WingIcon receives this URL.
				    		WaitIcon[info[key]] = "data/i/"+url+".jpg";
				    	}
			    	}
				}
			}else{
				// Without the target's definition nothing above can be filled. The definition is
				// requested and RefreshItemDesp repeats the whole selection once it exists.
				Global.mInterClient.GetItemDesp(TargetType,String.Empty);
				StartCoroutine("RefreshItemDesp");
			}
		}
		// This runs even when the definition was missing, so the material texts follow the new
		// costs straight away.
		WingStatisticalCont();
		#endregion
	}

    /// <summary>
    /// 待定义加载后重试
    /// </summary>
    /// <returns></returns>
	IEnumerator RefreshItemDesp(){
		// Checks every two seconds whether the target's definition has arrived, then runs the
		// whole selection again. It is always started by name so that SelectWingTarget can stop
		// it.
		yield return new WaitForSeconds(2f);
		lock(Global.mInterClient.mItemDesp2){
			if(Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID)){
				SelectWingTarget(TargetWingTypeID.ToString());
			}else{
				StartCoroutine("RefreshItemDesp");
			}
		}
	}
	
	
	/// <summary>
	/// 翅膀属性参数
	/// </summary>
	private void WingTargetParam(){
		// Sets the costs for TargetWingTypeID from WingParamArr. For wing 310002 + k, the coin
		// cost is entry 2k and need_FeatherEx is entry 2k + 1, so 310005 reads entries 6 and 7;
		// the feather is 10847 + k and LevelUpId is 1102 + k. Each target needs one feather except
		// 310013, which needs 50. Any other ID keeps the previous target's values, and
		// WingParamArr must hold at least 2k + 2 entries.
		switch(TargetWingTypeID)
		{
			case 310002:
				need_Feather = 1;
				int.TryParse(WingParamArr[1],out need_FeatherEx);
				int.TryParse(WingParamArr[0],out need_Coin);
				Str_TargetLevel = "【二级】";Str_NeedFeatherLevel = "二级";
				need_FeatherID = 10847;
				LevelUpId = 1102;
				break;
			case 310003:
				need_Feather = 1;
				int.TryParse(WingParamArr[3],out need_FeatherEx);
				int.TryParse(WingParamArr[2],out need_Coin);
				Str_TargetLevel = "【三级】";Str_NeedFeatherLevel = "三级";
				need_FeatherID = 10848;
				LevelUpId = 1103;
				break;
			case 310004:
				need_Feather = 1;
				int.TryParse(WingParamArr[5],out need_FeatherEx);
				int.TryParse(WingParamArr[4],out need_Coin);
				Str_TargetLevel = "【四级】";Str_NeedFeatherLevel = "四级";
				need_FeatherID = 10849;
				LevelUpId = 1104;
				break;
			case 310005:
				need_Feather = 1;
				int.TryParse(WingParamArr[7],out need_FeatherEx);
				int.TryParse(WingParamArr[6],out need_Coin);
				Str_TargetLevel = "【五级】";Str_NeedFeatherLevel = "五级";
				need_FeatherID = 10850;
				LevelUpId = 1105;
				break;
			case 310006:
				need_Feather = 1;
				int.TryParse(WingParamArr[9],out need_FeatherEx);
				int.TryParse(WingParamArr[8],out need_Coin);
				Str_TargetLevel = "【六级】";Str_NeedFeatherLevel = "六级";
				need_FeatherID = 10851;
				LevelUpId = 1106;
				break;
			case 310007:
				need_Feather = 1;
				int.TryParse(WingParamArr[11],out need_FeatherEx);
				int.TryParse(WingParamArr[10],out need_Coin);
				Str_TargetLevel = "【七级】";Str_NeedFeatherLevel = "七级";
				need_FeatherID = 10852;
				LevelUpId = 1107;
				break;
			case 310008:
				need_Feather = 1;
				int.TryParse(WingParamArr[13],out need_FeatherEx);
				int.TryParse(WingParamArr[12],out need_Coin);
				Str_TargetLevel = "【八级】";Str_NeedFeatherLevel = "八级";
				need_FeatherID = 10853;
				LevelUpId = 1108;
				break;
			case 310009:
				need_Feather = 1;
				int.TryParse(WingParamArr[15],out need_FeatherEx);
				int.TryParse(WingParamArr[14],out need_Coin);
				Str_TargetLevel = "【九级】";Str_NeedFeatherLevel = "九级";
				need_FeatherID = 10854;
				LevelUpId = 1109;
				break;
			case 310010:
				need_Feather = 1;
				int.TryParse(WingParamArr[17],out need_FeatherEx);
				int.TryParse(WingParamArr[16],out need_Coin);
				Str_TargetLevel = "【十级】";Str_NeedFeatherLevel = "十级";
				need_FeatherID = 10855;
				LevelUpId = 1110;
				break;
			case 310011:
				need_Feather = 1;
				int.TryParse(WingParamArr[19],out need_FeatherEx);
				int.TryParse(WingParamArr[18],out need_Coin);
				Str_TargetLevel = "【十一级】";Str_NeedFeatherLevel = "十一级";
				need_FeatherID = 10856;
				LevelUpId = 1111;
				break;
			case 310012:
				need_Feather = 1;
				int.TryParse(WingParamArr[21],out need_FeatherEx);
				int.TryParse(WingParamArr[20],out need_Coin);
				Str_TargetLevel = "【十二级】";Str_NeedFeatherLevel = "十二级";
				need_FeatherID = 10857;
				LevelUpId = 1112;
				break;
			case 310013:
				need_Feather = 50;
				int.TryParse(WingParamArr[23],out need_FeatherEx);
				int.TryParse(WingParamArr[22],out need_Coin);
				Str_TargetLevel = "【十三级】";Str_NeedFeatherLevel = "凤凰";
				need_FeatherID = 10858;
				LevelUpId = 1113;
				break;
		}
	}
	
	/// <summary>
	/// 升级确认
	/// </summary>
	/// <returns><c>true</c>, if level up confirm was winged, <c>false</c> otherwise.</returns>
	/// <param name="WingId">Wing identifier.</param>
	private bool WingLevelUpConfirm(int WingId){
		// Returns true only when the wing slot holds WingId - 1, the bag (positions 0 to 99) plus
		// the wing slot hold need_Feather of need_FeatherID and need_FeatherEx of type 19057, and
		// money reaches need_Coin. The need_ values are the ones WingTargetParam last set, so
		// callers select WingId before asking. An empty wing slot returns false at once.
		bool isConfirm = false;
		int FeatherCount = 0;
		int FeatherEx = 0;
		InterMsg.InterItem itemDesp = null;
		lock(Global.mInterClient.mMainCharacter.mItems){
			if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62)){//翅膀槽
				itemDesp = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
				if(itemDesp.mTypeID != (WingId-1)){return isConfirm;}
			}else{return isConfirm;}
		}
		lock(Global.mInterClient.mMainCharacter.mItems){
			foreach(InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values){
				itemDesp = item;
				if(itemDesp != null){
					// Stacks are counted by mZipNum, so two stacks of 3 make 6.
					if((itemDesp.mPosition >=0 && itemDesp.mPosition < 100) || itemDesp.mPosition == -62){
						switch(itemDesp.mTypeID){
						case 10846:
						case 10847:
						case 10848:
						case 10849:
						case 10850:
						case 10851:
						case 10852:
						case 10853:
						case 10854:
						case 10855:
						case 10856:
						case 10857:
						case 10858:
						case 10898:
							if(itemDesp.mTypeID == need_FeatherID){
								FeatherCount += itemDesp.mZipNum;
							}
							break;
						case 19057:
							FeatherEx += itemDesp.mZipNum;
							break;
						}
						if((itemDesp.mTypeID == WingId-1) && itemDesp.mPosition == -62){
							isConfirm = true;
						}
					}
				}
			}
		}
		if(FeatherCount < need_Feather || Global.mInterClient.mMainCharacter.mGameMoney < need_Coin || FeatherEx < need_FeatherEx){
			isConfirm = false;
		}
		return isConfirm;
	}
	
	/// <summary>
	/// Recounts the required feather and the type 19057 items for the current target, and colours
	/// each material label white when the need is met and red when it is short. The "have/need"
	/// text, such as "0/1" followed by the level and the feather word, appears only while the
	/// previous-wing label is white; otherwise only the name is shown. ConfirmLevelUp becomes true
	/// when the previous wing is equipped and false at any shortfall.
	/// </summary>
	private void WingStatisticalCont(){
		int FeatherCount = 0;
		int FeatherEx = 0;
		lock(Global.mInterClient.mMainCharacter.mItems){
			foreach(InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values){
				InterMsg.InterItem itemDesp = item;
				if(itemDesp != null){
					if((itemDesp.mPosition >=0 && itemDesp.mPosition < 100) || itemDesp.mPosition == -62){
						// Switches on the type ID as text. It covers the same feather IDs as
						// WingLevelUpConfirm, without 10898.
						switch(itemDesp.mTypeID.ToString()){
						case "10846":
						case "10847":
						case "10848":
						case "10849":
						case "10850":
						case "10851":
						case "10852":
						case "10853":
						case "10854":
						case "10855":
						case "10856":
						case "10857":
						case "10858":
							if(itemDesp.mTypeID == need_FeatherID){
								FeatherCount += itemDesp.mZipNum;
							}
							break;
						case "19057":
							FeatherEx += itemDesp.mZipNum;
							break;
						}
						if((itemDesp.mTypeID == (TargetWingTypeID-1)) && itemDesp.mPosition == -62){
							ConfirmLevelUp = true;
							WingMateriallabel1.color = Color.white;
						}
					}
				}
			}
		}
		if(FeatherCount >= need_Feather){
			WingMateriallabel2.text = Str_NeedFeatherLevel+"羽毛";WingMateriallabel2.color = Color.white;
		}else{
			if(WingMateriallabel1.color == Color.white){
				WingMateriallabel2.text = FeatherCount+"/"+need_Feather+Str_NeedFeatherLevel+"羽毛";
			}else{
				WingMateriallabel2.text = Str_NeedFeatherLevel+"羽毛";
			}
			WingMateriallabel2.color = Color.red;ConfirmLevelUp = false;
		}

		if(FeatherEx >= need_FeatherEx){
			WingMateriallabel3.text = "羽灵";WingMateriallabel3.color = Color.white;
		}else{
			if(WingMateriallabel1.color == Color.white){
				WingMateriallabel3.text = FeatherEx+"/"+need_FeatherEx+"羽灵";
			}else{
				WingMateriallabel3.text = "羽灵";
			}
			WingMateriallabel3.color = Color.red;ConfirmLevelUp = false;
		}

		if(Global.mInterClient.mMainCharacter.mGameMoney >= need_Coin){
			WingMateriallabel4.text = "金币";WingMateriallabel4.color = Color.white;
		}else{
			if(WingMateriallabel1.color == Color.white){
				WingMateriallabel4.text = Global.mInterClient.mMainCharacter.mGameMoney+"/"+need_Coin+"金币";
			}else{
				WingMateriallabel4.text = "金币";
			}
			WingMateriallabel4.color = Color.red;ConfirmLevelUp = false;
		}
		LevelUpButton.spriteName = "up";
	}
	
	/// <summary>
	/// Plays the selected wing animation at one step per mGap (0.09 s). Sp_time gathers real time
	/// and the loop runs until mTick passes it, so a first frame of 0.2 s steps at 0, 0.09 and 0.18
	/// and leaves mTick at 0.27. On ReLoadWing it blanks all three previews and picks the animation
	/// by tab: the wing's icon ID on tab 0, or the equipped wing on tab 2, where 310013 loads
	/// "in/310028" and an empty slot stops the spinner.
	/// </summary>
	private void drawWing(){
		if(LoadWing){
			#region 加载翅膀
			Sp_time += Time.deltaTime;
			while (mTick < Sp_time)
			{
				if(ReLoadWing){
					TargetWing.Collection = tk2dSpriteDefault;
					TargetWing.SetSprite("default");
					TargetWing1.Collection = tk2dSpriteDefault;
					TargetWing1.SetSprite("default");
                    PreRefiningtWing.Collection = tk2dSpriteDefault;
                    PreRefiningtWing.SetSprite("default");

					WingLoading = true;
					WingAnim = null;
					string url = String.Empty;
					if(PanelStat == 0)
					{
						url = "in/" + WingIconID.ToString();
					}
					else if(PanelStat == 2)
					{
                        if (PreRefineWingId == 310013)
                        {
                            url = "in/310028";
                        }
                        else {
                            url = "in/" + PreRefineWingId.ToString();
                        }
					    if(PreRefineWingId == 0){
						    WingLoading = false;
					    }
					}
					ReLoadWing = false;
					WingAnim = mLoader.LoadAnim(url, false);
				}
				
				if(WingAnim != null)
				{
					tk2dSpriteCollectionData data = WingAnim.GetGameObject();
					if(data != null)
					{
						WingLoading = false;
						if(TargetWing.Collection != data){
							TargetWing.Collection = data;
						}
						if(TargetWing1.Collection != data){
							TargetWing1.Collection = data;
						}
                        if (PreRefiningtWing.Collection != data)
                        {
                            PreRefiningtWing.Collection = data;
                        }
						TargetWing.SetSprite(WingmFrame.ToString());
						TargetWing1.SetSprite(WingmFrame.ToString());
                        PreRefiningtWing.SetSprite(WingmFrame.ToString());
						// A visible one-click preview that still holds the blank collection gets
						// the loaded collection on this tick and starts showing frames on the next
						// one.
						if(FastLevelTexture.gameObject.activeSelf && FastLevelTexture.Collection != tk2dSpriteDefault){

							FastLevelTexture.SetSprite(WingmFrame.ToString());
						}else if(FastLevelTexture.gameObject.activeSelf && FastLevelTexture.Collection == tk2dSpriteDefault){
							FastLevelTexture.Collection = data;
						}
						// Frames run 1 to 14, then wrap back to 1.
						WingmFrame ++;
						if(WingmFrame > 14)
							WingmFrame = 1;
					}
				}
				mTick += mGap;
			}
			#endregion
		}
	}
	
	/// <summary>
	/// 一键升级
	/// </summary>
	private void LevelUp(){
		// Does nothing while the one-click dialog is open. If the previous wing is not equipped
		// (first material label not white), it explains why for this level and stops; for 1113
		// with 310013 already equipped, it reports the top level. Otherwise it either sends
		// LevelUpId and plays the effect when ConfirmLevelUp holds, or opens the one-click dialog
		// with the preview and YuanBao balance and sends request 101.
		if(FastLevel.activeSelf){return;}
		if(LevelUpId == -1){Global.Alert("请选择升级对象！！！");return;}
		if(WingMateriallabel1.color != Color.white){
			switch(LevelUpId){
			case 1102: Global.Alert("需要装备一级翅膀！！！");break;
			case 1113:
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62)){
					lock(Global.mInterClient.mMainCharacter.mItems){
						InterMsg.InterItem item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
						if(item.mTypeID == 310013){Global.Alert("你已装备最高级翅膀！！！");}
						else{Global.Alert("需要装备上一级翅膀！！！");}
					}
				}else{Global.Alert("需要装备上一级翅膀！！！");}
				break;
			default: 
				Global.Alert("需要装备上一级翅膀！！！");
				break;
			}
			return;
		}
		if(ConfirmLevelUp){
			Global.mInterClient.IconTalk("chibang", String.Empty, LevelUpId.ToString());
			// Only one effect exists at a time: the old one is destroyed before the new one is
			// spawned.
			if(WingLevelUpEffect != null){
				Destroy(WingLevelUpEffect);
			}
			WingLevelUpEffect = Instantiate(Res_WingLevelUpEffect) as GameObject;
			WingLevelUpEffect.transform.parent = WingPanel.transform;
            WingLevelUpEffect.transform.localPosition = new Vector3(-137f, -70f, -3f);
			WingLevelUpEffect.transform.localScale=new Vector3(40.7f,40.7f,40.7f);
            audio.Play();
		}else{
			FastLevel.SetActive(true);
			// Copying the main preview's collection lets drawWing animate the dialog preview
			// without a second load.
			FastLevelTexture.Collection = TargetWing.Collection;
			FastLevelTexture.gameObject.SetActive(true);
			FastLevelYuanBao.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
			FastLevelTarget.text = Str_TargetLevel+LevelName.text;
			Global.mInterClient.IconTalk("chibang", String.Empty, "101");
		}
	}
	
	/// <summary>
	/// Sends the one-click offer code. It does nothing until a code has arrived, and it closes the
	/// dialog before any alert. If the YuanBao balance is below the price, for example 200 against
	/// 300, it stops with a top-up message.
	/// </summary>
	private void YuanBaoLevelUp(){
		if(FastLevelKey == 0){return;}
		CloseFastLevel();
		if(Global.mInterClient.mMainCharacter.mVCoin < needYuanBao){
			Global.Alert("亲~一键升级成"+FastTagetName+"需要元宝"+needYuanBao+"，元宝不足啦，咱去充值吧！");
			return;
		}
		if(WingLevelUpEffect != null){
			Destroy(WingLevelUpEffect);
		}
		WingLevelUpEffect = Instantiate(Res_WingLevelUpEffect) as GameObject;
		WingLevelUpEffect.transform.parent = WingPanel.transform;
		WingLevelUpEffect.transform.localPosition = new Vector3(-137f,-70f,-3f);
		WingLevelUpEffect.transform.localScale=new Vector3(40.7f,40.7f,40.7f);
        audio.Play();
		Global.mInterClient.IconTalk("chibang", String.Empty, FastLevelKey.ToString());
		FastLevelKey = 0;
	}
	
	/// <summary>
	/// Resets the dialog preview to the blank collection and hides it, and empties the price,
	/// balance and target texts so a later opening never shows stale values.
	/// </summary>
	private void CloseFastLevel(){
        FastLevel.SetActive(false);
        FastLevelTexture.Collection = tk2dSpriteDefault;
        FastLevelTexture.SetSprite("default");
        FastLevelTexture.gameObject.SetActive(false);
        FastLevelNeedYuanBao.text = String.Empty;
        FastLevelYuanBao.text = String.Empty;
        FastLevelTarget.text = String.Empty;
	}
	
	/// <summary>
	/// Sends a message through Global.mUIReceive asking it to open the top-up panel.
	/// </summary>
	void reloads(){
		InterSource.Msgparam para = new InterSource.Msgparam();
		para.msgType = UIMsgType.OPENCHONGZHIPANEL;
		Global.mUIReceive.SendMessage("uiToui", para);
	}
	
	/// <summary>
	/// Removes the level tags "(1级)" to "(13级)" from a name, so "Name(5级)" becomes "Name". The
	/// parentheses are part of each pattern, so "(1级)" never matches inside "(11级)". A null or
	/// empty name is returned unchanged.
	/// </summary>
	private string WingNameHander(string desp){
		if(!string.IsNullOrEmpty(desp)){
			for(int i=1;i<14;i++){
				desp = desp.Replace("("+i+"级)",string.Empty);
			}
		}
		return desp;
	}

    /// <summary>  
    /// 记录玩家激活最高翅膀  
    /// </summary>   
   	private void WingActivating(){
		// Finds the highest type ID between 310001 and 310019 among all the character's items in
		// any position, and saves it under the character's name, or 0 when there is none.
		// SelectWingTarget reads this value to draw the activation mark.
		int WingValue = 0;
		lock(Global.mInterClient.mMainCharacter.mItems){
			foreach(InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values){
				InterMsg.InterItem itemDesp = item;
				if(itemDesp.mTypeID>310000 && itemDesp.mTypeID<310020 && itemDesp.mTypeID > WingValue){
					WingValue = itemDesp.mTypeID;
				}
			}
		}
		PlayerPrefs.SetInt("WingActivatingLevel_"+Global.mInterClient.mMainCharacter.mName,WingValue);
   	}
	
	/// <summary>
	/// Slot 0 tips the previous wing, slot 1 the required feather, and slots 2 and 3 fixed IDs. A
	/// failed TryParse leaves slot at 0, so non-numeric text shows the slot 0 tip; numbers outside
	/// 0 to 3 show nothing.
	/// </summary>
	public void WingTip(string materialSlot)
	{
		int slot = -1;
		int.TryParse(materialSlot, out slot);
		switch(slot)
		{
		case 0:
			WingTips(MaterialItem1TypeId);
			break;
		case 1:
			WingTips(MaterialItem2TypeId);
			break;
		case 2:
			WingTips(19057);
			break;
		case 3:
			WingTips(19000);
			break;
		}
	}

	/// <summary>
	/// The panel is opened before Init fills it with the type.
	/// </summary>
	private void WingTips(int typeId){
        itemTipPanel.Tip_Click();
        itemTipPanel.Init(null, typeId, string.Empty, 0, -1);
	}
	
	/// <summary>
	/// Scrolls the wing list 15 units a frame toward target, moving the clip range the other way,
	/// and stops once y is within 10 units of target; from 0 to 300 this takes 20 frames. Any
	/// SpringPanel is destroyed first so its spring cannot pull the list back during the move.
	/// </summary>
	IEnumerator MoveWingItems(float target){
		bool moving = true;
		if((WingItemPanel.transform.localPosition.y < target + 10f && WingItemPanel.transform.localPosition.y >= target)||
		(WingItemPanel.transform.localPosition.y > target - 10f && WingItemPanel.transform.localPosition.y < target)){
			moving = false;
		}else{
			SpringPanel sp = WingItemPanel.GetComponent<SpringPanel>();
			if(sp != null){
				Destroy(sp);
			}
		}
		while (moving)
		{
			if(WingItemPanel.transform.localPosition.y > target){
				WingItemPanel.transform.localPosition-= new Vector3(0f,15f,0f);
				WingItemPanelobj.clipRange+= new Vector4(0f,15f,0f,0f);
			}else{
				WingItemPanel.transform.localPosition+= new Vector3(0f,15f,0f);
				WingItemPanelobj.clipRange-= new Vector4(0f,15f,0f,0f);
			}
			
			if((WingItemPanel.transform.localPosition.y < target + 10f && WingItemPanel.transform.localPosition.y >= target)||
			(WingItemPanel.transform.localPosition.y > target - 10f && WingItemPanel.transform.localPosition.y < target)){
				moving = false;
			}
			yield return false;
		}
	}
	#endregion
	#region 羽毛相关
	/// <summary>
	/// Current animation frame in drawWing, from 1 to 14.
	/// </summary>
	private int WingmFrame = 1;
	/// <summary>
	/// Seconds per animation step in drawWing.
	/// </summary>
	float mGap = 0.09f;

	/// <summary>
	/// Counts the bag first so the row labels can show amounts. It then builds eleven rows for
	/// feathers 10847 to 10857, 100 units apart from y 171; 10846 and 10858 get no row. A
	/// definition or icon that is not ready is retried by UpdateItemDesp with the smaller 75 scale,
	/// and 10847 is selected by default.
	/// </summary>
	private void InitFeather(){
		float rowStep = -100f; 
		string url = String.Empty;

    	FeatherStatisticalCont();
		for(int i=1; i<12; i++){
			int key = 10846 + i;
			GameObject go = Instantiate(Res_FeatherItem) as GameObject;
			go.transform.parent = FeatherItemPanel;
			go.transform.localPosition = new Vector3(0,171f + (rowStep * (i-1)),-1);
			go.transform.localScale=new Vector3(1f,1f,1f);
			WingItem wingItem = go.GetComponent<WingItem>();
			wingItem.target = gameObject;
			wingItem.functionName = "SelectFeatherTarget";
			wingItem.Msg = key.ToString();
			wingItem.ItemTypeID = key;
			FeatherItemArr.Add(wingItem);
			
			lock(Global.mInterClient.mItemDesp2){
				if(Global.mInterClient.mItemDesp2.ContainsKey(key)){
					url = ToolsID2String.tran(Global.mInterClient.mItemDesp2[key].mIconID);
					wingItem.ItemLabelName = Global.mInterClient.mItemDesp2[key].mName;
					wingItem.ItemLabel.text = wingItem.ItemLabelName+"([29c300]"+0+"[-])";
					wingItem.ItemIconID = url;
				}else{
					url = key.ToString();
					wingItem.ItemIconID = url;
					StartCoroutine(UpdateItemDesp(wingItem,key,1));
					continue;
				}
				if(FeatherNum.ContainsKey(key)){
					wingItem.ItemLabel.text = wingItem.ItemLabelName+"([29c300]"+FeatherNum[key]+"[-])";
				}
				
				byte[] Icon_byte = Global.netload.LoadData("data/i/"+url+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
				if(Icon_byte != null){
					Texture2D des = Global.byte2texture(Icon_byte);
					if(des != null)
					{
						Material mat = new Material(Item_Shader);
						mat.mainTexture = des;
						wingItem.ItemTexture.material = mat;
						wingItem.ItemTexture.transform.localScale = new Vector3(75f,75f,1f);
						des = null;
					}
				}else{
					StartCoroutine(UpdateItemDesp(wingItem,key,1));
				}
			}
		}
		SelectFeatherTarget("10847");//默认红色羽毛
	}

	/// <summary>
	/// Shows how the target feather is made from three of the grade below: slot 4 holds the target
	/// and slots 1 to 3 the lower feather. With n lower feathers in the bag the count reads n / 3,
	/// so 7 gives 2. The labels turn red from the third down, so holding 2 reddens only the third.
	/// 10846 is rejected because nothing lies below it.
	/// </summary>
	private void SelectFeatherTarget(string strMsg){
		if(strMsg == "10846"){return;}
		int TargetType = 0;
		int.TryParse(strMsg,out TargetType);
		string url = String.Empty;
		TargetFeatherTypeID = TargetType;
		FeatherStatisticalCont();
		StopCoroutine("FeatherWaitItemDef");
		#region 切换目标高亮
		for(int i=0;i<FeatherItemArr.Count;i++){
			if(FeatherItemArr[i].Msg == strMsg){
				FeatherSelectSprite.parent = FeatherItemArr[i].gameObject.transform;
				FeatherSelectSprite.transform.localPosition = new Vector3(0f,0f,-2f);
				FeatherSelectSprite.gameObject.SetActive(true);break;
			}
		}
		
		// Targets 10848 to 10855 scroll to (id - 10848) * 80, so 10850 moves the list to y 160.
		if(TargetFeatherTypeID > 10847 && TargetFeatherTypeID < 10856){
			float scrollTarget = (TargetFeatherTypeID-10848)*80;
			// By name, so the move toward an earlier selection stops instead of pulling against this one.
			StopCoroutine("MoveFeatherItems");
			StartCoroutine("MoveFeatherItems", scrollTarget);
		}
		#endregion
		lock(Global.mInterClient.mItemDesp2){
			if(Global.mInterClient.mItemDesp2.ContainsKey(TargetType)){
				InterMsg.InterItemDef itemDesp = Global.mInterClient.mItemDesp2[TargetType];
				if(itemDesp != null){
					if(Global.mInterClient.mItemDesp2.ContainsKey(TargetFeatherTypeID)){
						itemDesp = Global.mInterClient.mItemDesp2[TargetFeatherTypeID];
						url = ToolsID2String.tran(itemDesp.mIconID);
						FeatherMateriallabel4.text = Global.mInterClient.mItemDesp2[TargetFeatherTypeID].mName;
					}else{
						url = TargetFeatherTypeID.ToString();
					}
					byte[] Icong_byte = Global.netload.LoadData("data/i/"+url+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
					if(Icong_byte != null){
						Texture2D desc = Global.byte2texture(Icong_byte);
					    if(desc != null)
					    {
							Material mat = new Material(Item_Shader);
							mat.mainTexture = desc;
							FeatherMaterialTexture4.material = mat;
							FeatherMaterialTexture4.transform.localScale = new Vector3(85f,85f,1f);
							desc = null;
						}
			    	}
				}
				// The material is the feather one grade lower than the target.
				TargetType--;
				if(!Global.mInterClient.mItemDesp2.ContainsKey(TargetType)){
					// Without the lower definition the method stops here, so the colours and the
					// count keep their previous state until FeatherWaitItemDef retries.
					StartCoroutine("FeatherWaitItemDef");
					return;
				}else{
					itemDesp = Global.mInterClient.mItemDesp2[TargetType];
					if(itemDesp != null){
						if(Global.mInterClient.mItemDesp2.ContainsKey(TargetType)){
							url = ToolsID2String.tran(itemDesp.mIconID);
							FeatherMateriallabel1.text = Global.mInterClient.mItemDesp2[TargetType].mName;
							FeatherMateriallabel2.text = Global.mInterClient.mItemDesp2[TargetType].mName;
							FeatherMateriallabel3.text = Global.mInterClient.mItemDesp2[TargetType].mName;
						}else{
							url = TargetFeatherTypeID.ToString();
						}
						byte[] Icong_byte = Global.netload.LoadData("data/i/"+url+".jpg",UIMsgType.WINGPANEL_ICONLOAD);
						if(Icong_byte != null){
							Texture2D desc = Global.byte2texture(Icong_byte);
							if(desc != null)
							{
								Material mat = new Material(Item_Shader);
								mat.mainTexture = desc;
								FeatherMaterialTexture1.material = mat;
								FeatherMaterialTexture2.material = mat;
								FeatherMaterialTexture3.material = mat;
								FeatherMaterialTexture1.transform.localScale = new Vector3(85f,85f,1f);
								FeatherMaterialTexture2.transform.localScale = new Vector3(85f,85f,1f);
								FeatherMaterialTexture3.transform.localScale = new Vector3(85f,85f,1f);
								desc = null;
							}
						}
					}
					
					// All three labels are reset to white before they are reddened again from the
					// new count.
					ConfirmSynthesis = false;
					FeatherMateriallabel1.color = Color.white;
					FeatherMateriallabel2.color = Color.white;
					FeatherMateriallabel3.color = Color.white;
					if(!FeatherNum.ContainsKey(TargetType)){
						SynthesisNumLabel.text = "（可合成[29c300]0[-]次）";
						FeatherMateriallabel1.color = Color.red;
						FeatherMateriallabel2.color = Color.red;
						FeatherMateriallabel3.color = Color.red;
					}else{
						if(FeatherNum[TargetType] < 3){
							FeatherMateriallabel3.color = Color.red;
							if(FeatherNum[TargetType] < 2){
								FeatherMateriallabel2.color = Color.red;
								if(FeatherNum[TargetType] < 1){
									FeatherMateriallabel1.color = Color.red;
								}
							}
							SynthesisNumLabel.text = "（可合成[29c300]0[-]次）";
						}else{
							ConfirmSynthesis = true;
							int SynthesisNum = FeatherNum[TargetType]/3;
							SynthesisNumLabel.text = "（可合成[29c300]"+SynthesisNum+"[-]次）";
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Retries the current feather selection after two seconds. It is started by name so
	/// SelectFeatherTarget can stop a pending one.
	/// </summary>
	IEnumerator FeatherWaitItemDef(){
		yield return new WaitForSeconds(2f);
		SelectFeatherTarget(TargetFeatherTypeID.ToString());
	}

	/// <summary>
	/// Rebuilds FeatherNum from bag stacks only (positions 0 to 99, not the wing slot) of types
	/// 10846 to 10857, then writes each row's count. Known keys are set to 0 rather than removed,
	/// so a feather that has been used up stays listed with 0. The keys are copied to a list first
	/// so the dictionary is not written while its Keys are being enumerated.
	/// </summary>
	private void FeatherStatisticalCont(){
		InterMsg.InterItem itemDesp = null;

    	List<int> KeysList = new List<int>(FeatherNum.Keys);
    	for(int i=0;i<KeysList.Count;i++){
    		FeatherNum[KeysList[i]] = 0;
    	}
    	
		lock(Global.mInterClient.mMainCharacter.mItems){
			foreach(InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values){
				itemDesp = item;
				if(itemDesp != null){
					if(itemDesp.mPosition >=0 && itemDesp.mPosition < 100){
						switch(itemDesp.mTypeID){
						case 10846:
						case 10847:
						case 10848:
						case 10849:
						case 10850:
						case 10851:
						case 10852:
						case 10853:
						case 10854:
						case 10855:
						case 10856:
						case 10857:
						if(FeatherNum.ContainsKey(itemDesp.mTypeID)){
							FeatherNum[itemDesp.mTypeID] += itemDesp.mZipNum;
						}else{
							FeatherNum[itemDesp.mTypeID] = itemDesp.mZipNum;
						}
							break;
						}
					}
				}
			}
		}

		for(int i=0;i<FeatherItemArr.Count;i++){
			if(FeatherNum.ContainsKey(FeatherItemArr[i].ItemTypeID)){
				FeatherItemArr[i].ItemLabel.text = FeatherItemArr[i].ItemLabelName+"([29c300]"+FeatherNum[FeatherItemArr[i].ItemTypeID]+"[-])";
			}else{
				FeatherItemArr[i].ItemLabel.text = FeatherItemArr[i].ItemLabelName+"([29c300]"+0+"[-])";
			}
		}
	}

	/// <summary>
	/// The request code is id - 10847 + 1001, so 10850 sends 1004. It is sent only while
	/// ConfirmSynthesis holds.
	/// </summary>
	private void Synthesis(){
		if(TargetFeatherTypeID == -1){Global.Alert("请选择合成对象！！！");return;}
		if(ConfirmSynthesis){
            Global.mInterClient.IconTalk("chibang", String.Empty, (TargetFeatherTypeID - 10847 + 1001).ToString());
		}else{
			Global.Alert("合成所需羽毛不足！！！");
		}
	}

	/// <summary>
	/// Same code as Synthesis with "1" in front, so 10850 sends "11004".
	/// </summary>
	private void SynthesisEX(){
		if(TargetFeatherTypeID == -1){Global.Alert("请选择合成对象！！！");return;}
		if(ConfirmSynthesis){
			Global.mInterClient.IconTalk("chibang", String.Empty, "1"+(TargetFeatherTypeID-10847+1001).ToString());
		}else{
			Global.Alert("合成所需羽毛不足！！！");
		}
	}

	/// <summary>
	/// Same stepping as MoveWingItems, applied to the feather list and its clip range.
	/// </summary>
	IEnumerator MoveFeatherItems(float target){
		bool moving = true;
		if((FeatherItemPanel.transform.localPosition.y < target + 10f && FeatherItemPanel.transform.localPosition.y >= target)||
		   (FeatherItemPanel.transform.localPosition.y > target - 10f && FeatherItemPanel.transform.localPosition.y < target)){
			moving = false;
		}else{
			SpringPanel sp = FeatherItemPanel.GetComponent<SpringPanel>();
			if(sp != null){
				Destroy(sp);
			}
		}
		while (moving)
		{
			if(FeatherItemPanel.transform.localPosition.y > target){
				FeatherItemPanel.transform.localPosition-= new Vector3(0f,15f,0f);
				FeatherItemPanelObj.clipRange+= new Vector4(0f,15f,0f,0f);
			}else{
				FeatherItemPanel.transform.localPosition+= new Vector3(0f,15f,0f);
				FeatherItemPanelObj.clipRange-= new Vector4(0f,15f,0f,0f);
			}
			
			if((FeatherItemPanel.transform.localPosition.y < target + 10f && FeatherItemPanel.transform.localPosition.y >= target)||
			   (FeatherItemPanel.transform.localPosition.y > target - 10f && FeatherItemPanel.transform.localPosition.y < target)){
				moving = false;
			}
			yield return false;
		}
	}
	#endregion

    #region 炼化翅膀界面
    /// <summary>
    /// Fills the refine tab from the character's refine attributes: the level label and up to eight
    /// attribute rows, matched by position. Costs come from the next level's entry, or from the
    /// current one at the top level: level 3 of 10 reads key 4, and level 10 reads key 10. It then
    /// loads the equipped wing for the preview and fills up to seven stone rows with bag count
    /// against required count. With no wing equipped, the stone rows are left as they were.
    /// </summary>
    private void RefleshWingRefineAttr()
    {
        if (Global.mInterClient.mMainCharacter.mWingRefineAttributes != null)
        {
            WingRefineLevelLabel.text = Global.mInterClient.mMainCharacter.mWingRefineAttributes.mRefineLevel.ToString();
            for (int i = 0; i < RefineAttrList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        RefineAttrList[i].SetData("生命", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mHP);
                        break;
                    case 1:
                        RefineAttrList[i].SetData("攻击", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mAttack);
                        break;
                    case 2:
                        RefineAttrList[i].SetData("魔防", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mMac);
                        break;
                    case 3:
                        RefineAttrList[i].SetData("物防", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mAc);
                        break;
                    case 4:
                        RefineAttrList[i].SetData("闪避", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mDod);
                        break;
                    case 5:
                        RefineAttrList[i].SetData("精确", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mAcc);
                        break;
                    case 6:
                        RefineAttrList[i].SetData("暴击", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mCr);
                        break;
                    case 7:
                        RefineAttrList[i].SetData("幸运", Global.mInterClient.mMainCharacter.mWingRefineAttributes.mLuck);
                        break;
                    default:
                        break;
                }
            }
        }

        int refineLevel = 0;
        if (Global.mInterClient.mMainCharacter.mWingRefineAttributes != null)
        {
            refineLevel = Global.mInterClient.mMainCharacter.mWingRefineAttributes.mRefineLevel;
        }

        WingRefineInfo info = null;
        if (refineLevel == WingInfoLoader.Instance.WingRefineDic.Count)
        {
            info = WingInfoLoader.Instance.GetWingRefineInfoBykey(refineLevel);
        }
        else
        {
            info = WingInfoLoader.Instance.GetWingRefineInfoBykey(refineLevel + 1);
        }
        // Without an entry for that level, the preview and stone rows are not touched.
        if (info == null)
        {

            Debug.LogError("not find the level data by WingRefineInfo");
            return;
        }
        PreRefineWingId = GetPlayerBodyWing();
        // With PreRefineWingId set, this makes drawWing load the equipped wing, since ChangePanel
        // has already set PanelStat to 2.
        ReLoadWing = true;
        if (PreRefineWingId != 0)
        {
            Global.mInterClient.GetItemDesp(PreRefineWingId, string.Empty);
            StartCoroutine(GetPreWingName());
            for (int i = 0; i < RefineStoneList.Count; i++)
            {
                int count = 0;
                switch (i)
                {
                    case 0:
                        count = GetBagItemCountById(info.mItem1_Id);
                        RefineStoneList[i].SetData(info.mItem1_Id, count, info.mItem1_Count, info.mItem1_Name);
                        break;
                    case 1:
                        count = GetBagItemCountById(info.mItem2_Id);
                        RefineStoneList[i].SetData(info.mItem2_Id, count, info.mItem2_Count, info.mItem2_Name);
                        break;
                    case 2:
                        count = GetBagItemCountById(info.mItem3_Id);
                        RefineStoneList[i].SetData(info.mItem3_Id, count, info.mItem3_Count, info.mItem3_Name);
                        break;
                    case 3:
                        count = GetBagItemCountById(info.mItem4_Id);
                        RefineStoneList[i].SetData(info.mItem4_Id, count, info.mItem4_Count, info.mItem4_Name);
                        break;
                    case 4:
                        count = GetBagItemCountById(info.mItem5_Id);
                        RefineStoneList[i].SetData(info.mItem5_Id, count, info.mItem5_Count, info.mItem5_Name);
                        break;
                    case 5:
                        count = GetBagItemCountById(info.mItem6_Id);
                        RefineStoneList[i].SetData(info.mItem6_Id, count, info.mItem6_Count, info.mItem6_Name);
                        break;
                    case 6:
                        count = GetBagItemCountById(info.mItem7_Id);
                        RefineStoneList[i].SetData(info.mItem7_Id, count, info.mItem7_Count, info.mItem7_Name);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Filling waits until WingInfoLoader reports that the refine data has loaded.
    /// </summary>
    private void InitWingRefinePanel()
    {
        StartCoroutine(WaitLoadDoneSetData());
    }

    IEnumerator WaitLoadDoneSetData()
    {
        // Polls once per frame.
        while (WingInfoLoader.Instance.GetLoadState() == false)
        {
            yield return null;
        }
        RefleshWingRefineAttr();
    }

    /// <summary>
    /// Type of the item in the wing slot, or 0 when the slot is empty.
    /// </summary>
    private int GetPlayerBodyWing()
    {
        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
        {//翅膀槽
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                InterMsg.InterItem wingItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
                return wingItem.mTypeID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sums the stack sizes of one type over bag positions 0 to 99. Equipped items are not counted,
    /// and the result is 0 when there are none.
    /// </summary>
    private int GetBagItemCountById(int id)
    {
        int count = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterMsg.InterItem itemDesp = item;
                if (itemDesp != null)
                {
                    if (itemDesp.mPosition >=0 && itemDesp.mPosition < 100)
                    {
                        if (itemDesp.mTypeID == id)
                        {
                            count += itemDesp.mZipNum;
                        }
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The request is blocked at the top level, where the refine level equals the number of refine
    /// entries.
    /// </summary>
    public void OnClickWingRefine()
    {
        if (Global.mInterClient.mMainCharacter.mWingRefineAttributes.mRefineLevel == WingInfoLoader.Instance.WingRefineDic.Count)
        {
            Global.Alert("你的翅膀炼化等级已达到满级！");
            return;
        }
        Global.mInterClient.ReqWingRefine();
    }

    /// <summary>
    /// Handler for 6405. It marks a refine success so HaddleData rebuilds the stone list next time,
    /// refreshes the refine tab, and plays a larger effect on the refine panel in place of any
    /// earlier one.
    /// </summary>
    private void UpdataWingRefinePanel(object Msg)
    {
        IsRefineSuccess = true;
        RefleshWingRefineAttr();
        if (WingLevelUpEffect1 != null)
        {
            Destroy(WingLevelUpEffect1);
        }
        WingLevelUpEffect1 = Instantiate(Res_WingLevelUpEffect) as GameObject;
        WingLevelUpEffect1.transform.parent = RefiningPanel.transform;
        WingLevelUpEffect1.transform.localPosition = new Vector3(20, -70f, -3f);
        WingLevelUpEffect1.transform.localScale = new Vector3(80.7f, 80.7f,80.7f);
        audio.Play();
    }

    /// <summary>
    /// Checks every second until the equipped wing's definition exists, then shows its name.
    /// </summary>
    IEnumerator GetPreWingName()
    {
        yield return new WaitForSeconds(1f);
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(PreRefineWingId))
            {
                ShowWingName(PreRefineWingId);
            }
            else
            {
                StartCoroutine(GetPreWingName());
            }
        }
    }

    /// <summary>
    /// Shows the wing name without its level tag, plus level text for 310001 to 310013. Any other
    /// ID leaves the level label as it was.
    /// </summary>
    private void ShowWingName(int id)
    {
        InterMsg.InterItemDef itemDesp = Global.mInterClient.mItemDesp2[id];
        if (itemDesp != null)
        {
            WingNameLevelLabel.text = WingNameHander(Global.mInterClient.mItemDesp2[id].mName);
            switch (id)
            {
                case 310001:
                    WingLevelLabel.text = "【一级】";
                    return;
                case 310002:
                    WingLevelLabel.text = "【二级】";
                    return;
                case 310003:
                    WingLevelLabel.text = "【三级】";
                    return;
                case 310004:
                    WingLevelLabel.text = "【四级】";
                    return;
                case 310005:
                    WingLevelLabel.text = "【五级】";
                    return;
                case 310006:
                    WingLevelLabel.text = "【六级】";
                    return;
                case 310007:
                    WingLevelLabel.text = "【七级】";
                    return;
                case 310008:
                    WingLevelLabel.text = "【八级】";
                    return;
                case 310009:
                    WingLevelLabel.text = "【九级】";
                    return;
                case 310010:
                    WingLevelLabel.text = "【十级】";
                    return;
                case 310011:
                    WingLevelLabel.text = "【十一级】";
                    return;
                case 310012:
                    WingLevelLabel.text = "【十二级】";
                    return;
                case 310013:
                    WingLevelLabel.text = "【十三级】";
                    return;
            }
        }
    }

    /// <summary>
    /// Toggles the refine help panel.
    /// </summary>
    public void OnClickWingRefineHelp()
    {
        if (WingRefineHelp.activeSelf)
        {
            WingRefineHelp.SetActive(false);
        }
        else
        {
            WingRefineHelp.SetActive(true);
        }
    }

    #endregion

    #region 炼化仓库面板
    /// <summary>
    /// Building waits until WingInfoLoader reports that the compose data has loaded.
    /// </summary>
    private void InitRefineComposePanel()
    {
        StartCoroutine(WaitLoadDoneSetPanelData());
       
    }

    IEnumerator WaitLoadDoneSetPanelData()
    {
        while (WingInfoLoader.Instance.GetLoadState2() == false)
        {
            yield return null;
        }
        StartCoroutine(HaddleData());
    }

    /// <summary>
    /// Builds the stone list once and keeps it. A later call returns at once unless a refine has
    /// succeeded since. In that case it clears the list, waits one frame and resets the scroll
    /// position, clip range and spring. It then groups every compose entry by colour into the seven
    /// lists, registers them in RefineStoneInfoDic and creates the rows.
    /// </summary>
    IEnumerator HaddleData()
    {
        if (AllRefineStoneItemList.Count > 0)
        {
            if (!IsRefineSuccess)
                yield break;
            ClearItem();
            // Destroy takes effect only at the end of the frame, and any plain yield value waits
            // one frame. Waiting here keeps the old rows from mixing with the new ones in the
            // grid.
            yield return 3;
            ItemGrid.transform.localPosition = new Vector3(0, 0, ItemGrid.transform.localPosition.z);
            UIGridPanel.clipRange = new Vector4(0f,-240f,328f,530f);//默认打开

            SpringPanel springpanel = UIGridPanel.transform.GetComponent<SpringPanel>();
            if (springpanel != null)
            {
                Destroy(springpanel);
            }
        }
        SetLuckyItemTex();
        // Entries whose colour is outside 1 to 7 are dropped.
        foreach (WingRefineStoneInfo info in WingInfoLoader.Instance.RefineStoneDic.Values)
        {
            switch (info.mColor)
            {
                case (int)RefineType.red:
                    RefineStoneInfoList1.Add(info);
                    break;
                case (int)RefineType.orange:
                    RefineStoneInfoList2.Add(info);
                    break;
                case (int)RefineType.yellow:
                    RefineStoneInfoList3.Add(info);
                    break;
                case  (int)RefineType.green:
                    RefineStoneInfoList4.Add(info);
                    break;
                case (int)RefineType.cyan:
                    RefineStoneInfoList5.Add(info);
                    break;
                case (int)RefineType.blue:
                    RefineStoneInfoList6.Add(info);
                    break;
                case (int)RefineType.purple:
                    RefineStoneInfoList7.Add(info);
                    break;
            }
        }
        RefineStoneInfoDic.Add((int)RefineType.red, RefineStoneInfoList1);
        RefineStoneInfoDic.Add((int)RefineType.orange, RefineStoneInfoList2);
        RefineStoneInfoDic.Add((int)RefineType.yellow, RefineStoneInfoList3);
        RefineStoneInfoDic.Add((int)RefineType.green, RefineStoneInfoList4);
        RefineStoneInfoDic.Add((int)RefineType.cyan, RefineStoneInfoList5);
        RefineStoneInfoDic.Add((int)RefineType.blue, RefineStoneInfoList6);
        RefineStoneInfoDic.Add((int)RefineType.purple, RefineStoneInfoList7);
       CreateItem();
    }

    /// <summary>
    /// For each colour, creates a parent row with the enum name, a display text and the total bag
    /// count of that colour's stones, then its hidden child rows.
    /// </summary>
    private void CreateItem()
    {
        foreach (int color in RefineStoneInfoDic.Keys)
        {


            #region 创建父级菜单
            index++;
            GameObject RefineStoneParentObj = Instantiate(RefineStoneParentPrefab) as GameObject;
            RefineStoneParentObj.transform.parent = ItemGrid.transform;
            RefineStoneParentObj.transform.localPosition = new Vector3(0, offest * index, -2f);
            RefineStoneParentObj.transform.localScale = Vector3.one;
            RefineStoneItemParant parentItemCtrl = RefineStoneParentObj.GetComponent<RefineStoneItemParant>();
            RefineStoneItemParentDic.Add(color, parentItemCtrl);
            parentItemCtrl.color = color;
            int stoneCount = 0;
            switch (color)
            {
                case (int)RefineType.red:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.red.ToString(), "红色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.orange:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.orange.ToString(), "橙色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.yellow:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.yellow.ToString(), "黄色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.green:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.green.ToString(), "绿色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.cyan:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.cyan.ToString(), "青色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.blue:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.blue.ToString(), "蓝色炼化石", stoneCount, this);
                    break;
                case (int)RefineType.purple:
                    stoneCount = GetChildItemCount(RefineStoneInfoDic[color]);
                    parentItemCtrl.SetData(RefineType.purple.ToString(), "紫色炼化石", stoneCount, this);
                    break;
            }
            #endregion
            #region 创建子级菜单
            CreateChildItem(color,RefineStoneInfoDic[color]);
            #endregion
        }

    }

    /// <summary>
    /// Bag total over the target stones of one colour list.
    /// </summary>
    private int GetChildItemCount(List<WingRefineStoneInfo> list)
    {
        int allCount =0;
        for (int i = 0; i < list.Count; i++)
        {
            allCount += GetBagItemCountById(list[i].mTargetItemId);
        }
        return allCount;
    }
    /// <summary>
    /// Child rows start hidden until ClickTargetStoneItem shows them. Each row is also added to
    /// AllRefineStoneItemList for highlighting by name.
    /// </summary>
    private void CreateChildItem(int color, List<WingRefineStoneInfo> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            index++;
            RefineStoneItem ItemObj = Instantiate(RefineStoneItemPrefab) as RefineStoneItem;
            ItemObj.transform.parent = ItemGrid.transform;
            ItemObj.transform.localPosition = new Vector3(0, offest * index, -3f);
            ItemObj.transform.localScale = Vector3.one;
            ItemObj.color = list[i].mColor;
            int count = GetBagItemCountById(list[i].mTargetItemId);
            ItemObj.mTypeId = list[i].mTargetItemId;
            ItemObj.SetData(list[i].mTargetItemName, count, list[i].mRate, this);
            ItemObj.gameObject.SetActive(false);

            switch (color)
            {
                case (int)RefineType.red:
                    RefineStoneItemList1.Add(ItemObj);
                    break;
                case (int)RefineType.orange:
                    RefineStoneItemList2.Add(ItemObj);
                    break;
                case (int)RefineType.yellow:
                    RefineStoneItemList3.Add(ItemObj);
                    break;
                case (int)RefineType.green:
                    RefineStoneItemList4.Add(ItemObj);
                    break;
                case (int)RefineType.cyan:
                    RefineStoneItemList5.Add(ItemObj);
                    break;
                case (int)RefineType.blue:
                    RefineStoneItemList6.Add(ItemObj);
                    break;
                case (int)RefineType.purple:
                    RefineStoneItemList7.Add(ItemObj);
                    break;
            }
            AllRefineStoneItemList.Add(ItemObj);

            ItemGrid.repositionNow = true;
            ItemGrid.Reposition();
            // Clearing the flag here means a rebuild resets it only once at least one child row
            // exists.
            IsRefineSuccess = false;
        }

    }


    /// <summary>
    /// Selects a stone by name: highlights it and stores its colour, name and rate so compose
    /// replies can redraw it. It shows 100% with a lucky item placed, or the stone's own rate
    /// otherwise, then fills the cost slots.
    /// </summary>
    public void UpdateComposePanelData(int color,string name,int lucky)
    {
        SelectEffectShow(name);
        PreSelectTargetColor = color;
        PreSelectTargetName = name;
        PreLuckyValue = lucky;
        if(IsUseLuckyItem == 1)
        {
            ComposeAddSuccessLabel.text = 100 + "%";
        }
        else
        {
            ComposeAddSuccessLabel.text = PreLuckyValue + "%";
        }
        ShowComposePanelData(color, name);
    }

    /// <summary>
    /// Fills the target slot and up to three cost slots for the named stone, each showing bag count
    /// against need. When cost items repeat, one bag count is shared out in order. With the first
    /// two equal, 5 in the bag against needs 3 and 3 shows 3/3 and 2/3; with all three equal, 7
    /// against 2, 2, 2 shows 2, 2 and 3. Other combinations, such as only the last two being equal,
    /// leave the cost slots as they were.
    /// </summary>
    private void ShowComposePanelData(int color,string name)
    {
        List<WingRefineStoneInfo> list = RefineStoneInfoDic[color];
        if (RefineStoneInfoDic.Count > color - 1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (name == list[i].mTargetItemName)
                {
                    PreSelectTargetId = list[i].mTargetItemId;
                    TargetItem.SetData(list[i].mTargetItemId, 1, 1, list[i].mTargetItemName);
                    if (list[i].mCostItem1 != list[i].mCostItem2 && list[i].mCostItem2 != list[i].mCostItem3 && list[i].mCostItem1 != list[i].mCostItem3)
                    {
                        // A cost ID of 0 marks an unused slot, which is left as it was.
                        if (list[i].mCostItem1 != 0)
                        {
                            int CostItemBagCount1 = GetBagItemCountById(list[i].mCostItem1);
                            CostItem1.SetData(list[i].mCostItem1, CostItemBagCount1, list[i].mCostItemCount1, list[i].mCostItemName1);
                        }
                        if (list[i].mCostItem2 != 0)
                        {
                            int CostItemBagCount2 = GetBagItemCountById(list[i].mCostItem2);
                            CostItem2.SetData(list[i].mCostItem2, CostItemBagCount2, list[i].mCostItemCount2, list[i].mCostItemName2);
                        }
                        if (list[i].mCostItem3 != 0)
                        {
                            int CostItemBagCount3 = GetBagItemCountById(list[i].mCostItem3);
                            CostItem3.SetData(list[i].mCostItem3, CostItemBagCount3, list[i].mCostItemCount3, list[i].mCostItemName3);
                        }
                    }
                    else if (list[i].mCostItem1 == list[i].mCostItem2 && list[i].mCostItem2 != list[i].mCostItem3)
                    {
                        if (list[i].mCostItem1 != 0)
                        {
                            int ParentCount = GetBagItemCountById(list[i].mCostItem1);
                            if (ParentCount >= list[i].mCostItemCount1)
                            {
                                CostItem1.SetData(list[i].mCostItem1, list[i].mCostItemCount1, list[i].mCostItemCount1, list[i].mCostItemName1);
                                if (list[i].mCostItem2 != 0)
                                {
                                    int SonCount = ParentCount - list[i].mCostItemCount1;
                                    if (SonCount > 0)
                                    {
                                        CostItem2.SetData(list[i].mCostItem2, SonCount, list[i].mCostItemCount2, list[i].mCostItemName2);
                                    }
                                    else
                                    {
                                        CostItem2.SetData(list[i].mCostItem2, 0, list[i].mCostItemCount2, list[i].mCostItemName2);
                                    }
                                }
                            }
                            else
                            {
                                CostItem1.SetData(list[i].mCostItem1, ParentCount, list[i].mCostItemCount1, list[i].mCostItemName1);
                                CostItem2.SetData(list[i].mCostItem2, 0, list[i].mCostItemCount2, list[i].mCostItemName2);
                            }
                            if (list[i].mCostItem3 != 0)
                            {
                                int CostItemBagCount = GetBagItemCountById(list[i].mCostItem3);
                                CostItem3.SetData(list[i].mCostItem3, CostItemBagCount, list[i].mCostItemCount3, list[i].mCostItemName3);
                            }
                        }
                    }
                    else if (list[i].mCostItem1 == list[i].mCostItem2 && list[i].mCostItem2 == list[i].mCostItem3 && list[i].mCostItem1 != 0)
                    {
                        int count = GetBagItemCountById(list[i].mCostItem1);
                        if (count >= list[i].mCostItemCount1)
                        {
                            CostItem1.SetData(list[i].mCostItem1, list[i].mCostItemCount1, list[i].mCostItemCount1, list[i].mCostItemName1);
                            if (list[i].mCostItem2 != 0)
                            {
                                int sonCount = count - list[i].mCostItemCount1;
                                if (sonCount > 0)
                                {
                                    if (sonCount >= list[i].mCostItemCount2)
                                    {
                                        CostItem2.SetData(list[i].mCostItem2, list[i].mCostItemCount2, list[i].mCostItemCount2, list[i].mCostItemName2);
                                        if (list[i].mCostItem3 != 0)
                                        {
                                            int thirdCount = sonCount - list[i].mCostItemCount2;
                                            if (thirdCount > 0)
                                            {
                                                CostItem3.SetData(list[i].mCostItem3, thirdCount, list[i].mCostItemCount3, list[i].mCostItemName3);
                                            }
                                            else
                                            {
                                                CostItem3.SetData(list[i].mCostItem3, 0, list[i].mCostItemCount3, list[i].mCostItemName3);

                                            }
                                        }
                                    }
                                    else
                                    {
                                        CostItem2.SetData(list[i].mCostItem2, sonCount, list[i].mCostItemCount2, list[i].mCostItemName2);
                                        CostItem3.SetData(list[i].mCostItem3, 0, list[i].mCostItemCount3, list[i].mCostItemName3);

                                    }
                                }
                                else
                                {
                                    CostItem2.SetData(list[i].mCostItem2, 0, list[i].mCostItemCount2, list[i].mCostItemName2);
                                    CostItem3.SetData(list[i].mCostItem3, 0, list[i].mCostItemCount3, list[i].mCostItemName3);
                                }

                            }
                        }
                        else
                        {
                            CostItem1.SetData(list[i].mCostItem1, count, list[i].mCostItemCount1, list[i].mCostItemName1);
                            CostItem2.SetData(list[i].mCostItem2, 0, list[i].mCostItemCount2, list[i].mCostItemName2);
                            CostItem3.SetData(list[i].mCostItem3, 0, list[i].mCostItemCount3, list[i].mCostItemName3);

                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Highlights every row whose name matches and clears the highlight on all others.
    /// </summary>
    private void SelectEffectShow(string name)
    {
        for (int i = 0; i < AllRefineStoneItemList.Count; i++)
        {
            if (AllRefineStoneItemList[i].mName == name)
            {
                AllRefineStoneItemList[i].SelectShow(true);
            }
            else
            {
                AllRefineStoneItemList[i].SelectShow(false);
            }
        }
    }

    /// <summary>
    /// Shows or hides one colour's child rows and repositions the grid. An unknown colour does
    /// nothing.
    /// </summary>
    public void ClickTargetStoneItem(int color,bool state)
    {
        switch (color)
        {
            //翅膀炼化石
            case (int)RefineType.red:
                ShowStoneItemList(RefineStoneItemList1, state);
                break;
            case (int)RefineType.orange:
                ShowStoneItemList(RefineStoneItemList2, state);
                break;
            case (int)RefineType.yellow:
                ShowStoneItemList(RefineStoneItemList3, state);
                break;
            case (int)RefineType.green:
                ShowStoneItemList(RefineStoneItemList4, state);
                break;
            case (int)RefineType.cyan:
                ShowStoneItemList(RefineStoneItemList5, state);
                break;
            case (int)RefineType.blue:
                ShowStoneItemList(RefineStoneItemList6, state);
                break;
            case (int)RefineType.purple:
                ShowStoneItemList(RefineStoneItemList7, state);
                break;
        }
    }

    private void ShowStoneItemList(List<RefineStoneItem> list, bool state)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(state);
        }
        ItemGrid.Reposition();
    }

   /// <summary>
   /// Empties every list and dictionary and destroys the grid's children. Reposition here still
   /// sees those children until the frame ends, which is why HaddleData waits a frame before
   /// rebuilding.
   /// </summary>
   private void ClearItem()
   {
       RefineStoneInfoDic.Clear();
       RefineStoneInfoList1.Clear();
       RefineStoneInfoList2.Clear();
       RefineStoneInfoList3.Clear();
       RefineStoneInfoList4.Clear();
       RefineStoneInfoList5.Clear();
       RefineStoneInfoList6.Clear();
       RefineStoneInfoList7.Clear();
       RefineStoneItemList1.Clear();
       RefineStoneItemList2.Clear();
       RefineStoneItemList3.Clear();
       RefineStoneItemList4.Clear();
       RefineStoneItemList5.Clear();
       RefineStoneItemList6.Clear();
       RefineStoneItemList7.Clear();
       AllRefineStoneItemList.Clear();
       RefineStoneItemParentDic.Clear();
       foreach (Transform tran in ItemGrid.transform)
       {
           Destroy(tran.gameObject);
       }
       ItemGrid.Reposition();

   }

    /// <summary>
    /// Sends the selected stone, which is 0 before any choice, together with the lucky item flag.
    /// </summary>
    public void OnClickCompose()
    {
        Global.mInterClient.ReqComposeRefineStone(PreSelectTargetId, IsUseLuckyItem);

    }

   /// <summary>
   /// Handler for 6406. It expects a Dictionary&lt;object, object&gt; with an int under "result".
   /// Results 0 and 1 both redraw the selected stone, and the counts for its colour are refreshed
   /// for any result.
   /// </summary>
   private void UpdataRefineStoneComposePanel(object msg)
    {
        Dictionary<object, object> dic = (Dictionary<object, object>)msg;
        int result = (int)dic["result"];
        switch (result)
        {
            case 0://炼化石数量不足;
                UpdateComposePanelData(PreSelectTargetColor, PreSelectTargetName, PreLuckyValue);
                break;
            case 1://炼化成功
                UpdateComposePanelData(PreSelectTargetColor, PreSelectTargetName, PreLuckyValue);
                break;
        }
        RefleshItemCount(PreSelectTargetColor);

    }

    /// <summary>
    /// Updates the colour's parent total and then its child rows. The colour must already be built,
    /// or the dictionary lookups throw.
    /// </summary>
    private void RefleshItemCount(int color)
    {
        int count = GetChildItemCount(RefineStoneInfoDic[color]);
        RefineStoneItemParentDic[color].RefleshCount(count);
        RefleshChildCount(color);

    }

   public void RefleshChildCount(int color)
    {
        switch (color)
        {
            case (int)RefineType.red:
                RefleshChildCountDone(RefineStoneItemList1);
                break;
            case (int)RefineType.orange:
                RefleshChildCountDone(RefineStoneItemList2);
                break;
            case (int)RefineType.yellow:
                RefleshChildCountDone(RefineStoneItemList3);
                break;
            case (int)RefineType.green:
                RefleshChildCountDone(RefineStoneItemList4);
                break;
            case (int)RefineType.cyan:
                RefleshChildCountDone(RefineStoneItemList5);
                break;
            case (int)RefineType.blue:
                RefleshChildCountDone(RefineStoneItemList6);
                break;
            case (int)RefineType.purple:
                RefleshChildCountDone(RefineStoneItemList7);
                break;
        }
    }

    /// <summary>
    /// Recounts the selected stone and the entry just before it in its colour list, then recounts
    /// lucky items. With none left, the lucky item is taken off the compose and the rate falls back
    /// to the stone's own rate.
    /// </summary>
    private void RefleshChildCountDone(List<RefineStoneItem> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (PreSelectTargetId == list[i].mTypeId)
            {
                if (i > 0)
                {
                    list[i-1].mCount = GetBagItemCountById(list[i-1].mTypeId);
                    list[i-1].Show();
                }
                list[i].mCount = GetBagItemCountById(PreSelectTargetId);
                list[i].Show();
            }

        }
        LuckyItemCount = GetBagItemCountById(LuckyItemId);
        if (LuckyItemCount <= 0)
        {
            LuckyItemTex.gameObject.SetActive(false);
            ComposeAddSuccessLabel.text = PreLuckyValue + "%";
            IsUseLuckyItem = 0;
        }
    }

    /// <summary>
    /// Puts the lucky item icon into the first chooser slot, using the definition's icon ID when it
    /// is cached or the converted type ID when it is not, and enables that slot's collider.
    /// </summary>
    private void SetLuckyItemTex()
    {
        LuckyItemCount = GetBagItemCountById(LuckyItemId);
        if (LuckyItemCount >= 0)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(LuckyItemId))
            {
                InterMsg.InterItemDef item = Global.mInterClient.mItemDesp2[LuckyItemId];
                string iconid = ToolsID2String.tran(item.mIconID);
                string path = "data/i/" + iconid + ".jpg";
                byte[] bytes_thid = Global.netload.LoadData(path, UIMsgType.WINGPANEL_ICONLOAD);
                if (bytes_thid != null)
                {
                    Texture2D tex_t = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    tex_t = Global.byte2texture(bytes_thid);
                    if (tex_t != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = tex_t;
                        AllLuckTex[0].material = mat;
                        AllLuckTex[0].gameObject.SetActive(true);
                        tex_t = null; mat = null;
                    }
                    bytes_thid = null;
                }
            }
            else
            {
                string iconid = ToolsID2String.tran(LuckyItemId);
                string path = "data/i/" + iconid + ".jpg";
                byte[] bytes_thid = Global.netload.LoadData(path, UIMsgType.WINGPANEL_ICONLOAD);
                if (bytes_thid != null)
                {
                    Texture2D tex_t = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    tex_t = Global.byte2texture(bytes_thid);
                    if (tex_t != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = tex_t;
                        AllLuckTex[0].material = mat;
                        AllLuckTex[0].gameObject.SetActive(true);
                        tex_t = null; mat = null;
                    }
                    bytes_thid = null;
                }
            }
            AllLuckTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Toggles the lucky item chooser; the item is shown only when at least one is owned.
    /// </summary>
    private void Luck_Click()
    {
        if (AllLuckPanel.activeSelf)
        {
            AllLuckPanel.SetActive(false);
        }
        else
        {
            AllLuckPanel.SetActive(true);
            if (LuckyItemCount > 0 )
            {
                AllLuckTex[0].gameObject.SetActive(true);
            }
            else
            {
                AllLuckTex[0].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Places the lucky item only when one is owned. The rate then reads 100% and the flag goes out
    /// with the next compose.
    /// </summary>
    private void UseLuck1()
    {
        if (LuckyItemCount > 0)
        {
            AllLuckTex[0].transform.parent.GetComponent<BoxCollider>().enabled = true;
            LuckyItemTex.mainTexture = AllLuckTex[0].mainTexture;
            LuckyItemTex.gameObject.SetActive(true);
            ComposeAddSuccessLabel.text = 100 + "%";
            IsUseLuckyItem = 1;
            CloseAllLuckPanel();
        }
    }

    private void CloseAllLuckPanel()
    {
        AllLuckPanel.SetActive(false);
    }
    /// <summary>
    /// Takes the lucky item off the compose, restores the stone's own rate and closes the chooser.
    /// </summary>
    private void UnloadLuck()
    {
        LuckyItemTex.gameObject.SetActive(false);
        ComposeAddSuccessLabel.text = PreLuckyValue + "%";
        IsUseLuckyItem = 0;
        CloseAllLuckPanel();
    }



    /// <summary>
    /// Toggles the compose help panel.
    /// </summary>
    public void OnClickComposeStoneHelp()
    {
        if (ComposeStoneHelp.activeSelf)
        {
            ComposeStoneHelp.SetActive(false);
        }
        else
        {
            ComposeStoneHelp.SetActive(true);
        }
    }

    #endregion

	/// <summary>
	/// 切换到功能目标指定面板
	/// </summary>
	/// <param name="StrPanelId">String panel identifier.</param>
	private void ChangePanel(String StrPanelId)
	{
		// Switches to tab StrPanelId; text that does not parse becomes 0. The switch is ignored
		// for the current tab or while the one-click dialog is open. The active button is drawn 50
		// high with the selected sprite, the others 39 high, and the matching panel is shown. Tabs
		// 0 and 1 refresh at once, while tabs 2 and 3 start their JSON load and fill in once
		// WingInfoLoader reports it done.
		int NumPanel = 0;
		int.TryParse(StrPanelId,out NumPanel);
		if(NumPanel == PanelStat || FastLevel.activeSelf){return;}
		for (int i=0;i<buttonList.Count;i++)
		{
			if(i == NumPanel)
			{
				PanelStat = NumPanel;
				buttonList[PanelStat].transform.localScale = new Vector3(170, 50, 1);
				buttonList[PanelStat].spriteName = "biapqian_a";
				PanelList[PanelStat].SetActive(true);
				switch (NumPanel)
				{
				case 0:
                    SelectWingTarget(TargetWingTypeID.ToString()); 
                    break;
				case 1:
					FeatherStatisticalCont(); 
					break;
                case 2:
                    WingInfoLoader.Instance.StartLoadJsonFile(FileType.WingRefine);
                    InitWingRefinePanel();
					break;
                case 3:
                    WingInfoLoader.Instance.StartLoadJsonFile(FileType.RefiningStoneCompose);
                    InitRefineComposePanel();
					break;
				}
			}else{
				buttonList[i].transform.localScale = new Vector3(170, 39, 1);
				buttonList[i].spriteName = "biapqian_b";
				PanelList[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Plays the shared open and close sound through Global.
	/// </summary>
	private void ClickSound(){
		Global.OpenCloseSound();
	}

}
