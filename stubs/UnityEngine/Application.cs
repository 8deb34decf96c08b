// Stand-in for Unity's Application and RuntimePlatform (UnityEngine). The data folders live under one
// folder that the host chooses with SetDataPath (by default a folder under the system temp folder).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        static string sRoot;

        public static void SetDataPath(string dir)
        {
            sRoot = Path.GetFullPath(dir);
            foreach (string d in new[] { persistentDataPath, dataPath, streamingAssetsPath, temporaryCachePath }) Directory.CreateDirectory(d);
            PlayerPrefs.Unload();
        }

        static string Root
        {
            get
            {
                if (sRoot == null) SetDataPath(Path.Combine(Path.GetTempPath(), "unity-standin", Environment.ProcessId.ToString()));
                return sRoot;
            }
        }

        public static string persistentDataPath { get { return Path.Combine(Root, "persistent"); } }
        public static string dataPath { get { return Path.Combine(Root, "data"); } }
        public static string streamingAssetsPath { get { return Path.Combine(Root, "data", "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(Root, "cache"); } }

        /// <summary>
        /// Fixed in this stub: always Android, never the editor, always playing, unlike Unity,
        /// which reports the real runtime.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Only logged here; Unity opens the URL and quits the player.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }
}
