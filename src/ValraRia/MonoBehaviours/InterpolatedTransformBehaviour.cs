/*
 * Moves this object's local transform to named target states stored in a serialized dictionary.
 * SetState snaps to a target at once. PlayState animates toward it in a coroutine, either over a
 * duration with interpolation modes and curves or at per-component speeds. Each target raises its
 * own begin, update, end and cancel events, each followed by a component-wide "any" event.
 * m_targetState marks the move in progress: Stop clears it and raises the cancel events, and the
 * coroutine rechecks it after events and frames, so a listener that calls Stop ends the move.
 * LastState holds the transform as last written here, and IsAtState compares against it.
 */
using System.Collections;
using UnityEngine;
using ValraRia.API;
using ValraRia.Collections;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    public class InterpolatedTransformBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Snapshot of a local pose. forward is derived from the rotation so that equality can
        /// compare facing direction instead of raw quaternions.
        /// </summary>
        [System.Serializable]
        public class TransformState
        {
            public Vector3 position = Vector3.zero;
            [HideInInspector]
            [SerializeField]
            Quaternion m_rotation;
            public Vector3 forward = Vector3.zero;
            public Vector3 scale = Vector3.one;
            [HideInInspector]
            [SerializeField]
            Matrix4x4 matrix = Matrix4x4.identity;

            /// <summary>
            /// Captures the transform's values at construction time. Later changes to the transform
            /// are only picked up by calling SetToTransform again.
            /// </summary>
            public TransformState(Transform target)
            {
                SetToTransform(target);
            }

            /// <summary>
            /// The setter is private, so outside this class the rotation changes only through
            /// SetToTransform or serialization.
            /// </summary>
            public Quaternion Rotation
            {
                get
                {
                    return m_rotation;
                }
                private set
                {
                    m_rotation = value;
                }
            }

            /// <summary>
            /// Recomputes forward from the new rotation, which keeps the two fields in step for
            /// Equals.
            /// </summary>
            public void SetToTransform(Transform target)
            {
                position = target.localPosition;
                Rotation = target.localRotation;
                forward = Rotation * Vector3.forward;
                // localScale is stored so it can be applied back as localScale.
                scale = target.localScale;
            }

            /// <summary>
            /// Anything that is not a TransformState, including null, compares unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is TransformState && Equals((TransformState)obj);
            }

            public override int GetHashCode()
            {
                return matrix.GetHashCode();
            }

            /// <summary>
            /// Position and scale must match within a squared distance of float.Epsilon, which is
            /// effectively exact. Rotation is compared only through forward, so two poses rolled
            /// 90° apart about their forward axis have a dot of 1 and count as equal. other must be
            /// non-null; Equals(object) and both operators check this before calling.
            /// </summary>
            public bool Equals(TransformState other)
            {
                if ((position - other.position).sqrMagnitude > float.Epsilon)
                {
                    return false;
                }

                // Dot of two unit forwards is 1 when they are aligned. 1 - dot grows to 2 when
                // they are opposite. They count as unequal once the dot drops below 0.997, for
                // example 90° apart gives a dot of 0.
                if (Vector3.Dot(forward, other.forward) < 0.997)
                {
                    return false;
                }

                if ((scale - other.scale).sqrMagnitude > float.Epsilon)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Returns false when either side is null, even when both are. For that reason the null
            /// checks in this component cast to object instead of using ==.
            /// </summary>
            public static bool operator ==(TransformState left, TransformState right)
            {
                if ((object)left == null || (object)right == null)
                    return false;
                return left.Equals(right);
            }

            /// <summary>
            /// Mirrors ==: a null on either side, including both, gives true.
            /// </summary>
            public static bool operator !=(TransformState left, TransformState right)
            {
                if ((object)left == null || (object)right == null)
                    return true;
                return !left.Equals(right);
            }
        }

        /// <summary>
        /// Per-target settings. moveBy chooses which fields apply: Duration uses duration with the
        /// three modes and curves, and Speed uses the three speed fields.
        /// </summary>
        [System.Serializable]
        public class TransformAnimationData
        {
            public TransformState transformData;

            public enum MovementType
            {
                Duration,
                Speed,
            }

            public MovementType moveBy = MovementType.Duration;
            /// <summary>
            /// With Duration mode, a duration at or below float.Epsilon skips the loop, so the move
            /// snaps straight to the target.
            /// </summary>
            public float duration = 0.0f;
            public InterpelationType positionMode = InterpelationType.SmoothStep;
            public AnimationCurve positionCurve;
            /// <summary>
            /// Speeds are per second. positionSpeed and scaleSpeed are distances passed to
            /// Vector3.MoveTowards, and rotationSpeed is degrees passed to
            /// Quaternion.RotateTowards.
            /// </summary>
            public float positionSpeed = 1.0f;
            public InterpelationType rotaitonMode = InterpelationType.SmoothStep;
            public AnimationCurve rotationCurve;
            public float rotationSpeed = 1.0f;
            public InterpelationType scaleMode = InterpelationType.SmoothStep;
            public AnimationCurve scaleCurve;
            public float scaleSpeed = 1.0f;
            /// <summary>
            /// Raised by the coroutine and Stop, each immediately before the matching OnAny event
            /// on the component.
            /// </summary>
            public ActionEvent OnMoveBegin = new ActionEvent();
            public ActionEvent OnMoveUpdate = new ActionEvent();
            public ActionEvent OnMoveEnd = new ActionEvent();
            public ActionEvent OnMoveCancel = new ActionEvent();

        }

        [System.Serializable]
        public class TransformStateDictionary : SerializableDictionary<string, TransformAnimationData>
        {
            public TransformStateDictionary() : base("Key", "Value", "New Key")
            {

            }
        }

        [SerializeField]
        TransformStateDictionary m_stateDictionary;
        /// <summary>
        /// Handle of the running animation coroutine. PlayState sets it and Stop stops it.
        /// </summary>
        Coroutine handle;

        /// <summary>
        /// Null means no target is active. SetState also leaves it set to the snapped state, so a
        /// later Stop raises that state's cancel events.
        /// </summary>
        TransformAnimationData m_targetState = null;
        TransformState m_startingState = null;
        /// <summary>
        /// Created from the current transform on first read. The coroutine refreshes it at the
        /// start of each move and interpolates from it.
        /// </summary>
        TransformState StartingState
        {
            get
            {
                if ((object)m_startingState == null)
                {
                    m_startingState = new TransformState(transform);
                }
                return m_startingState;
            }
        }
        TransformState m_lastState = null;
        /// <summary>
        /// Created lazily like StartingState. It is updated after every step, snap and SetState, so
        /// it reflects this component's writes, not outside changes to the transform.
        /// </summary>
        TransformState LastState
        {
            get
            {
                if ((object)m_lastState == null)
                {
                    m_lastState = new TransformState(transform);
                }
                return m_lastState;
            }
        }

        public ActionEvent OnAnyMoveBegin = new ActionEvent();
        public ActionEvent OnAnyMoveUpdate = new ActionEvent();
        public ActionEvent OnAnyMoveEnd = new ActionEvent();
        public ActionEvent OnAnyMoveCancel = new ActionEvent();

        /// <summary>
        /// Unknown names give false. Otherwise it uses the tolerant TransformState equality, so a
        /// pose that differs only by roll still counts as being at the state.
        /// </summary>
        public bool IsAtState(string stateName)
        {
            if (!m_stateDictionary.TryGetValue(stateName, out TransformAnimationData data))
            {
                return false;
            }

            return LastState == data.transformData;
        }

        /// <summary>
        /// Returns null when the name is not in the dictionary.
        /// </summary>
        public TransformAnimationData GetState(string stateName)
        {
            m_stateDictionary.TryGetValue(stateName, out TransformAnimationData data);
            return data;
        }

        /// <summary>
        /// Snaps immediately and raises no begin, update or end events. It works even while the
        /// component is disabled. Stop runs first, so any move in progress is cancelled with its
        /// own cancel events.
        /// </summary>
        public void SetState(string stateName)
        {
            if (!m_stateDictionary.TryGetValue(stateName, out TransformAnimationData data))
            {
                return;
            }

            Stop();

            m_targetState = data;
            transform.localPosition = data.transformData.position;
            transform.localRotation = data.transformData.Rotation;
            transform.localScale = data.transformData.scale;
            LastState.SetToTransform(transform);
        }

        /// <summary>
        /// Does nothing while inactive or disabled, because Unity cannot start coroutines then.
        /// Stop runs before the new target is assigned, so the cancel events belong to the previous
        /// target, not the new one.
        /// </summary>
        public void PlayState(string stateName, bool instantly = false)
        {
            if (!isActiveAndEnabled)
                return;

            if (!m_stateDictionary.TryGetValue(stateName, out TransformAnimationData data))
            {
                return;
            }
            Stop();
            this.m_targetState = data;
            this.StartCoroutine(AnimateToStateRoutine(instantly), ref handle);
        }

        /// <summary>
        /// Acts only while a target is set. It stops the coroutine, then raises the target's cancel
        /// event and then OnAnyMoveCancel, and finally clears the target.
        /// </summary>
        public void Stop()
        {
            if (m_targetState != null)
            {
                this.TryStopCoroutine(ref handle);
                m_targetState.OnMoveCancel.Invoke();
                OnAnyMoveCancel.Invoke();
            }
            m_targetState = null;
        }

        IEnumerator AnimateToStateRoutine(bool instantly)
        {
            if (m_targetState == null)
                yield break;

            TransformState target = m_targetState.transformData;

            // Both snapshots are refreshed from the current transform, so a move that interrupts
            // another starts from wherever that one left off.
            StartingState.SetToTransform(transform);
            LastState.SetToTransform(transform);

            m_targetState.OnMoveBegin.Invoke();
            OnAnyMoveBegin.Invoke();

            // A begin listener may have cleared the target. In that case the routine ends here
            // without applying the target or raising end events.
            if (m_targetState == null)
                yield break;

            if (!instantly)
            {
                if (m_targetState.moveBy == TransformAnimationData.MovementType.Duration)
                {
                    float lerp = 0;
                    // lerp advances by deltaTime / duration and is clamped at 1 by MoveTowards.
                    // For example, with duration 2 at 60 fps each frame adds about 0.0083, so the
                    // move takes about 120 frames.
                    while (m_targetState.duration > float.Epsilon && lerp < 1)
                    {
                        if (m_targetState == null)
                            yield break;

                        lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / m_targetState.duration);

                        // Each component blends from the fixed start snapshot to the target by the
                        // same lerp, using its own mode and curve.
                        transform.localPosition = Interpelation.Interpelate(StartingState.position, target.position, lerp, m_targetState.positionMode, m_targetState.positionCurve);
                        transform.localRotation = Interpelation.Interpelate(StartingState.Rotation, target.Rotation, lerp, m_targetState.rotaitonMode, m_targetState.rotationCurve);
                        transform.localScale = Interpelation.Interpelate(StartingState.scale, target.scale, lerp, m_targetState.scaleMode, m_targetState.scaleCurve);
                        LastState.SetToTransform(transform);

                        m_targetState.OnMoveUpdate.Invoke();
                        OnAnyMoveUpdate.Invoke();

                        yield return null;
                    }
                }
                else
                {
                    // Speed mode runs until LastState equals the target under the tolerant
                    // equality. A roll-only difference therefore ends the loop at once, and the
                    // final snap sets the exact rotation. A speed of zero on a component that
                    // still differs keeps the loop running until Stop is called.
                    while (LastState != target)
                    {
                        if (m_targetState == null)
                            yield break;

                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target.position, Time.deltaTime * m_targetState.positionSpeed);
                        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, target.Rotation, Time.deltaTime * m_targetState.rotationSpeed);
                        transform.localScale = Vector3.MoveTowards(transform.localScale, target.scale, Time.deltaTime * m_targetState.scaleSpeed);
                        LastState.SetToTransform(transform);

                        m_targetState.OnMoveUpdate.Invoke();
                        OnAnyMoveUpdate.Invoke();

                        yield return null;
                    }
                }
            }

            // The final snap writes the exact target values, whatever tolerance ended the loop.
            // The instant path comes straight here, so it raises one update event because no loop
            // ran.
            transform.localPosition = target.position;
            transform.localRotation = target.Rotation;
            transform.localScale = target.scale;
            LastState.SetToTransform(transform);
            if (instantly)
            {
                m_targetState.OnMoveUpdate.Invoke();
                OnAnyMoveUpdate.Invoke();
            }

            // An update listener on the instant path may have called Stop. In that case the end
            // events are skipped.
            if (m_targetState == null)
                yield break;

            m_targetState.OnMoveEnd.Invoke();
            OnAnyMoveEnd.Invoke();
            // Clearing the target after the end events means a later Stop does not raise cancel
            // events for a move that has already finished.
            m_targetState = null;
            yield break;
        }
    }
}
