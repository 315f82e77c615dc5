using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // MonoBehaviour
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/MonoBehaviour")]
    public class MonoBehaviourEventData : AbstractEventData<MonoBehaviour, MonoBehaviourEvent>
    {
        //empty
    }
}
