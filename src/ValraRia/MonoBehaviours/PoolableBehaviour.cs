/*
 * Implements IPoolable directly on the GameObject's own active flag. Activate and Deactivate
 * toggle it, and CanActivate and CanDeactivate each allow only the opposite of the current state.
 * Every member is virtual, so subclasses can replace any step.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Events;

namespace ValraRia.MonoBehaviours
{
    public class PoolableBehaviour : MonoBehaviour, IPoolable
    {
        [SerializeField]
        protected IPoolableEvent m_OnActivation;
        [SerializeField]
        protected IPoolableEvent m_OnDeactivation;

        public virtual bool Active
        {
            get
            {
                // Uses activeSelf, so an object under an inactive parent still reports Active as
                // true.
                return gameObject.activeSelf;
            }
        }

        public virtual IPool Pool { get; set; } = null;

        public virtual bool CanActivate()
        {
            return !Active;
        }

        public virtual bool CanDeactivate()
        {
            return Active;
        }

        public virtual void Activate()
        {
            gameObject.SetActive(true);
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public virtual void Destroy()
        {
            // Calls Unity's static Destroy on the whole GameObject, not just this component. Unity
            // carries out the destruction at the end of the frame.
            Destroy(gameObject);
        }

        virtual public IPoolableEvent OnActivation
        {
            get
            {
                return m_OnActivation;
            }
        }

        virtual public IPoolableEvent OnDeactivation
        {
            get
            {
                return m_OnDeactivation;
            }
        }
    }
}
