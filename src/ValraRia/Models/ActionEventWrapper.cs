/*
 * Relays ActionEvent raises: Bind subscribes actionEvent.Invoke to wrappedevent so its listeners
 * run whenever wrappedevent fires, and UnBind removes that listener. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Action
    //
    public class ActionEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public ActionEvent wrappedevent;
        public ActionEvent actionEvent = new ActionEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(actionEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(actionEvent.Invoke);
        }
    }
}
