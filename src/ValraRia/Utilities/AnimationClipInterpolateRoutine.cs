/*
 * Drives an AnimationInterpolateModel from a float interpolation over time, run as a coroutine on
 * a caller-supplied MonoBehaviour. A start call records the runner, clears the pause flag and
 * restarts InterpelateThread from the state's from value. Each step feeds the value returned by
 * the state's Interpelate into the model and raises an update event. Stop and natural completion
 * both reset the state's current value to from and clear handle; Stop raises Abort and completion
 * raises Finish.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.API;
using ValraRia.Events;
using ValraRia.Models;

namespace ValraRia.Utilities
{
    [Serializable]
    public class AnimationClipInterpolateRoutine : InterpolateRoutine
    {
        [SerializeField] protected AnimationInterpolateModel animationInterpolateModel;
        [SerializeField] protected FloatInterpelationState interpelationState;

        public FloatEvent OnInterpelationBegin   = new FloatEvent("Interpelation Value");
        public FloatEvent OnInterpelationUpdate  = new FloatEvent("Interpelation Value");
        public FloatEvent OnInterpelationFinish  = new FloatEvent("Interpelation Value");
        public FloatEvent OnInterpelationAbort   = new FloatEvent("Abort Time");

        /// <summary>
        /// Returns the existing handle untouched when runner is null or destroyed.
        /// </summary>
        public override Coroutine Interpelate(MonoBehaviour runner)
        {
            if (!runner) return handle;

            Runner   = runner;
            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref handle);
            return handle;
        }

        /// <summary>
        /// Restarts through the caller's variable and then copies the result into handle, so Stop
        /// and Pause act on this run too.
        /// </summary>
        public override void Interpelate(MonoBehaviour runner, ref Coroutine coroutine)
        {
            if (!runner) return;

            Runner   = runner;
            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref coroutine);
            handle = coroutine;
        }

        /// <summary>
        /// Reuses the runner stored by an earlier call; before any runner has been given it does
        /// nothing.
        /// </summary>
        public override void Interpelate()
        {
            if (Runner == null) return;

            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref handle);
        }

        /// <summary>
        /// Abort fires only while a run's handle is held, and it reports the value reached before
        /// current is reset to from.
        /// </summary>
        public override void Stop()
        {
            if (!Runner) return;

            m_paused = false;

            if (handle == null) return;
            Runner.StopCoroutine(handle);

            OnInterpelationAbort.Invoke(interpelationState.current);
            interpelationState.current = interpelationState.from;

            handle = null;
        }

        private IEnumerator InterpelateThread(float start)
        {
            interpelationState.current = start;
            var lerp                   = 0f;

            lastRealTime = Time.realtimeSinceStartup;
            OnInterpelationBegin.Invoke(start);

            while (lerp < 1f && Mathf.Abs(m_duration) > 0f)
            {
                if (m_paused)
                {
                    yield return null;
                    lastRealTime = Time.realtimeSinceStartup;
                    continue;
                }

                lerp = Mathf.MoveTowards(lerp, 1f, DeltaTime / m_duration);
                // The model receives the value that the state's Interpelate returns for this
                // progress, rather than reading current.
                animationInterpolateModel.Interpolate(interpelationState.Interpelate(lerp));
                OnInterpelationUpdate.Invoke(interpelationState.current);

                switch (m_intervalMode)
                {
                    case UpdateInterval.SecondsUnscaled:
                    case UpdateInterval.Custom:
                        yield return customYieldInstruction;
                        break;
                    default:
                        yield return currentYield;
                        break;
                }
            }

            Runner.TryStopCoroutine(ref handle);
            interpelationState.current = interpelationState.from;
            m_paused = false;
            OnInterpelationFinish.Invoke(interpelationState.to);
            handle = null;
        }
    }
}
