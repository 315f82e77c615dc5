/*
 * Relays int raises: Bind subscribes intEvent.Invoke to wrappedevent so each value raised there
 * reaches intEvent's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Int
    //
    public class IntEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public IntEvent wrappedevent;
        public IntEvent intEvent = new IntEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(intEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(intEvent.Invoke);
        }
    }
}
