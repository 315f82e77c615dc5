/*
 * Keeps three serialized lists of input entries (axis, action and vector) and, once per frame,
 * calls Process on every entry. Axis entries run first, then action entries, then vector entries.
 * The nested list types let an editor accept dropped NamedInputData objects and wrap each one in
 * an entry. The vector list is the exception: it packs up to four dropped objects into one entry.
 * Each list's count is read before the loops begin, so an entry appended while Process is running
 * waits until the next frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using UnityEngine.Serialization;

using ValraRia.Models;
using ValraRia.Events;
using ValraRia.Collections;
using ValraRia.API;


namespace ValraRia.Dispatchers
{
    /// <summary>
    /// Manages input requests and dispatching them in a central location for
    /// all systems lower in the loader
    /// </summary>
    public class InputEventDispatcher : MonoBehaviour
    {
        /// <summary>
        /// Passes true as drawSelection to the base list. The parameterless constructors pass false
        /// instead.
        /// </summary>
        public WoofListAxis AxisEvents = new WoofListAxis(true);
        public WoofListActions InputEvents = new WoofListActions(true);
        /// <summary>
        /// Inspector data saved under the old field name CompositeEvents still loads into
        /// VectorEvents.
        /// </summary>
        [FormerlySerializedAs("CompositeEvents")]
        public WoofListComposite VectorEvents = new WoofListComposite(true);

        [Serializable] public class WoofListAxis : WoofList<AxisAction>
        {
            public WoofListAxis() : this(false) { }
            public WoofListAxis(bool drawSelection) : base(drawSelection) { }
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return false; }
                // The cast result is tested through UnityEngine.Object's bool conversion, so this
                // is true only when at least one reference is a live NamedInputData.
                // AddByDragAndDrop then skips the others.
                return references.Any(obj => obj as NamedInputData);
            }
            public override void AddByDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return; }
                // Creates one AxisAction per live NamedInputData, in drop order. Every other
                // reference is silently dropped.
                var axisActions = references
                    .Where(obj => obj && obj is NamedInputData)
                    .Select(obj => new AxisAction(obj as NamedInputData));
                m_list.AddRange(axisActions);
            }
        }

        [Serializable]
        public class WoofListActions : WoofList<InputAction>
        {
            public WoofListActions() : this(false) { }
            public WoofListActions(bool drawSelection) : base(drawSelection) { }
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return false; }
                return references.Any(obj => obj as NamedInputData);
            }
            public override void AddByDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return; }
                // Same filter as the axis list, with each match wrapped in an InputAction instead.
                var actions = references
                    .Where(obj => obj && obj is NamedInputData)
                    .Select(obj => new InputAction(obj as NamedInputData));
                m_list.AddRange(actions);
            }
        }
        [Serializable]
        public class WoofListComposite : WoofList<VectorInput>
        {
            public WoofListComposite() : this(false) { }
            public WoofListComposite(bool drawSelection) : base(drawSelection) { }
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return false; }
                return references.Any(obj => obj as NamedInputData);
            }
            public override void AddByDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) { return; }
                // The objects are grouped, not wrapped one by one. For example, six dropped
                // objects give two VectorInput entries: the fifth object finds the buffer at count
                // 4 and flushes the first four, and the last two are flushed after the loop.
                var actions = references.Where(obj => obj as NamedInputData);
                var twoAxisRequests = new List<NamedInputData>(4);
                foreach (var action in actions)
                {
                    // maximum 4 paramters can go into a RequestTwoAxis result
                    if (twoAxisRequests.Count > 3)
                    {
                        m_list.Add(new VectorInput(twoAxisRequests));
                        twoAxisRequests.Clear();
                    }

                    // The cast cannot yield null here, because the filter above kept only
                    // NamedInputData objects.
                    twoAxisRequests.Add(action as NamedInputData);
                }
                // Flushes the final partial group of one to four objects. When nothing qualified,
                // no entry is added.
                if (twoAxisRequests.Count > 0)
                {
                    m_list.Add(new VectorInput(twoAxisRequests));
                }
            }
        }

        /// <summary>
        /// Runs axis entries before action entries, and action entries before vector entries, every
        /// frame.
        /// </summary>
        void Update()
        {
            var axisCount = AxisEvents.Count;
            var actionsCount = InputEvents.Count;
            var vector2Count = VectorEvents.Count;

            for (var index = 0; index < axisCount; index++)
            {
                AxisEvents[index].Process();
            }
            for (var index = 0; index < actionsCount; index++)
            {
                InputEvents[index].Process();
            }
            for (var index = 0; index < vector2Count; index++)
            {
                VectorEvents[index].Process();
            }
        }
    }
}
