// Stand-in for UnityEngine (engine): Transform and RectTransform (hierarchy and simple pose math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_lp = Vector3.zero, m_ls = Vector3.one;
        internal Quaternion m_lr = Quaternion.identity;

        internal Transform() { }

        internal virtual void CopyFrom(Transform o) { m_lp = o.m_lp; m_lr = o.m_lr; m_ls = o.m_ls; }

        public bool hasChanged { get; set; } = true;
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        /// <summary>
        /// Internal here, whereas Unity's Transform.root is public; it climbs parents until it
        /// reaches one with no parent.
        /// </summary>
        internal Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        /// <summary>
        /// Iterates a copy of the child list, so children added, removed or reordered during a
        /// foreach don't change the loop, unlike Unity's enumerator, which reads the live children
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (var t = p; t != null; t = t.m_parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = m_go.activeInHierarchy;
            m_go.m_scene = root.m_go.m_scene;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_ls = p == null ? scale : Div(scale, p.lossyScale);
            }
            hasChanged = true;
            if (was != m_go.activeInHierarchy) PlayerLoop.RefreshTree(m_go);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            var l = m_parent.m_children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(index, 0, l.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.m_parent) if (t == p) return true;
            return false;
        }

        public Vector3 localPosition { get => m_lp; set { m_lp = value; hasChanged = true; } }
        public Quaternion localRotation { get => m_lr; set { m_lr = value; hasChanged = true; } }
        public Vector3 localScale { get => m_ls; set { m_ls = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => m_lr.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_lp : m_parent.TransformPoint(m_lp);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_lr : m_parent.rotation * m_lr;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies scales component by component and ignores the parents' rotations. A parent
        /// scaled (2, 1, 1) and turned 90 degrees about z gives a child with local scale one a
        /// lossyScale of (2, 1, 1), where Unity, reading the world matrix, gives about (1, 2, 1).
        /// SetParent's kept scale rests on the same figure.
        /// </summary>
        public Vector3 lossyScale => m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_lp + m_lr * Vector3.Scale(m_ls, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_lr) * (v - m_lp), m_ls);
        }
        public void Rotate(Vector3 eulers) => localRotation = m_lr * Quaternion.Euler(eulers);

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_min = new Vector2(0.5f, 0.5f), m_max = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f), m_size = new Vector2(100f, 100f);

        internal RectTransform() { }

        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { m_min = r.m_min; m_max = r.m_max; m_pivot = r.m_pivot; m_size = r.m_size; }
        }

        public Vector2 anchorMin { get => m_min; set { m_min = value; hasChanged = true; } }
        public Vector2 anchorMax { get => m_max; set { m_max = value; hasChanged = true; } }
        public Vector2 pivot { get => m_pivot; set { m_pivot = value; hasChanged = true; } }
        public Vector2 sizeDelta { get => m_size; set { m_size = value; hasChanged = true; } }

        Vector2 ParentSize => m_parent is RectTransform p ? p.rect.size : Vector2.zero;
        Vector2 AnchorRef
        {
            get
            {
                if (!(m_parent is RectTransform p)) return Vector2.zero;
                Rect r = p.rect;
                return new Vector2(r.xMin + r.width * Mathf.Lerp(m_min.x, m_max.x, m_pivot.x), r.yMin + r.height * Mathf.Lerp(m_min.y, m_max.y, m_pivot.y));
            }
        }
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_lp.x, m_lp.y) - AnchorRef;
            set { var a = AnchorRef + value; localPosition = new Vector3(a.x, a.y, m_lp.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, m_lp.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(m_lp.x, m_lp.y, value.z); }
        }
        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                float w = m_size.x + (m_max.x - m_min.x) * ps.x, h = m_size.y + (m_max.y - m_min.y) * ps.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
