// Stand-in for NGUI's UIDragPanelContents (2.x): forwards press and drag on this object to a UIDraggablePanel
// (the one set, or else the nearest one among the parents).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel != null) return;
		for (Transform t = transform; t != null && draggablePanel == null; t = t.parent)
			draggablePanel = t.GetComponent<UIDraggablePanel>();
	}

	void OnPress(bool pressed)
	{
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}
