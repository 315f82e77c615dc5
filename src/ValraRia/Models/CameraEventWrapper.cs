/*
 * Relays Camera raises: Bind subscribes cameraEvent.Invoke to wrappedevent so each camera raised
 * there reaches cameraEvent's listeners, and UnBind removes it. Assign wrappedevent first.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Camera
    //
    public class CameraEventWrapper : AbstractEventWrapper
    {
        [HideInInspector] public CameraEvent wrappedevent;
        public CameraEvent cameraEvent = new CameraEvent();

        public override void Bind()
        {
            wrappedevent.AddListener(cameraEvent.Invoke);
        }

        public override void UnBind()
        {
            wrappedevent.RemoveListener(cameraEvent.Invoke);
        }
    }
}
