/*
 * Relays Collider raises: Bind subscribes colliderEvent.Invoke to wrappedevent so each collider
 * raised there reaches colliderEvent's listeners, and UnBind removes it. Assign wrappedevent
 * first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Collider
    //
    public class ColliderEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public ColliderEvent wrappedevent;
        public ColliderEvent colliderEvent = new ColliderEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(colliderEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(colliderEvent.Invoke);
        }
    }
}
