/*
 * Component that raises OnDisabled with its own GameObject each time Unity disables it.
 */
using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Dispatchers {
    [AddComponentMenu("ValraRia/Dispatchers/Disable")]
    public class OnDisableDispatcher : MonoBehaviour {
        public GameObjectEvent OnDisabled = new GameObjectEvent();

        void OnDisable() {
            OnDisabled.Invoke(gameObject);
        }
    }
}
