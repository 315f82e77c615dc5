using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Float
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Float")]
    public class FloatEventData : AbstractEventData<float, FloatEvent>
    {
        //empty
    }
}
