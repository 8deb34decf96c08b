// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (UnityEngine): the bridge to the device's
// Java side, that is to the Android activity and the sign-in/billing SDK. There is no device here:
// every call is recorded in AndroidJavaClass.Calls as "Class.method(arg, arg)" and answered by
// AndroidJavaClass.Handler(className, method, args) when the host has set one, else with default(T).
// A GetStatic/Get of an AndroidJavaObject that the handler does not answer gives an object whose class
// name is the field's name (e.g. "currentActivity"), so that calls on it are recorded too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string mClassName;

        internal AndroidJavaObject(string className, bool record) { mClassName = className; }

        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
            AndroidJavaClass.Dispatch(className, "<init>", args);
        }

        public void Call(string methodName, params object[] args) { AndroidJavaClass.Dispatch(mClassName, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(AndroidJavaClass.Dispatch(mClassName, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { AndroidJavaClass.Dispatch(mClassName, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(AndroidJavaClass.Dispatch(mClassName, methodName, args)); }
        public T Get<T>(string fieldName) { return Field<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { return Field<T>(fieldName); }

        T Field<T>(string fieldName)
        {
            object answer = AndroidJavaClass.Handler?.Invoke(mClassName, fieldName, new object[0]);
            if (answer == null && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(fieldName, false);
            return Convert<T>(answer);
        }

        static T Convert<T>(object answer)
        {
            if (answer == null) return default(T);
            if (answer is T t) return t;
            return (T)System.Convert.ChangeType(answer, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();

        // (className, method, args) -> answer; set by the host to play the device's and the SDK's part.
        public static Func<string, string, object[], object> Handler;

        public AndroidJavaClass(string className) : base(className, false) { }

        internal static object Dispatch(string className, string method, object[] args)
        {
            args = args ?? new object[0];
            lock (Calls) Calls.Add(className + "." + method + "(" + string.Join(", ", args) + ")");
            return Handler?.Invoke(className, method, args);
        }
    }
}
