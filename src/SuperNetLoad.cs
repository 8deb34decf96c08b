using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads a file of the resource server (InterSource.StaticData.MAINURL + url) and hands the
/// bytes, or null when the download failed, to callback together with param.
/// </summary>
public class SuperNetLoad
{
	public static void LoadData(string url, Action<object, object> callback, object param)
	{
		Global.mUIReceive.GetComponent<UIMsgReceive>().StartCoroutine(Download(url, callback, param));
	}

	private static IEnumerator Download(string url, Action<object, object> callback, object param)
	{
		string fullUrl = InterSource.StaticData.MAINURL + url;
		WWW www = new WWW(fullUrl);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("SuperNetLoad error: " + www.error + " URL = " + fullUrl);
			callback(null, param);
		}
		else
		{
			callback(www.bytes, param);
		}
	}
}
