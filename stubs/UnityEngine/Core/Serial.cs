// Stand-in for UnityEngine (engine): the serializer's part that runs code sees (field defaults, Instantiate's field copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serial
    {
        /// <summary>
        /// Data classes nest at most 7 levels deep here, whereas Unity's serializer stops at 10.
        /// </summary>
        const int MaxDepth = 7;
        const BindingFlags Own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_fields = new Dictionary<(Type, bool), FieldInfo[]>();

        static bool IsCore(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        // The engine's own components keep all their state (native serialization); script types only their serialized fields.
        static bool IsEngine(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && !f.IsLiteral
            && (f.IsPublic || f.CustomAttributes.Any(a => a.AttributeType.Name.StartsWith("SerializeField")));

        static FieldInfo[] Fields(Type type, bool forCopy)
        {
            if (s_fields.TryGetValue((type, forCopy), out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCore(t); t = t.BaseType)
                list.AddRange(t.GetFields(Own).Where(f => (forCopy && IsEngine(t)) || IsSerialized(f)));
            return s_fields[(type, forCopy)] = list.ToArray();
        }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.FullName != null && t.FullName.StartsWith("UnityEngine.Events.UnityEvent")) return true;
            return false;
        }
        static bool IsDataClass(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (IsUnityEvent(t) || (t.IsSerializable && !t.IsGenericType && t.Namespace?.StartsWith("System") != true))
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // Null serialized fields get a value: "" / empty array / new list / new [Serializable] class, as after deserialization.
        internal static void Init(object o, int depth)
        {
            foreach (var f in Fields(o.GetType(), false))
            {
                object v = f.GetValue(o);
                Type t = f.FieldType;
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (depth < MaxDepth && IsDataClass(t)) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (depth < MaxDepth && IsDataClass(v.GetType())) Init(v, depth + 1);
            }
        }

        // Copies fields from a to b; references to objects inside the cloned hierarchy (map) point to their clones.
        internal static void Copy(object a, object b, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(a.GetType(), true))
                if (Clone(f.GetValue(a), map, depth, out var v)) f.SetValue(b, v);
        }

        static bool Clone(object v, Dictionary<object, object> map, int depth, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v.GetType().IsValueType)
            {
                if (Fields(v.GetType(), true).Any(f => !f.FieldType.IsValueType)) Copy(v, v, map, depth);
                return true;
            }
            if (v is Object o) { if (map.TryGetValue(o, out var m)) r = m; return true; }
            Type t = v.GetType();
            if (v is Delegate || depth >= MaxDepth) return false;
            if (v is Array arr && t.GetArrayRank() == 1)
            {
                if (typeof(Delegate).IsAssignableFrom(t.GetElementType())) return false;
                var n = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (Clone(arr.GetValue(i), map, depth + 1, out var e)) n.SetValue(e, i);
                r = n;
                return true;
            }
            if (IsList(t))
            {
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) return false;
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Clone(x, map, depth + 1, out var e) ? e : null);
                r = n;
                return true;
            }
            if (!IsDataClass(t)) return false;
            r = Activator.CreateInstance(t, true);
            Copy(v, r, map, depth + 1);
            return true;
        }
    }
}
