using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // PointerEventData
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/PointerEventData")]
    public class PointerEventDataEventData : AbstractEventData<PointerEventData, PointerEventDataEvent>
    {
        //empty
    }
}
