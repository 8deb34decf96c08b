// Stand-in for the NGUI HTML add-on's NGUILinkText: the link target of a link label (or of a button).
// Clicking a link child of an NGUIHTML object reports it to the NGUIDemo on that object.
using UnityEngine;

public class NGUILinkText : MonoBehaviour
{
	public string linkText;

	void OnClick()
	{
		Transform parent = transform.parent;
		NGUIDemo demo = parent != null ? parent.GetComponent<NGUIDemo>() : null;
		if (demo != null) demo.LinkClicked(gameObject);
	}
}
