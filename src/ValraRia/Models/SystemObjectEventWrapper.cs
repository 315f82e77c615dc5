/*
 * Relays System.Object raises: Bind subscribes systemObjectEvent.Invoke to wrappedevent so each
 * object raised there reaches systemObjectEvent's listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // System.Object
    //
    public class SystemObjectEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public SystemObjectEvent wrappedevent;
        public SystemObjectEvent systemObjectEvent = new SystemObjectEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(systemObjectEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(systemObjectEvent.Invoke);
        }
    }
}
