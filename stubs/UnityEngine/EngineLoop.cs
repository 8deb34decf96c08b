// Part of the engine stand-in: the player loop that Unity runs and that here the host and the tests
// drive, one Frame(deltaTime) call per frame. It keeps the scene roots, the scripts, the coroutines,
// the pending Invokes and Destroys. An exception thrown by a script is logged and the frame goes on,
// as in Unity; it is also kept in Errors for the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<InvokeCall> sInvokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();

        public static readonly List<Exception> Errors = new List<Exception>();

        // While InNextFrame runs its action: the frame that what it enables counts as enabled in.
        static int sEnableFrame = -1;

        // The root objects of the scene (not the prefabs registered in Resources).
        public static IEnumerable<GameObject> Roots
        {
            get { return sRoots.FindAll(g => !g.mAsset && !g.mDestroyed); }
        }

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        internal static void Report(Exception e)
        {
            lock (Errors) Errors.Add(e);
            Debug.LogException(e);
        }

        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();

            foreach (MonoBehaviour mb in sBehaviours.ToArray())
            {
                if (mb.mStarted || !mb.isActiveAndEnabled) continue;
                mb.mStarted = true;
                MethodInfo start = Messages.Message(mb.GetType(), "Start");
                if (start == null) continue;
                if (Messages.Call(mb, start, null) is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            RunMessage("FixedUpdate");
            RunMessage("Update");
            RunInvokes();
            RunCoroutines(false);
            RunMessage("LateUpdate");
            RunCoroutines(true);
            RunDestroyQueue();
        }

        // Runs action (between frames) as part of the next frame: what it enables gets its first Update in
        // the frame after, as in Unity for what is enabled during a frame. The host delivers its clicks so,
        // since NGUI delivers a click in the frame whose input holds the release.
        public static void InNextFrame(Action action)
        {
            sEnableFrame = Time.frameCount + 1;
            try
            {
                action();
            }
            finally
            {
                sEnableFrame = -1;
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (mb.mStarted && mb.isActiveAndEnabled && !(name == "Update" && mb.mEnabledFrame == Time.frameCount)) Messages.CallMessage(mb, name);
        }

        // Destroys every object at once and clears all engine state (Resources, time, input...).
        public static void Reset()
        {
            foreach (GameObject go in sRoots.ToArray()) DestroyNow(go);
            sRoots.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroyQueue.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            Screen.width = 960;
            Screen.height = 640;
            PlayerPrefs.Unload();
            AndroidJavaClass.Calls.Clear();
            AndroidJavaClass.Handler = null;
            lock (Errors) Errors.Clear();
        }

        // ---- activation: Awake, OnEnable, OnDisable ----

        // Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's active state and its enabled flag.
        internal static void SyncState(MonoBehaviour mb)
        {
            if (mb.mDestroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.mAwoken)
            {
                mb.mAwoken = true;
                Messages.CallMessage(mb, "Awake");
                if (mb.mDestroyed) return;
                active = mb.gameObject.activeInHierarchy;
            }
            bool on = active && mb.enabled;
            if (on && !mb.mEnabledCalled)
            {
                mb.mEnabledCalled = true;
                if (sEnableFrame >= 0) mb.mEnabledFrame = sEnableFrame;
                Messages.CallMessage(mb, "OnEnable");
            }
            else if (!on && mb.mEnabledCalled)
            {
                mb.mEnabledCalled = false;
                Messages.CallMessage(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb, null);
        }

        internal static void SyncHierarchy(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray()) if (c is MonoBehaviour mb) SyncState(mb);
            foreach (Transform child in go.transform.mChildren.ToArray()) SyncHierarchy(child.gameObject);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float time)
        {
            sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        static void RunDestroyQueue()
        {
            foreach (var entry in sDestroyQueue.ToArray())
            {
                if (entry.Value > Time.time + 1e-4f) continue;
                sDestroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true)) all.Add(t.gameObject);
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in all) foreach (Component c in g.mComponents) if (c is MonoBehaviour mb) scripts.Add(mb);
                foreach (MonoBehaviour mb in scripts) Disable(mb);
                foreach (MonoBehaviour mb in scripts) if (mb.mAwoken) Messages.CallMessage(mb, "OnDestroy");
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                else sRoots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.mDestroyed = true;
                    foreach (Component c in g.mComponents) c.mDestroyed = true;
                }
                foreach (MonoBehaviour mb in scripts) sBehaviours.Remove(mb);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.mAwoken) Messages.CallMessage(mb, "OnDestroy");
                    sBehaviours.Remove(mb);
                }
                comp.gameObject.mComponents.Remove(comp);
                comp.mDestroyed = true;
            }
            else obj.mDestroyed = true;
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.mEnabledCalled)
            {
                mb.mEnabledCalled = false;
                Messages.CallMessage(mb, "OnDisable");
            }
            StopCoroutines(mb, null);
            CancelInvoke(mb, null);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            sInvokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return sInvokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in sInvokes.ToArray())
            {
                if (!sInvokes.Contains(call) || call.due > Time.time + 1e-4f) continue;
                if (call.repeat > 0f) call.due += call.repeat;
                else sInvokes.Remove(call);
                if (!call.owner.mDestroyed) Messages.CallByName(call.owner, call.method, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            sCoroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
                if (co.owner == (object)owner && (name == null || co.name == name)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            sCoroutines.Remove(co);
        }

        // Runs the coroutine until its next yield (or its end).
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.yieldFrame;
            if (endOfFrame || Time.frameCount <= co.yieldFrame) return false;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= co.waitUntil;
            if (w is Coroutine other) return other.done;
            // A request that a coroutine waits for is given the time it needs (up to WWW.Timeout of real
            // time), so that it is done in the next frame, as on a fast network.
            if (w is WWW www) return www.WaitDone();
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
                if (!co.done && Ready(co, endOfFrame)) Step(co);
        }
    }
}
