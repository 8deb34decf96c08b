// Stand-in for Unity's Debug (UnityEngine): the console log. Log/LogWarning print to standard output
// only when Verbose is set (so the console host stays readable); errors always go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Verbose;

        public static void Log(object message) { if (Verbose) Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (Verbose) Console.Out.WriteLine("[warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("[error] " + exception); }
    }
}
