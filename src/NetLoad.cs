using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Files of the resource server (InterSource.StaticData.MAINURL + path), cached on disk under
/// Global.APP_Path + "/cache/" + path. LoadData gives the cached bytes, or null while the file is
/// not there yet: it then starts the download, and when the file has arrived it sends uiToui with
/// the given code and the path as param. A failed download caches nothing, so the next LoadData of
/// that path tries again.
/// </summary>
public class NetLoad
{
	/// <summary>
	/// Paths being downloaded, with the codes to send when each arrives.
	/// </summary>
	private Dictionary<string, List<int>> mLoading = new Dictionary<string, List<int>>();

	/// <summary>
	/// Runs the downloads. A download whose host was destroyed never ends, so those are forgotten.
	/// </summary>
	private UIMsgReceive mHost;

	/// <summary>
	/// Loads without a notice on arrival: the caller asks again later.
	/// </summary>
	public byte[] LoadData(string path)
	{
		return Load(path, false, 0);
	}

	/// <summary>
	/// Loads and, if the file has to be downloaded, sends uiToui with code when it has arrived.
	/// </summary>
	public byte[] LoadData(string path, int code)
	{
		return Load(path, true, code);
	}

	private byte[] Load(string path, bool notify, int code)
	{
		byte[] bytes = Global.ReadBytes(CachePath(path));
		if (bytes != null)
		{
			return bytes;
		}

		if (mHost == null)
		{
			mHost = Global.mUIReceive.GetComponent<UIMsgReceive>();
			mLoading.Clear();
		}
		List<int> codes;
		bool loading = mLoading.TryGetValue(path, out codes);
		if (!loading)
		{
			codes = new List<int>();
			mLoading[path] = codes;
		}
		if (notify && !codes.Contains(code))
		{
			codes.Add(code);
		}
		if (!loading)
		{
			mHost.StartCoroutine(Download(path));
		}
		return null;
	}

	private IEnumerator Download(string path)
	{
		string url = InterSource.StaticData.MAINURL + path;
		WWW www = new WWW(url);
		yield return www;

		List<int> codes = mLoading[path];
		mLoading.Remove(path);
		if (www.error != null)
		{
			Debug.Log("NetLoad error: " + www.error + " URL = " + url);
			yield break;
		}

		Global.WriteBytes(CachePath(path), www.bytes);
		foreach (int code in codes)
		{
			InterSource.Msgparam msg = new InterSource.Msgparam();
			msg.msgType = code;
			msg.param = path;
			Global.mUIReceive.SendMessage("uiToui", msg);
		}
	}

	private static string CachePath(string path)
	{
		return Global.APP_Path + "/cache/" + path;
	}
}
