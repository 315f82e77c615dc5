/*
 * Relays PointerEventData raises: Bind subscribes pointerEventDataEvent.Invoke to wrappedevent so
 * each pointer data object raised there reaches its listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // PointerEventData
    //
    public class PointerEventDataEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public PointerEventDataEvent wrappedevent;
        public PointerEventDataEvent pointerEventDataEvent = new PointerEventDataEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(pointerEventDataEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(pointerEventDataEvent.Invoke);
        }
    }
}
