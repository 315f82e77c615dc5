// Stand-in for UnityEngine (engine): GameObject, Component, Behaviour, MonoBehaviour (components, activation, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal bool m_active = true;
        internal SceneData m_scene;
        Transform m_tr;

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_tr = rect ? new RectTransform() : new Transform();
            m_tr.m_go = this;
            m_comps.Add(m_tr);
            m_scene = SceneManager.ForNewObject();
            PlayerLoop.s_objects.Add(this);
        }

        public Transform transform => m_tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is kept; Unity only accepts layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept; Unity throws when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// A plain string compare, so an undefined tag just gives false here, while Unity also logs
        /// an error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;
        public Scene scene => new Scene(m_tr.root.gameObject.m_scene);
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && !m_destroyed && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) PlayerLoop.RefreshTree(this);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var c in m_tr.m_children.ToArray())
                foreach (var g in c.m_go.Tree()) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_tr is RectTransform)) SwapToRect();
                return m_tr;
            }
            for (var t = type; t != null; t = t.BaseType)
                foreach (var a in t.CustomAttributes.Where(a => a.AttributeType.Name.StartsWith("RequireComponent")))
                    foreach (var arg in a.ConstructorArguments)
                        if (arg.Value is Type req && GetComponent(req) == null) AddComponent(req);
            return AddRaw(type);
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_comps.Add(c);
            PlayerLoop.s_comps.Add(c);
            Serial.Init(c, 0);
            PlayerLoop.Refresh(c);
            return c;
        }

        void SwapToRect()
        {
            var old = m_tr;
            var rt = new RectTransform { m_go = this, m_parent = old.m_parent };
            rt.CopyFrom(old);
            rt.m_children.AddRange(old.m_children);
            foreach (var ch in rt.m_children) ch.m_parent = rt;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            m_comps[0] = m_tr = rt;
            old.m_destroyed = true;
        }

        IEnumerable<Component> Comps(int dir, bool inactive)
        {
            if (dir == 0) return m_comps;
            if (dir > 0) return Tree().Where(g => inactive || g.activeInHierarchy).SelectMany(g => g.m_comps);
            var up = new List<Component>();
            for (var t = m_tr; t != null; t = t.m_parent)
                if (inactive || t.m_go.activeInHierarchy) up.AddRange(t.m_go.m_comps);
            return up;
        }
        internal Component First(Type t, int dir, bool inactive) => Comps(dir, inactive).FirstOrDefault(c => t.IsInstanceOfType(c));
        internal T[] All<T>(int dir, bool inactive) => Comps(dir, inactive).OfType<T>().ToArray();
        internal Component[] All(Type t, int dir, bool inactive)
        {
            var found = Comps(dir, inactive).Where(c => t.IsInstanceOfType(c)).ToArray();
            if (!typeof(Component).IsAssignableFrom(t)) return found;
            var arr = (Component[])Array.CreateInstance(t, found.Length);
            found.CopyTo(arr, 0);
            return arr;
        }

        public T GetComponent<T>() => (T)(object)First(typeof(T), 0, true);
        public Component GetComponent(Type type) => First(type, 0, true);
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)First(typeof(T), 1, includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => First(type, 1, includeInactive);
        public T GetComponentInParent<T>() => (T)(object)First(typeof(T), -1, false);
        public Component GetComponentInParent(Type type) => First(type, -1, false);
        public T[] GetComponents<T>() => All<T>(0, true);
        public Component[] GetComponents(Type type) => All(type, 0, true);
        public void GetComponents(Type type, List<Component> results) { results.Clear(); results.AddRange(All(type, 0, true)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => All<T>(1, includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(All<T>(1, false)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => All(type, 1, includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => All(type, -1, includeInactive);

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in m_comps.ToArray()) PlayerLoop.Send(c, methodName, value, true);
        }

        /// <summary>
        /// Gives null when no active object carries the tag and never throws, unlike Unity, which
        /// throws a UnityException when the tag is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            PlayerLoop.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            var all = Tree().ToList();
            foreach (var g in all) foreach (var c in g.m_comps.ToArray()) if (c.m_on) { c.m_on = false; PlayerLoop.Send(c, "OnDisable"); }
            foreach (var g in all) foreach (var c in g.m_comps.ToArray()) if (c.m_awake) PlayerLoop.Send(c, "OnDestroy");
            foreach (var g in all)
            {
                g.m_destroyed = true;
                PlayerLoop.s_objects.Remove(g);
                foreach (var c in g.m_comps) { c.m_destroyed = true; PlayerLoop.s_comps.Remove(c); }
            }
            m_tr.m_parent?.m_children.Remove(m_tr);
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awake, m_on, m_started, m_queued;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.transform;
        public override string name { get => m_go.name; set => m_go.name = value; }
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public bool CompareTag(string tag) => m_go.CompareTag(tag);
        internal virtual bool IsEnabled => true;

        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_go.GetComponentInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => m_go.GetComponentInParent(type);
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_go.GetComponents(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_go.GetComponentsInChildren(results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_go.GetComponentsInChildren(type, includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => m_go.GetComponentsInParent(type, includeInactive);

        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (var t = transform; t != null; t = t.m_parent) if (t.m_go.activeInHierarchy) t.m_go.SendMessage(methodName, value);
        }
        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (var g in m_go.Tree().ToArray()) if (g.activeInHierarchy) g.SendMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (this is Transform) { m_go.DestroyNow(); return; }
            if (m_on) { m_on = false; PlayerLoop.Send(this, "OnDisable"); }
            if (m_awake) PlayerLoop.Send(this, "OnDestroy");
            m_destroyed = true;
            m_go.m_comps.Remove(this);
            PlayerLoop.s_comps.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; PlayerLoop.Refresh(this); }
        }
        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy;
        internal override bool IsEnabled => m_enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCo(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) PlayerLoop.Finish(routine); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in PlayerLoop.s_cos.Where(c => c.m_owner == this && c.m_root == routine).ToArray()) PlayerLoop.Finish(co);
        }
        public void StopAllCoroutines()
        {
            foreach (var co in PlayerLoop.s_cos.Where(c => c.m_owner == this).ToArray()) PlayerLoop.Finish(co);
        }
        public void Invoke(string methodName, float time) => PlayerLoop.s_invokes.Add((this, methodName, Time.time + time));
    }
}
