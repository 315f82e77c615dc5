/*
 * Caches what a MonoBehaviour needs about one GameObject: component lists are fetched from the
 * target once per type and then reused, ScriptableObject assets sit in per-type lists that callers
 * fill, and coroutines started through the runner can be tracked under a caller-chosen key so they
 * can be stopped or restarted. It also keeps a table of typed values keyed by a hash of the
 * lowercased name, where each entry's value kind is fixed when the entry is created. A further
 * store holds arbitrary class instances by type and name, and its lookups fall back to scanning
 * the other stored types. All of this lives only in this instance's dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValraRia.Collections;
using ValraRia.Utilities;

namespace ValraRia.API
{
    /// <summary>
    /// Holds a refernece to an Object's Unity objects so you dont have to use GetRefCompoenent or GameObject.Find
    /// </summary>
    public class SceneObjectCache
    {
        /// <summary>
        /// Hosts every coroutine started here, and its enabled and active state gates the keyless
        /// StartCoroutine.
        /// </summary>
        protected MonoBehaviour m_runner;
        /// <summary>
        /// The object whose components are looked up. The two-argument constructor lets it differ
        /// from the runner's own GameObject.
        /// </summary>
        protected GameObject m_gameObject;

        /// <summary>
        /// Holds one coroutine handle per key. Starting a new routine under an existing key
        /// replaces the stored handle without stopping the routine it pointed to.
        /// </summary>
        protected Dictionary<object, Coroutine> m_cachedCoroutines;

        /// <summary>
        /// Filled lazily per requested type. The non-generic GetComponents returns this stored list
        /// itself, so a caller that changes the list changes the cache.
        /// </summary>
        protected Dictionary<Type, List<Component>> m_cachedComponents;
        /// <summary>
        /// Never filled from the scene. Lists appear here only through AddCachedAsset, or as empty
        /// lists when a type is first read.
        /// </summary>
        protected Dictionary<Type, List<ScriptableObject>> m_cachedAssets;

        #region holds Dynamic Values
        /// <summary>
        /// Maps parameter hashes from GetParameterHash to their stored argument entries.
        /// </summary>
        public class PropertyDictionary : SerializableDictionary<int, WoofArgumentCache>
        {
            public PropertyDictionary() : base("Key", "Value", "New Key") { }
        }

        //holds the serilizable values
        protected PropertyDictionary m_parameters;
        #endregion

        #region holds Custom State Values
        /// <summary>
        /// The outer key is the type a value was stored under: T for the generic setter, or the
        /// value's runtime type for the object setter. The inner key is the name.
        /// </summary>
        protected Dictionary<Type, Dictionary<string, object>> m_cachedObjectStates;
        #endregion

        #region Assumed Setters and Getters
        /// <summary>
        /// Uses the runner's own GameObject as the target.
        /// </summary>
        public SceneObjectCache(MonoBehaviour runningScript) : this(runningScript, runningScript.gameObject) { }

        /// <summary>
        /// Every cache starts empty here, and the parameter table starts with no entries.
        /// </summary>
        public SceneObjectCache(MonoBehaviour runningScript, GameObject targetGameObject)
        {
            m_runner = runningScript;
            m_gameObject = targetGameObject;

            m_cachedCoroutines = new Dictionary<object, Coroutine>();

            m_cachedComponents = new Dictionary<Type, List<Component>>();
            m_cachedAssets = new Dictionary<Type, List<ScriptableObject>>();
            m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            m_parameters = new PropertyDictionary();
        }
        #endregion

        #region dynamic values setup
        static readonly string error_ParameterNameNull = "The parameter name was null or empty";
        static readonly string error_ParameterHashMissing = "Parameter Hash is not used in this Memory";
        /// <summary>
        /// {0} is filled with the expected WoofArgumentType, not with the type the entry actually
        /// holds.
        /// </summary>
        static readonly string error_ParameterTypeMismatch = "Targeted Parameter is not a {0}";

        public virtual GameObject gameObject => m_gameObject;

        public virtual MonoBehaviour runner => m_runner;

        /// <summary>
        /// An unknown key does nothing. A known key has its handle passed to TryStopCoroutine, and
        /// then the key is removed, so a second stop with the same key is a no-op.
        /// </summary>
        public virtual void StopCoroutine(object key)
        {
            Coroutine c = null;
            if (m_cachedCoroutines.TryGetValue(key, out c))
            {
                m_runner.TryStopCoroutine(ref c);
                m_cachedCoroutines.Remove(key);
            }
        }

        /// <summary>
        /// Starts the routine through the runner's ref overload and stores the handle it yields.
        /// Unlike the keyless overload, this method makes no enabled or active check of its own.
        /// </summary>
        public virtual void StartCoroutine(IEnumerator routine, object key)
        {
            Coroutine c = null;
            m_runner.StartCoroutine(routine, ref c);
            m_cachedCoroutines[key] = c;
        }

        public virtual void StartCoroutine(IEnumerator routine)
        {
            // When the runner is disabled or its GameObject is inactive in the hierarchy, the
            // routine is dropped without error and is never tracked or started later.
            if (!m_runner.enabled || !m_runner.gameObject.activeInHierarchy)
            {
                return;
            }

            m_runner.StartCoroutine(routine);
        }

        /// <summary>
        /// Stopping first means at most the new routine is tracked under the key. Calling
        /// StartCoroutine alone would leave the old one running untracked.
        /// </summary>
        public virtual void RestartCoroutine(IEnumerator routine, object key)
        {
            StopCoroutine(key);
            StartCoroutine(routine, key);
        }

        public virtual T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;

        /// <summary>
        /// Returns the first component of the cached list, or null when the target has none of that
        /// type.
        /// </summary>
        public virtual Component GetComponent(Type concreteType)
        {
            List<Component> components = GetComponents(concreteType);

            if (components == null || components.Count < 1)
                return null;

            return components[0];
        }

        /// <summary>
        /// ConvertAll builds a new list, so unlike the non-generic overload, changing the result
        /// leaves the cache untouched.
        /// </summary>
        public virtual List<T> GetComponents<T>() where T : Component => GetComponents(typeof(T)).ConvertAll(comp => comp as T);

        /// <summary>
        /// The first request runs Unity's GetComponents into a fresh list and stores it, even when
        /// it is empty. Later requests reuse that list, so components added or removed after the
        /// first call are not reflected.
        /// </summary>
        public virtual List<Component> GetComponents(Type concreteType)
        {
            List<Component> components = null;
            if (!m_cachedComponents.TryGetValue(concreteType, out components))
            {
                components = new List<Component>();
                m_gameObject.GetComponents(concreteType, components);
                m_cachedComponents.Add(concreteType, components);
            }

            return components;
        }

        public virtual T GetCachedAsset<T>() where T : ScriptableObject => GetCachedAsset(typeof(T)) as T;

        /// <summary>
        /// Returns the first asset stored under exactly this type, or null when there is none.
        /// </summary>
        public virtual ScriptableObject GetCachedAsset(Type concreteType)
        {
            List<ScriptableObject> components = GetCachedAssets(concreteType);

            if (components == null || components.Count < 1)
                return null;

            return components[0];
        }

        public virtual List<T> GetCachedAssets<T>() where T : ScriptableObject => GetCachedAssets(typeof(T)).ConvertAll(asset => asset as T);

        /// <summary>
        /// Matching is by exact type, so an asset stored under a subtype is not returned for its
        /// base type. Reading an unseen type also registers an empty list for it.
        /// </summary>
        public virtual List<ScriptableObject> GetCachedAssets(Type concreteType)
        {
            List<ScriptableObject> components = null;
            if (!m_cachedAssets.TryGetValue(concreteType, out components))
            {
                components = new List<ScriptableObject>();
                m_cachedAssets.Add(concreteType, components);
            }

            return components;
        }
        public virtual void AddCachedAsset(ScriptableObject asset)
        {
            // A null asset has no runtime type, so it is filed under ScriptableObject itself.
            Type type = asset == null ? typeof(ScriptableObject) : asset.GetType();
            AddCachedAsset(type, asset);
        }
        /// <summary>
        /// Appends without checking for duplicates, so adding the same asset twice stores it twice.
        /// </summary>
        public virtual void AddCachedAsset(Type assetType, ScriptableObject asset)
        {
            List<ScriptableObject> components = null;
            if (!m_cachedAssets.TryGetValue(assetType, out components))
            {
                components = new List<ScriptableObject>();
                m_cachedAssets.Add(assetType, components);
            }

            components.Add(asset);
        }

        /// <summary> Creates a Hash witht he provided parameter name </summary>
        /// <param name="parameterName"></param>
        /// <returns> The Hash that can be used later </returns>
        public static int GetParameterHash(string parameterName)
        {
            // Null or empty names all map to 0, a value the name-based FindArgument refuses to
            // reach.
            if (string.IsNullOrEmpty(parameterName))
            {
                return 0;
            }

            // Lowercasing with the current culture and normalizing makes "Speed" and "SPEED" share
            // one entry.
            string normalAnimator = parameterName.ToLower().Normalize();

            // A seed-and-multiply string hash. For "ab": 23*31+97 = 810, then 810*31+98 = 25208.
            // Long names wrap around int silently. Two different names can produce one hash and
            // then share one entry.
            int hash = 23;
            foreach (char chr in normalAnimator)
            {
                hash = hash * 31 + chr;
            }


            return hash;
        }

        /// <summary> Finds the argument if it exists, otherwise creates it with the provided type and name. </summary>
        /// <param name="parameterName"> The name the hash is going to be tageted by </param>
        /// <param name="woofType"> The type to be used if the parameter is creaed </param>
        /// <returns> The argument cache being created or found </returns>
        protected virtual WoofArgumentCache FindArgument(string parameterName, WoofArgumentType woofType)
        {
            // Rejects empty names here, so the name-based accessors can never create or reach the
            // entry stored under hash 0.
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException(error_ParameterNameNull);
            }

            int parameterHash = GetParameterHash(parameterName);

            WoofArgumentCache retVal = null;

            // Any name-based access creates a missing entry, getters included. For example,
            // GetFloat("x") on an empty table adds "x" as a Float entry and returns its default
            // value.
            if (!m_parameters.TryGetValue(parameterHash, out retVal))
            {
                retVal = new WoofArgumentCache();
                retVal.ParameterName = parameterName;
                retVal.WoofArgumentType = woofType;
                m_parameters.Add(parameterHash, retVal);
            }

            // Checked after creation as well as for found entries. For example, after
            // SetFloat("speed", 1), GetBool("Speed") throws ArgumentException because both names
            // hash to the same Float entry.
            if (retVal.WoofArgumentType != woofType)
            {
                throw new ArgumentException(string.Format(error_ParameterTypeMismatch, woofType));
            }

            return retVal;
        }

        /// <summary> Finds an exsiting argument given the hash, if it is not foudn it will throw an exception </summary>
        /// <param name="parameterHash"> The hash being targeted </param>
        /// <param name="woofType"> The type being expected. Should be the same type that an argument is created with </param>
        /// <returns> The parameter targeted or exception </returns>
        protected virtual WoofArgumentCache FindArgument(int parameterHash, WoofArgumentType woofType)
        {
            WoofArgumentCache retVal = null;

            if (!m_parameters.TryGetValue(parameterHash, out retVal))
            {
                throw new MissingFieldException(error_ParameterHashMissing);
            }

            if (retVal.WoofArgumentType != woofType)
            {
                throw new ArgumentException(string.Format(error_ParameterTypeMismatch, woofType));
            }

            return retVal;
        }

        /// <summary> Can be used to set the arguments from the editor or from serilized data. Please use the serialize/deserialize methods for game data </summary>
        /// <param name="keys"> This is derived by running the GetParameterHash when setting up the arguments </param>
        /// <param name="values"> Has should equal the amount of keys. Each value should be the WoofArgument with the name and type createed. Use the SetFloat/SetObject/etc </param>
        public void SetArguments(string[] keys, WoofArgumentCache[] values)
        {
            // Each name goes through GetParameterHash, so keys here must be names, not precomputed
            // hashes. A null array becomes an empty one.
            int[] hashes = null;
            if (keys == null)
                hashes = new int[0];
            else
                hashes = keys.Select(k => GetParameterHash(k)).ToArray();

            SetArguments(hashes, values);
        }

        /// <summary> Can be used to set the arguments from the editor or from serilized data. Please use the serialize/deserialize methods for game data </summary>
        /// <param name="keys"> Only to be used for converting data from another format. </param>
        /// <param name="values"> Has should equal the amount of keys. Each value should be the WoofArgument with the name and type createed. Use the SetFloat/SetObject/etc </param>
        public void SetArguments(int[] keys, WoofArgumentCache[] values)
        {
            // Null arrays become empty ones. How keys are paired with values, and what happens
            // when their lengths differ, is left to SetDictionary.
            if (keys == null)
                keys = new int[0];

            if (values == null)
                values = new WoofArgumentCache[0];

            m_parameters.SetDictionary(keys, values);
        }

        /// <summary> This will replace the exsisting parameters with the deserialized object </summary>
        /// <param name="data"></param>
        public void DeserializeArguments(object data)
        {
            m_parameters.SetSerilizableObject(data);
        }
        #endregion

        #region Getter
        /// <summary>
        /// Every accessor below follows one pattern. Name overloads create a missing entry with the
        /// given kind, hash overloads throw when the entry is absent, and both throw when the
        /// stored kind differs.
        /// </summary>
        public virtual float GetFloat(string parameterName) => FindArgument(parameterName, WoofArgumentType.Float).FloatArgument;
        public virtual float GetFloat(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Float).FloatArgument;
        public virtual void SetFloat(string parameterName, float value) => FindArgument(parameterName, WoofArgumentType.Float).FloatArgument = value;
        public virtual void SetFloat(int parameterHash, float value) => FindArgument(parameterHash, WoofArgumentType.Float).FloatArgument = value;

        public virtual UnityEngine.Object GetObject(string parameterName) => FindArgument(parameterName, WoofArgumentType.Object).ObjectArgument;
        public virtual UnityEngine.Object GetObject(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Object).ObjectArgument;
        public virtual T GetObject<T>(string parameterName) where T : UnityEngine.Object => GetObject(parameterName) as T;
        public virtual T GetObject<T>(int parameterHash) where T : UnityEngine.Object => GetObject(parameterHash) as T;
        public virtual void SetObject(string parameterName, UnityEngine.Object value) => FindArgument(parameterName, WoofArgumentType.Object).ObjectArgument = value;
        public virtual void SetObject(int parameterHash, UnityEngine.Object value) => FindArgument(parameterHash, WoofArgumentType.Object).ObjectArgument = value;


        public virtual string GetString(string parameterName) => FindArgument(parameterName, WoofArgumentType.String).StringArgument;
        public virtual string GetString(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.String).StringArgument;
        public virtual void SetString(string parameterName, string value) => FindArgument(parameterName, WoofArgumentType.String).StringArgument = value;
        public virtual void SetString(int parameterHash, string value) => FindArgument(parameterHash, WoofArgumentType.String).StringArgument = value;


        public virtual bool GetBool(string parameterName) => FindArgument(parameterName, WoofArgumentType.Bool).BoolArgument;
        public virtual bool GetBool(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Bool).BoolArgument;
        public virtual void SetBool(string parameterName, bool value) => FindArgument(parameterName, WoofArgumentType.Bool).BoolArgument = value;
        public virtual void SetBool(int parameterHash, bool value) => FindArgument(parameterHash, WoofArgumentType.Bool).BoolArgument = value;


        public virtual double GetDouble(string parameterName) => FindArgument(parameterName, WoofArgumentType.Double).DoubleArgument;
        public virtual double GetDouble(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Double).DoubleArgument;
        public virtual void SetDouble(string parameterName, double value) => FindArgument(parameterName, WoofArgumentType.Double).DoubleArgument = value;
        public virtual void SetDouble(int parameterHash, double value) => FindArgument(parameterHash, WoofArgumentType.Double).DoubleArgument = value;

        public virtual UnityEngine.Gradient GetGradient(string parameterName) => FindArgument(parameterName, WoofArgumentType.Gradient).GradientArgument;
        public virtual UnityEngine.Gradient GetGradient(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Gradient).GradientArgument;
        public virtual void SetGradient(string parameterName, UnityEngine.Gradient value) => FindArgument(parameterName, WoofArgumentType.Gradient).GradientArgument = value;
        public virtual void SetGradient(int parameterHash, UnityEngine.Gradient value) => FindArgument(parameterHash, WoofArgumentType.Gradient).GradientArgument = value;


        public virtual UnityEngine.Vector2 GetVector2(string parameterName) => FindArgument(parameterName, WoofArgumentType.Vector2).Vector2Argument;
        public virtual UnityEngine.Vector2 GetVector2(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Vector2).Vector2Argument;
        public virtual void SetVector2(string parameterName, UnityEngine.Vector2 value) => FindArgument(parameterName, WoofArgumentType.Vector2).Vector2Argument = value;
        public virtual void SetVector2(int parameterHash, UnityEngine.Vector2 value) => FindArgument(parameterHash, WoofArgumentType.Vector2).Vector2Argument = value;


        public virtual UnityEngine.Vector3 GetVector3(string parameterName) => FindArgument(parameterName, WoofArgumentType.Vector3).Vector3Argument;
        public virtual UnityEngine.Vector3 GetVector3(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Vector3).Vector3Argument;
        public virtual void SetVector3(string parameterName, UnityEngine.Vector3 value) => FindArgument(parameterName, WoofArgumentType.Vector3).Vector3Argument = value;
        public virtual void SetVector3(int parameterHash, UnityEngine.Vector3 value) => FindArgument(parameterHash, WoofArgumentType.Vector3).Vector3Argument = value;


        public virtual UnityEngine.Vector4 GetVector4(string parameterName) => FindArgument(parameterName, WoofArgumentType.Vector4).Vector4Argument;
        public virtual UnityEngine.Vector4 GetVector4(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Vector4).Vector4Argument;
        public virtual void SetVector4(string parameterName, UnityEngine.Vector4 value) => FindArgument(parameterName, WoofArgumentType.Vector4).Vector4Argument = value;
        public virtual void SetVector4(int parameterHash, UnityEngine.Vector4 value) => FindArgument(parameterHash, WoofArgumentType.Vector4).Vector4Argument = value;

        /// <summary>
        /// Colors are kept in the Vector4 slot but tagged as Color, so GetVector4 on a color entry
        /// throws despite the shared storage.
        /// </summary>
        public virtual UnityEngine.Color GetColor(string parameterName) => FindArgument(parameterName, WoofArgumentType.Color).Vector4Argument.ToColor();
        public virtual UnityEngine.Color GetColor(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Color).Vector4Argument.ToColor();
        public virtual void SetColor(string parameterName, UnityEngine.Color value) => FindArgument(parameterName, WoofArgumentType.Color).Vector4Argument = value.ToVector4();
        public virtual void SetColor(int parameterHash, UnityEngine.Color value) => FindArgument(parameterHash, WoofArgumentType.Color).Vector4Argument = value.ToVector4();


        /// <summary>
        /// Quaternions share the Vector4 slot as well and are told apart only by the Quaternion
        /// tag.
        /// </summary>
        public virtual UnityEngine.Quaternion GetQuaternion(string parameterName) => FindArgument(parameterName, WoofArgumentType.Quaternion).Vector4Argument.ToQuaternion();
        public virtual UnityEngine.Quaternion GetQuaternion(int parameterHash) => FindArgument(parameterHash, WoofArgumentType.Quaternion).Vector4Argument.ToQuaternion();
        public virtual void SetQuaternion(string parameterName, UnityEngine.Quaternion value) => FindArgument(parameterName, WoofArgumentType.Quaternion).Vector4Argument = value.ToVector4();
        public virtual void SetQuaternion(int parameterHash, UnityEngine.Quaternion value) => FindArgument(parameterHash, WoofArgumentType.Quaternion).Vector4Argument = value.ToVector4();

        /// <summary>
        /// A null or empty name hashes to 0, so this reports whether an entry exists under hash 0.
        /// </summary>
        public virtual bool HasParameter(string parameterName) => HasParameter(GetParameterHash(parameterName));
        public virtual bool HasParameter(int parameterHash) => m_parameters.ContainsKey(parameterHash);
        #endregion

        #region Custom Objects
        /// <summary>
        /// Tries an exact match under typeof(T) first. If that fails, it scans every stored type
        /// that passes t.Is(key) and returns the first value under this name whose runtime type
        /// passes Is&lt;T&gt;. It returns null when nothing matches.
        /// </summary>
        public virtual T GetCustomObject<T>(string name) where T : class
        {
            Type t = typeof(T);

            if (m_cachedObjectStates == null)
                m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            Dictionary<string, object> objOfType = null;
            object retVal = null;

            if (m_cachedObjectStates.TryGetValue(t, out objOfType) &&
                objOfType.TryGetValue(name, out retVal))
            {
                return (T)retVal;
            }

            foreach (var kvp in m_cachedObjectStates)
            {
                if (!t.Is(kvp.Key))
                    continue;

                objOfType = kvp.Value;

                if (objOfType.TryGetValue(name, out retVal) && retVal.GetType().Is<T>())
                {
                    return (T)retVal;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks only under the exact type, with no fallback scan. As a side effect, it registers
        /// an empty name table for a type it has not seen.
        /// </summary>
        public virtual object GetCustomObject(Type type, string name)
        {
            if (m_cachedObjectStates == null)
                m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            Dictionary<string, object> objOfType = null;

            if (!m_cachedObjectStates.TryGetValue(type, out objOfType))
            {
                objOfType = new Dictionary<string, object>();
                m_cachedObjectStates[type] = objOfType;
            }

            object retVal = null;
            objOfType.TryGetValue(name, out retVal);
            return retVal;
        }

        /// <summary>
        /// A null value is ignored, so null cannot clear an entry; RemoveCustomObject does that.
        /// The value is filed under T, not its runtime type: passing a derived instance as T = Base
        /// stores it under Base.
        /// </summary>
        public virtual void SetCustomObject<T>(string name, T value) where T : class
        {
            if (value == null)
                return;

            Type t = typeof(T);

            if (m_cachedObjectStates == null)
                m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            Dictionary<string, object> objOfType = null;
            if (!m_cachedObjectStates.TryGetValue(t, out objOfType))
            {
                objOfType = new Dictionary<string, object>();
                m_cachedObjectStates[t] = objOfType;
            }

            objOfType[name] = value;
        }

        /// <summary>
        /// Files the value under its runtime type. A generic read with a base type can then reach
        /// it only through the fallback scan in GetCustomObject&lt;T&gt;.
        /// </summary>
        public virtual void SetCustomObject(string name, object value)
        {
            if (value == null)
                return;

            Type t = value.GetType();

            if (m_cachedObjectStates == null)
                m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            Dictionary<string, object> objOfType = null;
            if (!m_cachedObjectStates.TryGetValue(t, out objOfType))
            {
                objOfType = new Dictionary<string, object>();
                m_cachedObjectStates[t] = objOfType;
            }

            objOfType[name] = value;
        }

        /// <summary>
        /// Mirrors the generic getter: it removes under the exact type first, then removes only the
        /// first matching name found by the same fallback scan. It returns whether anything was
        /// removed.
        /// </summary>
        public virtual bool RemoveCustomObject<T>(string name)
        {
            if (m_cachedObjectStates == null)
                m_cachedObjectStates = new Dictionary<Type, Dictionary<string, object>>();

            var t = typeof(T);
            Dictionary<string, object> objOfType = null;
            object retVal = null;

            if (m_cachedObjectStates.TryGetValue(t, out objOfType) &&
                objOfType.Remove(name))
            {
                return true;
            }

            foreach (var kvp in m_cachedObjectStates)
            {
                if (!t.Is(kvp.Key))
                    continue;

                objOfType = kvp.Value;
                if (objOfType.TryGetValue(name, out retVal) && retVal.GetType().Is<T>())
                {
                    return objOfType.Remove(name);
                }
            }
            return false;
        }
        #endregion
    }
}
