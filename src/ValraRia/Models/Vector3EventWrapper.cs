/*
 * Relays Vector3 raises: Bind subscribes vector3Event.Invoke to wrappedevent so each vector raised
 * there reaches vector3Event's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector3
    //
    public class Vector3EventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public Vector3Event wrappedevent;
        public Vector3Event vector3Event = new Vector3Event();

        public override void Bind()
        {
            wrappedevent.AddListener(vector3Event.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(vector3Event.Invoke);
        }
    }
}
