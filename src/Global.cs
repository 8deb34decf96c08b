using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Shared state and helpers of the UI: the UI root, the client session, the download cache, the
/// click sound, the player alert and the shared fonts.
/// </summary>
public static class Global
{
	/// <summary>
	/// The UI root. It carries UIMsgReceive, which sets this field in its Awake.
	/// </summary>
	public static GameObject mUIReceive;

	/// <summary>
	/// The client session: the player's state and the requests to the game server. Null until a
	/// session is made.
	/// </summary>
	public static InterClient mInterClient;

	/// <summary>
	/// Files of the resource server, cached on disk.
	/// </summary>
	public static NetLoad netload = new NetLoad();

	/// <summary>
	/// Local cache root, without a trailing '/'.
	/// </summary>
	public static string APP_Path
	{
		get { return config.APP_Path; }
	}

	public static TextureFormat TextureFormatMode
	{
		get { return config.TextureFormatMode; }
	}

	/// <summary>
	/// The shared 14-point font (A750-14), as the mail panel loads it.
	/// </summary>
	public static UIFont mFont14
	{
		get { return Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont; }
	}

	/// <summary>
	/// Digits of the gift-pack prices.
	/// </summary>
	public static UIFont LiBaoMoney
	{
		get { return Resources.Load("GameController/Font/LiBaoMoney", typeof(UIFont)) as UIFont; }
	}

	/// <summary>
	/// Digits of the enhancement panels.
	/// </summary>
	public static UIFont QiangHuaFont
	{
		get { return Resources.Load("GameController/Font/QiangHua", typeof(UIFont)) as UIFont; }
	}

	/// <summary>
	/// Digits of the first-recharge panel.
	/// </summary>
	public static UIFont ShouChongFont
	{
		get { return Resources.Load("GameController/Font/ShouChong", typeof(UIFont)) as UIFont; }
	}

	/// <summary>
	/// Host (and port) of the web server that holds the achievement files, taken from the
	/// resource server address.
	/// </summary>
	public static string GetBestIP()
	{
		return new Uri(config.serverRes).Authority;
	}

	/// <summary>
	/// Shows a message to the player: a TipsLabel under the UI root that fades in, stays three
	/// seconds, fades out and destroys itself.
	/// </summary>
	public static void Alert(string message)
	{
		GameObject tip = new GameObject("TipsLabel");
		tip.transform.parent = mUIReceive.transform;
		tip.transform.localPosition = Vector3.zero;
		tip.transform.localScale = Vector3.one;

		GameObject bg = new GameObject("LabelBg");
		bg.transform.parent = tip.transform;
		bg.transform.localPosition = new Vector3(0f, 0f, 1f);
		bg.transform.localScale = Vector3.one;
		UISprite labelBg = bg.AddComponent<UISprite>();
		labelBg.alpha = 0f;

		GameObject text = new GameObject("Label");
		text.transform.parent = tip.transform;
		text.transform.localPosition = Vector3.zero;
		UILabel label = text.AddComponent<UILabel>();
		label.font = mFont14;
		label.text = message;
		label.depth = 1;
		label.alpha = 0f;
		label.MakePixelPerfect();

		TipsLabel tipsLabel = tip.AddComponent<TipsLabel>();
		tipsLabel.Label = label;
		tipsLabel.LabelBg = labelBg;
	}

	/// <summary>
	/// Plays the click of opening or closing a panel, through an AudioSource on the UI root. Silent
	/// while no clip is registered.
	/// </summary>
	public static void OpenCloseSound()
	{
		AudioClip clip = Resources.Load("GameController/Sound/OpenClose", typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			return;
		}
		AudioSource source = mUIReceive.GetComponent<AudioSource>();
		if (source == null)
		{
			source = mUIReceive.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.Play();
	}

	/// <summary>
	/// Decodes PNG or JPG bytes. Gives null for null bytes or bytes that do not decode.
	/// </summary>
	public static Texture2D byte2texture(byte[] bytes)
	{
		if (bytes == null)
		{
			return null;
		}
		Texture2D texture = new Texture2D(4, 4, TextureFormatMode, false);
		if (!texture.LoadImage(bytes))
		{
			return null;
		}
		return texture;
	}

	/// <summary>
	/// The file's bytes, or null when there is no such file.
	/// </summary>
	public static byte[] ReadBytes(string path)
	{
		if (!File.Exists(path))
		{
			return null;
		}
		return File.ReadAllBytes(path);
	}

	/// <summary>
	/// Writes the file, creating its folders.
	/// </summary>
	public static void WriteBytes(string path, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	/// <summary>
	/// Tests bit number 'bit' of value, counting from 1: CheckBinary(v, 1) tests 1, CheckBinary(v,
	/// 2) tests 2. An achievement state has bit 1 when completed and bit 2 when its reward is
	/// claimed.
	/// </summary>
	public static bool CheckBinary(int value, int bit)
	{
		return ((value >> (bit - 1)) & 1) == 1;
	}
}
