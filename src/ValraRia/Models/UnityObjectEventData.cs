using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // UnityEngine.Object
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Unity Object")]
    public class UnityObjectEventData : AbstractEventData<Object, UnityObjectEvent>
    {
        //empty
    }
}
