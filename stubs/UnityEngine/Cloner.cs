// Part of the engine stand-in: what Unity's Object.Instantiate does for a GameObject or a component:
// copies the whole object hierarchy with every component and its fields. A field (or an array, list or
// dictionary element) that points at an object inside the copied hierarchy points at the copy; other
// references stay. Awake/OnEnable of the copy run once the copy is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyObject(src, null, map, pairs);
            copy.mName = src.mName + "(Clone)";
            copy.transform.localPosition = position ?? src.transform.position;
            copy.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            copy.mAsset = false;
            EngineLoop.SyncHierarchy(copy);
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(src.mName, true);
            if (parent != null) { copy.transform.Link(parent); copy.mAsset = false; }
            copy.mActiveSelf = src.mActiveSelf;
            copy.layer = src.layer;
            copy.tag = src.tag;
            Transform st = src.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[src] = copy;
            map[st] = ct;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) continue;
                Component cc = copy.AddRaw(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.mChildren) CopyObject(child.gameObject, ct, map, pairs);
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).mEnabled = b.mEnabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;   // not copied by Unity either
                    // Copies every instance field, including private unserialized ones; Unity
                    // copies only serialized fields and leaves the others as the constructor set
                    // them.
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object Map(object o, Dictionary<object, object> map)
        {
            return o is Object && map.TryGetValue(o, out object copy) ? copy : o;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (v is Object) return Map(v, map);
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i), map), i);
                return n;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) n.Add(Map(item, map));
                return n;
            }
            // Dictionaries are copied here; Unity does not serialize them, so its copy keeps the
            // field's initial value.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)v) n.Add(Map(e.Key, map), Map(e.Value, map));
                return n;
            }
            // Other objects, such as instances of plain classes, stay shared between the original
            // and the copy; Unity gives the copy its own instance of a serializable class field.
            return v;
        }
    }
}
