/*
 * A countdown that runs as a coroutine on a MonoBehaviour passed to Start, moving current from 0
 * toward m_duration each frame. It raises events at begin, at each step, on pause toggle, on abort
 * and on finish. A runner must be given through a Start overload before the parameterless Start
 * will do anything, and Pause and Stop act only while handle is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Attributes;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.Utilities;

namespace ValraRia.Utilities {
    public class WaitForSecondsRoutine {
        public Coroutine handle;


        [ReadOnly, SerializeField] float current;
        #region EVENT HANDLER

        [SerializeField] float m_duration = 1;
        [SerializeField] bool m_autoPlay = false;
        [SerializeField] TimeScale m_timeScale;

        [SerializeField] public FloatEvent OnCountdownBegin = new FloatEvent();
        [SerializeField] public FloatEvent OnCountdownUpdate = new FloatEvent();
        [SerializeField] public FloatEvent OnCountdownFinish = new FloatEvent();
        [SerializeField] public BoolEvent OnCountdownPause = new BoolEvent();
        [SerializeField] public FloatEvent OnCountdownAborted = new FloatEvent();

        public NamedInputData startInput;
        public NamedInputData pauseInput;
        public NamedInputData abortInput;

        #endregion

        private bool m_paused = false;

        public bool AutoPlay {
            get { return m_autoPlay; }
            set { m_autoPlay = value; }
        }
        public MonoBehaviour Runner {
            get;
            private set;
        }

        /// <summary>
        /// Restarts the countdown from zero on runner. A null or destroyed runner leaves all state
        /// unchanged and returns the existing handle.
        /// </summary>
        public Coroutine Start(MonoBehaviour runner) {
            if (!runner) return handle;
            Runner = runner;
            m_paused = false;
            Runner.RestartCoroutine(WaitThread(), ref handle);
            return handle;
        }
        /// <summary>
        /// Also writes the new handle into the caller's variable and copies it to handle, so that
        /// Pause and Stop can act on it.
        /// </summary>
        public void Start(MonoBehaviour runner, ref Coroutine coroutine) {
            if (!runner) return;
            Runner = runner;
            m_paused = false;
            Runner.RestartCoroutine(WaitThread(), ref coroutine);
            handle = coroutine;
        }
        /// <summary>
        /// Reuses the runner from an earlier Start(runner); until then it does nothing.
        /// </summary>
        public void Start() {
            if (Runner == null) return;
            m_paused = false;
            Runner.RestartCoroutine(WaitThread(), ref handle);
        }

        public void Pause() {
            if (handle == null) return;
            // Toggles, so a second call resumes; the event receives the new paused state. The
            // coroutine keeps running each frame while paused.
            m_paused = !m_paused;
            OnCountdownPause.Invoke(m_paused);
        }

        public void Stop() {
            if (!Runner) return;
            m_paused = false;
            if (handle == null) return;
            Runner.StopCoroutine(handle);
            // Listeners get the progress reached so far, before current is reset to 0.
            OnCountdownAborted.Invoke(current);
            current = 0;
            handle = null;
        }

        private IEnumerator WaitThread() {
            current = 0;
            // Abs is used only to reject a zero duration. With 0 the loop is skipped, and Begin is
            // followed by Finish in the same frame.
            float duration = Mathf.Abs(m_duration);
            OnCountdownBegin.Invoke(current);
            while (!Mathf.Approximately(current, m_duration) && duration > 0) {
                if (!m_paused) {
                    // Advances by the step from m_timeScale.Amount() without overshooting. With
                    // duration 1 and step 0.25, the updates are 0.25, 0.5, 0.75 and 1, and then
                    // the loop ends.
                    current = Mathf.MoveTowards(current, m_duration, m_timeScale.Amount());
                    OnCountdownUpdate.Invoke(current);
                }
                yield return null;
            }
            // Clears the shared state once the countdown completes; Finish reports the configured
            // duration, not current.
            Runner.TryStopCoroutine(ref handle);
            current = 0;
            m_paused = false;
            OnCountdownFinish.Invoke(m_duration);
            handle = null;
        }
    }
}
