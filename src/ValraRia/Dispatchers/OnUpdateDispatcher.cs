/*
 * Component that raises OnUpdate with its own GameObject once per frame while it is enabled.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Dispatchers {
    [AddComponentMenu("ValraRia/Dispatchers/Update")]
    public class OnUpdateDispatcher : MonoBehaviour {
        public GameObjectEvent OnUpdate = new GameObjectEvent();

        void Update() {
            OnUpdate.Invoke(gameObject);
        }
    }
}
