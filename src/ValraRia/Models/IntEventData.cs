using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Int
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Integer")]
    public class IntEventData : AbstractEventData<int, IntEvent>
    {
        //empty
    }
}
