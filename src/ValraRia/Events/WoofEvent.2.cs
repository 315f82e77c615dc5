/*
 * Typed events with one to four arguments, each built on WoofEventBase. Code listeners given as
 * UnityAction are wrapped in WoofInvoker objects and stored as runtime calls of the base. Invoke
 * packs its typed arguments into a reused object array and passes it to the base Invoke, which
 * first rebuilds the persistent calls if they are marked dirty and then runs the calls.
 * GetParameterTypes tells the base which argument types the event carries, so it can check methods
 * and resolve dynamic arguments. GetStaticInvoker builds typed invokers from a target, a method
 * and cached arguments.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.API;

namespace ValraRia.Events
{
    [Serializable]
    public class WoofEvent<T> : WoofEventBase
    {
        /// <summary>
        /// Filled by Invoke and passed to the base each time, so raising the event allocates no new
        /// argument array; its length equals the number of type arguments.
        /// </summary>
        private readonly object[] m_InvokeArray = new object[1];

        /// <summary>
        /// The parameter names are stored by the base in the serialized m_parameterNames field.
        /// </summary>
        public WoofEvent() : base(new string[] { "First Parameter" }) { }
        public WoofEvent(string paramName0) : base(new string[] { paramName0 }) {}

        /// <summary>
        /// A static field of a generic class is separate for each closed type, so
        /// WoofEvent&lt;int&gt; holds just typeof(int); every GetParameterTypes call returns this
        /// same array instance.
        /// </summary>
        private static readonly Type[] parameterTypes = new Type[] {
            typeof (T)
        };

        private static WoofBaseInvoker GetInvoker(UnityAction<T> action)
        {
            return new WoofInvoker<T>(action);
        }

        public void AddListener( UnityAction<T> call)
        {
            // Goes through internalCalls to the base's runtime call list, which marks it dirty, so
            // the listener runs from the next Invoke, after all persistent calls.
            internalCalls.AddCall(GetInvoker(call));
        }

        public void RemoveListener(UnityAction<T> call)
        {
            // Runtime calls are matched by the delegate's Target and Method and every match is
            // removed; persistent calls are not touched.
            RemoveListener(call.Target, call.Method);
        }

        public void Invoke(T arg0)
        {
            m_InvokeArray[0] = arg0;
            // The base rebuilds persistent calls first if a change marked them dirty, then calls
            // each listener with this array.
            Invoke(m_InvokeArray);
        }

        protected override Type[] GetParameterTypes()
        {
            return parameterTypes;
        }

        /// <summary>
        /// Creates an invoker typed like this event; other code reaches it through
        /// InternalWoofEventBase.GetStaticInvoker.
        /// </summary>
        protected override WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map)
        {
            return new WoofInvoker<T>(target, method, arguments, map);
        }
    }

    /// <summary>
    /// Same pattern as the one-argument event, with two typed slots.
    /// </summary>
    [Serializable]
    public class WoofEvent<T, U> : WoofEventBase
    {
        private readonly object[] m_InvokeArray = new object[2];

        public WoofEvent() : base(new string[] { "First Parameter", "Second Parameter" }) { }

        /// <summary>
        /// A call with no arguments picks the parameterless constructor above, since C# prefers the
        /// overload that needs no default values; both give the same names.
        /// </summary>
        public WoofEvent(string paramName0 = "First Parameter", string paramName1 = "Second Parameter") : base(new string[] { paramName0, paramName1 }) { }

        private static readonly Type[] parameterTypes = new Type[] {
            typeof (T),
            typeof (U),
        };

        private static WoofBaseInvoker GetInvoker(UnityAction<T,U> action)
        {
            return new WoofInvoker<T,U>(action);
        }

        public void AddListener( UnityAction<T,U> call)
        {
            internalCalls.AddCall(GetInvoker(call));
        }

        public void RemoveListener(UnityAction<T,U> call)
        {
            RemoveListener( call.Target, call.Method);
        }

        public void Invoke(T arg0, U arg1)
        {
            m_InvokeArray[0] = arg0;
            m_InvokeArray[1] = arg1;
            Invoke(m_InvokeArray);
        }

        protected override Type[] GetParameterTypes()
        {
            return parameterTypes;
        }

        protected override WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map)
        {
            return new WoofInvoker<T,U>(target, method, arguments, map);
        }
    }

    /// <summary>
    /// Same pattern with three typed slots.
    /// </summary>
    [Serializable]
    public class WoofEvent<T,U,V> : WoofEventBase
    {
        private readonly object[] m_InvokeArray = new object[3];

        public WoofEvent() : base(new string[] { "First Parameter", "Second Parameter", "Third Parameter"}) { }

        public WoofEvent(string paramName0 = "First Parameter", string paramName1 = "Second Parameter", string paramName2 = "Third Parameter") : base(new string[] { paramName0, paramName1 ,paramName2}) { }

        private static readonly Type[] parameterTypes = new Type[]
        {
            typeof (T),
            typeof (U),
            typeof (V),
        };

        private static WoofBaseInvoker GetInvoker(UnityAction<T,U,V> action)
        {
            return new WoofInvoker<T,U,V>(action);
        }

        public void AddListener( UnityAction<T,U,V> call)
        {
            internalCalls.AddCall(GetInvoker(call));
        }

        public void RemoveListener(UnityAction<T,U,V> call)
        {
            RemoveListener( call.Target, call.Method);
        }

        public void Invoke(T arg0, U arg1, V arg2)
        {
            m_InvokeArray[0] = arg0;
            m_InvokeArray[1] = arg1;
            m_InvokeArray[2] = arg2;
            Invoke(m_InvokeArray);
        }

        protected override Type[] GetParameterTypes()
        {
            return parameterTypes;
        }

        protected override WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map)
        {
            return new WoofInvoker<T,U,V>(target, method, arguments, map);
        }
    }

    /// <summary>
    /// Same pattern with four typed slots.
    /// </summary>
    [Serializable]
    public class WoofEvent<T,U,V,W> : WoofEventBase
    {
        private readonly object[] m_InvokeArray = new object[4];

        public WoofEvent() : base(new string[] { "First Parameter", "Second Parameter", "Third Parameter" , "Fourth Parameter" }) { }

        public WoofEvent(string paramName0 = "First Parameter", string paramName1 = "Second Parameter", string paramName2 = "Third Parameter", string paramName3 = "Fourth Parameter") : base(new string[] { paramName0, paramName1, paramName2, paramName3 }) { }

        private static readonly Type[] parameterTypes = new Type[]
        {
            typeof (T),
            typeof (U),
            typeof (V),
            typeof (W),
        };

        private static WoofBaseInvoker GetInvoker(UnityAction<T,U,V,W> action)
        {
            return new WoofInvoker<T,U,V,W>(action);
        }

        public void AddListener( UnityAction<T,U,V,W> call)
        {
            internalCalls.AddCall(GetInvoker(call));
        }

        public void RemoveListener(UnityAction<T,U,V,W> call)
        {
            RemoveListener( call.Target, call.Method);
        }

        public void Invoke(T arg0, U arg1, V arg2, W arg3)
        {
            m_InvokeArray[0] = arg0;
            m_InvokeArray[1] = arg1;
            m_InvokeArray[2] = arg2;
            m_InvokeArray[3] = arg3;
            Invoke(m_InvokeArray);
        }

        protected override Type[] GetParameterTypes()
        {
            return parameterTypes;
        }

        protected override WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map)
        {
            return new WoofInvoker<T,U,V,W>(target, method, arguments, map);
        }
    }
}
