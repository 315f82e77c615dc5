using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

using ValraRia.Events;
using ValraRia.Events.Dispatchers;
using ValraRia.Utilities;
using ValraRia.Models;

namespace ValraRia.Dispatchers
{
    /// <summary>
    /// call the attached UnityEvent function with the selected asset
    /// when the selection changes
    /// </summary>
    [AddComponentMenu("ValraRia/Dispatchers/On Asset Change")]
    public class OnSelectionChangeDispatcher : MonoBehaviour
    {
        [SerializeField]
        SelectionDataModel m_selectionDataModel;
        public SelectionDataModel SelectionDataModel {
            get { return m_selectionDataModel; }
            set {
                if (this.TrySetProperty(ref m_selectionDataModel, value)) {
                    // Awake is called again so the subscription moves from the old model to the
                    // new one and listeners get the current selection.
                    Awake();
                }
            }
        }

        SelectionDataModel m_modelCache;

        void Awake()
        {
            // if we're already attached to a model, let's remove the subscription to that event
            if (m_modelCache) {
                m_modelCache.RemoveListener(OnChange);
            }

            m_modelCache = m_selectionDataModel;

            // attach the subscription to the new model
            if (m_modelCache) {
                m_modelCache.AddListener(OnChange);
            }

            // run attach an initial update off the model to get things started
            OnChange(m_modelCache);
        }

        void OnDestroy()
        {
            // clean up our subscriptions
            if (m_modelCache) {
                m_modelCache.RemoveListener(OnChange);
            }
        }

        public UnityObjectEvent OnSelectionChange = new UnityObjectEvent();

        public void OnChange(ScriptableObject model)
        {
            var selectionModel = (model as SelectionDataModel);
            // A null or different model type gives a null selection rather than an exception.
            var selection = !selectionModel ? null : selectionModel.Selection;
            OnSelectionChange.Invoke(selection);
        }
    }

}
