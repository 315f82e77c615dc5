/*
 * Implements ScriptableObject event channels. A non-generic base holds the Invokeable and Log
 * flags. A generic base keeps one global event of type U and a map of per-GameObject events of the
 * same type. Listeners added without a target fire only through Invoke(arg). Listeners added with
 * a target fire only through Invoke(target, arg) for that same object. Invokeable gates both
 * invoke paths, but adding and removing listeners still work when it is false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ValraRia.Models
{
    public abstract class AbstractEventData : ScriptableObject
    {
        [SerializeField] protected bool m_Log = false;
        [SerializeField] protected bool m_invokable = true;

        /// <summary>
        /// Read by the Invoke methods of the derived event types: false makes them skip every
        /// listener, while registered listeners stay in place.
        /// </summary>
        public bool Invokeable 
        { 
            get => m_invokable;
            set
            {
                m_invokable = value;
            }
        }

        public bool Log 
        { 
            get 
            {
                return m_Log;
            }

            set
            {
                m_Log = value;
            }
        }
    }

    /// <summary>
    /// U must be a concrete event type with a parameterless constructor, so that new U() can create
    /// both the global event and each per-target event.
    /// </summary>
    public abstract class AbstractEventData<T, U> : AbstractEventData where U : Events.WoofEvent<T>, new()
    {
        protected U Event = new U();
        protected Dictionary<GameObject, U> localEvents;

        /// <summary>
        /// Removes every global listener and empties the per-target map when Unity disables the
        /// asset.
        /// </summary>
        protected virtual void OnDisable()
        {
            Event.RemoveAllListeners();

            if (localEvents != null)
                localEvents.Clear();
        }

        //
        // global events
        //

        public virtual void AddListener(UnityEngine.Events.UnityAction<T> call)
        {
            Event.AddListener(call);
        }

        public virtual void RemoveListener(UnityEngine.Events.UnityAction<T> call)
        {
            Event.RemoveListener(call);
        }

        public virtual void Invoke(T arg)
        {
            if (!Invokeable)
                return;

            Event.Invoke(arg);
        }

        //
        // local events
        //

        public virtual void AddListener(GameObject target, UnityEngine.Events.UnityAction<T> call)
        {
            if (localEvents == null)
                localEvents = new Dictionary<GameObject, U>();

            // Unity's bool conversion treats both null and destroyed objects as false. Such a
            // target registers nothing and instead triggers a purge of dead keys.
            if(!target)
            {
                Clean();
                return;
            }

            U cachedEvent;
            if (!localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent = new U();
                localEvents[target] = cachedEvent;
            }

            cachedEvent.AddListener(call);
        }

        public virtual void RemoveListener(GameObject target, UnityEngine.Events.UnityAction<T> call)
        {
            if (localEvents == null)
                return;

            if(!target)
            {
                Clean();
                return;
            }

            U cachedEvent;
            if (localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent.RemoveListener(call);
            }
        }

        /// <summary>
        /// The map is created only by a targeted AddListener, so before that call nothing can be
        /// invoked. A null or destroyed target purges dead entries before Invokeable is checked.
        /// </summary>
        public virtual void Invoke(GameObject target, T arg)
        {
            if (localEvents == null)
                return;

            if(!target)
            {
                Clean();
                return;
            }

            if (!Invokeable)
                return;

            // Example: after AddListener(a, f) and AddListener(b, g), Invoke(a, 3) calls only
            // f(3), and Invoke(c, 3) for an unregistered c does nothing.
            U cachedEvent;
            if (localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent.Invoke(arg);
            }
        }

        /// <summary>
        /// Rebuilds the map, keeping only entries whose GameObject key still converts to true, so
        /// destroyed objects and their events are dropped. With no map yet, it creates an empty
        /// one.
        /// </summary>
        protected virtual void Clean()
        {
            if(localEvents == null)
                localEvents = new Dictionary<GameObject, U>();
            else
                localEvents = localEvents.Where(l => l.Key).ToDictionary(l => l.Key, l => l.Value);
        }
    }
}
