/*
 * Relays string raises: Bind subscribes stringEvent.Invoke to wrappedevent so each string raised
 * there reaches stringEvent's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // String
    //
    public class StringEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public StringEvent wrappedevent;
        public StringEvent stringEvent = new StringEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(stringEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(stringEvent.Invoke);
        }
    }
}
