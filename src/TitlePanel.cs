/*
 * Drives the title window. On enable it shows the character's power and combined title attributes,
 * then hands RefreshTitleItem to the loader as the callback for the title definitions. A rebuild
 * destroys the old rows and, one frame later, creates rows for this job's titles. They are sorted
 * used first, then owned, then by priority, and the first row is selected. Selecting a row shows
 * its text fields and fetches its picture over the network, and the equipped-title slots are
 * filled the same way. TITLE and TITLEMORE messages re-trigger the rebuild and the slot refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitlePanel : MonoBehaviour
{
    public TitleDefLoader titleDefLoader = new TitleDefLoader();             //加载器
    private List<TitleItem> itemList = new List<TitleItem>();                //所有的称号项列表

    public GameObject objArrowUp;
    public GameObject objArrowDown;
    public UIScrollBar itemScrollBar;
    public UILabel labelPower;
    public List<UITexture> usedTitleList;                       //插图称号列表
    public GameObject attributePanel;							//全属性面板
    public UILabel labelAllAttribute;
    //-----------------称号详细信息-----------------
    public UITexture textureTitle;                              //称号插图
    public GameObject objLoading;
    public UILabel labelTitleAttribute;                         //称号属性
    public UILabel labelTitleType;                              //称号类型
    public UILabel labelTime;                                   //称号有效时间
    public UILabel labelGetWay;                                 //称号获得途径
    public Transform btnGoTo;                                   //前往获得称号

    public TitleItem itemPrefab;
    public UIGrid itemGrid;

    private float timeShowArrow = 0;

    void OnEnable()
    {
        btnGoTo.gameObject.SetActive(false);
        labelPower.text = Global.mInterClient.mMainCharacter.mAllce.ToString();
        Dictionary<object, object> attributeDic = Global.mInterClient.mMainCharacter.mTitleAttributeDic;
        labelAllAttribute.text = new TitleAttributeBuilder(attributeDic).Build();
        Global.mInterClient.IconTalk("TitleWindow", string.Empty, "100");
        titleDefLoader.BeginLoadJson(this, RefreshTitleItem);
    }

    void Update()
    {
        AutoShowArrow();
    }

    void Awake()
    {
        // Listeners are added in Awake and removed in OnDestroy, so they stay attached while the
        // object is inactive. For that reason RefreshTitle checks activeInHierarchy itself.
        AFEngine.MsgDispatch.AddListener((int)CrossPlatform.InterMsgDefine.TITLE, RefreshTitle);
        AFEngine.MsgDispatch.AddListener((int)CrossPlatform.InterMsgDefine.TITLEMORE, RefreshUsedTitle);
    }

    void OnDestroy()
    {
        AFEngine.MsgDispatch.RemoveListener((int)CrossPlatform.InterMsgDefine.TITLE, RefreshTitle);
        AFEngine.MsgDispatch.RemoveListener((int)CrossPlatform.InterMsgDefine.TITLEMORE, RefreshUsedTitle);
    }

    /// <summary>
    /// 滚动条是否到两端
    /// </summary>
    void AutoShowArrow()
    {
        timeShowArrow += Time.deltaTime;
        // The arrows are checked twice a second rather than every frame. Example: at scrollValue
        // 0.5 both arrows show, at 0 only the down arrow shows, and at 1 only the up arrow shows.
        if (timeShowArrow < 0.5f)
        {
            return;
        }
        timeShowArrow = 0;
        objArrowUp.SetActive(itemScrollBar.scrollValue > 0.05f);
        objArrowDown.SetActive(itemScrollBar.scrollValue < 0.95f);
    }

    /// <summary>
    /// 刷新插图称号
    /// </summary>
    void RefreshUsedTitle(object param = null)
    {
        // Every slot is cleared first, and its decoded picture destroyed. Slots whose id is zero, or
        // that have no matching entry, therefore stay hidden.
        foreach (UITexture oneTexture in usedTitleList)
        {
            Destroy(oneTexture.mainTexture);
            oneTexture.mainTexture = null;
            oneTexture.gameObject.SetActive(false);
        }

        short[] usedTitles = Global.mInterClient.mMainCharacter.mUsedTitles;
        // The loader's order decides which slot each id lands in, because index i of the sorted
        // array fills usedTitleList[i]. The array must therefore not be longer than the slot list.
        usedTitles = titleDefLoader.SortUsedTitle(usedTitles);
        for (int i = 0; i < usedTitles.Length; i++)
        {
            short titleId = usedTitles[i];
            if (titleId == 0)
            {
                continue;
            }
            // The fetch is asynchronous, and TitleUtil's callback shows the slot only once the
            // picture decodes.
            TitleUtil.LoadOneTitleTexture(titleId.ToString(), usedTitleList[i]);
        }
    }

    /// <summary>
    /// 刷新称号数列表项
    /// </summary>
    void RefreshTitle(object param = null)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        // A zero newtitle means no title was added, so nothing is rebuilt.
        int newTitle = (int)data["newtitle"];
        if (newTitle == 0)
        {
            return;
        }
        if (gameObject.activeInHierarchy)
        {
            RefreshTitleItem();
        }
    }

    void RefreshTitleItem()
    {
        foreach (TitleItem item in itemList)
        {
            Destroy(item.gameObject);
        }
        // StartCoroutine fails on an inactive object, so while inactive only the old rows are
        // destroyed.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayToCreate());
        }
    }

    System.Collections.IEnumerator DelayToCreate()
    {
        // Yielding one frame lets the deferred Destroy calls finish, so Reposition no longer lays
        // out the old rows. Until the Clear below, itemList still holds those rows.
        yield return 1;
        itemList.Clear();
        int myJob = Global.mInterClient.mMainCharacter.mJob;                                     //玩家职业
        List<TitleDef> titleList = titleDefLoader.CopyListWithJob(myJob);                        //筛选当前职业的称号
        titleList.Sort(CompareTitleDef);                                                            //称号排结排序
        foreach (TitleDef each in titleList)
        {
            TitleItem item = MakeItem(each);
            itemList.Add(item);
        }
        RefreshUsedTitle();
        if (itemList.Count > 0)
        {
            // The top row after sorting is selected, so the details area is filled whenever any
            // titles exist.
            itemList[0].OnItemClick();
        }
        itemGrid.Reposition();
    }

    /// <summary>
    /// 用排序中的称号,生成UI上的称号列表项
    /// </summary>
    TitleItem MakeItem(TitleDef titleDef)
    {
        // Rows are parented to the grid with unit scale and zero position, and Init gives each row
        // its definition and this panel.
        TitleItem newItem = Instantiate(itemPrefab) as TitleItem;
        newItem.transform.parent = itemGrid.transform;
        newItem.transform.localScale = Vector3.one;
        newItem.transform.localPosition = Vector3.zero;
        newItem.Init(titleDef, this);
        return newItem;
    }

    /// <summary>
    /// 按称号属性排序
    /// </summary>
    int CompareTitleDef(TitleDef left, TitleDef right)
    {
        // Returning 0 on a full tie leaves the order to List.Sort, which is not stable. Example:
        // two owned, unused titles with priority 2 and 5 sort as 2 then 5. An owned title with
        // priority 9 still comes before an unowned one with priority 1.
        if (TitleUtil.CheckUsed(left) && !TitleUtil.CheckUsed(right))
        {
            return -1;
        }
        if (!TitleUtil.CheckUsed(left) && TitleUtil.CheckUsed(right))
        {
            return 1;
        }
        if (TitleUtil.CheckHas(left) && !TitleUtil.CheckHas(right))
        {
            return -1;
        }
        if (!TitleUtil.CheckHas(left) && TitleUtil.CheckHas(right))
        {
            return 1;
        }

        if (left.priority < right.priority)
        {
            return -1;
        }
        if (left.priority > right.priority)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 点击列表项后的回调
    /// </summary>
    public void SelectTitle(TitleItem selectItem)
    {
        foreach (TitleItem item in itemList)
        {
            item.SetSelectLightActive(item == selectItem);
        }

        TitleDef titleDef = selectItem.GetTitleDef();
        RefreshShow(titleDef);
    }

    /// <summary>
    /// 显示称号插图属性
    /// </summary>
    void RefreshShow(TitleDef titleDef)
    {
        labelTitleAttribute.text = titleDef.descrption;
        labelTitleType.text = titleDef.type;
        labelGetWay.text = titleDef.getWay;
        labelTime.text = titleDef.time;
        LoadMainTitleTexture(titleDef.picName);
    }

    /// <summary>
    /// 加载称号图片
    /// </summary>
    void LoadMainTitleTexture(string fileName)
    {
        // The loading marker shows only while no picture has been shown yet. Later selections keep
        // the old picture visible until the new one arrives.
        if (textureTitle.mainTexture == null)
        {
            objLoading.SetActive(true);
        }
        string url = "data/ch/" + fileName + ".png";
        SuperNetLoad.LoadData(url, LoadMainTitleTextureDone, null);
    }

    void LoadMainTitleTextureDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        if (bytes != null)
        {
            Texture2D texture = Global.byte2texture(bytes);
            if (texture != null)
            {
                // The previous picture was decoded here too; it is destroyed with its replacement.
                Destroy(textureTitle.mainTexture);
                textureTitle.mainTexture = texture;
                // After MakePixelPerfect sizes the texture, the x and y scale grow by 1.4, so a
                // scale of 200 becomes 280.
                textureTitle.MakePixelPerfect();
                Vector3 scale = textureTitle.transform.localScale;
                scale.x *= 1.4f;
                scale.y *= 1.4f;
                textureTitle.transform.localScale = scale;
                // If the bytes are null or fail to decode, the loading marker stays on and the old
                // picture remains.
                objLoading.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示所有属性
    /// </summary>
    public void OnShowAllAttribute()
    {
        attributePanel.SetActive(true);
    }

    /// <summary>
    /// 隐藏所有属性
    /// </summary>
    public void OnHideAllAttribute()
    {
        attributePanel.SetActive(false);
    }

}
