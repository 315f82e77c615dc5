using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValraRia.Collections {
    /// <summary>
    /// A serialized list shown in the inspector; subclasses pick the element type and drag-and-drop rules.
    /// </summary>
    [Serializable]
    public class WoofList<T> : BaseWoofList, IEnumerable<T> {
        [SerializeField]
        protected List<T> m_list = new List<T>();

        public WoofList() { }
        public WoofList(bool drawSelection) : base(drawSelection) { }

        public int Count => m_list.Count;

        public T this[int index] {
            get => m_list[index];
            set => m_list[index] = value;
        }

        /// <summary>Replaces the content with a copy of the list; false when it held the same elements already.</summary>
        public bool SetList(List<T> list) {
            list = list ?? new List<T>();
            if (m_list.SequenceEqual(list)) return false;
            m_list = new List<T>(list);
            return true;
        }

        public override void AddDefaultValue() {
            m_list.Add(default(T));
        }

        public IEnumerator<T> GetEnumerator() => m_list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
