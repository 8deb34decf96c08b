// Stand-in for the NGUI HTML add-on's NGUIDemo: sits on an NGUIHTML object and forwards link clicks as
// mTarget.SendMessage("onLinkClicked", linkObject) (mTarget defaults to this object).
using UnityEngine;

public class NGUIDemo : MonoBehaviour
{
	public GameObject mTarget;

	public void LinkClicked(GameObject link)
	{
		GameObject to = mTarget != null ? mTarget : gameObject;
		to.SendMessage("onLinkClicked", link, SendMessageOptions.DontRequireReceiver);
	}
}
