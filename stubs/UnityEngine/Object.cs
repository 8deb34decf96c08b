// Stand-in for Unity's Object (UnityEngine): the base of every engine object. A destroyed object
// compares equal to null, as in Unity. Instantiate copies a whole GameObject hierarchy (see Cloner).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        internal bool mDestroyed;
        internal string mName = "";
        readonly int mId = ++sNextId;

        public string name
        {
            get { return this is Component c ? c.gameObject.mName : mName; }
            set { if (this is Component c) c.gameObject.mName = value; else mName = value; }
        }

        public int GetInstanceID() { return mId; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject || original is Component) return Cloner.Clone(original, null, null);
            // The copy keeps the original's instance ID, as no constructor runs; Unity gives a
            // clone a new one.
            Object copy = (Object)original.MemberwiseClone();
            copy.mName = original.mName + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in EngineLoop.Roots)
                foreach (Component c in root.GetComponentsInChildren(typeof(Component), false))
                {
                    if (type == typeof(GameObject)) { if (c is Transform) found.Add(c.gameObject); }
                    else if (type.IsInstanceOfType(c)) found.Add(c);
                }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }
    }
}
