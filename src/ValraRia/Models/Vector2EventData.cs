using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // Vector2
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/Vector2")]
    public class Vector2EventData : AbstractEventData<Vector2, Vector2Event>
    {
        //empty
    }
}
