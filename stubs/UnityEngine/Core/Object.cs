// Stand-in for UnityEngine (engine): Object (fake null, Destroy, Instantiate, Find), HideFlags, ScriptableObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        internal int m_id = System.Threading.Interlocked.Increment(ref s_nextId);
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && m_destroyed;
        public override int GetHashCode() => m_id;

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (obj) PlayerLoop.s_destroys.Add((obj, Time.time + t)); }
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (obj) obj.DestroyNow(); }
        /// <summary>
        /// A child object here moves its whole root into the don't-destroy scene, while Unity only
        /// accepts root objects or components on them and logs a warning for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_scene = SceneManagement.SceneManager.DontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// This and FindObjectOfType below search only live components, so asking for GameObject
        /// finds nothing here, unlike Unity, which returns active GameObjects as well.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.s_comps.OfType<T>().Where(c => !c.m_destroyed && ((Component)(Object)c).m_go.activeInHierarchy).ToArray();
        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.s_comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed && c.m_go.activeInHierarchy);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, (position, rotation));

        static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serial.Copy(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) ScriptableObject.Register(so);
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            PlayerLoop.s_defer++;
            try
            {
                GameObject root = CloneTree(src, map, pairs);
                root.name = src.name + "(Clone)";
                foreach (var (a, b) in pairs)
                {
                    Serial.Copy(a, b, map, 0);
                    if (a is Behaviour ba) ((Behaviour)b).m_enabled = ba.m_enabled;
                }
                Transform t = root.transform, st = src.transform;
                if (parent == null || worldStays) { t.m_lp = st.position; t.m_lr = st.rotation; t.m_ls = st.lossyScale; }
                if (parent != null) t.SetParent(parent, worldStays);
                if (pose.HasValue) { t.position = pose.Value.Item1; t.rotation = pose.Value.Item2; }
                return (Object)map[original];
            }
            finally { PlayerLoop.EndDefer(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { m_active = src.m_active, layer = src.layer, tag = src.tag, hideFlags = src.hideFlags };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (var c in src.m_comps.Skip(1).ToArray())
            {
                var n = go.AddRaw(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.transform.m_children.ToArray())
                CloneTree(ch.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serial.Init(so, 0);
            Register(so);
            return so;
        }
        internal static void Register(ScriptableObject so)
        {
            PlayerLoop.s_assets.Add(so);
            PlayerLoop.Send(so, "Awake");
            PlayerLoop.Send(so, "OnEnable");
        }
        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            PlayerLoop.Send(this, "OnDisable");
            PlayerLoop.Send(this, "OnDestroy");
            m_destroyed = true;
            PlayerLoop.s_assets.Remove(this);
        }
    }
}
