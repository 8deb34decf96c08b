// Stand-in for NGUI's UICamera (2.x): marks a Camera as the UI camera. There is no raycasting: the host
// delivers touches with the static helpers Click and Drag, which send NGUI's events by SendMessage.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	// Camera of the event being delivered.
	public static Camera currentCamera;

	// Screen position of the last touch.
	public static Vector2 lastTouchPosition;

	// The object that the last touch went down on.
	public static GameObject hoveredObject;

	// The Camera of the first enabled UICamera, or null.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in mList)
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c.GetComponent<Camera>();
			return null;
		}
	}

	void Awake()
	{
		mList.Add(this);
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	// A tap on go: OnPress(true), OnPress(false), OnClick. Nothing happens if go is not active.
	public static void Click(GameObject go)
	{
		if (!go.activeInHierarchy) return;
		lastTouchPosition = Touch(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// A drag on go by delta pixels: OnPress(true), OnDrag(delta), OnPress(false). Nothing happens if go is not active.
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!go.activeInHierarchy) return;
		Vector2 start = Touch(go);
		lastTouchPosition = start;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		lastTouchPosition = start + delta;
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	// A touch going down on go (at its screen position) or up where it is: OnPress(isDown).
	public static void Press(GameObject go, bool isDown)
	{
		if (isDown) lastTouchPosition = Touch(go);
		go.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
	}

	// The touch pressed on go moves by delta pixels: OnDrag(delta).
	public static void Move(GameObject go, Vector2 delta)
	{
		lastTouchPosition += delta;
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	// Sets hoveredObject and currentCamera and returns go's screen position (through the camera, or in pixels from the
	// screen centre without one).
	static Vector2 Touch(GameObject go)
	{
		hoveredObject = go;
		currentCamera = mainCamera;
		Vector3 p = go.transform.position;
		if (currentCamera != null) return currentCamera.WorldToScreenPoint(p);
		return new Vector2(p.x + Screen.width * 0.5f, p.y + Screen.height * 0.5f);
	}
}
