/*
 * Relays MonoBehaviour raises: Bind subscribes monobehaviourEvent.Invoke to wrappedevent so each
 * behaviour raised there reaches monobehaviourEvent's listeners, and UnBind removes it. Assign
 * wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // MonoBehaviour
    //
    public class MonoBehaviourEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public MonoBehaviourEvent wrappedevent;
        public MonoBehaviourEvent monobehaviourEvent = new MonoBehaviourEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(monobehaviourEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(monobehaviourEvent.Invoke);
        }
    }
}
