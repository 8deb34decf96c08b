// Part of the engine stand-in (no Unity counterpart as a class): finds script methods by name with
// reflection, public or private, declared on the script's class or a base class, as Unity does for
// its messages, SendMessage, Invoke and StartCoroutine(string).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> sCache = new Dictionary<(Type, string), MethodInfo[]>();

        // Methods with that name taking at most one parameter, most derived class first.
        static MethodInfo[] Candidates(Type type, string name)
        {
            lock (sCache)
            {
                if (sCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                return sCache[(type, name)] = list.ToArray();
            }
        }

        // A method with no parameters is always taken (Unity calls it whatever the argument); a method
        // with one parameter when the argument fits it (a missing argument passes null to a reference type).
        static MethodInfo Pick(Type type, string name, object arg, out bool withArg)
        {
            withArg = false;
            foreach (MethodInfo m in Candidates(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) return m;
                Type pt = ps[0].ParameterType;
                bool fits = arg == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(arg);
                if (fits) { withArg = true; return m; }
            }
            return null;
        }

        // Parameterless lifecycle message (Awake, Update...), or null.
        internal static MethodInfo Message(Type type, string name)
        {
            foreach (MethodInfo m in Candidates(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); }
            catch (Exception e) { EngineLoop.Report(e); }
            return null;
        }

        internal static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m != null) Call(mb, m, null);
        }

        // Calls the named method on one behaviour (Invoke, StartCoroutine(string)); logs an error when there is none.
        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Pick(mb.GetType(), name, arg, out bool withArg);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + mb.GetType().Name + " (" + mb.name + ")");
                return null;
            }
            return Call(mb, m, withArg ? new[] { arg } : null);
        }

        // SendMessage: every MonoBehaviour on the object, enabled or not. True if any had the method.
        internal static bool Deliver(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!(c is MonoBehaviour) || c.mDestroyed) continue;
                MethodInfo m = Pick(c.GetType(), name, arg, out bool withArg);
                if (m == null) continue;
                received = true;
                Call(c, m, withArg ? new[] { arg } : null);
            }
            return received;
        }
    }
}
