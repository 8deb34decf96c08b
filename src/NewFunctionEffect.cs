using UnityEngine;

/// <summary>
/// The panel of a new feature's announcement (Resources "NewFunction/NewFunctionEffect"): the
/// feature's icon fades in with its name, and fades out when the player clicks.
/// </summary>
public class NewFunctionEffect : MonoBehaviour
{
	public enum MyEnum
	{
		In,
		Out,
	}

	/// <summary>
	/// Alpha per second of the fades.
	/// </summary>
	private const float FadeSpeed = 2f;

	public MyEnum PanelStat = MyEnum.In;
	public UIPanel MyPanel;
	public AudioClip NewFunctionAudio;

	/// <summary>
	/// The sprites of the announced icon (the shortcut bar sets them).
	/// </summary>
	public UISprite Effect_Icon;
	public UISprite Effect_IconName;
	public UISprite Effect_IconBG;

	public void InitIconName(string icon)
	{
		Effect_Icon.spriteName = icon;
		Effect_IconName.spriteName = icon;
	}

	/// <summary>
	/// Starts the fade-in of the announced icon.
	/// </summary>
	public void InitIcon(GameObject icon)
	{
		PanelStat = MyEnum.In;
		MyPanel.alpha = 0;
	}

	void Update()
	{
		if (PanelStat == MyEnum.In)
		{
			MyPanel.alpha = Mathf.Min(1, MyPanel.alpha + FadeSpeed * Time.deltaTime);
		}
		else
		{
			MyPanel.alpha = Mathf.Max(0, MyPanel.alpha - FadeSpeed * Time.deltaTime);
		}
	}
}
