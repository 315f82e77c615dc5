using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Transform
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Transform")]
    public class TransformEventData : AbstractEventData<Transform, TransformEvent>
    {
        //empty
    }
}
