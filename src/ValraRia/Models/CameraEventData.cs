using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Camera
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Camera")]
    public class CameraEventData : AbstractEventData<Camera, CameraEvent>
    {
        //empty
    }
}
