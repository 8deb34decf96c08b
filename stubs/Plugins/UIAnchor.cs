// Stand-in for NGUI's UIAnchor (2.x): each frame puts its object on a side or corner of the screen
// (Screen.width/height), offset by relativeOffset (a fraction of the screen size). With a camera
// (uiCamera, or else UICamera.mainCamera) the point goes through ScreenToWorldPoint; without one the
// object's localPosition is set in pixels from the screen centre.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;

	public Side side = Side.Center;

	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		float w = Screen.width, h = Screen.height;
		Vector3 v = new Vector3(w * 0.5f, h * 0.5f, 0f);
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) v.x = 0f;
		if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) v.x = w;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) v.y = 0f;
		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) v.y = h;
		v.x += relativeOffset.x * w;
		v.y += relativeOffset.y * h;

		Camera cam = uiCamera != null ? uiCamera : UICamera.mainCamera;
		if (cam != null)
		{
			v.z = cam.WorldToScreenPoint(transform.position).z;
			transform.position = cam.ScreenToWorldPoint(v);
		}
		else
		{
			transform.localPosition = new Vector3(v.x - w * 0.5f, v.y - h * 0.5f, transform.localPosition.z);
		}
	}
}
