using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // GameObject
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/GameObject")]
    public class GameObjectEventData : AbstractEventData<GameObject, GameObjectEvent>
    {
        //empty
    }
}
