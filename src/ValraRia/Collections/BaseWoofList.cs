/*
 * Serializable abstract base for lists. Subclasses must implement AddDefaultValue and may override
 * the drag-and-drop hooks.
 */
using System;
using UnityEngine;

namespace ValraRia.Collections {
    [Serializable]
    public abstract class BaseWoofList {
        [SerializeField]
        public bool drawSelection = false;
        [SerializeField]
        protected string listType;

        public BaseWoofList(bool drawSelection = false) {
            this.drawSelection = drawSelection;
        }

        public abstract void AddDefaultValue();

        /// <summary>
        /// By default this returns false, so a base list refuses every drop; override it together
        /// with AddByDragAndDrop.
        /// </summary>
        public virtual bool CanAcceptDragAndDrop(UnityEngine.Object[] references) {
            return false;
        }

        public virtual void AddByDragAndDrop(UnityEngine.Object[] references) {}
    }
}
