/*
 * Relays BaseEventData raises: Bind subscribes baseDataEvent.Invoke to wrappedevent so each data
 * object raised there reaches baseDataEvent's listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // BaseEventData
    //
    public class BaseEventDataEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public BaseEventDataEvent wrappedevent;
        public BaseEventDataEvent baseDataEvent = new BaseEventDataEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(baseDataEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(baseDataEvent.Invoke);
        }
    }
}
