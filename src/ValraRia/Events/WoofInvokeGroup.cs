/*
 * Holds the calls of one event in a persistent list and a runtime list and runs them together. Any
 * add, remove or clear marks the group dirty. The next Invoke then rebuilds a third list with
 * persistent calls first and runtime calls after, in the order they were added, and calls each
 * with the same parameter array.
 */
using System.Collections.Generic;
using System.Reflection;
using ValraRia.Utilities;
namespace ValraRia.Events
{
    public class WoofInvokeGroup
    {
        private readonly List<WoofBaseInvoker> m_PersistentCalls = new List<WoofBaseInvoker>(10);
        private readonly List<WoofBaseInvoker> m_RuntimeCalls = new List<WoofBaseInvoker>(10);
        /// <summary>
        /// Invoke iterates this snapshot, so a listener that adds or removes calls during Invoke
        /// only changes the source lists and the change takes effect from the next Invoke.
        /// </summary>
        private readonly List<WoofBaseInvoker> m_ExecutingCalls = new List<WoofBaseInvoker>(10);
        /// <summary>
        /// Starts true so the first Invoke builds the snapshot.
        /// </summary>
        private bool m_dirty = true;

        public int Count { get { return m_PersistentCalls.Count + m_RuntimeCalls.Count; } }
        public int PersistentCount { get { return m_PersistentCalls.Count; } }
        public int RuntimeCount { get { return m_RuntimeCalls.Count; } }

        public WoofInvokeGroup()
        { }

        public void AddSerializedListener(WoofBaseInvoker call)
        {
            m_PersistentCalls.Add(call);
            m_dirty = true;
        }

        public void AddListener(WoofBaseInvoker call)
        {
            m_RuntimeCalls.Add(call);
            m_dirty = true;
        }

        /// <summary>
        /// Only runtime calls are affected here and in Clear; persistent ones are dropped through
        /// ClearSerializedCalls.
        /// </summary>
        public void RemoveListener(object targetObj, MethodInfo method)
        {
            m_RuntimeCalls.RemoveAll(e => e.Have(targetObj, method));
            m_dirty = true;
        }

        public void Clear()
        {
            m_RuntimeCalls.Clear();
            m_dirty = true;
        }

        public void ClearSerializedCalls()
        {
            m_PersistentCalls.Clear();
            m_dirty = true;
        }
        public void Invoke(object[] parameters)
        {
            if (m_dirty) // Build a list of persistant and runtime calls.
            {
                m_ExecutingCalls.Clear();
                m_ExecutingCalls.AddRange(m_PersistentCalls);
                m_ExecutingCalls.AddRange(m_RuntimeCalls);
                m_dirty = false;
            }
            for (int i = 0; i < m_ExecutingCalls.Count; i++)//Invoke all calls.
                m_ExecutingCalls[i].Invoke(parameters);
        }
    }
}
