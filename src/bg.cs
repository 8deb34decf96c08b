/*
 * Sizes and places a framed panel made of a width by height background, four corner sprites, four
 * edge sprites and an optional close button and title. Start does this layout only when isLarge is
 * set. Init first assigns each sprite's pivot and then repeats the layout with the edge thickness
 * fixed at 5. Each position is computed from bgSprite's scale, so that scale is set before
 * anything else, and the offsets assume the pivots Init assigns.
 */
using UnityEngine;

public class bg : MonoBehaviour {
	public float width;
	public float height;
	public bool isLarge = true;
    public UISprite bgSprite;
    public UISprite BSprite;
    public UISprite LBSprite;
    public UISprite LSprite;
    public UISprite LTSprite;
    public UISprite RBSprite;
    public UISprite RSprite;
    public UISprite RTSprite;
    public UISprite TSprite;
	public UISprite title;
	public UISprite Close;

	// Use this for initialization
	void Start () {
		if (isLarge)
		{
			bgSprite.transform.localScale = new Vector3(width,height,1);
			bgSprite.transform.localPosition = new Vector3(0,0,0);
			LTSprite.transform.localPosition = new Vector3(0,0,0);
			// Each edge starts 10 inside its corner and is 20 longer than the gap between the two
			// corners, so it overlaps each corner by 10. With height 300 and corners 30 tall,
			// LSprite sits at y -20 and is 300-30-30+20 = 260 long.
			LSprite.transform.localPosition = new Vector3(0,-(LTSprite.transform.localScale.y - 10),0);
			LSprite.transform.localScale =  new Vector3(LSprite.transform.localScale.x,bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20);
			LBSprite.transform.localPosition = new Vector3(0,-(bgSprite.transform.localScale.y),1);
			BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x - 10,-(bgSprite.transform.localScale.y),0);
			BSprite.transform.localScale =  new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x+ 20,BSprite.transform.localScale.y,1);
			RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,-(bgSprite.transform.localScale.y),0);
			RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,-bgSprite.transform.localScale.y + RBSprite.transform.localScale.y - 10,0);
			RSprite.transform.localScale =  new Vector3(RSprite.transform.localScale.x,LSprite.transform.localScale.y,LSprite.transform.localScale.z);
			RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,0,0);       
			// TSprite is pivoted at its top right, so with width 400 and corners 30 wide it is
			// anchored at x 385 and spans 400-30-30+30 = 370 to the left, reaching x 15.
			TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x + 15,0,0);
			TSprite.transform.localScale =  new Vector3(bgSprite.transform.localScale.x - RTSprite.transform.localScale.x - LTSprite.transform.localScale.x+ 30,TSprite.transform.localScale.y,1);
			
			if (Close != null)
			{
				// Close sits 4 in from the right edge and 6 down, while the title is centred at
				// half the width, for example x 200 for width 400.
				Close.transform.localPosition = new Vector3(bgSprite.transform.localScale.x - 4,-6,0);
			}
			
			if (title != null)
			{
				title.transform.localPosition = new Vector3(bgSprite.transform.localScale.x / 2,-10,0);
			}

			// The background loses 10 in height and moves down 10 only after the borders are
			// placed from its full height. With a top-left pivot its bottom stays at -height and
			// its top starts 10 below the frame top.
			bgSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x,bgSprite.transform.localScale.y - 10,1);
			bgSprite.transform.localPosition = new Vector3(0,-10,0);
		}
	}

	public void Init()
	{		
		bgSprite.pivot = UIWidget.Pivot.TopLeft;
		BSprite.pivot = UIWidget.Pivot.BottomLeft;
		LBSprite.pivot = UIWidget.Pivot.BottomLeft;
		LSprite.pivot = UIWidget.Pivot.TopRight;
		LTSprite.pivot = UIWidget.Pivot.TopLeft;
		RBSprite.pivot = UIWidget.Pivot.BottomRight;
		RSprite.pivot = UIWidget.Pivot.BottomLeft;
		RTSprite.pivot = UIWidget.Pivot.TopRight;
		TSprite.pivot = UIWidget.Pivot.TopRight;		
		
		bgSprite.transform.localScale = new Vector3(width,height,1);
		bgSprite.transform.localPosition = new Vector3(0,0,0);
		LTSprite.transform.localPosition = new Vector3(0,0,0);
		LSprite.transform.localPosition = new Vector3(0,-(LTSprite.transform.localScale.y - 10),0);
		LSprite.transform.localScale =  new Vector3(bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20,5,1);
		LBSprite.transform.localPosition = new Vector3(0,-(bgSprite.transform.localScale.y),1);
		BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x - 10,-(bgSprite.transform.localScale.y),0);
		BSprite.transform.localScale =  new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x+ 20,5,1);
		RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,-(bgSprite.transform.localScale.y),0);
		RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,-bgSprite.transform.localScale.y + RBSprite.transform.localScale.y - 10,0);
		// RSprite copies LSprite's whole scale, so both side edges share length and thickness.
		RSprite.transform.localScale =  LSprite.transform.localScale;
		RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x,0,0);       
		TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x + 15,0,0);
		TSprite.transform.localScale =  new Vector3(bgSprite.transform.localScale.x - RTSprite.transform.localScale.x - LTSprite.transform.localScale.x + 30,5,1);
	}	

	// Update is called once per frame
	void Update () {
	}
}
