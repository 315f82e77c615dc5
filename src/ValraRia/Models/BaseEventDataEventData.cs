using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // BaseEventData
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Base Event Data")]
    public sealed class BaseEventDataEventData : AbstractEventData<BaseEventData, BaseEventDataEvent>
    {
        //empty
    }
}
