/*
 * Component that raises OnFixedUpdate with its own GameObject on every physics step while it is
 * enabled.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Dispatchers {
    [AddComponentMenu("ValraRia/Dispatchers/FixedUpdate")]
    public class OnFixedUpdateDispatcher : MonoBehaviour {
        public GameObjectEvent OnFixedUpdate = new GameObjectEvent();

        void FixedUpdate() {
            OnFixedUpdate.Invoke(gameObject);
        }
    }
}
