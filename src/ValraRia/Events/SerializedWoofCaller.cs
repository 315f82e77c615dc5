namespace ValraRia.Events {
    using ValraRia.API;

    using System;
    using System.Linq;
    using System.Reflection;
    using System.Collections.Generic;

    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.Serialization;

    using Object = UnityEngine.Object;

    /// <summary>
    /// One inspector-saved callback: a target object, a method name, a call state and up to four
    /// argument slots, each either a fixed value or a pointer into the runtime arguments.
    /// </summary>
    [Serializable]
    public class SerializedWoofCaller {
        /// <summary>
        /// FormerlySerializedAs keeps data saved under the old field name; renaming these fields
        /// again without another such attribute drops the saved values.
        /// </summary>
        [SerializeField][FormerlySerializedAs("instance")]
        Object m_Target;
        public Object Target => m_Target;

        [SerializeField][FormerlySerializedAs("methodName")]
        string m_MethodName;
        public string MethodName => m_MethodName;

        [SerializeField][FormerlySerializedAs("mode")]
        PersistentListenerMode m_Mode;

        [SerializeField][FormerlySerializedAs("arguments")]
        WoofArgumentCache m_Arguments;

        /// <summary>
        /// This array, not m_Arguments, is what GetInvoker hands to the invoker, so argument edits
        /// must go here.
        /// </summary>
        [SerializeField]
        WoofArgumentCache[] m_woofArguments;
        public WoofArgumentCache Argument => m_Arguments;
        public WoofArgumentCache[] Arguments {
            get => m_woofArguments;
            set => m_woofArguments = value;
        }

        [SerializeField][FormerlySerializedAs("m_Enabled")]
        UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;
        public UnityEventCallState CallState {
            get => m_CallState;
            set => m_CallState = value;
        }

        public PersistentListenerMode mode {
            get => m_Mode;
            set => m_Mode = value;
        }

        /// <summary>
        /// Parallel to m_woofArguments: entry i names which runtime argument feeds slot i, and -1
        /// means no mapping.
        /// </summary>
        [SerializeField] int[] m_dynamicMapping;
        public int[] DynamicMap {
            get => m_dynamicMapping;
            set => m_dynamicMapping = value;
        }

        /// <summary>
        /// Only checks that a target and a name are present; whether the method exists is decided
        /// later by FindMethod.
        /// </summary>
        public bool IsValid() {
            return m_Target != null && !string.IsNullOrEmpty(m_MethodName);
        }

        public WoofBaseInvoker GetInvoker(WoofEventBase.InternalWoofEventBase woofEvent) {
            if (woofEvent == null) {
                return null;
            }
            
            // Off never builds an invoker; RuntimeOnly builds one only in play mode, so edit-mode
            // callers get null.
            if (m_CallState == UnityEventCallState.Off || (m_CallState == UnityEventCallState.RuntimeOnly && !Application.isPlaying)) {
                return null;
            }
            
            MethodInfo method = woofEvent.FindMethod(this);
            if (method == null) {
                return null;
            }

            // Passes Arguments and the dynamic map as the same references, so later edits to this
            // caller are seen by the invoker it built.
            return GetStaticInvoker(Target, method, Arguments, m_dynamicMapping);
        }
        private static WoofBaseInvoker GetStaticInvoker(Object target, MethodInfo method, WoofArgumentCache[] args, int[] dynamicMap) {
            // More than four argument slots are ignored when choosing the invoker arity; for
            // example six slots still build a four-type WoofInvoker.
            var validArgs = Mathf.Min(args == null ? 0 : args.Length, 4);
            Type[] types = new Type[validArgs];
            Type genericInvokerType;
            switch(validArgs) {
                case 1: genericInvokerType = typeof(WoofInvoker<>); break;
                case 2: genericInvokerType = typeof(WoofInvoker<,>); break;
                case 3: genericInvokerType = typeof(WoofInvoker<,,>); break;
                case 4: genericInvokerType = typeof(WoofInvoker<,,,>); break;
                // With no argument slots, or a null array, the non-generic invoker is used and no
                // parameter types are read.
                case 0: default: return new WoofInvoker((object)target, method, args, dynamicMap);
            }

            // The method is assumed to have at least as many parameters as there are argument
            // slots, or the index below goes out of range.
            Type[] parameterTypes = method.GetParameters().Select(p => p.ParameterType).ToArray();
            for (int i = 0; i < types.Length; i++) {
                // A dynamic slot takes its type from the method signature because no value is
                // stored to ask; a fixed slot takes the type of its cached value.
                if (args[i].Dynamic) {
                    types[i] = parameterTypes[i];
                } else {
                    types[i] = args[i].GetArgumentType();
                }
            }

            // The generic arguments must match the method parameters, or CreateDelegate in the
            // invoker constructor throws.
            Type invokerType = genericInvokerType.MakeGenericType(types);
            ConstructorInfo constructor = invokerType.GetConstructor(new Type[] { typeof(Object), typeof(MethodInfo), typeof(WoofArgumentCache[]), typeof(int[]) });
            return constructor.Invoke(new object[] { target, method, args, dynamicMap }) as WoofBaseInvoker;
        }

        /// <summary>
        /// First argument List initilization. This is the only 
        /// way to initalize/change the size int the Argument List. 
        /// The passed array gets cloned.
        /// </summary>
        /// <param name="types">Types to initilize the Dynamic Argument cache with.</param> 
        public void InitalizeArgumentList(WoofArgumentType[] types) {
            // Null is refused rather than treated as empty; pass an empty array to clear the list.
            if (types == null) {
                throw new System.ArgumentNullException("types");
            }
            if (types.Length > 4) {
                throw new System.ArgumentOutOfRangeException("types", "SerializedWoofCaller only supports upto 4 arguments");
            }
            
            // Resizing keeps the leading entries that fit in the new size.
            if (m_woofArguments == null || m_woofArguments.Length != types.Length) {
                WoofArgumentCache[] OldArguments = (m_woofArguments == null) ? new WoofArgumentCache[types.Length] : m_woofArguments;
                m_woofArguments = new WoofArgumentCache[types.Length];
                Array.Copy(OldArguments, m_woofArguments, Math.Min(OldArguments.Length, m_woofArguments.Length));
            }

            // The map is always rebuilt, so every slot loses its previous dynamic mapping even
            // when the size is unchanged.
            m_dynamicMapping = new int[types.Length];
            for (int i = 0; i < types.Length; i++) {
                m_woofArguments[i] ??= new WoofArgumentCache();
                m_woofArguments[i].WoofArgumentType = types[i];
                DynamicMap[i] = -1; // Set to no Map
            }
        }

        /// <summary>
        /// Calling this function will Grow the Array size to count. Then 
        /// copy the exiting items. Calling this can cause garbage collection
        /// issues. Please set your Size to the appropirate level. 
        /// </summary>
        /// <param name="count">minimum size of the Grown array.</param>
        private void GrowArgumentList(int count) {
            // Handles a caller that was never initialised; the later length checks then do nothing
            // because the array already has count entries.
            if (m_woofArguments == null) {
                m_woofArguments = new WoofArgumentCache[count];
            }

            // Only grows; a count at or below the current length leaves both arrays untouched.
            if (count > m_woofArguments.Length) {
                var Args = m_woofArguments;
                Arguments = new WoofArgumentCache[count];
                Args.CopyTo(Arguments, 0);
            }
            for (int i = 0; i < count; i++) m_woofArguments[i] ??= new WoofArgumentCache();

            // The map is grown on its own check so it catches up even when the arguments array was
            // already long enough.
            if (DynamicMap == null) {
                // New map entries start at 0 instead of the -1 used by InitalizeArgumentList, so a
                // grown slot reads runtime argument 0 until set.
                DynamicMap = new int[count];
            }
            
            if (count > DynamicMap.Length) {
                var DynMap = DynamicMap;
                DynamicMap = new int[count];
                DynMap.CopyTo(DynamicMap, 0);
            }
        }

        /// <summary>
        /// Sets the Argument Type for the caller
        /// </summary>
        /// <param name="index">argument index</param>
        public void SetArgumentType(int index, WoofArgumentType type) {
            // Growing to index + 1 lets callers set slots out of order; a negative index fails on
            // the array access below.
            GrowArgumentList(index + 1);
            Arguments[index].WoofArgumentType = type;
        }

        /// <summary>
        /// Sets a specific constant Argument per Persistent call on the WoofEvent
        /// </summary>
        /// <param name="index">index to set the argument too</param>
        /// <param name="value">The new parm</param>
        public void SetStaticArgument(int index, System.Object value) {
            GrowArgumentList(index + 1);
            // The value is stored before Dynamic is cleared, so the slot becomes fixed with its
            // new value in place.
            Arguments[index].SetRawArgument(value);
            Arguments[index].Dynamic = false;
        }

        /// <summary>
        /// Same as call once SetStaticArgment but with bulk operations based on 
        /// the minium count of indeces and values
        /// </summary>
        public void SetStaticArguments(int[] indices, System.Object[] values) {
            if (indices == null)
                throw new System.ArgumentNullException(nameof(indices));
            if (values == null)
                throw new System.ArgumentNullException(nameof(values));

            // Extra entries in the longer array are ignored; for example three indices and two
            // values set only two slots.
            int len = Mathf.Min(indices.Length, values.Length);

            for (int i = 0; i < len; i++)
                SetStaticArgument(indices[i], values[i]);
        }

        /// <summary>
        /// Sets a specify index to Dynamic and remaps everything to that index.
        /// </summary>
        /// <param name="index">The index to remap the value too</param>
        public void SetDynamicArgument(int index, int target) {
            GrowArgumentList(index + 1);
            // The target is clamped to [0, map length]; with a map of length 2, a target of 5
            // becomes 2.
            DynamicMap[index] = Mathf.Clamp(target, 0, DynamicMap.Length);
            Arguments[index].Dynamic = true;
        }

        /// <summary>
        /// Same as calling setDynamicArgument[index[i]][target[i]] will complete the pairings.
        /// It will go off the count of the minimum sized array.
        /// </summary>
        /// <param name="indices"></param>
        /// <param name="target"></param>
        public void SetDynamicArguments(int[] indices, int[] targets) {
            if (indices == null)
                throw new System.ArgumentNullException(nameof(indices));
            if (targets == null)
                throw new System.ArgumentNullException(nameof(targets));

            // Pairs are applied in order, so a repeated index keeps the last target given.
            int len = Mathf.Min(indices.Length, targets.Length);

            for (int i = 0; i < len; i++)
                SetDynamicArgument(indices[i], targets[i]);
        }

        /// <summary>
        /// Bind a target and a method
        /// </summary>
        /// <param name="target">Target Monobehavior object to bind to</param> 
        /// <param name="method">Method to bind to</param> 
        public void BindContract(Object target, string methodName) {
            m_Target = target;
            m_MethodName = methodName;
        }
        /// <summary>
        /// Unbind a Contract
        /// </summary>
        public void UnbindContract() {
            // The target is cleared along with the name, so IsValid fails and Initialize skips
            // this caller.
            m_MethodName = string.Empty; 
            m_Target = null; 
        }
    }

    /// <summary>
    /// Ordered list of saved callers for one event; indices passed to these methods are list
    /// positions and throw if out of range.
    /// </summary>
    [Serializable]
    public class SerializedWoofCallerGroup {
        [SerializeField][FormerlySerializedAs("m_Listeners")]
        private List<SerializedWoofCaller> m_Calls;

        public SerializedWoofCallerGroup() {
            // Initial capacity of 10 only sizes the list; Count starts at zero.
            m_Calls = new List<SerializedWoofCaller>(10);
        }
        public int Count => m_Calls.Count;
        public SerializedWoofCaller GetListener(int index) => m_Calls[index];
        public IEnumerable<SerializedWoofCaller> GetListeners() => m_Calls;


        /// <summary>
        /// Creates a Empty and Invalid Serialzed Caller
        /// </summary>
        public void AddListener() => m_Calls.Add(new SerializedWoofCaller());

        /// <summary>
        /// Copies a Serialzed Caller to the list 
        /// (Mainily used to build exiting Serialized Callers in Editor)
        /// </summary>
        public void AddListener(SerializedWoofCaller call) => m_Calls.Add(call);

        public void RemoveListener(int index) => m_Calls.RemoveAt(index);
        public void Clear() => m_Calls.Clear();

        /// <summary>
        /// Sets a Persistent target in the SerializedWoofCaller
        /// </summary>
        /// <param name="index">Index of the SerializedWoofCaller that you are wanting to access</param>
        /// <param name="targetObj">Unity Object that contains the function</param>
        /// <param name="methodName">The specific Method that should be called</param>
        public void SetListener(int index, UnityEngine.Object targetObj, string methodName) {
            SerializedWoofCaller call = GetListener(index);
            call.BindContract(targetObj, methodName);
        }
        /// <summary>
        /// Initilizes the Argument List in the SerializedWoofCaller
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param>
        /// <param name="types">Initial Types that the SerializedWoofCaller is going to be using</param>
        public void InitalizeArgumentList(int callIndex, WoofArgumentType[] types) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.InitalizeArgumentList(types);
        }

        /// <summary>
        /// Calling this function will Grow the Array size to count. Then 
        /// copy the exiting items. Calling this can cause garbage collection
        /// issues. Please set your Size to the appropirate level. 
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param>
        /// <param name="argumentIndex">Index of argument in SerializedWoofCaller argument list</param>
        /// <param name="type">The core data type of the Argument</param>
        public void SetArgumentType(int callIndex, int argumentIndex, WoofArgumentType type) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.SetArgumentType(argumentIndex, type);
        }
        /// <summary>
        /// Sets a specific constant Argument per Persistent call on the WoofEvent
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param> 
        /// <param name="argumentIndex">Index of argument in SerializedWoofCaller argument list</param>
        /// <param name="value">The new parm</param>
        public void SetStaticArgument(int callIndex, int argumentIndex, System.Object value) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.SetStaticArgument(argumentIndex, value);
        }
        /// <summary>
        /// Same as call once SetStaticArgment but with bulk operations based on 
        /// the minium count of indeces and values
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param> 
        public void SetStaticArguments(int callIndex, int[] argumentIndices, System.Object[] values) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.SetStaticArguments(argumentIndices, values);
        }
        /// <summary>
        /// Sets a specify index to Dynamic and remaps everything to that index.
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param> 
        /// <param name="argumentIndex">Index of argument in SerializedWoofCaller argument list</param>
        /// <param name="target">The index to remap the value too</param>
        public void SetDynamicArgument(int callIndex, int argumentIndex, int targetIndex) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.SetDynamicArgument(argumentIndex, targetIndex);
        }
        /// <summary>
        /// Same as calling setDynamicArgument[index[i]][target[i]] will complete the pairings.
        /// It will go off the count of the minimum sized array.
        /// </summary>
        /// <param name="callIndex">Index of the SerializedWoofCaller that you are wanting to access</param> 
        /// <param name="argumentIndices">Several indices to pair with the dependant array</param>
        /// <param name="targetIndices">Several Targets to pair with the dependant array</param>
        public void SetDynamicArguments(int callIndex, int[] argumentIndices, int[] targetIndices) {
            SerializedWoofCaller call = GetListener(callIndex);
            call.SetDynamicArguments(argumentIndices, targetIndices);
        }
        /// <summary>
        /// Clears a listener from a Serialized Event
        /// </summary>
        /// <param name="index">Index of the SerializedWoofCaller that you are wanting to access</param>
        public void ClearListener(int index) {
            SerializedWoofCaller call = GetListener(index);
            call.UnbindContract();
        }
        /// <summary>
        /// Removes every Serialized invoker that targets a specific object.method
        /// </summary>
        /// <param name="target">The script/object that the target Method is contained in.</param>
        /// <param name="methodName">The specific Method that should be cleared from the list.
        /// Can be several methods the contained in the target.
        /// </param>
        public void RemoveListeners(UnityEngine.Object target, string methodName) {
            List<SerializedWoofCaller> list = new List<SerializedWoofCaller>();
            for (int i = 0; i < m_Calls.Count; i++) {
                // Matches need both the same target reference and the same name; Unity's == on the
                // target treats destroyed objects as null.
                if (m_Calls[i].Target == target && m_Calls[i].MethodName == methodName)
                    list.Add(m_Calls[i]);
            }
            // Matches are gathered first and removed afterward so the loop index stays valid while
            // scanning.
            m_Calls.RemoveAll(list.Contains);
        }

        /// <summary>
        /// The pipeline function for turning a serialized 
        /// entry into a dynamically invoked event.
        /// </summary>
        /// <param name="invokableList">List that these new events should be added too</param>
        public void Initialize(WoofInvokeGroup invokableList, WoofEventBase.InternalWoofEventBase woofEvent) {
            // Invalid, disabled or unresolvable callers are skipped quietly, so an event can end
            // up with fewer invokers than saved callers.
            for (int i = 0; i < m_Calls.Count; i++) {
                SerializedWoofCaller call = m_Calls[i];
                if (call.IsValid()) {
                    WoofBaseInvoker baseInvoker = call.GetInvoker(woofEvent);
                    if (baseInvoker != null) {
                        invokableList.AddSerializedListener(baseInvoker);
                    }
                }
            }
        }
    }

    #region Baked UnityEvent types
    /// <summary>
    /// Concrete, non-generic subclasses exist so Unity can serialize and show these events in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class ActionEvent: WoofEvent {}
    
    [Serializable]
    public class FloatEvent: WoofEvent<float> {
        /// <summary>
        /// The parameterless constructor is the one Unity serialization uses, and it gives the
        /// parameter a default label.
        /// </summary>
        public FloatEvent() : base("First Parameter") {}
        public FloatEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class BoolEvent: WoofEvent<bool> {
        public BoolEvent() : base("First Parameter") {}
        public BoolEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class IntEvent: WoofEvent<int> {
        public IntEvent() : base("First Parameter") {}
        public IntEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class StringEvent: WoofEvent<string> {
        public StringEvent() : base("First Parameter") {}
        public StringEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class SystemObjectEvent: WoofEvent<System.Object> {
        public SystemObjectEvent() : base("First Parameter") {}
        public SystemObjectEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class UnityObjectEvent: WoofEvent<UnityEngine.Object> {
        public UnityObjectEvent() : base("First Parameter") {}
        public UnityObjectEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class ScriptableObjectEvent: WoofEvent<UnityEngine.ScriptableObject> {
        public ScriptableObjectEvent() : base("First Parameter") {}
        public ScriptableObjectEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class Vector2Event: WoofEvent<UnityEngine.Vector2> {
        public Vector2Event() : base("First Parameter") {}
        public Vector2Event(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class Vector3Event: WoofEvent<UnityEngine.Vector3> {
        public Vector3Event() : base("First Parameter") {}
        public Vector3Event(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class Vector4Event: WoofEvent<UnityEngine.Vector4> {
        public Vector4Event() : base("First Parameter") {}
        public Vector4Event(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class ColorEvent: WoofEvent<UnityEngine.Color> {
        public ColorEvent() : base("First Parameter") {}
        public ColorEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class GameObjectEvent: WoofEvent<UnityEngine.GameObject> {
        public GameObjectEvent() : base("First Parameter") {}
        public GameObjectEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class TransformEvent: WoofEvent<UnityEngine.Transform> {
        public TransformEvent() : base("First Parameter") {}
        public TransformEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class QuaternionEvent: WoofEvent<UnityEngine.Quaternion> {
        public QuaternionEvent() : base("First Parameter") {}
        public QuaternionEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class MonoBehaviourEvent: WoofEvent<UnityEngine.MonoBehaviour> {
        public MonoBehaviourEvent() : base("First Parameter") {}
        public MonoBehaviourEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class ColliderEvent: WoofEvent<UnityEngine.Collider> {
        public ColliderEvent() : base("First Parameter") {}
        public ColliderEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class CameraEvent: WoofEvent<UnityEngine.Camera> {
        public CameraEvent() : base("First Parameter") {}
        public CameraEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class AudioClipEvent: WoofEvent<UnityEngine.AudioClip> {
        public AudioClipEvent() : base("First Parameter") {}
        public AudioClipEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class BaseEventDataEvent: WoofEvent<UnityEngine.EventSystems.BaseEventData> {
        public BaseEventDataEvent() : base("First Parameter") {}
        public BaseEventDataEvent(string paramName0): base(paramName0) {}
    }
    
    [Serializable]
    public class PointerEventDataEvent: WoofEvent<UnityEngine.EventSystems.PointerEventData> {
        public PointerEventDataEvent() : base("First Parameter") {}
        public PointerEventDataEvent(string paramName0): base(paramName0) {}
    }

    [Serializable]
    public class IPoolableEvent: WoofEvent<ValraRia.API.IPoolable>
    { 
        public IPoolableEvent() : base("First Parameter") {}
        public IPoolableEvent(string paramName0): base(paramName0) {}
    }
    #endregion
}
