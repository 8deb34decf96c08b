// Stand-in for NGUI's UIPanel (2.x): holds the clip rectangle (centre x,y and size z,w in the panel's local
// space; size 0 means no clipping), alpha, and calls onChange after a frame in which the panel moved or
// its clip changed.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnChangeDelegate();

	public OnChangeDelegate onChange;

	public float alpha { get; set; } = 1f;

	public Vector4 clipRange { get; set; }

	public Vector2 clipSoftness { get; set; } = new Vector2(40f, 40f);

	bool mSeen;
	Vector3 mLastPos;
	Vector4 mLastClip;

	void LateUpdate()
	{
		Vector3 pos = transform.localPosition;
		bool changed = mSeen && (pos != mLastPos || clipRange != mLastClip);
		mSeen = true;
		mLastPos = pos;
		mLastClip = clipRange;
		if (changed && onChange != null) onChange();
	}
}
