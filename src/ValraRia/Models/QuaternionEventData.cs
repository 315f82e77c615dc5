using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Quaternion
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Quaternion")]
    public class QuaternionEventData : AbstractEventData<Quaternion, QuaternionEvent>
    {
        //empty
    }
}
