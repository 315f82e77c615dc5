/*
 * Rotates a Quaternion state from its from value to its to value over m_duration, as a coroutine
 * on a caller-supplied MonoBehaviour, and raises Quaternion UnityEvents at start, on each step, on
 * finish and on abort. The start overloads share the handle and Runner fields with Stop and the
 * base Pause. Each start restarts the run from from with the pause flag cleared. Progress is a 0
 * to 1 value advanced by DeltaTime / m_duration per step.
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
    public class QuaternionInterpolateRoutine : InterpolateRoutine
    {
        [SerializeField] protected QuaternionInterpelationState interpelationState;

        public QuaternionEvent OnInterpelationBegin   = new QuaternionEvent("Interpelation Value");
        public QuaternionEvent OnInterpelationUpdate  = new QuaternionEvent("Interpelation Value");
        public QuaternionEvent OnInterpelationFinish  = new QuaternionEvent("Interpelation Value");
        /// <summary>
        /// Receives the rotation that current held when Stop interrupted the run.
        /// </summary>
        public QuaternionEvent OnInterpelationAbort   = new QuaternionEvent("Abort Time");

        public override Coroutine Interpelate(MonoBehaviour runner)
        {
            if (!runner) return handle;

            Runner   = runner;
            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref handle);
            return handle;
        }

        public override void Interpelate(MonoBehaviour runner, ref Coroutine coroutine)
        {
            if (!runner) return;

            Runner   = runner;
            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref coroutine);
            handle = coroutine;
        }

        public override void Interpelate()
        {
            // Does nothing until one of the overloads that take a runner has stored a Runner.
            if (Runner == null) return;

            m_paused = false;
            Runner.RestartCoroutine(InterpelateThread(interpelationState.from), ref handle);
        }

        public override void Stop()
        {
            if (!Runner) return;

            // Clears the pause flag even when there is no run to stop.
            m_paused = false;

            if (handle == null) return;
            Runner.StopCoroutine(handle);

            OnInterpelationAbort.Invoke(interpelationState.current);
            interpelationState.current = interpelationState.from;

            handle = null;
        }

        private IEnumerator InterpelateThread(Quaternion start)
        {
            interpelationState.current = start;
            var lerp                   = 0f;

            lastRealTime = Time.realtimeSinceStartup;
            OnInterpelationBegin.Invoke(start);

            // Each pass either waits out one paused frame or makes one step; the loop ends once
            // progress reaches 1.
            while (lerp < 1f && Mathf.Abs(m_duration) > 0f)
            {
                if (m_paused)
                {
                    yield return null;
                    lastRealTime = Time.realtimeSinceStartup;
                    continue;
                }

                lerp = Mathf.MoveTowards(lerp, 1f, DeltaTime / m_duration);
                interpelationState.Interpelate(lerp);
                OnInterpelationUpdate.Invoke(interpelationState.current);

                // SecondsUnscaled and Custom use the CustomYieldInstruction property and all other
                // modes use the YieldInstruction one, matching how the base class divides them.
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
            // Reports the target rotation, even though current has just been reset to from.
            OnInterpelationFinish.Invoke(interpelationState.to);
            handle = null;
        }
    }
}
