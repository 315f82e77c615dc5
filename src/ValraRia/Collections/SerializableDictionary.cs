/*
 * Implements IDictionary over two parallel lists that Unity can serialize, where position i in
 * m_keys pairs with position i in m_values. Every method keeps both lists the same length and the
 * keys unique. Lookups are linear scans using the key type's default equality, so each one costs
 * O(n), and entries keep their insertion order. The save methods export both lists as object
 * arrays and import them back through SetDictionary. The Unity object subclass instead saves each
 * value's IWoofSavable state, and later hands those states back to the values already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValraRia.Collections {
    /// <summary>
    /// A dictionary Unity can serialize: the entries live in two parallel serialized lists.
    /// The constructor's names are the inspector's labels.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : IDictionary<TKey, TValue> {
        [SerializeField]
        protected bool drawSelection;
        /// <summary>
        /// Position i here pairs with position i in m_values, and the methods below never add a key
        /// that is already present.
        /// </summary>
        [SerializeField]
        protected List<TKey> m_keys = new List<TKey>();
        [SerializeField]
        protected List<TValue> m_values = new List<TValue>();

        public SerializableDictionary(string keyName, string valueName, string newKeyName) { }

        /// <summary>
        /// Every lookup goes through here, so a null key always throws. A match is the first index
        /// whose key is equal by default equality.
        /// </summary>
        private int IndexOf(TKey key) {
            if (key == null) throw new ArgumentNullException(nameof(key));
            return m_keys.IndexOf(key);
        }

        public TValue this[TKey key] {
            get {
                int i = IndexOf(key);
                // A missing key throws instead of returning a default; TryGetValue is the way to
                // test for one.
                if (i < 0) throw new KeyNotFoundException(key.ToString());
                return m_values[i];
            }
            set {
                int i = IndexOf(key);
                // A new key is appended to both lists at the same position. An existing key keeps
                // its position and only its value changes.
                if (i < 0) { m_keys.Add(key); m_values.Add(value); }
                else m_values[i] = value;
            }
        }

        /// <summary>
        /// These are read-only views of the live lists, so they show later changes but cannot be
        /// used to make them.
        /// </summary>
        public ICollection<TKey> Keys => m_keys.AsReadOnly();
        public ICollection<TValue> Values => m_values.AsReadOnly();
        public int Count => m_keys.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value) {
            // The duplicate check runs before either list changes, so a throw leaves the two lists
            // aligned.
            if (IndexOf(key) >= 0) throw new ArgumentException("An item with the same key has already been added: " + key);
            m_keys.Add(key);
            m_values.Add(value);
        }

        public bool ContainsKey(TKey key) => IndexOf(key) >= 0;

        public bool Remove(TKey key) {
            int i = IndexOf(key);
            if (i < 0) return false;
            // Removing the same index from both lists keeps every later pair aligned, because each
            // pair shifts down by one.
            m_keys.RemoveAt(i);
            m_values.RemoveAt(i);
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value) {
            int i = IndexOf(key);
            // A missing key gives default(TValue) and returns false.
            value = i < 0 ? default(TValue) : m_values[i];
            return i >= 0;
        }

        public void Clear() { m_keys.Clear(); m_values.Clear(); }
        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        /// <summary>
        /// Both the key and the value must match, with the value compared by default equality;
        /// Remove(item) removes the key only in that case.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item) => TryGetValue(item.Key, out var v) && EqualityComparer<TValue>.Default.Equals(v, item.Value);
        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
            // The array needs room for Count entries starting at arrayIndex; otherwise indexing
            // throws partway, after some entries are already written.
            for (int i = 0; i < m_keys.Count; i++) array[arrayIndex + i] = new KeyValuePair<TKey, TValue>(m_keys[i], m_values[i]);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
            for (int i = 0; i < m_keys.Count; i++) yield return new KeyValuePair<TKey, TValue>(m_keys[i], m_values[i]);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void ForEach(Action<KeyValuePair<TKey, TValue>> action) {
            for (int i = 0; i < m_keys.Count; i++) action(new KeyValuePair<TKey, TValue>(m_keys[i], m_values[i]));
        }

        /// <summary>Replaces the entries with keys[i] → values[i]; a missing value is the default one.</summary>
        public void SetDictionary(TKey[] keys, TValue[] values) {
            // Clearing first makes keys missing from the arrays disappear. Duplicate keys collapse
            // because the indexer overwrites. Example: keys {a, b, a} with values {1} gives a→1,
            // then b→default, then a→default again.
            Clear();
            for (int i = 0; i < keys.Length; i++) this[keys[i]] = i < values.Length ? values[i] : default(TValue);
        }

        /// <summary>The entries as { TKey[] keys, TValue[] values }, the shape SetSerilizableObject reads.</summary>
        public virtual object GetSerilizableObject() => new object[] { m_keys.ToArray(), m_values.ToArray() };

        public virtual bool SetSerilizableObject(object data) {
            var pair = data as object[];
            // Returns false without touching the entries unless data is a two-element object array
            // holding a TKey[] and a TValue[]. A null key inside the arrays throws from IndexOf
            // after Clear has already emptied the dictionary.
            if (pair == null || pair.Length != 2 || !(pair[0] is TKey[] keys) || !(pair[1] is TValue[] values)) return false;
            SetDictionary(keys, values);
            return true;
        }
    }

    /// <summary>
    /// A serializable dictionary of Unity objects. Saving keeps the assets and stores the saved state
    /// of each value that is an IWoofSavable.
    /// </summary>
    [Serializable]
    public class SerializableObjectDictionary<TKey, TValue> : SerializableDictionary<TKey, TValue> where TValue : UnityEngine.Object {
        public SerializableObjectDictionary(string keyName, string valueName, string newKeyName) : base(keyName, valueName, newKeyName) { }

        public override object GetSerilizableObject() {
            var states = new object[m_values.Count];
            // A value that is null or not IWoofSavable stores null in its slot, so the states
            // array stays aligned with the keys array.
            for (int i = 0; i < states.Length; i++) states[i] = (m_values[i] as API.IWoofSavable)?.GetSerilizableObject();
            return new object[] { m_keys.ToArray(), states };
        }

        /// <summary>Hands each saved state to the value under the same key; false when the data has another shape or a value refuses its state.</summary>
        public override bool SetSerilizableObject(object data) {
            var pair = data as object[];
            // States load into the values already present; no key is added, removed or reordered.
            if (pair == null || pair.Length != 2 || !(pair[0] is TKey[] keys) || !(pair[1] is object[] states)) return false;
            // &= evaluates every call, so later values still receive their states after one
            // refuses, and the result is false if any value refused.
            bool ok = true;
            // The loop stops at the shorter array. A null state, a key that is no longer present
            // or a value that is not IWoofSavable is skipped and leaves ok unchanged.
            for (int i = 0; i < keys.Length && i < states.Length; i++)
                if (states[i] != null && TryGetValue(keys[i], out var value) && value is API.IWoofSavable savable)
                    ok &= savable.SetSerilizableObject(states[i]);
            return ok;
        }
    }
}
