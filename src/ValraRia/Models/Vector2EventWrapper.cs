/*
 * Relays Vector2 raises: Bind subscribes vector2Event.Invoke to wrappedevent so each vector raised
 * there reaches vector2Event's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector2
    //
    public class Vector2EventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public Vector2Event wrappedevent;
        public Vector2Event vector2Event = new Vector2Event();

        public override void Bind()
        {
            wrappedevent.AddListener(vector2Event.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(vector2Event.Invoke);
        }
    }
}
