// Stand-in for NGUI's UITweener (2.x): base of the Tween* components. After delay seconds it runs a factor
// from 0 to 1 over duration seconds (linear), once, looping, or back and forth, and samples it each frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;

	public float duration = 1f;

	public float delay;

	float mFactor;
	float mDirection = 1f;
	float mWaited;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		UITweener tw = comp;
		tw.duration = duration;
		tw.style = Style.Once;
		tw.mFactor = 0f;
		tw.mDirection = 1f;
		tw.mWaited = 0f;
		tw.enabled = true;
		return comp;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			return;
		}
		mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}
		else if (style == Style.Once && mFactor >= 1f)
		{
			mFactor = 1f;
			enabled = false;
		}
		Sample(Mathf.Clamp01(mFactor));
	}

	protected abstract void Sample(float factor);
}
