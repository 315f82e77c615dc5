using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector4
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Vector4")]
    public class Vector4EventData : AbstractEventData<Vector4, Vector4Event>
    {
        //empty
    }
}
