/*
 * Keeps at most one element of an inspector-edited list selected, firing an element's enter event
 * when it becomes current and its exit event when it stops being current. m_index changes only
 * through Select and Reselect, which run exit on the old element, store the new index, then run
 * enter on the new one. Previous and Next compute an index from wrapMode and pass it to Select. An
 * index of -1, or any index outside Group, means nothing is selected.
 */
using System;
using UnityEngine;
using ValraRia.Attributes;
using ValraRia.Collections;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    [AddComponentMenu("ValraRia/Behaviours/Switch")]
    public class SwitchBehaviour : MonoBehaviour
    {
        #region – Variables –

        /// <summary>
        /// Direction flag for Pingpong, shared by Previous and Next. Every other mode clears it,
        /// and because it is not serialized it starts as false.
        /// </summary>
        [NonSerialized] private bool reverse;

        [Tooltip("Choose which element should be selected by default")]
        public int         defaultSelection = -1;
        public WrapMode    wrapMode         = WrapMode.Wrapped;
        public WoofListSwitchElement Group = new();

        /// <summary>
        /// Index of the selected element, shown read-only in the inspector. A value of -1, or any
        /// value outside Group, means there is no selection.
        /// </summary>
        [SerializeField] [ReadOnly] private int m_index = -1;
        
        #endregion

        #region – Properties –

        public SwitchElement Current  => OutOfBounds(m_index) ? null : Group[m_index];
        public int           CurrentIndex => Mathf.Clamp(m_index, 0, Group.Count - 1);

        #endregion

        #region – Startup Functions –

        /// <summary>
        /// Uses Reselect rather than Select, so enabling fires the default element's enter event
        /// even when it is already the stored selection.
        /// </summary>
        private void OnEnable() { Reselect(defaultSelection); }
        private void OnValidate() { }
        
        // ReSharper disable Unity.PerformanceAnalysis
        /// <summary>
        /// Select and return <see cref="m_index"/> to <see cref="defaultSelection"/>
        /// </summary>
        public void SelectDefault() { Select(defaultSelection); }
        
        // ReSharper disable Unity.PerformanceAnalysis
        /// <summary>
        /// Select and return <see cref="m_index"/> to <see cref="defaultSelection"/>
        /// </summary>
        public void SelectDefault(bool enableSelection)
        {
            if (enableSelection)
            {
                Select(defaultSelection);
                return;
            }

            // Switching the default off clears the selection only while the default is what is
            // selected; any other choice is left alone.
            if (m_index == defaultSelection) Select(-1);
        }

        #endregion

        #region – Interface –

        /// <summary>
        /// Select previous element
        /// </summary>
        public void Previous()
        {
            if (Current == null) return;

            var index = 0;

            switch (wrapMode)
            {
                case WrapMode.Clamped:
                    index   = Mathf.Clamp(m_index - 1, 0, Group.Count - 1);
                    reverse = false;
                    break;
                case WrapMode.Wrapped:
                    index   = Mathw.Modulus(m_index - 1, Group.Count);
                    reverse = false;
                    break;
                case WrapMode.Pingpong:
                    // Moves up while reverse is set and down otherwise, clamped to the list.
                    // Reaching the last index sets reverse, and reaching 0 clears it.
                    index = Mathf.Clamp(m_index + (reverse ? 1 : -1), 0, Group.Count - 1);
                    if (index == Group.Count - 1) reverse = true;
                    if (index == 0) reverse               = false;
                    break;
                case WrapMode.Random:
                    index   = UnityEngine.Random.Range(0, Group.Count);
                    reverse = false;
                    break;
            }
            
            Select(index);
        }

        /// <summary>
        /// Select next element
        /// </summary>
        public void Next()
        {
            if (Current == null) return;

            var index = 0;

            switch (wrapMode)
            {
                case WrapMode.Clamped:
                    index   = Mathf.Clamp(m_index + 1, 0, Group.Count - 1);
                    reverse = false;
                    break;
                case WrapMode.Wrapped:
                    index   = Mathw.Modulus(m_index + 1, Group.Count);
                    reverse = false;
                    break;
                case WrapMode.Pingpong:
                    // With three elements starting at 0, Next gives 1, then 2 (reverse becomes
                    // true), then 1, then 0 (reverse cleared), then 1 again.
                    index = Mathf.Clamp(m_index + (reverse ? -1 : 1), 0, Group.Count - 1);
                    if (index == Group.Count - 1) reverse = true;
                    if (index == 0) reverse               = false;
                    break;
                case WrapMode.Random:
                    // Range with int arguments excludes the upper bound, so any index can come up,
                    // including the current one, in which case Select does nothing.
                    index   = UnityEngine.Random.Range(0, Group.Count);
                    reverse = false;
                    break;
            }
            
            Select(index);
        }

        /// <summary>
        /// Select an element by index
        /// </summary>
        /// <param name="index"></param>
        public void Select(int index)
        {
            var lastElement = (OutOfBounds(m_index) ? null : Group[m_index]);
            var element   = (OutOfBounds(index)   ? null : Group[index]);
            
            //same elements, do nothing
            if (lastElement == element) return;
              
            // Exit fires before m_index changes, so exit listeners still see the old Current. The
            // sameness check above compares references, so re-selecting the same element, or
            // moving between two out-of-range indices, fires nothing and leaves m_index unchanged.
            lastElement?.OnSwitchedExit.Invoke();
            m_index = index;
            element?.OnSwitchedEnter.Invoke();
        }
        
        public void Select(int index, bool select)
        {
            if (select) 
            {
                Select(index);
                return;
            }   

            // Deselecting clears the selection only if this index is the selected one.
            if (m_index == index) Select(-1);
        }
        
        /// <summary>
        /// Works like Select but skips the sameness check, so reselecting the current index fires
        /// its exit and then its enter again.
        /// </summary>
        public void Reselect(int index)
        {
            var lastElement = (OutOfBounds(m_index) ? null : Group[m_index]);
            var element   = (OutOfBounds(index)   ? null : Group[index]);
              
            lastElement?.OnSwitchedExit.Invoke();
            m_index = index;
            element?.OnSwitchedEnter.Invoke();
        }

        #endregion

        #region – Auxiliar Functions –

        private bool OutOfBounds(int index) { return index < 0 || index >= Group.Count; }

        #endregion

        /// <summary>
        /// List type for Group that refuses drag and drop in the editor. The parameterless
        /// constructor passes true for drawSelection.
        /// </summary>
        [Serializable] public class WoofListSwitchElement : WoofList<SwitchElement>
        {
            public WoofListSwitchElement() : this(true) { }
            public WoofListSwitchElement(bool drawSelection) : base(drawSelection) { }

            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references) { return false; }
            public override void AddByDragAndDrop(UnityEngine.Object[] references) { }
        }

        [Serializable] public class SwitchElement
        {
            public string description;

            public ActionEvent OnSwitchedEnter = new();
            public ActionEvent OnSwitchedExit  = new();
        }

        public enum WrapMode { Clamped, Wrapped, Pingpong, Random }
    }
}
