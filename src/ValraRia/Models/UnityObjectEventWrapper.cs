/*
 * Relays UnityEngine.Object raises: Bind subscribes unityObjectEvent.Invoke to wrappedevent so
 * each object raised there reaches unityObjectEvent's listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // UnityEngine.Object
    //
    public class UnityObjectEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public UnityObjectEvent wrappedevent;
        public UnityObjectEvent unityObjectEvent = new UnityObjectEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(unityObjectEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(unityObjectEvent.Invoke);
        }
    }
}
