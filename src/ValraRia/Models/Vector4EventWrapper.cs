/*
 * Relays Vector4 raises: Bind subscribes vector4Event.Invoke to wrappedevent so each vector raised
 * there reaches vector4Event's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector4
    //
    public class Vector4EventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public Vector4Event wrappedevent;
        public Vector4Event vector4Event = new Vector4Event();

        public override void Bind()
        {
            wrappedevent.AddListener(vector4Event.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(vector4Event.Invoke);
        }
    }
}
