/*
 * Component that raises OnLateUpdate with its own GameObject once per frame, after all Update
 * calls, while enabled.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Dispatchers {
    [AddComponentMenu("ValraRia/Dispatchers/LateUpdate")]
    public class OnLateUpdateDispatcher : MonoBehaviour {
        public GameObjectEvent OnLateUpdate = new GameObjectEvent();

        void LateUpdate() {
            OnLateUpdate.Invoke(gameObject);
        }
    }
}
