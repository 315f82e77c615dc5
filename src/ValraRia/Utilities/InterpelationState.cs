/*
 * Serializable state that moves a value of type T toward a target, either by damped following
 * (SmoothDamp) or by sampling an interpolation at a given time. Both paths write their result into
 * current, which is also where the next SmoothDamp step starts. from and to define a two-point
 * path, and points replaces it when it holds more than one entry. The float, Vector3 and
 * Quaternion subclasses keep velocity fields across calls, which SmoothDamp needs. Each subclass
 * also sets its own closeness test for ReachedTarget.
 */
using ValraRia.API;
using ValraRia.Attributes;

using System;
using UnityEngine;

namespace ValraRia.Utilities
{
    [Serializable]
    public abstract class InterpelationState<T>
    {
        [ReadOnly] public T current;
        [MultiField] public T from;
        [MultiField] public T to;
        /// <summary>
        /// Used only when it has two or more entries; null or a single entry falls back to from and
        /// to.
        /// </summary>
        public T[] points;
        public InterpelationType mode = InterpelationType.SmoothStep;

        public abstract T SmoothDamp(float smoothTime);
        public abstract T SmoothDamp(float smoothTime, float maxSpeed);
        public abstract T SmoothDamp(float smoothTime, float maxSpeed, float deltaTime);
        public abstract T Interpelate(float time);
        public abstract bool ReachedTarget();
    }
    [Serializable]
    public class FloatInterpelationState : InterpelationState<float>
    {
        public AnimationCurve curve;
        /// <summary>
        /// Carried from one SmoothDamp call to the next; leaving it set when a new move starts
        /// carries the old speed into it.
        /// </summary>
        public float velocity;

        public override float SmoothDamp(float smoothTime)
        {
            // The shorter overloads use PositiveInfinity as maxSpeed, meaning no speed cap, and
            // Time.deltaTime as the frame step.
            return SmoothDamp(smoothTime, float.PositiveInfinity, Time.deltaTime);
        }
        public override float SmoothDamp(float smoothTime, float maxSpeed)
        {
            return SmoothDamp(smoothTime, maxSpeed, Time.deltaTime);
        }
        public override float SmoothDamp(float smoothTime, float maxSpeed, float deltaTime)
        {
            // SmoothDamp heads toward to and ignores from.
            this.current = Mathf.SmoothDamp(current, to, ref velocity, smoothTime, maxSpeed, deltaTime);
            return current;
        }
        public override float Interpelate(float time)
        {
            if (points != null && points.Length > 1)
            {
                current = Interpelation.Interpelate(points, time, mode, curve);
            }
            else
            {
                current = Interpelation.Interpelate(from, to, time, mode, curve);
            }
            return current;
        }
        public override bool ReachedTarget()
        {
            // float.Epsilon is the smallest positive float, so this holds essentially only when
            // current equals to.
            return Mathf.Abs(to - current) < float.Epsilon;
        }
    }
    [Serializable]
    public class Vector3InterpelationState : InterpelationState<Vector3>
    {
        public AnimationCurve curve;
        public Vector3 velocity;

        public override Vector3 SmoothDamp(float smoothTime)
        {
            return SmoothDamp(smoothTime, float.PositiveInfinity, Time.deltaTime);
        }
        public override Vector3 SmoothDamp(float smoothTime, float maxSpeed)
        {
            return SmoothDamp(smoothTime, maxSpeed, Time.deltaTime);
        }
        public override Vector3 SmoothDamp(float smoothTime, float maxSpeed, float deltaTime)
        {
            this.current = Vector3.SmoothDamp(current, to, ref velocity, smoothTime, maxSpeed, deltaTime);
            return current;
        }
        public override Vector3 Interpelate(float time)
        {
            if (points != null && points.Length > 1)
            {
                current = Interpelation.Interpelate(points, time, mode, curve);
            }
            else
            {
                current = Interpelation.Interpelate(from, to, time, mode, curve);
            }
            return current;
        }
        public override bool ReachedTarget()
        {
            // Compares the squared distance, which avoids a square root, against float.Epsilon, so
            // only near-exact equality counts.
            return (to - current).sqrMagnitude < float.Epsilon;
        }
    }
    [Serializable]
    public class QuaternionInterpelationState : InterpelationState<Quaternion>
    {
        public AnimationCurve curve;
        /// <summary>
        /// Both vectors are kept across calls and passed by reference to Interpelation.SmoothDamp,
        /// which updates them.
        /// </summary>
        public Vector3 fowardVelocity;
        public Vector3 upVelocity;

        public override Quaternion SmoothDamp(float smoothTime)
        {
            return SmoothDamp(smoothTime, float.PositiveInfinity, Time.deltaTime);
        }
        public override Quaternion SmoothDamp(float smoothTime, float maxSpeed)
        {
            return SmoothDamp(smoothTime, maxSpeed, Time.deltaTime);
        }
        public override Quaternion SmoothDamp(float smoothTime, float maxSpeed, float deltaTime)
        {
            this.current = Interpelation.SmoothDamp(current, to, ref fowardVelocity, ref upVelocity, smoothTime, maxSpeed, deltaTime);
            return current;
        }
        public override Quaternion Interpelate(float time)
        {
            if (points != null && points.Length > 1)
            {
                current = Interpelation.Interpelate(points, time, mode, curve);
            }
            else
            {
                current = Interpelation.Interpelate(from, to, time, mode, curve);
            }
            return current;
        }
        public override bool ReachedTarget()
        {
            // For unit quaternions the dot product is the cosine of half the angle between them,
            // so 0.999 allows about 5.1 degrees.
            return Quaternion.Dot(to, current) > 0.999f;
        }
    }
}
