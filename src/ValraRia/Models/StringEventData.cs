using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // String
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/String")]
    public class StringEventData : AbstractEventData<string, StringEvent>
    {
        //empty
    }
}
