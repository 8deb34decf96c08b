// Stand-in for NGUI's UISlider (2.x): a 0..1 value. A change scales the foreground along x and sends
// functionName (default OnSliderChange) with the value to eventReceiver. Dragging it by dx pixels moves
// the value by dx / the foreground's full width.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;

	public GameObject eventReceiver;

	public string functionName = "OnSliderChange";

	float mValue = 1f;
	Vector3 mFullScale;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (foreground != null) foreground.localScale = new Vector3(mFullScale.x * v, mFullScale.y, mFullScale.z);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Awake()
	{
		if (foreground != null) mFullScale = foreground.localScale;
	}

	void OnDrag(Vector2 delta)
	{
		if (mFullScale.x > 0f) sliderValue += delta.x / mFullScale.x;
	}
}
