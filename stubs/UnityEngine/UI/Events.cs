// Stand-in for UnityEngine.Events (engine): UnityAction delegates and UnityEvents that keep and call their listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    public abstract class UnityEventBase
    {
        readonly List<(Object target, string method, object arg)> m_Persistent = new List<(Object, string, object)>();
        protected readonly List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() => m_Persistent.Count;
        public Object GetPersistentTarget(int index) => m_Persistent[index].target;
        public string GetPersistentMethodName(int index) => m_Persistent[index].method;
        // Host hook: a listener wired in the scene (called by name on its target, as the inspector's calls are).
        public void AddPersistentListener(Object target, string methodName) => m_Persistent.Add((target, methodName, null));
        // ... with the fixed argument the inspector gave it (a string, number or object).
        public void AddPersistentListener(Object target, string methodName, object argument) => m_Persistent.Add((target, methodName, argument));
        public void RemoveAllListeners() => m_Calls.Clear();

        protected void AddCall(Delegate d) { if (d != null) m_Calls.Add(d); }
        protected void RemoveCall(Delegate d) { m_Calls.Remove(d); }

        protected void InvokeAll(object[] args, Action<Delegate> call)
        {
            foreach (var (target, method, arg) in m_Persistent.ToArray())
            {
                if (!target) continue;
                var a = arg == null ? args : new[] { arg };
                var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                MethodInfo m = null;
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (var c in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                        if (c.Name == method && (c.GetParameters().Length == a.Length || c.GetParameters().Length == 0)) { m = c; if (c.GetParameters().Length == a.Length) break; }
                // No call state is stored, so every persistent listener runs, unlike Unity's Off
                // state. They are called through MethodInfo.Invoke, so an exception from one
                // reaches the caller wrapped in TargetInvocationException, unlike Unity's bound
                // delegates.
                if (m != null) m.Invoke(m.IsStatic ? null : target, m.GetParameters().Length == 0 ? null : a);
            }
            foreach (var d in m_Calls.ToArray()) call(d);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => InvokeAll(new object[0], d => ((UnityAction)d)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
    }
}
