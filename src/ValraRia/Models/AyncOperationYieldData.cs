/*
 * Wraps a Unity AsyncOperation as a ScriptableObject yield asset whose scene-activation and
 * priority settings are serialized. The abstract class creates the operation the first time Yield
 * is read. It caches that operation in both m_asyncOperation and the inherited m_yield, copies the
 * stored settings onto it, and returns that same object on every later read. The three subclasses
 * repeat this getter and differ only in which request type they construct. Setting
 * AllowSceneActivation or Priority before the first Yield read only changes the stored field,
 * which the copy step picks up later; after that read, the setter also writes to the live
 * operation.
 */
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {

    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1823", Justification = "Needed for Serialization")]
    public abstract class AsyncOperationYieldData : YieldInstructionData {
        /// <summary>
        /// Null until Yield is first read; from then on it refers to the same object as m_yield.
        /// </summary>
        protected AsyncOperation m_asyncOperation;

        [SerializeField]
        protected bool m_allowSceneActivation = false;

        [SerializeField]
        protected int m_priority = 0;

        public bool AllowSceneActivation { get { return m_allowSceneActivation; } set { m_allowSceneActivation = value; if (m_asyncOperation != null) { m_asyncOperation.allowSceneActivation = value; } } }
        public int Priority { get { return m_priority; } set { m_priority = value; if (m_asyncOperation != null) { m_asyncOperation.priority = value; } } }

        /// <summary>
        /// Before the operation exists, these report not done and zero progress rather than
        /// touching a null reference.
        /// </summary>
        public bool IsDone { get { return (m_asyncOperation != null)? m_asyncOperation.isDone : false; } }
        public float Progress { get { return (m_asyncOperation != null) ? m_asyncOperation.progress : 0f; } }

        public override YieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                m_asyncOperation = new AsyncOperation ();
                m_yield = m_asyncOperation;
                // The copy runs once, at creation; later changes reach the operation only through
                // the property setters.
                m_asyncOperation.allowSceneActivation = m_allowSceneActivation;
                m_asyncOperation.priority = m_priority;

                return m_yield;
            }
        }
    }

    [CreateAssetMenu (menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/AssetBundleCreateRequest", fileName = "AssetBundleCreateRequest")]
    public class AssetBundleCreateRequestYieldData : AsyncOperationYieldData {
        public override YieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                // Same steps as the base getter, but with an AssetBundleCreateRequest; because
                // this overrides rather than calls the base, the base getter never runs for this
                // type.
                m_asyncOperation = new AssetBundleCreateRequest();
                m_yield = m_asyncOperation;
                m_asyncOperation.allowSceneActivation = m_allowSceneActivation;
                m_asyncOperation.priority = m_priority;

                return m_yield;
            }
        }
    }

    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/AssetBundleRequest", fileName = "AssetBundleRequest")]
    public class AssetBundleRequestYieldData : AsyncOperationYieldData {
        public override YieldInstruction Yield {
            get {
                if (m_yield != null) {
                    return m_yield;
                }

                m_asyncOperation = new AssetBundleRequest();
                m_yield = m_asyncOperation;
                m_asyncOperation.allowSceneActivation = m_allowSceneActivation;
                m_asyncOperation.priority = m_priority;

                return m_yield;
            }
        }
    }

    [CreateAssetMenu (menuName = "ScriptableObject Asset/ValraRia/Models/Yield Instructions/ResourceRequest", fileName = "ResourceRequest")]
    public class ResourceRequestYieldData : AsyncOperationYieldData {
        public override YieldInstruction Yield {
            get {
                if (this.m_yield != null) {
                    return this.m_yield;
                }

                m_asyncOperation = new ResourceRequest();
                this.m_yield = m_asyncOperation;
                this.m_asyncOperation.allowSceneActivation = this.m_allowSceneActivation;
                this.m_asyncOperation.priority = this.m_priority;

                return this.m_yield;
            }
        }
    }
}
