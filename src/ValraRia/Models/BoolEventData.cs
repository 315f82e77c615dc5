using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Bool
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Boolean")]
    public class BoolEventData : AbstractEventData<bool, BoolEvent>
    {
        //empty
    }
}
