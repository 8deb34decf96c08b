/// <summary>
/// Attaching this script to a camera viewport will let its size animate depending on the target object's bounds.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Camera))]
[UnityEngine.ExecuteInEditMode]
[UnityEngine.AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Camera that's used to draw everything that the viewport camera should be tracking.
	/// </summary>

	public UnityEngine.Camera sourceCamera;

	/// <summary>
	/// Target that defines the viewport's top-left corner.
	/// </summary>

	public UnityEngine.Transform topLeft;

	/// <summary>
	/// Target that defines the viewport's bottom-right corner.
	/// </summary>

	public UnityEngine.Transform bottomRight;

	/// <summary>
	/// Full size of the viewport (the diagonal to fit).
	/// </summary>

	public float fullSize = 1f;

	UnityEngine.Camera mCam;
	
	void Start() { mCam = camera; if (sourceCamera == null) sourceCamera = UnityEngine.Camera.main; }

	/// <summary>
	/// Update the camera ortho size as needed.
	/// </summary>

	void LateUpdate ()
	{
		// Without both markers the camera keeps its last rect and size.
		if (topLeft != null && bottomRight != null)
		{
			UnityEngine.Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			UnityEngine.Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so bottomRight's y is the rect's bottom edge. On a 1000x500
			// screen, v0 (100,400) and v1 (300,100) give the rect (0.1, 0.2, 0.2, 0.6).
			UnityEngine.Rect rect = new UnityEngine.Rect(v0.x / UnityEngine.Screen.width, v1.y / UnityEngine.Screen.height, (v1.x - v0.x) / UnityEngine.Screen.width, (v0.y - v1.y) / UnityEngine.Screen.height);
			// fullSize 1 and height 0.6 give an ortho size of 0.6.
			float targetSize = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != targetSize) mCam.orthographicSize = targetSize;
		}
	}
}
