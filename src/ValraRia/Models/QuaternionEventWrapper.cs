/*
 * Relays Quaternion raises: Bind subscribes quaternionEvent.Invoke to wrappedevent so each
 * rotation raised there reaches quaternionEvent's listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Quaternion
    //
    public class QuaternionEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public QuaternionEvent wrappedevent;
        public QuaternionEvent quaternionEvent = new QuaternionEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(quaternionEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(quaternionEvent.Invoke);
        }
    }
}
