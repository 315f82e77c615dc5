/*
 * Tracks IPoolable components in two lists, active and inactive. On enable, the objects listed in
 * PrepooledObjects are sorted into the lists by their Active flag. Despawn moves one active
 * poolable to the inactive list, deactivates it and raises OnDeactivation. CleanPool deactivates
 * the active entries it finds still active and then empties both lists, without destroying
 * anything.
 */
using System.Collections.Generic;
using UnityEngine;
using ValraRia.API;
using ValraRia.Events;

namespace ValraRia.MonoBehaviours
{
    public class PoolBehaviour : MonoBehaviour
    {
        [SerializeField, Tooltip("The template that will be used for spawning new instances into the pool when needed.")]
        protected GameObject template = null;
        [SerializeField, Tooltip("Where deactivated IPoolables will be stored")]
        protected GameObject poolContainer = null;
        [SerializeField, Tooltip("The name of the GameObject that will store the pooled GameObjects, leave empty if you don't want one used")]
        protected string poolName = string.Empty;
        public virtual string PoolName
        {
            get
            {
                return poolName;
            }
            set
            {
                poolName = value;
            }
        }

        /// <summary>
        /// A poolable is meant to be in at most one of the two lists. OnEnable and Despawn check
        /// Contains before adding.
        /// </summary>
        protected List<IPoolable> activePool = new List<IPoolable>();
        protected List<IPoolable> inactivePool = new List<IPoolable>();
        /// <summary>
        /// OnEnable reads Count without a null check, so this list must be assigned.
        /// </summary>
        public List<GameObject> PrepooledObjects;

        public IPoolableEvent OnPreActivation = new IPoolableEvent();
        public IPoolableEvent OnPostActivation = new IPoolableEvent();
        public IPoolableEvent OnDeactivation = new IPoolableEvent();

        private void OnEnable()
        {
            // Null entries and objects without an IPoolable component are skipped. The Contains
            // checks keep repeated enables from adding the same poolable twice.
            for (int i = 0; i < PrepooledObjects.Count; ++i)
            {
                if (!PrepooledObjects[i])
                    continue;
                IPoolable poolable = PrepooledObjects[i].GetComponent<IPoolable>();
                if (poolable == null)
                    continue;
                if (poolable.Active)
                {
                    if (!activePool.Contains(poolable))
                    {
                        activePool.Add(poolable);
                    }
                }
                else
                {
                    if (!inactivePool.Contains(poolable))
                    {
                        inactivePool.Add(poolable);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to remove all spawns from the pool.
        /// </summary>
        public virtual void CleanPool()
        {
            // Only entries whose IsActive() returns true are deactivated and reported. Inactive
            // entries are dropped from tracking without any call.
            for (int i = 0; i < activePool.Count; ++i)
            {
                IPoolable poolable = activePool[i];
                if (!poolable.IsActive())
                    continue;

                poolable.Deactivate();
                OnDeactivation.Invoke(poolable);
            }

            activePool.Clear();
            inactivePool.Clear();
        }
        /// <summary>
        /// Deactivates a spawn.
        /// </summary>
        /// <param name="target">The GameObject that represents the spawn.</param>
        public virtual void Despawn(GameObject target)
        {
            // Unity's null check also catches destroyed objects. It logs a warning instead of
            // throwing.
            if(!target)
            {
                Debug.LogWarning("Pool Behaviour.Despawn(target): target is null", this);
                return;
            }
            IPoolable poolable = target.GetComponent<IPoolable>();
            if (poolable == null)
                return;
            // The checks run in order: the target must be tracked as active, must not already be
            // inactive, and must allow deactivation. A target that fails any check is left alone
            // silently.
            if (!activePool.Contains(poolable))
                return;
            if (inactivePool.Contains(poolable))
                return;
            if (!poolable.CanDeactivate())
                return;
            // The lists are updated before Deactivate and the event, so listeners already see the
            // poolable as inactive.
            activePool.Remove(poolable);
            inactivePool.Add(poolable);
            poolable.Deactivate();
            OnDeactivation.Invoke(poolable);
        }
    }
}
