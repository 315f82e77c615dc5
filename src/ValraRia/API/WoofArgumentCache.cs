using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using ValraRia.Utilities;
using Object = UnityEngine.Object;

namespace ValraRia.API {
    /// <summary>
    /// An argument cache used with Books.
    /// </summary>
    [Serializable]
    public class WoofArgumentCache : ISerializationCallbackReceiver {
        /// <summary>
        /// All supported Types in argument caches.
        /// </summary>
        public static readonly Type[] SupportedTypes = new[] {
            typeof(bool),
            typeof(double),
            typeof(float),
            typeof(Object),
            typeof(string),
            typeof(Vector2),
            typeof(Vector3),
            typeof(Vector4),
    #if UNITY_2017_1_OR_NEWER
            typeof(Gradient),
            typeof(Color),
            typeof(Quaternion),
    #endif
        };

        private static readonly Dictionary<Type, WoofArgumentType> typeMap = new Dictionary<Type, WoofArgumentType>
        {
            { typeof(bool), WoofArgumentType.Bool},
            { typeof(double), WoofArgumentType.Double},
            { typeof(float), WoofArgumentType.Float},
            { typeof(Object), WoofArgumentType.Object},
            { typeof(string), WoofArgumentType.String},
            { typeof(Vector2), WoofArgumentType.Vector2},
            { typeof(Vector3), WoofArgumentType.Vector3},
            { typeof(Vector4), WoofArgumentType.Vector4},
    #if UNITY_2017_1_OR_NEWER
            { typeof(Gradient), WoofArgumentType.Gradient},
            { typeof(Color), WoofArgumentType.Color},
            { typeof(Quaternion), WoofArgumentType.Quaternion},
    #endif
        };

        /// <summary>
        /// Gets a WoofArgumentType for the provided Type. Supports the types found the list SupportedTypes.
        /// </summary>
        /// <param name="type">Type of an argument.</param>
        /// <returns>WoofArgumentType</returns>
        /// <exception cref="ArgumentNullException">If null was provided.</exception>
        /// <exception cref="ArgumentException">If type is unsupported.</exception>
        public static WoofArgumentType GetArgumentType(Type type) {
            if (type == null) throw new ArgumentNullException();
            WoofArgumentType result;
            if (typeMap.TryGetValue(type, out result)) return result;
            throw new ArgumentException("The provided Type is not supported");
        }


        /// <summary>
        /// Gets a Type for a given WoofArgumentType. Supports the types found the list SupportedTypes. If
        /// WoofArgumentType Object is provided a typeName must also be provided.
        /// </summary>
        /// <param name="argumentType">Type of a WoofArgumentType</param>
        /// <param name="typeName">The AssemblyQualifiedName of a given Type.</param>
        /// <returns>An instance of a Type</returns>
        public static Type GetArgumentType(WoofArgumentType argumentType, string typeName) {
            switch(argumentType) {
                case WoofArgumentType.Bool:
                    return typeof(bool);
                case WoofArgumentType.Double:
                    return typeof(double);
                case WoofArgumentType.Integer:
                    return typeof(int);
                case WoofArgumentType.Float:
                    return typeof(float);
#if UNITY_2017_1_OR_NEWER
                case WoofArgumentType.Gradient:
                    return typeof(Gradient);
#endif
                case WoofArgumentType.Object:
                    Type type = Type.GetType(typeName, false);
                    if (type == null) type = typeof(Object);
                    return type;
                case WoofArgumentType.String:
                    return typeof(string);
                case WoofArgumentType.Vector2:
                    return typeof(Vector2);
                case WoofArgumentType.Vector3:
                    return typeof(Vector3);
                case WoofArgumentType.Vector4:
                    return typeof(Vector4);
#if UNITY_2017_1_OR_NEWER
                case WoofArgumentType.Color:
                    return typeof(Color);
                case WoofArgumentType.Quaternion:
                    return typeof(Quaternion);
#endif
                default:
                    return null;
            }
        }

        [FormerlySerializedAs("dynamic")]
        [SerializeField]
        private bool m_dynamic;
        [SerializeField]
        private WoofArgumentType m_argumentType;
		[SerializeField]
		private string m_ParameterName;
        [FormerlySerializedAs("objectArgument")]
        [SerializeField]
        private Object m_ObjectArgument;
        [FormerlySerializedAs("objectArgumentAssemblyTypeName")]
        [SerializeField]
        private string m_ObjectArgumentAssemblyTypeName;
        [FormerlySerializedAs("stringArgument")]
        [SerializeField]
        private string m_StringArgument;
        [SerializeField]
        private bool m_BoolArgument;
        [FormerlySerializedAs("floatArgument")]
        [SerializeField]
        private float m_FloatArgument;
        [SerializeField]
        private double m_doubleArgument;
        [FormerlySerializedAs("intArgument")]
        [SerializeField]
        private int m_IntArgument;
        [SerializeField]
        private Vector2 m_vector2Argument;
        [SerializeField]
        private Vector3 m_vector3Argument;
        [SerializeField]
        private Vector4 m_vector4Argument;
        [SerializeField]
        private Gradient m_GradientArgument;

        /// <summary>
        /// If the argument type is Object, it will return the current UnityEngine.Object set.
        /// </summary>
        public Object ObjectArgument {
            get
            {
                return m_ObjectArgument;
            }
            set
            {
                m_ObjectArgument = value;
                m_ObjectArgumentAssemblyTypeName = value == null ? string.Empty : value.GetType().AssemblyQualifiedName;
                CleanTypeName();
            }
        }

        /// <summary>
        /// If the argument is dynamic or bound at runtime.
        /// </summary>
        public bool Dynamic {
            get {
                return m_dynamic;
            }
            set {
                m_dynamic = value;
            }
        }

        /// <summary>
        /// The type of this argument.
        /// </summary>
        public WoofArgumentType WoofArgumentType {
            get {
                return m_argumentType;
            }
            set {
                m_argumentType = value;
            }
        }

        /// <summary>
        /// The name of the argument used by graphs.
        /// </summary>
        public string ParameterName
        {
            get { return m_ParameterName; }
            set { m_ParameterName = value; }
        }

        /// <summary>
        /// If the argument is Object, it will return the string name of the assembly Type.
        /// </summary>
        public string unityObjectArgumentAssemblyTypeName {
            get {
                return m_ObjectArgumentAssemblyTypeName;
            }
        }

        /// <summary>
        /// If the argument is Bool, it will return the boolean value.
        /// </summary>
        public bool BoolArgument {
            get {
                return m_BoolArgument;
            }

            set {
                m_BoolArgument = value;
            }
        }

        /// <summary>
        /// If the argument is Float, it will return the float value.
        /// </summary>
        public float FloatArgument {
            get {
                return m_FloatArgument;
            }

            set {
                m_FloatArgument = value;
            }
        }

        /// <summary>
        /// If the argument is String, it will return the string value.
        /// </summary>
        public string StringArgument {
            get {
                return m_StringArgument;
            }

            set {
                m_StringArgument = value;
            }
        }

        /// <summary>
        /// If the argument is Double, it will return the double value.
        /// </summary>
        public double DoubleArgument {
            get {
                return m_doubleArgument;
            }

            set {
                m_doubleArgument = value;
            }
        }

        /// <summary>
        /// If the argument is Integer, it will return the int value.
        /// </summary>
        public int IntArgument {
            get {
                return m_IntArgument;
            }

            set {
                m_IntArgument = value;
            }
        }

        /// <summary>
        /// If the argument is Vector2, it will return the Vector2 value.
        /// </summary>
        public Vector2 Vector2Argument {
            get {
                return m_vector2Argument;
            }

            set {
                m_vector2Argument = value;
            }
        }

        /// <summary>
        /// If the argument is Vector3, it will return the Vector3 value.
        /// </summary>
        public Vector3 Vector3Argument {
            get {
                return m_vector3Argument;
            }
            set {
                m_vector3Argument = value;
            }
        }

        /// <summary>
        /// If the argument is Vector4, it will return the Vector4 value.
        /// </summary>
        public Vector4 Vector4Argument {
            get {
                return m_vector4Argument;
            }
            set {
                m_vector4Argument = value;
            }
        }

        /// <summary>
        /// If the argument is Gradient, it will return the Gradient value.
        /// </summary>
        public Gradient GradientArgument {
            get {
                return m_GradientArgument;
            }
            set {
                m_GradientArgument = value;
            }
        }

        public void OnBeforeSerialize() {
            CleanTypeName();
        }

        public void OnAfterDeserialize() {
            CleanTypeName();
        }

        /// <summary>
        /// Gets the type of this argument.
        /// </summary>
        /// <returns>Returns null if type is unsupported.</returns>
        public Type GetArgumentType() {
            return GetArgumentType(m_argumentType, m_ObjectArgumentAssemblyTypeName);
        }

        /// <summary>
        /// Gets the raw argument value boxed of this argument cache.
        /// </summary>
        /// <returns>raw value. Could be null.</returns>
        public object GetRawArgument() {
            switch(m_argumentType) {
                case WoofArgumentType.Bool:
                    return m_BoolArgument;
                case WoofArgumentType.Double:
                    return m_doubleArgument;
                case WoofArgumentType.Integer:
                    return m_IntArgument;
                case WoofArgumentType.Float:
                    return m_FloatArgument;
#if UNITY_2017_1_OR_NEWER
                case WoofArgumentType.Gradient:
                    return m_GradientArgument;
#endif
                case WoofArgumentType.Object:
                    if(m_ObjectArgument != null) {
                        Type objectArgumentType = m_ObjectArgument.GetType();
                        Type argType = GetArgumentType();
                        if(!objectArgumentType.Is(argType)) {
                            return null;
                        }
                    }
                    return m_ObjectArgument;
                case WoofArgumentType.String:
                    return m_StringArgument;
                case WoofArgumentType.Vector2:
                    return m_vector2Argument;
                case WoofArgumentType.Vector3:
                    return m_vector3Argument;
                case WoofArgumentType.Vector4:
                    return m_vector4Argument;
#if UNITY_2017_1_OR_NEWER
                case WoofArgumentType.Color:
                    return m_vector4Argument.ToColor();
                case WoofArgumentType.Quaternion:
                    return m_vector4Argument.ToQuaternion();
#endif
                default:
                    return null;
            }
        }


        /// <summary>
        /// Sets the argument of this cache instance.
        /// </summary>
        /// <param name="value">value correlated to the current ArgumentType.</param>
        public void SetRawArgument(object value) {
            switch(m_argumentType) {
                case WoofArgumentType.Bool:
                    m_BoolArgument = (bool)value;
                    break;
                case WoofArgumentType.Double:
                    m_doubleArgument = (double)value;
                    break;
                case WoofArgumentType.Integer:
                    m_IntArgument = (int)value;
                    break;
                case WoofArgumentType.Float:
                    m_FloatArgument = (float)value;
                    break;
                case WoofArgumentType.Gradient:
                    m_GradientArgument = (SerializedGradient)(Gradient)value;
                    break;
                case WoofArgumentType.Object:
                    ObjectArgument = (Object)value;
                    break;
                case WoofArgumentType.String:
                    m_StringArgument = (string)value;
                    break;
                case WoofArgumentType.Vector2:
                    m_vector2Argument = (Vector2)value;
                    break;
                case WoofArgumentType.Vector3:
                    m_vector3Argument = (Vector3)value;
                    break;
                case WoofArgumentType.Vector4:
                    m_vector4Argument = (Vector4)value;
                    break;
#if UNITY_2017_1_OR_NEWER
                case WoofArgumentType.Color:
                    m_vector4Argument = ((Color)value).ToVector4();
                    break;
                case WoofArgumentType.Quaternion:
                    m_vector4Argument = ((Quaternion)value).ToVector4();
                    break;
#endif
            }
        }

        private void CleanTypeName() {
            if(!string.IsNullOrEmpty(m_ObjectArgumentAssemblyTypeName)) {
                int min = int.MaxValue;
                int idx = m_ObjectArgumentAssemblyTypeName.IndexOf(", Version=");
                if(idx != -1) {
                    min = Math.Min(idx, min);
                }
                idx = m_ObjectArgumentAssemblyTypeName.IndexOf(", Culture=");
                if(idx != -1) {
                    min = Math.Min(idx, min);
                }
                idx = m_ObjectArgumentAssemblyTypeName.IndexOf(", PublicKeyToken=");
                if(idx != -1) {
                    min = Math.Min(idx, min);
                }
                if(min != int.MaxValue) {
                    m_ObjectArgumentAssemblyTypeName = m_ObjectArgumentAssemblyTypeName.Substring(0, min);
                }
            }
        }
    }
}
