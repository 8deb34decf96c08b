// Stand-in for Unity's Resources (UnityEngine): Load returns what the host registered under a path.
// A registered GameObject is a prefab: it leaves the scene and never runs; Instantiate gives live copies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            sAssets[path] = asset;
            if (asset is GameObject go && !go.mAsset)
            {
                go.transform.Link(null);
                go.mAsset = true;
                EngineLoop.SyncHierarchy(go);
            }
        }

        internal static void Clear() { sAssets.Clear(); }

        public static Object Load(string path)
        {
            return sAssets.TryGetValue(path, out Object asset) ? asset : null;
        }

        // A component type finds that component on a registered prefab.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }
}
