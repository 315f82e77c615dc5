/*
 * Adds a listener to the shared m_Action delegate without a lock, retrying the combine until no
 * other thread has swapped the delegate in between.
 */
using UnityEngine.Events;

namespace ValraRia.Events {
    public partial class WoofInvoker<T, U, V, W> {
        private void AttachAction(UnityAction<T, U, V, W> value) {
            UnityAction<T, U, V, W> current = m_Action;
            UnityAction<T, U, V, W> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous + value, previous);
            } while (current != previous);
        }
    }
}
