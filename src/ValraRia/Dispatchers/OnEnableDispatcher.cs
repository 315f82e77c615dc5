using System.Collections;
using UnityEngine;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.Dispatchers {
    [AddComponentMenu("ValraRia/Dispatchers/Enable")]
    [ExecuteInEditMode]
    public class OnEnableDispatcher : MonoBehaviour {
        public GameObjectEvent OnEnabled = new GameObjectEvent();
        public GameObjectEvent DelayedOnEnabled = new GameObjectEvent();
        public float delay;
        public bool realTime;

        Coroutine handle;

        void OnEnable() {
            OnEnabled.Invoke(gameObject);
            this.RestartCoroutine(DelayedEnableThread(), ref handle);
        }

        IEnumerator DelayedEnableThread () {
#if UNITY_2017_1_OR_NEWER
	        if (realTime) {
                yield return new WaitForSecondsRealtime(delay);
            } else {
#endif
                yield return new WaitForSeconds(delay);
#if UNITY_2017_1_OR_NEWER
            }
#endif
            DelayedOnEnabled.Invoke(gameObject);
        }
    }
}
