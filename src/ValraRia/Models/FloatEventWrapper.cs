/*
 * Relays float raises: Bind subscribes floatEvent.Invoke to wrappedevent so each value raised
 * there reaches floatEvent's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Float
    //
    public class FloatEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public FloatEvent wrappedevent;
        public FloatEvent floatEvent = new FloatEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(floatEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(floatEvent.Invoke);
        }
    }
}
