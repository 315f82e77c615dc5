/*
 * Holds the timing core shared by the typed interpolation routines, plus a set of collection
 * helpers. InterpolateRoutine stores the serialized duration, time scale and update mode. Its
 * subclasses run a coroutine that reads DeltaTime once per step to advance a 0 to 1 progress
 * value, then yields whichever wait currentYield or customYieldInstruction picks for
 * m_intervalMode. The handle field, Runner and m_paused are shared by the start, Stop and Pause
 * calls, so Pause only acts while a run's handle is set. LinqExtensions adds eager iteration, an
 * in-place shuffle, index lookup, stack conversion, positional access and a validating zip over
 * enumerables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValraRia.API;
using ValraRia.Events;
using ValraRia.Models;

namespace ValraRia.Utilities
{
    [Serializable]
    public abstract class InterpolateRoutine
    {
        [SerializeField] protected string        m_name;
        [SerializeField] protected bool          m_autoPlay;
        /// <summary>
        /// Length of a run in the units DeltaTime returns; each step adds DeltaTime / m_duration to
        /// progress, and a value of zero makes the subclasses skip straight to finishing.
        /// </summary>
        [SerializeField] protected float         m_duration = 1f;
        /// <summary>
        /// Multiplies the step only in FrameUpdate, PhysicsFrame and SecondsScaled modes; the
        /// real-time and unscaled modes ignore it.
        /// </summary>
        [SerializeField] protected float         m_timeScale = 1f;
        [SerializeField] protected UpdateInterval m_intervalMode;
        /// <summary>
        /// Serves both as the wait length in the two seconds modes and as the step those modes
        /// report, so each wait advances progress by secondsInterval / m_duration.
        /// </summary>
        [SerializeField] protected float         secondsInterval = 1f;

        [SerializeField] protected YieldInstructionData         service;
        [SerializeField] protected CustomYieldInstructionData   customYield;

        /// <summary>
        /// Real time of the last DeltaTime read or paused frame; the real-time modes measure their
        /// step from it.
        /// </summary>
        protected float     lastRealTime;
        protected double    lastEditorTime;
        protected bool      m_paused;

        /// <summary>
        /// Coroutine of the current run, or null when none is running; subclasses clear it on
        /// finish and in Stop, and Pause checks it.
        /// </summary>
        public Coroutine          handle;
        public NamedInputData     startInput;
        public NamedInputData     pauseInput;
        public NamedInputData     abortInput;
        public bool               AutoPlay
        {
            get => m_autoPlay;
            set => m_autoPlay = value;
        }
        /// <summary>
        /// Set by the start overloads that take a runner and reused by the parameterless one.
        /// </summary>
        public MonoBehaviour      Runner { get; protected set; }
        public BoolEvent          OnInterpelationPause = new BoolEvent("Is Paused");

        public abstract Coroutine Interpelate(MonoBehaviour runner);
        public abstract void      Interpelate(MonoBehaviour runner, ref Coroutine coroutine);
        public abstract void      Interpelate();
        public abstract void      Stop();

        /// <summary>
        /// Reading this has a side effect: every read moves lastRealTime to now, so a second read
        /// in the same step returns almost zero in the gap-based modes. Example: FrameUpdate with
        /// deltaTime 0.02 and m_timeScale 0.5 gives 0.01.
        /// </summary>
        protected float DeltaTime
        {
            get
            {
                var dif      = (Time.realtimeSinceStartup - lastRealTime);
                lastRealTime = Time.realtimeSinceStartup;

                switch (m_intervalMode)
                {
                    // Editor, EndOfFrame, Service and Custom return the measured real-time gap,
                    // unaffected by m_timeScale or Time.timeScale.
                    case UpdateInterval.Editor:           return dif;
                    case UpdateInterval.FrameUpdate:      return Time.deltaTime * m_timeScale;
                    case UpdateInterval.PhysicsFrame:     return Time.fixedDeltaTime * m_timeScale;
                    case UpdateInterval.EndOfFrame:       return dif;
                    case UpdateInterval.SecondsScaled:    return secondsInterval * m_timeScale;
                    // The seconds modes step by the configured interval rather than by measured
                    // time, so a late frame does not make them catch up.
                    case UpdateInterval.SecondsUnscaled:  return secondsInterval;
                    case UpdateInterval.Service:          return dif;
                    case UpdateInterval.Custom:           return dif;
                    default:                              return Time.deltaTime * m_timeScale;
                }
            }
        }

        /// <summary>
        /// Created once and shared by every routine running in PhysicsFrame or EndOfFrame mode.
        /// </summary>
        private static YieldInstruction fixedUpdate     = new WaitForFixedUpdate();
        private static YieldInstruction endofFrameUpdate = new WaitForEndOfFrame();

        /// <summary>
        /// Only SecondsUnscaled and Custom get a wait here, and the subclasses route exactly those
        /// two modes to this property; every other mode reads null. SecondsUnscaled builds a new
        /// realtime wait on each read.
        /// </summary>
        protected CustomYieldInstruction customYieldInstruction
        {
            get
            {
                switch (m_intervalMode)
                {
                    case UpdateInterval.SecondsUnscaled:  return new WaitForSecondsRealtime(secondsInterval);
                    case UpdateInterval.Custom:           return customYield.Yield;
                    default:                              return null;
                }
            }
        }

        protected YieldInstruction currentYield
        {
            get
            {
                // Null resumes the coroutine on the next frame, which Editor and FrameUpdate use;
                // modes not listed fall back to the same.
                switch (m_intervalMode)
                {
                    case UpdateInterval.Editor:           return null;
                    case UpdateInterval.FrameUpdate:      return null;
                    case UpdateInterval.PhysicsFrame:     return fixedUpdate;
                    case UpdateInterval.EndOfFrame:       return endofFrameUpdate;
                    // Scaled seconds wait by game time, and each step moves by secondsInterval.
                    case UpdateInterval.SecondsScaled:    return new WaitForSeconds(secondsInterval);
                    // Service mode waits on whatever instruction the serialized service data
                    // supplies.
                    case UpdateInterval.Service:          return service.Yield;
                    default:                              return null;
                }
            }
        }

        /// <summary>
        /// Toggles rather than sets the flag, so two calls resume the run. It does nothing when no
        /// handle is held, and the start overloads and Stop clear the flag.
        /// </summary>
        public virtual void Pause()
        {
            if (handle == null) return;

            m_paused = !m_paused;
            OnInterpelationPause.Invoke(m_paused);
        }
    }

    /// <summary>
    /// Helpers that validate their input throw ArgumentNullException, passing one of the strings
    /// below.
    /// </summary>
    public static class LinqExtensions
    {
        private static string CollectionNull      = "The Collection is null";
        private static string ActionNull          = "The action is null";
        private static string FirstZipArgumentNull     = "The first argument for .Zip() is null";
        private static string SecondZipArgumentNull    = "The second argument for .Zip() is null";
        private static string SelectorZipArgumentNull  = "The selector for .Zip() is null";

        /// <summary>
        /// Runs action on each item right away rather than lazily, and returns the same collection
        /// reference so calls can be chained; a lazy source is enumerated again by any later use.
        /// </summary>
        public static IEnumerable<T> ForEachAlloc<T>(this IEnumerable<T> collection, Action<T> action)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(CollectionNull);
            }

            if (action == null)
            {
                throw new ArgumentNullException(ActionNull);
            }

            foreach (var item in collection)
            {
                action(item);
            }

            return collection;
        }

        /// <summary>
        /// Created on the first Shuffle call and shared by all later calls.
        /// </summary>
        private static System.Random rng;

        /// <summary>
        /// Fisher–Yates shuffle done in place on the given list, which is also returned. A null
        /// list gives null, and lists of 0 or 1 items are left unchanged.
        /// </summary>
        public static IList<T> Shuffle<T>(this IList<T> list)
        {
            if (rng == null)
            {
                rng = new System.Random();
            }

            if (list == null)
            {
                return null;
            }

            int n = list.Count;
            for (int i = 0; i < n - 1; i++)
            {
                // Next's upper bound is exclusive, so j runs from i to n - 1 and an item may stay
                // where it is. For n = 3, position 0 swaps with 0, 1 or 2, then position 1 swaps
                // with 1 or 2.
                var j = rng.Next(i, n);
                var temp = list[j];
                list[j]  = list[i];
                list[i]  = temp;
            }

            return list;
        }

        public static int IndexOf<T>(this IEnumerable<T> collection, Predicate<T> match)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(CollectionNull);
            }
            
            if (match == null)
            {
                throw new ArgumentNullException(ActionNull);
            }

            // Indices are shifted up by one so that FirstOrDefault's 0 for no match becomes -1
            // after the subtraction. Example: a first match at index 2 yields 3, then 2; no match
            // yields 0, then -1.
            var index = collection.Select((element, i) => new { element = element, i = i })
                .Where(pair => match(pair.element))
                .Select(pair => pair.i + 1)
                .FirstOrDefault() - 1;

            return index;
        }

        public static int IndexOf<T>(this IEnumerable<T> collection, T item)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(CollectionNull);
            }

            // Uses the same plus-one, minus-one shift as above. The static object.Equals treats
            // two nulls as equal and never calls Equals on a null item.
            var index = collection.Select((element, i) => new { element = element, i = i })
                .Where(pair => Equals(item, pair.element))
                .Select(pair => pair.i + 1)
                .FirstOrDefault() - 1;

            return index;
        }

        /// <summary>
        /// Array overload that loops by index and returns the same array.
        /// </summary>
        public static T[] ForEach<T>(this T[] collection, Action<T> action)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(CollectionNull);
            }

            if (action == null)
            {
                throw new ArgumentNullException(ActionNull);
            }

            for (int i = 0; i < collection.Length; i++)
            {
                action(collection[i]);
            }

            return collection;
        }

        /// <summary>
        /// Items are pushed in enumeration order, so the last item ends on top and Pop returns them
        /// reversed; a null collection gives an empty stack.
        /// </summary>
        public static Stack<T> ToStack<T>(this IEnumerable<T> collection)
        {
            var stack = new Stack<T>();
            if (collection != null)
            {
                collection.ForEachAlloc(item =>
                {
                    stack.Push(item);
                });
            }

            return stack;
        }

        /// <summary>
        /// Walks the non-generic enumerator up to index and returns that element, or null when
        /// index is negative or past the end. The enumerator is disposed if it supports that, and a
        /// null collection throws when GetEnumerator is called.
        /// </summary>
        public static object ElementAtOrDefault(this IEnumerable collection, int index)
        {
            var enumerator = collection.GetEnumerator();
            var i = 0;
            var found = false;
            while (enumerator.MoveNext())
            {
                if (i == index)
                {
                    found = true;
                    break;
                }
                i++;
            }

            var returned = found ? enumerator.Current : default(object);

            var disposable = enumerator as IDisposable;
            disposable?.Dispose();

            return returned;
        }

        /// <summary>
        /// The checks run at call time because this method is not an iterator; the pairing itself
        /// is deferred to ZipIterator.
        /// </summary>
        public static IEnumerable<TResult> wZip<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            if (first == null)          throw new ArgumentNullException(FirstZipArgumentNull);
            if (second == null)         throw new ArgumentNullException(SecondZipArgumentNull);
            if (resultSelector == null) throw new ArgumentNullException(SelectorZipArgumentNull);

            return ZipIterator(first, second, resultSelector);
        }

        /// <summary>
        /// Stops at the end of the shorter sequence, and the using blocks dispose both enumerators
        /// when the loop ends or enumeration is abandoned.
        /// </summary>
        private static IEnumerable<TResult> ZipIterator<TFirst, TSecond, TResult>(IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            using (IEnumerator<TFirst> e1 = first.GetEnumerator())
            using (IEnumerator<TSecond> e2 = second.GetEnumerator())
                while (e1.MoveNext() && e2.MoveNext())
                    yield return resultSelector(e1.Current, e2.Current);
        }
    }
}
