using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Collider
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Collider")]
    public class ColliderEventData : AbstractEventData<Collider, ColliderEvent>
    {
        //empty
    }
}
