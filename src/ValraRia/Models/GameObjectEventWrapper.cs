/*
 * Relays GameObject raises: Bind subscribes gameObjectEvent.Invoke to wrappedevent so each object
 * raised there reaches gameObjectEvent's listeners, and UnBind removes it. Assign wrappedevent
 * first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // GameObject
    //
    public class GameObjectEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public GameObjectEvent wrappedevent;
        public GameObjectEvent gameObjectEvent = new GameObjectEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(gameObjectEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(gameObjectEvent.Invoke);
        }
    }
}
