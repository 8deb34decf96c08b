/*
 * Spinner that ensures a UISprite using a fixed sprite from a shared atlas. It turns the object 12
 * degrees about z whenever 0.01 unscaled seconds have passed, so it keeps spinning when time scale
 * is zero.
 */
using UnityEngine;

public class AFLoading : MonoBehaviour {

	public int depth;
	
	private Vector3 rotateStep = new Vector3(0f, 0f, 12f);
	private float time = 0f;
	
	// Use this for initialization
	void Start () {
		UISprite selfSprite = gameObject.GetComponent<UISprite>();
		if (null == selfSprite)
		{
			selfSprite = gameObject.AddComponent<UISprite>();
			// Depth is applied only to a newly added sprite.
			selfSprite.depth = depth;
		}
		
		selfSprite.atlas = Global.mUIReceive.GetComponent<UIMsgReceive>().ItemAtlas;
		selfSprite.spriteName = "yuanl";
		selfSprite.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.unscaledDeltaTime;
		if (time >= 0.01f)
		{
			// Resetting to zero drops leftover time, so there is at most one step per frame.
			time = 0f;
			transform.Rotate(rotateStep);
		}
	}
}
