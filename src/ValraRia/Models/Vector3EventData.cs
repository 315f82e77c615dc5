using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector3
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Vector3")]
    public class Vector3EventData : AbstractEventData<Vector3, Vector3Event>
    {
        //empty
    }
}
