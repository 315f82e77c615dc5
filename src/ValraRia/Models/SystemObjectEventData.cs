using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // System.Object
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/System Object")]
    public class SystemObjectEventData : AbstractEventData<System.Object, SystemObjectEvent>
    {
        //empty
    }
}
