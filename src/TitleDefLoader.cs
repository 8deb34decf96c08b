using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// The title definitions, downloaded from the resource server's data/ch/title.json (a JSON list of
/// TitleDef).
/// </summary>
public class TitleDefLoader
{
	private List<TitleDef> mDefs = new List<TitleDef>();

	/// <summary>
	/// Downloads the definitions on owner and calls onLoaded once they are in. A failed download
	/// calls nothing.
	/// </summary>
	public void BeginLoadJson(MonoBehaviour owner, Action onLoaded)
	{
		owner.StartCoroutine(Load(onLoaded));
	}

	private IEnumerator Load(Action onLoaded)
	{
		WWW www = new WWW(InterSource.StaticData.MAINURL + "data/ch/title.json");
		yield return www;
		if (www.error != null)
		{
			Debug.Log("TitleDefLoader error: " + www.error);
			yield break;
		}
		mDefs = JsonMapper.ToObject<List<TitleDef>>(www.text);
		onLoaded();
	}

	/// <summary>
	/// A new list of the titles of the class job.
	/// </summary>
	public List<TitleDef> CopyListWithJob(int job)
	{
		return mDefs.FindAll(def => def.job == job);
	}

	/// <summary>
	/// The worn title ids by their titles' priority (ties keep their order); 0 (an empty slot) and unknown ids last.
	/// </summary>
	public short[] SortUsedTitle(short[] usedTitles)
	{
		return usedTitles.OrderBy(Priority).ToArray();
	}

	private int Priority(short id)
	{
		TitleDef def = mDefs.Find(d => d.id == id);
		return def != null ? def.priority : int.MaxValue;
	}
}
