/*
 * Relays bool raises: Bind subscribes boolEvent.Invoke to wrappedevent so each value raised there
 * reaches boolEvent's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Bool
    //
    public class BoolEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public BoolEvent wrappedevent;
        public BoolEvent boolEvent = new BoolEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(boolEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(boolEvent.Invoke);
        }
    }
}
