/*
 * Keeps one Coroutine handle per field the caller holds. Stopping clears the handle, starting
 * stores the new one, and RestartCoroutine does both in turn so only one routine runs through that
 * handle. A null or destroyed script returns null.
 */
using System.Collections;
using UnityEngine;

namespace ValraRia.Utilities
{
    public static class CoroutineExtensions
    {
        public static MonoBehaviour TryStopCoroutine(this MonoBehaviour script, ref Coroutine handle)
        {
            if (!(bool)script) return null;
            if (handle != null)
                script.StopCoroutine(handle);
            handle = null;
            return script;
        }
        public static MonoBehaviour StartCoroutine(this MonoBehaviour script, IEnumerator routine, ref Coroutine handle)
        {
            if (!(bool)script) return null;
            // A disabled or inactive script is returned without starting anything, so handle stays
            // as it was (null after a restart).
            if (!script.enabled || !script.gameObject.activeInHierarchy) return script;
            handle = script.StartCoroutine(routine);
            return script;
        }
        public static MonoBehaviour RestartCoroutine(this MonoBehaviour script, IEnumerator routine, ref Coroutine handle)
        {
            return script.TryStopCoroutine(ref handle).StartCoroutine(routine, ref handle);
        }
    }
}
