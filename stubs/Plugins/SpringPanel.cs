// Stand-in for NGUI's SpringPanel (2.x): moves a panel toward target each frame (closing the gap by
// 1 - e^(-strength*dt)), shifting its clip the other way; disables itself once there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;

	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * (1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if ((target - after).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
	}
}
