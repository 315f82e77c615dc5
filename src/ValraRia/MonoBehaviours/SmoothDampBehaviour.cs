/*
 * Defines named damping states for float, Vector3 and Quaternion values. Each state eases its
 * current value toward a target with a SmoothDamp step every frame and reports each step through
 * OnDampUpdate. The component's SmoothDampTo overloads look up a state by name in the dictionary
 * for the target's type and restart that state's coroutine with this component as runner. Velocity
 * is kept in the state, so a new target continues from the current motion. With stopWhenReached
 * off, the coroutine never ends and keeps following the target. With it on, the coroutine ends by
 * snapping exactly to the target.
 */
using System;
using System.Collections;
using UnityEngine;
using ValraRia.Attributes;
using ValraRia.Collections;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    [AddComponentMenu("ValraRia/Behaviours/SmoothDamp")]
    public class SmoothDampBehaviour : MonoBehaviour
    {
        [Serializable]
        public class FloatDampState
        {
            /// <summary>
            /// velocity is passed by ref to Mathf.SmoothDamp and kept between frames and across
            /// restarts.
            /// </summary>
            public string name;
            public float smoothTime = 1.0f;
            public bool stopWhenReached;
            [ReadOnly]
            public float current;
            public float target;
            public float maxSpeed = Mathf.Infinity;
            public float velocity;
            public FloatEvent OnDampUpdate;

            /// <summary>
            /// A null runner is ignored. The target is stored before the coroutine restarts, so its
            /// first step already damps toward the new value.
            /// </summary>
            public void SmoothDampTo(MonoBehaviour runner, float target)
            {
                if (runner == null)
                    return;
                this.runner = runner;
                this.target = target;
                runner.RestartCoroutine(SmoothDampThread(), ref this.handle);
            }

            private MonoBehaviour runner;
            Coroutine handle;

            public bool ReachedTarget()
            {
                // float.Epsilon is the smallest positive float, so this is effectively an
                // exact-equality test.
                return Mathf.Abs(target - current) < float.Epsilon;
            }

            IEnumerator SmoothDampThread()
            {
                // The condition is tested before each step. If stopWhenReached is set and the
                // target is already reached, the routine only snaps and raises a single update
                // event.
                while (!stopWhenReached || !ReachedTarget())
                {
                    current = Mathf.SmoothDamp(current, target, ref velocity, smoothTime, maxSpeed, Time.deltaTime);
                    OnDampUpdate.Invoke(current);
                    yield return null;
                }
                // The final snap sets the exact target value, and one more update event reports
                // it.
                current = target;
                OnDampUpdate.Invoke(current);
                runner.TryStopCoroutine(ref handle);
                current = target;
            }
        }

        [Serializable]
        public class Vector3DampState
        {
            public string name;
            public float smoothTime = 1.0f;
            public bool stopWhenReached;
            [ReadOnly]
            public Vector3 current;
            [MultiField]
            public Vector3 target;
            public float maxSpeed = Mathf.Infinity;
            public Vector3 velocity;
            public Vector3Event OnDampUpdate;

            public void SmoothDampTo(MonoBehaviour runner, Vector3 target)
            {
                if (runner == null)
                    return;
                this.runner = runner;
                this.target = target;
                runner.RestartCoroutine(SmoothDampThread(), ref this.handle);
            }

            private MonoBehaviour runner;
            Coroutine handle;

            public bool ReachedTarget()
            {
                // Compares the squared distance with float.Epsilon, which is effectively exact
                // equality.
                return (target - current).sqrMagnitude < float.Epsilon;
            }

            IEnumerator SmoothDampThread()
            {
                while (!stopWhenReached || !ReachedTarget())
                {
                    current = Vector3.SmoothDamp(current, target, ref velocity, smoothTime, maxSpeed, Time.deltaTime);
                    OnDampUpdate.Invoke(current);
                    yield return null;
                }
                current = target;
                OnDampUpdate.Invoke(current);
                runner.TryStopCoroutine(ref handle);
                current = target;
            }
        }

        [Serializable]
        public class QuaternionDampState
        {
            public string name;
            public float smoothTime = 1.0f;
            public bool stopWhenReached;
            [ReadOnly]
            public Quaternion current;
            [MultiField]
            public Quaternion target;
            public float maxSpeed = Mathf.Infinity;
            /// <summary>
            /// Both velocities are passed by ref to Interpelation.SmoothDamp and kept between
            /// frames and across restarts.
            /// </summary>
            public Vector3 forwardVelocity;
            public Vector3 upVelocity;
            public QuaternionEvent OnDampUpdate;

            public void SmoothDampTo(MonoBehaviour runner, Quaternion target)
            {
                if (runner == null)
                    return;
                this.runner = runner;
                this.target = target;
                runner.RestartCoroutine(SmoothDampThread(), ref this.handle);
            }

            private MonoBehaviour runner;
            Coroutine handle;

            public bool ReachedTarget()
            {
                // For unit quaternions the dot is cos(θ/2), so 0.999 allows about 5.1° of
                // difference. q and -q are the same rotation but give a dot of -1, so that pair
                // does not count as reached.
                return Quaternion.Dot(target, current) > 0.999f;
            }

            IEnumerator SmoothDampThread()
            {
                while (!stopWhenReached || !ReachedTarget())
                {
                    current = Interpelation.SmoothDamp(current, target, ref forwardVelocity, ref upVelocity, smoothTime, maxSpeed, Time.deltaTime);
                    OnDampUpdate.Invoke(current);
                    yield return null;
                }
                current = target;
                OnDampUpdate.Invoke(current);
                runner.TryStopCoroutine(ref handle);
                current = target;
            }
        }

        /// <summary>
        /// Same setup as the interpolation dictionaries: string keys, three labels forwarded, and
        /// drawSelection set.
        /// </summary>
        [Serializable]
        public class FloatDampDictionary : SerializableDictionary<string, FloatDampState>
        {
            public FloatDampDictionary(string keyName = "Name", string valueName = "Interpelation", string newKeyName = "New Interpelation") : base(keyName, valueName, newKeyName)
            {
                drawSelection = true;
            }
        }

        [Serializable]
        public class Vector3DampDictionary : SerializableDictionary<string, Vector3DampState>
        {
            public Vector3DampDictionary(string keyName = "Name", string valueName = "Interpelation", string newKeyName = "New Interpelation") : base(keyName, valueName, newKeyName)
            {
                drawSelection = true;
            }
        }

        [Serializable]
        public class QuaternionDampDictionary : SerializableDictionary<string, QuaternionDampState>
        {
            public QuaternionDampDictionary(string keyName = "Name", string valueName = "Interpelation", string newKeyName = "New Interpelation") : base(keyName, valueName, newKeyName)
            {
                drawSelection = true;
            }
        }

        public FloatDampDictionary FloatSmoothDamps = new FloatDampDictionary("Name", "Interpelation", "New Interpelation");
        public Vector3DampDictionary Vector3SmoothDamps = new Vector3DampDictionary("Name", "Interpelation", "New Interpelation");
        public QuaternionDampDictionary QuaternionSmoothDamps = new QuaternionDampDictionary("Name", "Interpelation", "New Interpelation");

        /// <summary>
        /// The overload is chosen by the target's type, which selects the dictionary. An unknown
        /// name does nothing.
        /// </summary>
        public void SmoothDampTo(string name, float target)
        {
            if (FloatSmoothDamps.TryGetValue(name, out var state))
                state.SmoothDampTo(this, target);
        }

        public void SmoothDampTo(string name, Vector3 target)
        {
            if (Vector3SmoothDamps.TryGetValue(name, out var state))
                state.SmoothDampTo(this, target);
        }

        public void SmoothDampTo(string name, Quaternion target)
        {
            if (QuaternionSmoothDamps.TryGetValue(name, out var state))
                state.SmoothDampTo(this, target);
        }
    }
}
