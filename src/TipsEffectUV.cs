/*
 * Plays a looping frame animation on mEffectSprite, showing the sprite named mHead followed by the
 * frame number, from 0 up to mCount, one frame every mSpeed seconds.
 */
using UnityEngine;

public class TipsEffectUV : MonoBehaviour {

    public UISprite mEffectSprite;
    public int mCount;
    public float mSpeed;
    string[] SpriteNameCache;
    public string mHead = string.Empty;
    
	// Use this for initialization
	void Start () {
        if (mCount > 0)
        {
            // Frames run from 0 to mCount inclusive, so mCount 3 with mHead "fx" caches fx0, fx1,
            // fx2 and fx3.
            int frameCount = mCount + 1;
            SpriteNameCache = new string[frameCount];
            for (int i = 0; i < frameCount; i++)
                SpriteNameCache[i] = mHead + i.ToString();
        }
	}
	
    private int mEffectFrame;
    private float mEffectTime;
	// Update is called once per frame
	void Update () {        
        mEffectTime += Time.deltaTime;
        if (mEffectTime >= mSpeed)
        {
            mEffectSprite.spriteName = SpriteNameCache != null && (0 <= mEffectFrame && mEffectFrame < SpriteNameCache.Length) ?
                SpriteNameCache[mEffectFrame] : mHead + mEffectFrame.ToString();
            mEffectTime = 0;
            mEffectFrame++;
            // With mCount 0 or less the frame resets to 0 on every tick, so only frame 0 is ever
            // shown.
            if (mEffectFrame > mCount)
                mEffectFrame = 0;
        }
	}
}
