/*
 * An event with no parameters, built on WoofEventBase. Runtime listeners are wrapped in a
 * WoofInvoker, and Invoke() passes a shared empty array down to them. The two overrides supply the
 * empty parameter-type list and the zero-argument invoker for serialized calls.
 */
namespace ValraRia.Events {
    using ValraRia.API;

    using System;
    using System.Reflection;

    using UnityEngine;

    [Serializable]
    public class WoofEvent: WoofEventBase {
        /// <summary>
        /// Kept as one shared array, so each call to Invoke() avoids a new allocation.
        /// </summary>
        private readonly System.Object[] m_InvokeArray = new System.Object[0];

        public WoofEvent(): base(new string[0]) { }

        private readonly static Type[] parameterTypes = new Type[0];
        private static WoofBaseInvoker GetInvoker(UnityEngine.Events.UnityAction action) {
            return new WoofInvoker(action);
        }

        public void AddListener(UnityEngine.Events.UnityAction call) => internalCalls.AddCall(GetInvoker(call));
        /// <summary>
        /// Removal matches by the delegate's target and method rather than by delegate identity.
        /// </summary>
        public void RemoveListener(UnityEngine.Events.UnityAction call) => RemoveListener(call.Target, call.Method);
        
        public void Invoke() => Invoke(m_InvokeArray);

        protected override System.Type[] GetParameterTypes() { 
            return parameterTypes;
        }
        protected override WoofBaseInvoker GetStaticInvoker(System.Object target, MethodInfo method, 
        WoofArgumentCache[] arguments, int[] map) { 
            return new WoofInvoker(target, method, arguments, map);
        }
    }
}
