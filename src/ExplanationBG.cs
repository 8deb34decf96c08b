/*
 * Sizes a bordered popup frame, places it, and keeps it inside the screen anchors. The frame is
 * built from BgSprite plus eight edge and corner sprites. ScaleHander stretches CubeBg for a given
 * line count, can install an item icon texture, and then calls Init. Init lays out every frame
 * piece, the icon, OutButton and the MaskPanel clip height from width and height. It then calls
 * posHander when isPosHander is set, which shifts DatePanel or littlePanel back inside RightAnchor
 * and DownAnchor. Independently, Update spins ItemLoading over the icon until the icon has both a
 * material and a texture.
 */
using UnityEngine;
using InterMsg;

public class ExplanationBG : MonoBehaviour
{
    /// <summary>
    /// When false, Init skips posHander: the frame is still laid out but is not pulled back inside
    /// RightAnchor and DownAnchor.
    /// </summary>
    public bool isPosHander = true;
    /// <summary>
    /// Only its localScale.y is read, as the per-line height in ScaleHander.
    /// </summary>
    public UILabel Label;
    //长
    public int width;
    //宽
    public int height;
    /// <summary>
    /// BgSprite's local position is the top-left origin that Init places every other piece from. L
    /// and R take height-50 as their x scale, and T and D take width-50.
    /// </summary>
    public UISprite BgSprite, LSprite, LDSprite, LTSprite, RSprite, RDSprite, RTSprite, TSprite, DSprite;
    public Transform DownAnchor;
    public Transform RightAnchor;
    public GameObject DatePanel, Panel;
    // 因为点击某些面板会似乎指引弹窗的位置，这里获取一下点击面板对象的坐标
    public GameObject mPanelObj;
    public UIPanel MaskPanel;
    public GameObject CubeBg;
    public GameObject littlePanel;
    public GameObject OutButton;
    public UITexture ItemIcon;
    public GameObject ItemLoading;
    public Shader Shader_ItemIcon;
    public string IconUrl=string.Empty;
    /// <summary>
    /// Collects frame time between spinner steps and is reset to 0 after each step.
    /// </summary>
    private float LoadingTime;
    
    public int mTypeID;
    void Start()
    {
       
    }

    Vector3 v3;

    void Update()
    {
        // Both objects are optional; if either is missing, the spinner logic is skipped.
        if (ItemIcon != null&&ItemLoading!=null)
        {
            if (ItemIcon.material == null || ItemIcon.mainTexture == null)
            {
                LoadingTime += Time.deltaTime;
                // At most one 25-degree step per 0.04 s. The timer is set to 0 rather than
                // reduced, so leftover time is dropped: at 60 fps (about 0.0167 s a frame) a step
                // happens every third frame, about 0.05 s.
                if (LoadingTime >= 0.04f)
                {
                    if (!ItemLoading.activeSelf)
                        ItemLoading.SetActive(true);
                    LoadingTime = 0;
                    ItemLoading.transform.Rotate(new Vector3(0, 0, 25));
                    ItemLoading.transform.localPosition = ItemIcon.transform.localPosition;
                }

            }
            else
            {
                // The spinner is hidden once the icon has both a material and a texture, which
                // ScaleHander supplies.
                ItemLoading.SetActive(false);
            }
        }
    }
    //占用的行数
    public void ScaleHander(int linCon,Texture2D des)
    {
        // Overflow is tested at Label scale y + 16 per line, but growth uses + 12. Example with
        // scale y 20 and height 200: 8 lines give 288 > 200, so CubeBg y becomes 8 * 32 = 256; 5
        // lines give 180, so it becomes height - 20 = 180.
        if (linCon*(Label.transform.localScale.y+16) > height)
        {            
            CubeBg.transform.localScale = new Vector3(CubeBg.transform.localScale.x,
                 linCon * (Label.transform.localScale.y+12), CubeBg.transform.localScale.z);
        }
        else
        {          
            CubeBg.transform.localScale = new Vector3(CubeBg.transform.localScale.x, height-20, CubeBg.transform.localScale.z);
        }
        //设置物品图标
        if (ItemIcon != null && des != null)
        {
            // Each call creates a new Material from Shader_ItemIcon for the icon texture and
            // destroys the one it replaces.
            Material material = new Material(Shader_ItemIcon);
            material.mainTexture = des;
            // The previous material is destroyed before the new one is assigned, so repeated calls
            // do not pile up materials.
            Destroy(ItemIcon.material);
            ItemIcon.material = material;
            ItemIcon.gameObject.SetActive(true);
            ItemIcon.gameObject.transform.localScale = new Vector3(90, 90, 1);
        }
        // Init runs after the icon is set, so the layout below repositions and rescales the new
        // icon.
        Init();
    }


    /// <summary>
    /// width and height are ints, so width / 2 and height / 2 truncate; for example, width 301 puts
    /// TSprite and DSprite 150 to the right of the origin. Corners sit at the origin, at +width,
    /// and at -height; edges sit at the midpoints.
    /// </summary>
    public void Init()
    {
        Transform parent = BgSprite.transform;
       
        BgSprite.transform.localScale = new Vector3(width, height,1); 

        LSprite.transform.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y-height/2, 0);
        LSprite.transform.localScale = new Vector3(height-50, 50, 1);

        LDSprite.transform.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y - height, 0);
        LTSprite.transform.localPosition = new Vector3(parent.localPosition.x, parent.localPosition.y, 0);

        RSprite.transform.localScale = new Vector3(height - 50, 50, 1);
        RSprite.transform.localPosition = new Vector3(parent.localPosition.x + width, parent.localPosition.y - height/2, 1);

        RDSprite.transform.localPosition = new Vector3(parent.localPosition.x + width, parent.localPosition.y - height, 0);
        RTSprite.transform.localPosition = new Vector3(parent.localPosition.x + width, parent.localPosition.y, 0);

        TSprite.transform.localPosition = new Vector3(parent.localPosition.x + width / 2, parent.localPosition.y, 0);
        TSprite.transform.localScale = new Vector3(width-50, 50, 0);

        DSprite.transform.localPosition = new Vector3(parent.localPosition.x + width / 2, parent.localPosition.y - height, 0);
        DSprite.transform.localScale = new Vector3(width - 50, 50, 0);

        if (OutButton != null)
        {
            // OutButton goes 160 to the right of and 40 below the top-edge midpoint.
            OutButton.transform.localPosition = new Vector3(TSprite.transform.localPosition.x + 160, TSprite.transform.localPosition.y - 40, -4);
            if (ItemIcon != null)
            {
                // This puts the icon 144.5 left of the top-edge midpoint (160 - 304.5) and 52
                // below it. The branch without OutButton uses 144.4.
                ItemIcon.transform.localPosition = new Vector3(OutButton.transform.localPosition.x -304.5f, TSprite.transform.localPosition.y-38-14, -4);
            }         
        }
        else if (ItemIcon != null)
        {
            ItemIcon.transform.localPosition = new Vector3(TSprite.transform.localPosition.x -144.4f, TSprite.transform.localPosition.y - 38-14, -4);
        }
        if (ItemIcon != null)
        {
            // The 90x90 scale is reapplied on every Init, matching ScaleHander.
            ItemIcon.transform.localScale = new Vector3(90, 90, 1);
        }

        //裁剪区域
        if (MaskPanel != null)
        {
            // Only the fourth clipRange component, the clip height in NGUI, changes, to height -
            // 30; the centre and width are kept.
            MaskPanel.clipRange = new Vector4(MaskPanel.clipRange.x, MaskPanel.clipRange.y, MaskPanel.clipRange.z, height - 30);
        }
        if (isPosHander)
        {
            posHander();
        }     

    }

    /// <summary>
    /// Adds up the local positions of BgSprite, Panel, DatePanel and, when present, mPanelObj to
    /// get the frame's right edge. Any overflow past RightAnchor is subtracted from DatePanel x.
    /// Example: an edge at 700 with the anchor at 640 moves DatePanel left by 60.
    /// </summary>
    private void posHander()
    {
        // Without mPanelObj, its x offset counts as 0.
        if (mPanelObj == null)
        {
            if (BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x > RightAnchor.localPosition.x)
            {
                float mPanelDis = BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x - RightAnchor.localPosition.x;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x - mPanelDis, DatePanel.transform.localPosition.y, DatePanel.transform.localPosition.z);

            }
        }
        else
        {
            if (mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x > RightAnchor.localPosition.x)
            {
                float mPanelDis = mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x - RightAnchor.localPosition.x;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x - mPanelDis, DatePanel.transform.localPosition.y, DatePanel.transform.localPosition.z);

            }
        }
        // The bottom edge is the origin y minus height plus the panel offsets. mPanelDis is
        // negative here, so subtracting it raises the panel. Example: a bottom at -400 with
        // DownAnchor at -360 gives -40, so y rises by 40.
        if (littlePanel != null )
        {
            // This is the bottom-edge check. It pushes littlePanel up when the frame would drop
            // below DownAnchor; without mPanelObj its y counts as 0, as in the other checks.
            float mPanelObjY = mPanelObj != null ? mPanelObj.transform.localPosition.y : 0;
            if (BgSprite.transform.localPosition.y - height +littlePanel.transform.localPosition.y+ Panel.transform.localPosition.y + DatePanel.transform.localPosition.y+ mPanelObjY < DownAnchor.localPosition.y)
            {
                float mPanelDis = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y +  littlePanel.transform.localPosition.y+ DatePanel.transform.localPosition.y + mPanelObjY - DownAnchor.localPosition.y;
                littlePanel.transform.localPosition = new Vector3(littlePanel.transform.localPosition.x, littlePanel.transform.localPosition.y - mPanelDis, littlePanel.transform.localPosition.z);

            }
        }
        else if (mPanelObj != null)
        {
            if (BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y < DownAnchor.localPosition.y)
            {
                float mPanelDis = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y - DownAnchor.localPosition.y;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x, DatePanel.transform.localPosition.y - mPanelDis, DatePanel.transform.localPosition.z);

            }
        }
        else if (BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y < DownAnchor.localPosition.y)
        {
            float mPanelDis = BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y - DownAnchor.localPosition.y;
            DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x, DatePanel.transform.localPosition.y - mPanelDis, DatePanel.transform.localPosition.z);

        }

    }
}
