using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using ValraRia.Utilities;
using ValraRia.API;

namespace ValraRia.Events
{
    /// <summary>
    /// Holds editor-configured calls as serialized data and builds invokers from them lazily;
    /// runtime listeners live only in m_Calls and are lost on serialization.
    /// </summary>
    [Serializable]
    public abstract class WoofEventBase  : ISerializationCallbackReceiver
    {
        private WoofInvokeGroup m_Calls;
        protected InternalWoofEventBase internalCalls;

        [SerializeField, FormerlySerializedAs("m_PersistentListeners")]
        private SerializedWoofCallerGroup m_PersistentCalls;

        // Funky Naming. This is only for Backwards compatabilty
        [FormerlySerializedAs("m_TypeName"), SerializeField]
        private string m_ConcreteTypeName;

        [SerializeField]
        protected string[] m_parameterNames;

        /// <summary>
        /// Set whenever persistent data changes; the invokers are rebuilt on the next Invoke
        /// instead of on every edit.
        /// </summary>
        private bool m_dirty;

        protected WoofEventBase(string[] parameterNames)
        {
            m_Calls = new WoofInvokeGroup ();
            m_PersistentCalls = new SerializedWoofCallerGroup();
            m_ConcreteTypeName = GetType().AssemblyQualifiedName;
            internalCalls = new InternalWoofEventBase(this);
            m_parameterNames = parameterNames;
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        { }
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // After deserialization the serialized invokers are stale, so they are discarded and
            // marked for rebuild; the type name is refreshed so it matches the concrete type.
            DirtyCalls();
            m_ConcreteTypeName = GetType().AssemblyQualifiedName;
        }

        protected string ConcreteTypeName { get { return m_ConcreteTypeName; } }

        private void RebuildPersistentCallsIfNeeded()
        {
            if (m_dirty)
            {
                m_PersistentCalls.Initialize(m_Calls,internalCalls);
                m_dirty = false;
            }
        }
        /// <summary>
        /// Clears only persistent invokers; runtime listeners survive a rebuild.
        /// </summary>
        private void DirtyCalls()
        { m_Calls.ClearSerializedCalls(); m_dirty = true; }

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        public UnityEngine.Object GetPersistentTarget(int index)
        {
            SerializedWoofCaller listener = m_PersistentCalls.GetListener(index);
            // An out-of-range index yields null here and an empty name below rather than throwing,
            // provided GetListener returns null for such indices.
            return listener == null ? null : listener.Target;
        }

        public string GetPersistentMethodName(int index)
        {
            SerializedWoofCaller listener = m_PersistentCalls.GetListener(index);
            return listener == null ? string.Empty : listener.MethodName;
        }

        public void SetCallState(int index, UnityEventCallState state)
        {
            var listener = m_PersistentCalls.GetListener(index);
            if (listener != null)
                listener.CallState = state;
            // Marks for rebuild even when the index is invalid.
            DirtyCalls();
        }

        protected abstract Type[] GetParameterTypes();

        private static readonly string error_NullMethod = "Can not register null method on {0} for callback!";
        private static readonly string error_InvalidTargetType = "Could not register callback {0} on {1}. The class {2} does not derive from UnityEngine.Object";
        private static readonly string error_StaticMethod = "Could not register listener {0} on {1}. static functions are not supported.";
        private static readonly string error_InValidMethod = "Could not register listener {0}.{1} on {2}. The method is not valid and cannot be supported.";

        protected void RemoveListener(object targetObj, MethodInfo method)
        {
            m_Calls.RemoveListener(targetObj, method);
        }

        public void RemoveAllListeners()
        {
            // Only runtime listeners are removed; persistent calls remain and run on the next
            // Invoke.
            m_Calls.Clear();
        }

        protected void Invoke(object[] parameters)
        {
            RebuildPersistentCallsIfNeeded();
            m_Calls.Invoke(parameters);
        }

        protected abstract WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map);

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
        /// <summary>
        /// A class used to handle getting values from 
        /// the base event, without cluttering the event's public methods.
        /// </summary>
        public class InternalWoofEventBase
        {
            WoofEventBase m_woofEventBase;
            
            public InternalWoofEventBase(WoofEventBase woofEventBase)
            {
                m_woofEventBase = woofEventBase;
            }

            public bool IsMethodValid(object obj, MethodInfo method)
            {
                Type targetType = obj.GetType();
                Type[] supportedDynamicTypes = m_woofEventBase.GetParameterTypes();
                Type[] supportedStaticTypes = WoofArgumentCache.SupportedTypes;
                // The method must be declared on the target type or a base of it.
                if (!targetType.Is(method.DeclaringType))
                {
                    return false;
                }
                if (method.IsStatic)
                {
                    return false;
                }

                ParameterInfo[] paramInfo = method.GetCachedParameters();
                // Every parameter must be either a constant-capable type or assignable from an
                // event parameter type; a method with no parameters always passes.
                return paramInfo.All(p =>
                {
                    return supportedStaticTypes.Any(t =>
                    {
                        return p.ParameterType.Is(t);
                    })
                    ||
                    supportedDynamicTypes.Any(t =>
                    {
                        return p.ParameterType.Is(t);
                    })
                    ;
                });
            }

            public static MethodInfo GetValidMethodInfo(SerializedWoofCaller call, Type[] argumentTypes)
            {
                Type targetType = call.Target.GetType();
                MethodInfo bestMatch;
                int bestDepth = int.MaxValue;
                // Walks from the most derived type upward and returns the first level that has any
                // match, so a derived overload wins over a closer match in a base class.
                for (; targetType != typeof(object) && targetType != null; targetType = targetType.BaseType)//Check Type and All inherited Types for a compatable method.
                {
                    bestMatch = null;
                    foreach (var cachedmethod in targetType.GetCachedMethodsForType().ToArray())
                    {
                        if (cachedmethod == null) continue;
                        if (!cachedmethod.method.Name.Equals(call.MethodName)) continue;

                        Type[] callParameters = cachedmethod.ParameterTypes;
                        if (callParameters.Length != argumentTypes.Length) continue;

                        bool exact = true;
                        bool matching = true;
                        int depth = 0;

                        for (int t = 0; t < callParameters.Length; t++)
                        {
                            Type objType = argumentTypes[t];
                            Type paramType = callParameters[t];
                            exact &= objType == paramType;
                            matching &= objType.Is(paramType);

                            if (!matching) break; // we can end early.
                            // Depth is the worst abstraction gap over all parameters; a lower
                            // maximum is a better match.
                            depth = Mathf.Max(depth, objType.GetAbstractionDepth(paramType));
                        }

                        // An exact type match on every parameter ends the search immediately, even
                        // ahead of other candidates on this level.
                        if (exact) return cachedmethod.method; // an exact match was found. we are done!

                        if (matching)//A better match has been found use it
                        {
                            if (bestMatch == null || depth < bestDepth)
                            {
                                bestMatch = cachedmethod.method;
                                bestDepth = depth;
                            }
                        }
                    }
                    if (bestMatch != null) return bestMatch;
                }

                //we could not find a valid method!
                return null;
            }
            public Type[] GetParameterTypes()
            {
                return m_woofEventBase.GetParameterTypes();
            }
            public void AddCall(WoofBaseInvoker call)
            {
                m_woofEventBase.m_Calls.AddListener(call);
            }
            public int GetRuntimeListenerCount()
            {
                return m_woofEventBase.m_Calls.RuntimeCount;
            }

            public WoofBaseInvoker GetStaticInvoker(object target, MethodInfo method, WoofArgumentCache[] arguments, int[] map)
            {
                return m_woofEventBase.GetStaticInvoker(target, method, arguments, map);
            }

            public MethodInfo FindMethod(SerializedWoofCaller call)
            {
                Type[] parametersTypes = GetParameterTypes();
                Type[] argumentTypes = new Type[call.Arguments.Length];

                for (int i = 0; i < argumentTypes.Length; i++)
                {
                    if (call.Arguments[i].Dynamic)
                    {
                        int targetIndex = i;
                        // Without a map entry, argument i reads event parameter i.
                        if (call.DynamicMap.Length > i)
                            targetIndex = (call.DynamicMap[i] < 0 || call.DynamicMap[i] >= parametersTypes.Length) ? 0 : call.DynamicMap[i];

                        argumentTypes[i] = parametersTypes[targetIndex];
                    }
                    else
                    {
                        argumentTypes[i] = call.Arguments[i].GetArgumentType();
                    }
                }
                return GetValidMethodInfo(call, argumentTypes);
            }

            /// <summary>
            /// Initialize Argument order for code based cals. 
            /// One call Argument Initialized, arguments stay in the order they were added.
            /// </summary>
            /// <param name="callIndex">The call to initialize on</param>
            /// <param name="types">What type each argument should end up being.</param>
            public void InitalizeArgumentList(int callIndex, WoofArgumentType[] types)
            {
                m_woofEventBase.m_PersistentCalls.InitalizeArgumentList(callIndex, types);
            }
            /// <summary>
            /// Initialize Argument Index as passed in type. The order of other Arguments
            /// will remain the same, but this argument will snap to the start or end if needed
            /// converting constant to dynamic etc, will always act on the ARGUMENTS NOT THE FUNCTION PARAMETERS.
            /// </summary>
            /// <param name="callIndex">The call to initialize on</param>
            /// <param name="argumentIndex">the argument to modify</param>
            /// <param name="type">what type the argument should be.</param>
            public void SetArgumentType(int callIndex, int argumentIndex, WoofArgumentType type)
            {
                m_woofEventBase.m_PersistentCalls.SetArgumentType(callIndex, argumentIndex, type);
            }
            /// <summary>
            /// Clears the persistent call at the given index.
            /// </summary>
            /// <param name="index">index of the call to clear</param>
            public void ClearPersistentListener(int index)
            {
                m_woofEventBase.m_PersistentCalls.ClearListener(index);
                m_woofEventBase.DirtyCalls();
            }

            /// <summary>
            /// adds a new permanent listener, to be configured in the editor.
            /// </summary>
            /// <returns>The index of the persistant listener that was created</returns>
            public int AddPersistentListener()
            {
                m_woofEventBase.m_PersistentCalls.AddListener();
                // The new listener is appended, so its index is the count minus one.
                return m_woofEventBase.m_PersistentCalls.Count - 1;
            }
            /// <summary>
            /// Adds a permanent listener that takes no parameters.
            /// </summary>
            /// <param name="target">object to be called on</param>
            /// <param name="method">method to call</param>
            /// <returns>The Created Index</returns>
            public int AddPersistentListener( UnityEngine.Object target, MethodInfo method)
            {
                // Index is taken before adding, which equals the new listener's position at the
                // end.
                int index = m_woofEventBase.GetPersistentEventCount();
                AddPersistentListener();
                SetVoidCall(index, target,method);
                return index;
            }
            /// <summary>
            /// adds permanent listener, along with arguments for the call
            /// </summary>
            /// <param name="target">object to be called on</param>
            /// <param name="method">method to call</param>
            /// <param name="argumentIndexes">indexes of static arguments to reference</param>
            /// <param name="values">values to be applied in order to the indexed arguments.</param>
            public void AddPersistentListener( UnityEngine.Object target, MethodInfo method, int[] argumentIndexes, object[] values)
            {
                int index = m_woofEventBase.GetPersistentEventCount();
                AddPersistentListener();
                SetStaticArguments(index, target, method, argumentIndexes, values);
            }
            /// <summary>
            /// Removes the persistent calls on the given target with the given method name, does nothing if the target or method is not usable.
            /// This shouldnt be used at runtime, and is only here for editor helper functions.
            /// </summary>
            public void RemovePersistentListener( UnityEngine.Object target, MethodInfo method)
            {
                if (method == null || method.IsStatic) return;
                // Instance ID 0 is treated as an unusable target.
                if (target == null || target.GetInstanceID() == 0) return;

                m_woofEventBase.m_PersistentCalls.RemoveListeners(target, method.Name);
                m_woofEventBase.DirtyCalls();
            }
            /// <summary>
            /// Removes the given Call at that index
            /// This shouldnt be used at runtime, and is only here for editor helper functions.
            /// </summary>
            /// <param name="index"></param>
            public void RemovePersistentListener( int index)
            {
                m_woofEventBase.m_PersistentCalls.RemoveListener(index);
                m_woofEventBase.DirtyCalls();
            }
            /// <summary>
            /// Sets the given Call to the target object and method, does not take arguments.
            /// </summary>
            /// <param name="callIndex">index of the call to set</param>
            /// <param name="target">object that is the message target</param>
            /// <param name="method">method on target to call</param>
            public void SetVoidCall(int callIndex, UnityEngine.Object target, MethodInfo method)
            {
                if (ValidateCallContract(method, target))
                {
                    m_woofEventBase.m_PersistentCalls.SetListener(callIndex, target, method.Name);
                    m_woofEventBase.DirtyCalls();
                }
            }
            public void SetStaticArgument(int callIndex, UnityEngine.Object target, MethodInfo method, int argumentIndex, object value)
            {
                // Only when the contract fails and the indices are in range does it return early;
                // otherwise the setter proceeds, even for an invalid method.
                if (!ValidateCallContract(method, target))//if we dont have a valid call to work with, check if we can set this argument.
                    if (ValidateSetArgument(callIndex, argumentIndex))//If we pass, just cheese out early.
                        return;

                m_woofEventBase.m_PersistentCalls.SetStaticArgument(callIndex, argumentIndex, value);
                m_woofEventBase.DirtyCalls();
            }
            public void SetStaticArguments(int callIndex, UnityEngine.Object target, MethodInfo method, int[] argumentIndexes, object[] values)
            {
                if (!ValidateCallContract(method, target))
                    if (ValidateSetArgument(callIndex, argumentIndexes))
                        return;

                // Target and method are set before arguments so the arguments attach to the
                // intended listener.
                m_woofEventBase.m_PersistentCalls.SetListener(callIndex, target, method.Name);
                m_woofEventBase.m_PersistentCalls.SetStaticArguments(callIndex, argumentIndexes, values);
                m_woofEventBase.DirtyCalls();
            }
            public void SetDynamicArgument(int callIndex, UnityEngine.Object target, MethodInfo method, int argumentIndex, int targetIndex)
            {
                if (!ValidateCallContract(method, target))
                    if (ValidateSetArgument(callIndex, argumentIndex))
                        return;

                m_woofEventBase.m_PersistentCalls.SetListener(callIndex, target, method.Name);
                m_woofEventBase.m_PersistentCalls.SetDynamicArgument(callIndex, argumentIndex, targetIndex);
                m_woofEventBase.DirtyCalls();
            }
            public void SetDynamicArguments(int callIndex, UnityEngine.Object target, MethodInfo method, int[] argumentIndices, int[] targetIndices)
            {
                if (!ValidateCallContract(method, target))
                    if (ValidateSetArgument(callIndex, argumentIndices))
                        return;

                m_woofEventBase.m_PersistentCalls.SetListener(callIndex, target, method.Name);
                m_woofEventBase.m_PersistentCalls.SetDynamicArguments(callIndex, argumentIndices, targetIndices);
                m_woofEventBase.DirtyCalls();
            }
            private bool ValidateSetArgument(int callIndex, int argumentIndex)
            {
                if (callIndex < 0 || callIndex >= m_woofEventBase.m_PersistentCalls.Count)
                {
                    Debug.LogWarning("Call Index out of Bounds. cannot set Argument");
                    return false;
                }
                var call = m_woofEventBase.m_PersistentCalls.GetListener(callIndex);
                // Assumes a call exists at a validated index; GetListener is dereferenced without
                // a null check.
                if (argumentIndex < 0 || argumentIndex >= call.Arguments.Length)
                {
                    Debug.LogWarning("Argument Index out of Bounds. cannot set Argument");
                    return false;
                }
                return true;
            }
            private bool ValidateSetArgument(int callIndex, int[] argumentIndices)
            {
                // A null index array is a caller error and throws instead of warning.
                if (argumentIndices == null)
                    throw new ArgumentNullException("the array of argument indices is null");
                for (int i = 0; i < argumentIndices.Length; i++)
                {
                    if (!ValidateSetArgument(callIndex, argumentIndices[i]))
                        return false;
                }
                return true;
            }
           
            private bool ValidateCallContract(MethodInfo method, object targetObj)
            {
                if (method == null)
                    throw new ArgumentNullException("method", string.Format(error_NullMethod, targetObj));

                UnityEngine.Object unityTargetObj = targetObj as UnityEngine.Object;
                // The target must be a live UnityEngine.Object, because persistent calls store the
                // target as one.
                if (unityTargetObj == null || unityTargetObj.GetInstanceID() == 0)
                    throw new ArgumentException(string.Format(error_InvalidTargetType, method.Name, targetObj, targetObj != null ? targetObj.GetType().ToString() : "null"));

                if (method.IsStatic)
                    throw new ArgumentException(string.Format(error_StaticMethod, method, GetType()));

                // A signature the event cannot feed only logs a warning and returns false, unlike
                // the errors above, which throw.
                if (!IsMethodValid(unityTargetObj,method))
                {
                    Debug.LogWarning(string.Format(error_InValidMethod, targetObj, method, GetType()));
                    return false;
                }
                return true;
            }
        }
    }
}
