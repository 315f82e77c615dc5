/*
 * Keeps one selected value of type T in a ScriptableObject asset and tells subscribers when it
 * changes. Setting Selection goes through TrySetProperty, and listeners receive this asset only
 * when that call returns true.
 */
using ValraRia.Events;
using System;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.Utilities;

namespace ValraRia.Models
{
    public abstract class AbstractSelectionDataModel<T> : ScriptableObject
    {
        /// <summary>
        /// Not serialized, so registered listeners are never saved with the asset.
        /// </summary>
        [NonSerialized]
        private ScriptableObjectEvent OnChanged = new ScriptableObjectEvent();

        private T m_selection;
        public T Selection
        {
            get { return m_selection; }
            set
            {
                if (this.TrySetProperty(ref m_selection, value))
                {
                    OnChanged.Invoke(this);
                }
            }
        }

        public void AddListener(UnityAction<ScriptableObject> call)
        {
            OnChanged.AddListener(call);
        }

        public void RemoveListener(UnityAction<ScriptableObject> call)
        {
            OnChanged.RemoveListener(call);
        }

    }
}
