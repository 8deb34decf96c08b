// Stand-in for the iTween tweening library: MoveTo/ScaleTo with a Hashtable of arguments, Hash, Stop.
// Argument names are matched without regard to case. The tween is a component added to the object that
// runs on Update: after "delay" it goes from the current value to the target over "time" seconds (default
// 1), eased by "easetype" (default easeOutExpo), "islocal" for local position (MoveTo), "looptype" none,
// loop or pingPong. At each end it sends "oncomplete" with "oncompleteparams" to "oncompletetarget"
// (default: the tweened object) by SendMessage; without a loop it then removes itself. A new tween of the
// same kind on an object replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInBack, easeOutBack, easeInOutBack }

	public enum LoopType { none, loop, pingPong }

	string mKind;
	Hashtable mArgs;
	Vector3 mFrom, mTo;
	float mTime = 1f, mDelay, mElapsed;
	bool mLocal, mStarted, mReverse, mDone;
	EaseType mEase = EaseType.easeOutExpo;
	LoopType mLoop = LoopType.none;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.mKind == kind) t.Dispose();

		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mArgs = a;
		tw.mTo = (Vector3)a[kind == "move" ? "position" : "scale"];
		if (a.Contains("time")) tw.mTime = Convert.ToSingle(a["time"]);
		if (a.Contains("delay")) tw.mDelay = Convert.ToSingle(a["delay"]);
		if (a.Contains("islocal")) tw.mLocal = (bool)a["islocal"];
		if (a.Contains("easetype")) tw.mEase = (EaseType)a["easetype"];
		if (a.Contains("looptype")) tw.mLoop = (LoopType)a["looptype"];
	}

	void Dispose()
	{
		mDone = true;
		enabled = false;
		Destroy(this);
	}

	void Update()
	{
		if (mDone) return;
		mElapsed += Time.deltaTime;
		if (!mStarted)
		{
			if (mElapsed < mDelay) return;
			mElapsed -= mDelay;
			mStarted = true;
			mFrom = Current();
		}
		float p = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(mReverse ? 1f - p : p);
		if (p < 1f) return;

		if (mLoop == LoopType.none) Dispose();
		else
		{
			mElapsed = 0f;
			if (mLoop == LoopType.pingPong) mReverse = !mReverse;
		}
		if (mArgs.Contains("oncomplete"))
		{
			GameObject to = mArgs.Contains("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
			string name = (string)mArgs["oncomplete"];
			if (mArgs.Contains("oncompleteparams")) to.SendMessage(name, mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else to.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		}
	}

	Vector3 Current()
	{
		if (mKind == "scale") return transform.localScale;
		return mLocal ? transform.localPosition : transform.position;
	}

	void Apply(float p)
	{
		Vector3 v = mFrom + (mTo - mFrom) * Ease(p);
		if (mKind == "scale") transform.localScale = v;
		else if (mLocal) transform.localPosition = v;
		else transform.position = v;
	}

	float Ease(float t)
	{
		const float s = 1.70158f;
		switch (mEase)
		{
			case EaseType.linear: return t;
			case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
			case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.easeInOutBack:
				const float s2 = s * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * t * t * ((s2 + 1f) * t - s2);
				t -= 2f;
				return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
