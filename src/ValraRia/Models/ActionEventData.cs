/*
 * Implements a parameterless event channel asset. It holds one global ActionEvent and a lazily
 * created map of per-GameObject ActionEvents, and follows the same rules for adding, removing and
 * invoking listeners as the generic channel. Invokeable from the base class suppresses both invoke
 * paths.
 */
using UnityEngine;
using ValraRia.Events;
using System.Linq;
using System.Collections.Generic;

namespace ValraRia.Models
{
    //
    // Action
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Action")]
    public class ActionEventData : AbstractEventData
    {
        protected ActionEvent actionEvent = new ActionEvent();
        /// <summary>
        /// Listeners registered here for a target fire only when Invoke(target) is called with that
        /// same GameObject, never from the global Invoke.
        /// </summary>
        protected Dictionary<GameObject, ActionEvent> localEvents;

        /// <summary>
        /// Clears all global listeners and forgets every per-target event when Unity disables the
        /// asset.
        /// </summary>
        protected virtual void OnDisable()
        {
            actionEvent.RemoveAllListeners();

            if (localEvents != null)
                localEvents.Clear();
        }

        //
        // global events
        //

        public virtual void AddListener(UnityEngine.Events.UnityAction call)
        {
            actionEvent.AddListener(call);
        }

        public virtual void RemoveListener(UnityEngine.Events.UnityAction call)
        {
            actionEvent.RemoveListener(call);
        }

        public virtual void Invoke()
        {
            if (!Invokeable)
                return;

            actionEvent.Invoke();
        }

        //
        // local events
        //

        public virtual void AddListener(GameObject target, UnityEngine.Events.UnityAction call)
        {
            if (localEvents == null)
                localEvents = new Dictionary<GameObject, ActionEvent>();

            // A null or destroyed target registers nothing and only purges dead keys.
            if(!target)
            {
                Clean();
                return;
            }

            ActionEvent cachedEvent;
            if (!localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent = new ActionEvent();
                localEvents[target] = cachedEvent;
            }

            cachedEvent.AddListener(call);
        }

        public virtual void RemoveListener(GameObject target, UnityEngine.Events.UnityAction call)
        {
            // Without a map, nothing has ever been registered for any target, so there is nothing
            // to remove.
            if (localEvents == null)
                return;

            if(!target)
            {
                Clean();
                return;
            }

            ActionEvent cachedEvent;
            if (localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent.RemoveListener(call);
            }
        }

        public virtual void Invoke(GameObject target)
        {
            // Returns before any per-target event exists. A null or destroyed target purges dead
            // entries and invokes nothing, and only after that is Invokeable checked.
            if (localEvents == null)
                return;

            if(!target)
            {
                Clean();
                return;
            }

            if (!Invokeable)
                return;

            ActionEvent cachedEvent;
            if (localEvents.TryGetValue(target, out cachedEvent))
            {
                cachedEvent.Invoke();
            }
        }

        /// <summary>
        /// Keeps only entries whose key still converts to true, dropping destroyed GameObjects with
        /// their ActionEvents. With no map yet, it just creates an empty one.
        /// </summary>
        protected virtual void Clean()
        {
            if(localEvents == null)
                localEvents = new Dictionary<GameObject, ActionEvent>();
            else
                localEvents = localEvents.Where(l => l.Key).ToDictionary(l => l.Key, l => l.Value);
        }
    }
}
