using UnityEngine;
using ValraRia.API;

namespace ValraRia.Utilities
{
    public static class Interpelation
    {
        //Animlog Variables
        /// <summary>Period of the wave in radians.</summary>
        public static readonly float Nu = 2.0f * Mathf.PI;

        /// <summary>Phase shift of the wave in radians. Used by the Sine methods.</summary>
        public static readonly float Tau = 0.5f * Mathf.PI;

        /// <summary>offset amount to extend the backing range.</summary>
        private static readonly float BackingOffset = 1.70158f;

        /// <summary>Bounce = acceleration.</summary>
        private static readonly float BounceAcceleration = 7.5625f;

        /// <summary>The fractional window of time in which each bounce is performed.</summary>
        private static readonly float[] BounceTimes = new float[]
        {
            1 / 2.75f, 2f / 2.75f, 2.5f / 2.75f, 2.75f / 2.75f
        };

        /// <summary>Controls the height over the us of each bounce.</summary>
        private static readonly float[] BounceCrests = new float[]
        {
            0, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f
        };

        /// <summary>Offset time to start each bounce at for the Bounce function where each bounce is a function of its own from 0 to 1.</summary>
        private static readonly float[] BounceTimeOffsets = new float[]
        {
            1f - Mathf.Pow(0.25f, 0), 1f - Mathf.Pow(0.25f, 1), 1f - Mathf.Pow(0.25f, 2), 1f - Mathf.Pow(0.25f, 3)
        };

        /// <summary>Maximum modifier to the wave count. Used in strong elastic easing.</summary>
        private static readonly float ElasticStrongModifier = Interpelation.Tau / 0.3f;

        /// <summary>Minimum modifier to the wave count. Used in weak elastic easing.</summary>
        private static readonly float ElasticWeakModifier = Interpelation.Tau / Interpelation.ElasticStrongModifier;
        #region float

        /// <summary>Interpelates between two values using the Interpelation Time and Type</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <param name="type">Type of Interplation between the values. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static float Interpelate(float from, float to, float time,
            InterpelationType type = InterpelationType.Lerp, AnimationCurve curve = null)
        {
            // Each type is forwarded to the matching method. Slerp has no meaning for a scalar and
            // is treated as Lerp. Back, Elastic and Bounce do not clamp time here.
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    // The curve's output is used unclamped, so curve keys above 1 or below 0
                    // overshoot.
                    return LerpUnclamped(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    // With only two values, Bezier reduces to an unclamped straight blend.
                    return BezierPoint(from, to, time);
                default:
                    // Any enum value not listed above throws, including values cast from integers.
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between in a set of points using the Interpelation Time and Type</summary>
        /// <param name="points">Set of points to be interpelated throughout Time</param>
        /// <param name="time">Point between the first point and last point</param>
        /// <param name="type">Type of Interplation between the points. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the points as clamped by Time</returns>
        public static float Interpelate(float[] points, float time, InterpelationType type = InterpelationType.Lerp,
            AnimationCurve curve = null)
        {
            // A null array gives 0 rather than throwing.
            if (points == null)
            {
                return 0.0f;
            }

            // Only the first two entries are used by every type except Bezier. An empty array
            // blends 0 to 0, and a single entry returns that entry.
            var from = points.Length > 0 ? points[0] : 0.0f;
            var to = points.Length > 1 ? points[1] : from;
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    return LerpUnclamped(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    // Only Bezier uses the whole array. Every point past index 1 is ignored by the
                    // other types.
                    return Bezier(points, time);
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static float Lerp(float from, float to, float time)
        {
            // The blend is written out by hand rather than taken from Mathf. With clamping, a time
            // of 1.5 still gives to. Example: 2 to 10 at 0.25 gives 4.
            time = Mathf.Clamp01(time);
            return (to * time) + (from * (1 - time));
        }

        public static float LerpUnclamped(float from, float to, float time)
        {
            // There is no clamping, so time 2 from 0 to 10 gives 20.
            return (to * time) + (from * (1 - time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>SmoothStep value between the From and To values as clamped by Time</returns>
        public static float SmoothStep(float from, float to, float time)
        {
            // Mathf.SmoothStep has zero slope at both ends. Example: time 0.5 gives the midpoint,
            // time 0.25 gives 0.15625 of the way.
            return Mathf.SmoothStep(from, to, Mathf.Clamp01(time));
        }


        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Spring value between the From and To values as clamped by Time</returns>
        public static float Spring(float from, float to, float time)
        {
            time = Mathf.Clamp01(time);
            // The sine term adds a decaying wobble: Pow(1 - time, 2.2) scales it to zero at the
            // end. The last factor starts at 2.2 and falls to 1. Both ends are exact, since time 0
            // gives 0 and time 1 gives 1, but in between the value can exceed 1. That is why the
            // return is an unclamped blend.
            time = (Mathf.Sin(time * Mathf.PI * (0.2f + (2.5f * time * time * time))) *
                    Mathf.Pow(1f - time, 2.2f) + time) * (1f + (1.2f * (1f - time)));
            // This is deliberately an unclamped blend, so the overshoot from the spring curve
            // reaches the output.
            return (to * time) + (from * (1 - time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Sine value between the From and To values as clamped by Time</returns>
        public static float Sine(float from, float to, float time)
        {
            // Only the first quarter of the sine wave is used, so output eases out. Example: time
            // 0.5 gives sin(pi / 4) ≈ 0.707 of the way.
            return Mathf.Lerp(from, to, Mathf.Sin(Mathf.Clamp01(time) * Interpelation.Tau));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Cubic value between the From and To values as clamped by Time</returns>
        public static float Cubic(float from, float to, float time)
        {
            // Shifting to time - 1 and adding 1 after cubing gives an ease-out. Example: time 0.5
            // gives -0.125 + 1 = 0.875.
            time = Mathf.Clamp01(time) - 1f;
            return Mathf.Lerp(from, to, (time * time * time) + 1f);
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Back value between the From and To values as clamped by Time</returns>
        public static float Back(float from, float to, float time)
        {
            to -= from;
            // Time is shifted to run from -1 to 0, and it is not clamped, so inputs outside 0..1
            // extrapolate the cubic. At time 0 the bracket is 1 * (-2.70158 + 1.70158) + 1 = 0,
            // which gives from. At time 1 it is 1, which gives to.
            time--;
            // This overshoots past to before settling. Example for 0 to 1 at time 0.5: 0.25 *
            // (2.70158 * -0.5 + 1.70158) + 1 ≈ 1.088.
            return to * ((time * time * (((Interpelation.BackingOffset + 1) * time) + Interpelation.BackingOffset)) + 1) +
                   from;
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Elastic value between the From and To values as clamped by Time</returns>
        public static float Elastic(float from, float to, float time)
        {
            // Time is not clamped here. The 2^(-10 * time) factor shrinks the sine wobble as time
            // grows: at time 1 the wobble is at most about 0.001 of the range, so the result is
            // about to.
            to -= from;

            // The sine runs at ElasticStrongModifier ≈ 5.236 radians per unit of time, shifted by
            // ElasticWeakModifier ≈ 0.3.
            return (to * Mathf.Pow(2, -10 * time) *
                    Mathf.Sin((time - Interpelation.ElasticWeakModifier) * Interpelation.ElasticStrongModifier)) + to +
                   from;
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Bounce value between the From and To values as clamped by Time</returns>
        public static float Bounce(float from, float to, float time)
        {
            // Time is not clamped. A negative time falls into the first window, and any time of 1
            // or more skips every window and returns to.
            to -= from;
            for (var index = 0; index < 4; index++)
            {
                // The windows end near 0.364, 0.727, 0.909 and 1.0. The first window whose end
                // exceeds time picks the parabola segment.
                if (time < Interpelation.BounceTimes[index])
                {
                    // Subtracting the crest centres the parabola on that segment. Adding the
                    // matching offset (0, 0.75, 0.9375 or 0.984375) lifts it so each bounce peaks
                    // there. Example at time 0.5: 0.5 - 0.5455 = -0.0455, then 7.5625 * 0.00207 +
                    // 0.75 ≈ 0.766.
                    time -= Interpelation.BounceCrests[index];
                    time = (Interpelation.BounceAcceleration * time * time) + Interpelation.BounceTimeOffsets[index];
                    return (to * time) + from;
                }
            }

            return to + from;
        }

        /// <summary>Interpelates between two values using an AnimationCurve</summary>
        /// <param name="curve">The Curve that specifies the interpolation between target values.</param>
        /// <param name="time">Between from 0 - 1 time curve value of Interpelation</param>
        /// <returns>Curve interpelated value [Evaluate Value on Curve]</returns>
        public static float Curve(AnimationCurve curve, float time)
        {
            // A missing curve evaluates to 0. The AnimationCurve cases then return from instead of
            // throwing.
            if (curve == null)
            {
                return 0.0f;
            }

            // Time is passed through unclamped. The curve's own wrap settings decide what happens
            // outside its keys.
            return curve.Evaluate(time);
        }

        /// <summary>The Bezier function that evaluates t on the curve generated by points p.</summary>
        /// <param name="points">Set of points on the Bezier curve where the Interpelation will be on: P0 = From, P1, P2, ..., P(N - 3), P(N - 2), P(N - 1) = To </param>
        /// <param name="time">Point on the curve.</param>
        /// <returns>Solves a point on the curve defined by points.</returns>
        public static float Bezier(float[] points, float time)
        {
            // This stays 0 for a null or empty array. The same value is the running sum in the
            // general case below.
            float result = 0;
            if (points == null)
            {
                return result;
            }

            // Counts of up to five points use the closed-form helpers and skip the binomial loop.
            // A single point is returned unchanged, and an empty array returns 0.
            switch (points.Length)
            {
                case 0:
                    return result;
                case 1:
                    return points[0];
                case 2:
                    return BezierPoint(points[0], points[1], time);
                case 3:
                    return BezierPoint(points[0], points[1], points[2], time);
                case 4:
                    return BezierPoint(points[0], points[1], points[2], points[3], time);
                case 5:
                    return BezierPoint(points[0], points[1], points[2], points[3], points[4], time);
                default:
                    // Only the general path of six or more points clamps here. Cases 3 to 5 clamp
                    // inside their helpers, while case 2 does not clamp, so a time outside 0..1
                    // extrapolates along the line.
                    time = Mathf.Clamp01(time);
                    // get the reciprocal value.
                    float recipTime = 1.0f - time;
                    // solves the formula parametrically as a*(1-t)^3+b*3*(1-t)^2*t+c*3*(1-t)*t^2+d*t^3
                    for (var index = 0; index < points.Length; index++)
                    {
                        // The point count is passed, not the degree, because BinomialCoefficient
                        // already subtracts one. For 7 points this yields C(6, index), the
                        // sixth-degree weights.
                        float binomial = Interpelation.BinomialCoefficient(points.Length, index);
                        float power = 1.0f;
                        power = Mathf.Pow(time, index);
                        // Powers that are nearly zero are forced to exactly zero. At time 0 or 1
                        // every term except the first or last then drops out, so the curve lands
                        // on its end points.
                        if (Mathf.Approximately(power, 0))
                        {
                            power = 0;
                        }

                        float recipPower = 1.0f;
                        // The exponents of time and (1 - time) always add up to the degree,
                        // points.Length - 1. Example with 7 points at index 2: time^2 * (1 -
                        // time)^4.
                        recipPower = Mathf.Pow(recipTime, points.Length - index - 1);
                        if (Mathf.Approximately(recipPower, 0))
                        {
                            recipPower = 0;
                        }

                        result += points[index] * binomial * power * recipPower;
                    }

                    return result;
            }
        }

        /// <summary>Bezier blending between 2 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="end">Destination point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start and end using lerp as a reference value.</returns>
        private static float BezierPoint(this float start, float end, float lerp)
        {
            // This does not clamp, so lerp values outside 0..1 extrapolate past start or end. The
            // Bezier case of the two-value Interpelate therefore behaves like an unclamped lerp.
            return start * (1.0f - lerp) + (end * lerp);
        }

        /// <summary>Quadratic bezier blending between 3 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="mid">Middle point.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, mid and end using lerp as a reference value.</returns>
        private static float BezierPoint(this float start, float mid, float end, float lerp)
        {
            // From here on the weights (1 - t)^2, 2t(1 - t) and t^2 always add up to 1. Example:
            // at t = 0.5 they are 0.25, 0.5 and 0.25.
            lerp = Mathf.Clamp(lerp, 0.0f, 1.0f);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime;
            mid *= 2 * lerp * recipTime;
            end *= lerp * lerp;
            return start + mid + end;
        }

        /// <summary>Cubic bezier blending between 4 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB and end using lerp as a reference value.</returns>
        private static float BezierPoint(float start, float midA, float midB, float end, float lerp)
        {
            // The cubic weights (1 - t)^3, 3t(1 - t)^2, 3t^2(1 - t) and t^3 add up to 1. At t =
            // 0.5 they are 0.125, 0.375, 0.375 and 0.125.
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime;
            midA *= 3 * lerp * recipTime * recipTime;
            midB *= 3 * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp;
            return start + midA + midB + end;
        }

        /// <summary>Quartic bezier blending between 5 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="midC">Middle point C</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB, midC and end using lerp as a reference value.</returns>
        private static float BezierPoint(float start, float midA, float midB, float midC, float end, float lerp)
        {
            // The quartic weights use the 1, 4, 6, 4, 1 row of Pascal's triangle. At t = 0.5 each
            // is that number divided by 16.
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime * recipTime;
            midA *= 4 * lerp * recipTime * recipTime * recipTime;
            midB *= 6 * lerp * lerp * recipTime * recipTime;
            midC *= 4 * lerp * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp * lerp;
            return start + midA + midB + midC + end;
        }

        #endregion

        #region double

        /// <summary>Interpelates between two values using the Interpelation Time and Type</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <param name="type">Type of Interplation between the values. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static double InterpelateDouble(double from, double to, float time,
            InterpelationType type = InterpelationType.Lerp, AnimationCurve curve = null)
        {
            // This mirrors the float dispatch. The curve math stays in float, so only the from and
            // to values keep double range.
            switch (type)
            {
                case InterpelationType.Lerp:
                    return LerpDouble(from, to, time);
                case InterpelationType.Slerp:
                    return LerpDouble(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStepDouble(from, to, time);
                case InterpelationType.Spring:
                    return SpringDouble(from, to, time);
                case InterpelationType.Sine:
                    return SineDouble(from, to, time);
                case InterpelationType.Cubic:
                    return CubicDouble(from, to, time);
                case InterpelationType.Back:
                    return BackDouble(from, to, time);
                case InterpelationType.Bounce:
                    return BounceDouble(from, to, time);
                case InterpelationType.Elastic:
                    return ElasticDouble(from, to, time);
                case InterpelationType.AnimationCurve:
                    return LerpUnclampedDouble(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    return BezierPointDouble(from, to, time);
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between in a set of points using the Interpelation Time and Type</summary>
        /// <param name="points">Set of points to be interpelated throughout Time</param>
        /// <param name="time">Point between the first point and last point</param>
        /// <param name="type">Type of Interplation between the points. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the points as clamped by Time</returns>
        public static double InterpelateDouble(double[] points, float time, InterpelationType type = InterpelationType.Lerp,
            AnimationCurve curve = null)
        {
            if (points == null)
            {
                // A null array gives 0, like the float version.
                return 0.0f;
            }

            // The literal 0.0f widens to double, so an empty array still blends 0 to 0.
            double from = points.Length > 0 ? points[0] : 0.0f;
            double to = points.Length > 1 ? points[1] : from;
            switch (type)
            {
                case InterpelationType.Lerp:
                    return LerpDouble(from, to, time);
                case InterpelationType.Slerp:
                    return LerpDouble(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStepDouble(from, to, time);
                case InterpelationType.Spring:
                    return SpringDouble(from, to, time);
                case InterpelationType.Sine:
                    return SineDouble(from, to, time);
                case InterpelationType.Cubic:
                    return CubicDouble(from, to, time);
                case InterpelationType.Back:
                    return BackDouble(from, to, time);
                case InterpelationType.Bounce:
                    return BounceDouble(from, to, time);
                case InterpelationType.Elastic:
                    return ElasticDouble(from, to, time);
                case InterpelationType.AnimationCurve:
                    return LerpUnclampedDouble(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    return BezierDouble(points, time);
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static double LerpDouble(double from, double to, float time)
        {
            time = Mathf.Clamp01(time);
            return (to * time) + (from * (1 - time));
        }

        public static double LerpUnclampedDouble(double from, double to, float time)
        {
            return (to * time) + (from * (1 - time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>SmoothStep value between the From and To values as clamped by Time</returns>
        public static double SmoothStepDouble(double from, double to, float time)
        {
            // The easing weight is computed in float and then applied to the double end points.
            return LerpDouble(from, to, SmoothStep(0.0f, 1.0f, time));
        }


        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Spring value between the From and To values as clamped by Time</returns>
        public static double SpringDouble(double from, double to, float time)
        {
            time = Mathf.Clamp01(time);
            time = (Mathf.Sin(time * Mathf.PI * (0.2f + (2.5f * time * time * time))) *
                    Mathf.Pow(1f - time, 2.2f) + time) * (1f + (1.2f * (1f - time)));
            return (to * time) + (from * (1 - time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Sine value between the From and To values as clamped by Time</returns>
        public static double SineDouble(double from, double to, float time)
        {
            // The weight follows the float Sine: a quarter sine wave of clamped time.
            return LerpDouble(from, to, Mathf.Sin(Mathf.Clamp01(time) * Interpelation.Tau));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Cubic value between the From and To values as clamped by Time</returns>
        public static double CubicDouble(double from, double to, float time)
        {
            time = Mathf.Clamp01(time) - 1f;
            return LerpDouble(from, to, (time * time * time) + 1f);
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Back value between the From and To values as clamped by Time</returns>
        public static double BackDouble(double from, double to, float time)
        {
            to -= from;
            time--;
            return to * ((time * time * (((Interpelation.BackingOffset + 1) * time) + Interpelation.BackingOffset)) + 1) +
                   from;
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Elastic value between the From and To values as clamped by Time</returns>
        public static double ElasticDouble(double from, double to, float time)
        {
            to -= from;

            return (to * Mathf.Pow(2, -10 * time) *
                    Mathf.Sin((time - Interpelation.ElasticWeakModifier) * Interpelation.ElasticStrongModifier)) + to +
                   from;
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Bounce value between the From and To values as clamped by Time</returns>
        public static double BounceDouble(double from, double to, float time)
        {
            to -= from;
            for (var index = 0; index < 4; index++)
            {
                if (time < Interpelation.BounceTimes[index])
                {
                    time -= Interpelation.BounceCrests[index];
                    time = (Interpelation.BounceAcceleration * time * time) + Interpelation.BounceTimeOffsets[index];
                    return (to * time) + from;
                }
            }

            return to + from;
        }

        /// <summary>The Bezier function that evaluates t on the curve generated by points p.</summary>
        /// <param name="points">Set of points on the Bezier curve where the Interpelation will be on: P0 = From, P1, P2, ..., P(N - 3), P(N - 2), P(N - 1) = To </param>
        /// <param name="time">Point on the curve.</param>
        /// <returns>Solves a point on the curve defined by points.</returns>
        public static double BezierDouble(double[] points, float time)
        {
            double result = 0;
            if (points == null)
            {
                return result;
            }

            switch (points.Length)
            {
                case 0:
                    return result;
                case 1:
                    return points[0];
                case 2:
                    return BezierPointDouble(points[0], points[1], time);
                case 3:
                    return BezierPointDouble(points[0], points[1], points[2], time);
                case 4:
                    return BezierPointDouble(points[0], points[1], points[2], points[3], time);
                case 5:
                    return BezierPointDouble(points[0], points[1], points[2], points[3], points[4], time);
                default:
                    time = Mathf.Clamp01(time);
                    // get the reciprocal value.
                    float recipTime = 1.0f - time;
                    // solves the formula parametrically as a*(1-t)^3+b*3*(1-t)^2*t+c*3*(1-t)*t^2+d*t^3
                    for (var index = 0; index < points.Length; index++)
                    {
                        // As in the float version, the point count is passed so the weights are
                        // C(N - 1, index).
                        float binomial = Interpelation.BinomialCoefficient(points.Length, index);
                        float power = 1.0f;
                        power = Mathf.Pow(time, index);
                        if (Mathf.Approximately(power, 0))
                        {
                            power = 0;
                        }

                        float recipPower = 1.0f;
                        recipPower = Mathf.Pow(recipTime, points.Length - index - 1);
                        if (Mathf.Approximately(recipPower, 0))
                        {
                            recipPower = 0;
                        }

                        result += points[index] * binomial * power * recipPower;
                    }

                    return result;
            }
        }

        /// <summary>Bezier blending between 2 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="end">Destination point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start and end using lerp as a reference value.</returns>
        private static double BezierPointDouble(this double start, double end, float lerp)
        {
            // This does not clamp, so lerp outside 0..1 extrapolates.
            return start * (1.0f - lerp) + (end * lerp);
        }

        /// <summary>Quadratic bezier blending between 3 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="mid">Middle point.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, mid and end using lerp as a reference value.</returns>
        private static double BezierPointDouble(this double start, double mid, double end, float lerp)
        {
            lerp = Mathf.Clamp(lerp, 0.0f, 1.0f);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime;
            mid *= 2 * lerp * recipTime;
            end *= lerp * lerp;
            return start + mid + end;
        }

        /// <summary>Cubic bezier blending between 4 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB and end using lerp as a reference value.</returns>
        private static double BezierPointDouble(double start, double midA, double midB, double end, float lerp)
        {
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime;
            midA *= 3 * lerp * recipTime * recipTime;
            midB *= 3 * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp;
            return start + midA + midB + end;
        }

        /// <summary>Quartic bezier blending between 5 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="midC">Middle point C</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB, midC and end using lerp as a reference value.</returns>
        private static double BezierPointDouble(double start, double midA, double midB, double midC, double end, float lerp)
        {
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime * recipTime;
            midA *= 4 * lerp * recipTime * recipTime * recipTime;
            midB *= 6 * lerp * lerp * recipTime * recipTime;
            midC *= 4 * lerp * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp * lerp;
            return start + midA + midB + midC + end;
        }

        #endregion

        #region Vector3

        /// <summary>Interpelates between two values using the Interpelation Time and Type</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <param name="type">Type of Interplation between the values. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Vector3 Interpelate(this Vector3 from, Vector3 to, float time,
            InterpelationType type = InterpelationType.Lerp, AnimationCurve curve = null)
        {
            // This follows the float dispatch, so the vector results match it per component.
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    // The curve's value is not clamped, so overshooting keys move past to.
                    return Vector3.LerpUnclamped(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    return BezierPoint(from, to, time);
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between in a set of points using the Interpelation Time and Type</summary>
        /// <param name="points">Set of points to be interpelated throughout Time</param>
        /// <param name="time">Point between the first point and last point</param>
        /// <param name="type">Type of Interplation between the points. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the points as clamped by Time</returns>
        public static Vector3 Interpelate(Vector3[] points, float time, InterpelationType type = InterpelationType.Lerp,
            AnimationCurve curve = null)
        {
            if (points == null)
            {
                return Vector3.zero;
            }

            // An empty array blends from the zero vector to itself. A single point returns that
            // point.
            var from = points.Length > 0 ? points[0] : Vector3.zero;
            var to = points.Length > 1 ? points[1] : from;
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    return Vector3.LerpUnclamped(from, to, Curve(curve, time));
                case InterpelationType.Bezier:
                    // Only Bezier reads beyond the first two entries.
                    return Bezier(points, time);
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between with Vector3.Lerp</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Vector3 Lerp(Vector3 from, Vector3 to, float time)
        {
            return Vector3.Lerp(from, to, Mathf.Clamp01(time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Vector3 SmoothStep(Vector3 from, Vector3 to, float time)
        {
            // The float SmoothStep clamps time first. Vector3.Lerp clamps again, which changes
            // nothing for a weight already in 0..1.
            return Vector3.Lerp(from, to, SmoothStep(0.0f, 1.0f, time));
        }


        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Spring value between the From and To values as clamped by Time</returns>
        public static Vector3 Spring(Vector3 from, Vector3 to, float time)
        {
            // An unclamped blend is needed because the spring weight can exceed 1 mid-animation.
            return Vector3.LerpUnclamped(from, to, Spring(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Sine value between the From and To values as clamped by Time</returns>
        public static Vector3 Sine(Vector3 from, Vector3 to, float time)
        {
            return Vector3.Lerp(from, to, Sine(0.0f, 1.0f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Cubic value between the From and To values as clamped by Time</returns>
        public static Vector3 Cubic(Vector3 from, Vector3 to, float time)
        {
            return Vector3.Lerp(from, to, Cubic(0.0f, 1.0f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Back value between the From and To values as clamped by Time</returns>
        public static Vector3 Back(Vector3 from, Vector3 to, float time)
        {
            // This is unclamped so the Back overshoot survives. Clamping would cut off the pull
            // past to.
            return Vector3.LerpUnclamped(from, to, Back(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Elastic value between the From and To values as clamped by Time</returns>
        public static Vector3 Elastic(Vector3 from, Vector3 to, float time)
        {
            // This is unclamped so the Elastic wobble can go past either end point.
            return Vector3.LerpUnclamped(from, to, Elastic(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Bounce value between the From and To values as clamped by Time</returns>
        public static Vector3 Bounce(Vector3 from, Vector3 to, float time)
        {
            // For time in 0..1 the Bounce weight stays within 0..1, so clamping here only affects
            // times outside that range.
            return Vector3.Lerp(from, to, Bounce(0.0f, 1f, time));
        }

        /// <summary>The Bezier function that evaluates t on the curve generated by points p.</summary>
        /// <param name="points">Set of points on the Bezier curve where the Interpelation will be on: P0 = From, P1, P2, ..., P(N - 3), P(N - 2), P(N - 1) = To </param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Solves a point on the curve defined by points.</returns>
        public static Vector3 Bezier(this Vector3[] points, float lerp)
        {
            Vector3 result = Vector3.zero;
            if (points == null)
            {
                return result;
            }

            switch (points.Length)
            {
                case 0:
                    return result;
                case 1:
                    return points[0];
                case 2:
                    return BezierPoint(points[0], points[1], lerp);
                case 3:
                    return BezierPoint(points[0], points[1], points[2], lerp);
                case 4:
                    return BezierPoint(points[0], points[1], points[2], points[3], lerp);
                case 5:
                    return BezierPoint(points[0], points[1], points[2], points[3], points[4], lerp);
                default:
                    // This is the same general Bernstein sum as the float Bezier, applied per
                    // component.
                    lerp = Mathf.Clamp01(lerp);
                    // get the reciprocal value.
                    var recipTime = 1.0f - lerp;
                    // solves the formula parametrically as a*(1-t)^3+b*3*(1-t)^2*t+c*3*(1-t)*t^2+d*t^3
                    for (var index = 0; index < points.Length; index++)
                    {
                        var binomial = Interpelation.BinomialCoefficient(points.Length, index);
                        var power = 1.0f;
                        power = Mathf.Pow(lerp, index);
                        if (Mathf.Approximately(power, 0))
                        {
                            power = 0;
                        }

                        var recipPower = 1.0f;
                        recipPower = Mathf.Pow(recipTime, points.Length - index - 1);
                        if (Mathf.Approximately(recipPower, 0))
                        {
                            recipPower = 0;
                        }

                        // Scaling a vector by the scalar weights gives the same result as
                        // weighting each axis separately.
                        var nextPart = points[index] * binomial * power * recipPower;

                        result += nextPart;
                    }

                    return result;
            }
        }

        /// <summary>Bezier blending between 2 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="end">Destination point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start and end using lerp as a reference value.</returns>
        private static Vector3 BezierPoint(this Vector3 start, Vector3 end, float lerp)
        {
            // This does not clamp, so a lerp past 1 continues along the line.
            return start * (1.0f - lerp) + (end * lerp);
        }

        /// <summary>Quadratic bezier blending between 3 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="mid">Middle point.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, mid and end using lerp as a reference value.</returns>
        private static Vector3 BezierPoint(this Vector3 start, Vector3 mid, Vector3 end, float lerp)
        {
            lerp = Mathf.Clamp(lerp, 0.0f, 1.0f);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime;
            mid *= 2 * lerp * recipTime;
            end *= lerp * lerp;
            return start + mid + end;
        }

        /// <summary>Cubic bezier blending between 4 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB and end using lerp as a reference value.</returns>
        private static Vector3 BezierPoint(Vector3 start, Vector3 midA, Vector3 midB, Vector3 end, float lerp)
        {
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime;
            midA *= 3 * lerp * recipTime * recipTime;
            midB *= 3 * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp;
            return start + midA + midB + end;
        }

        /// <summary>Quartic bezier blending between 5 points</summary>
        /// <param name="start">Start point.</param>
        /// <param name="midA">Middle point A.</param>
        /// <param name="midB">Middle point B.</param>
        /// <param name="midC">Middle point C</param>
        /// <param name="end">End point.</param>
        /// <param name="lerp">A value between 0.0 and 1.0 defining your position between start and destination</param>
        /// <returns>Bezier blending between start, midA, midB, midC and end using lerp as a reference value.</returns>
        private static Vector3 BezierPoint(Vector3 start, Vector3 midA, Vector3 midB, Vector3 midC, Vector3 end,
            float lerp)
        {
            lerp = Mathf.Clamp01(lerp);
            var recipTime = 1 - lerp;
            start *= recipTime * recipTime * recipTime * recipTime;
            midA *= 4 * lerp * recipTime * recipTime * recipTime;
            midB *= 6 * lerp * lerp * recipTime * recipTime;
            midC *= 4 * lerp * lerp * lerp * recipTime;
            end *= lerp * lerp * lerp * lerp;
            return start + midA + midB + midC + end;
        }

        #endregion

        #region Quaternion

        /// <summary>Interpelates between two values using the Interpelation Time and Type</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <param name="type">Type of Interplation between the values. *Default is Slerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Quaternion Interpelate(Quaternion from, Quaternion to, float time,
            InterpelationType type = InterpelationType.Slerp, AnimationCurve curve = null)
        {
            // Rotations default to Slerp. Unlike the float, double and Vector3 dispatches, Bezier
            // has no case here and so falls through to the default throw.
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Slerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    // This is an unclamped quaternion lerp, so curve values above 1 carry on past
                    // to.
                    return Quaternion.LerpUnclamped(from, to, Curve(curve, time));
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between in a set of points using the Interpelation Time and Type</summary>
        /// <param name="points">Set of points to be interpelated throughout Time</param>
        /// <param name="time">Point between the first point and last point</param>
        /// <param name="type">Type of Interplation between the points. *Default is Slerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the points as clamped by Time</returns>
        public static Quaternion Interpelate(Quaternion[] points, float time,
            InterpelationType type = InterpelationType.Slerp, AnimationCurve curve = null)
        {
            if (points == null)
            {
                // A null array returns the identity rotation rather than throwing.
                return Quaternion.identity;
            }

            // An empty array blends identity to identity. Only the first two rotations are ever
            // read.
            var from = points.Length > 0 ? points[0] : Quaternion.identity;
            var to = points.Length > 1 ? points[1] : from;
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Slerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    return Quaternion.LerpUnclamped(from, to, Curve(curve, time));
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Quaternion Lerp(Quaternion from, Quaternion to, float time)
        {
            // This clamps before calling Quaternion.Lerp, so a time past 1 holds at to.
            return Quaternion.Lerp(from, to, Mathf.Clamp01(time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Quaternion Slerp(Quaternion from, Quaternion to, float time)
        {
            return Quaternion.Slerp(from, to, Mathf.Clamp01(time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Lerp value between the From and To values as clamped by Time</returns>
        public static Quaternion SmoothStep(Quaternion from, Quaternion to, float time)
        {
            // This eases the weight with SmoothStep and applies it along the spherical arc.
            return Quaternion.Slerp(from, to, Mathf.SmoothStep(0.0f, 1.0f, Mathf.Clamp01(time)));
        }


        /// <summary>Interpelates between two rotation.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Spring value between the From and To values as clamped by Time</returns>
        public static Quaternion Spring(Quaternion from, Quaternion to, float time)
        {
            // An unclamped slerp lets the spring overshoot rotate past to.
            return Quaternion.SlerpUnclamped(from, to, Spring(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Sine value between the From and To values as clamped by Time</returns>
        public static Quaternion Sine(Quaternion from, Quaternion to, float time)
        {
            return Quaternion.Slerp(from, to, Sine(0.0f, 1.0f, time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Cubic value between the From and To values as clamped by Time</returns>
        public static Quaternion Cubic(Quaternion from, Quaternion to, float time)
        {
            return Quaternion.Slerp(from, to, Cubic(0.0f, 1.0f, time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Back value between the From and To values as clamped by Time</returns>
        public static Quaternion Back(Quaternion from, Quaternion to, float time)
        {
            // SlerpUnclamped keeps the Back overshoot, so the rotation goes past to and returns.
            return Quaternion.SlerpUnclamped(from, to, Back(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Elastic value between the From and To values as clamped by Time</returns>
        public static Quaternion Elastic(Quaternion from, Quaternion to, float time)
        {
            // The Elastic wobble may go beyond either rotation, so the slerp must be unclamped.
            return Quaternion.SlerpUnclamped(from, to, Elastic(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two rotations.</summary>
        /// <param name="from">Starting Value</param>
        /// <param name="to">EndValue</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Bounce value between the From and To values as clamped by Time</returns>
        public static Quaternion Bounce(Quaternion from, Quaternion to, float time)
        {
            return Quaternion.Slerp(from, to, Bounce(0.0f, 1f, time));
        }

        /// <summary>Bezier interpelation is not supported for rotations.</summary>
        /// <param name="points">Set of rotations.</param>
        /// <param name="time">Point on the curve.</param>
        /// <returns>Always throws NotSupportedException.</returns>
        public static Quaternion Bezier(this Quaternion[] points, float time)
        {
            // Every call throws, whatever the input.
            throw new System.NotSupportedException();
        }

        #region Quaternion SmoothDamp

        /// <summary>
        ///   <para>Gradually changes a vector towards a desired goal over time.</para>
        /// </summary>
        /// <param name="current"></param>
        /// <param name="to"></param>
        /// <param name="forwardVelocity">The current velocity for the Vector3.forward, this value is modified by the function every time you call it.</param>
        /// <param name="upVelocity">The current velocity for the Vector3.up, this value is modified by the function every time you call it.</param>
        /// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
        /// <returns>
        ///   <para>Quaternion that is the result of a spring value between the From and To values as clamped by Time.</para>
        /// </returns>
        public static Quaternion SmoothDamp(Quaternion current, Quaternion to,
            ref Vector3 forwardVelocity, ref Vector3 upVelocity, float smoothTime)
        {
            // Forward and up are smoothed as two separate vectors. Each uses its own velocity,
            // which the caller must keep between calls so the smoothing carries across frames.
            Vector3 outForward = Vector3.SmoothDamp(current * Vector3.forward, to * Vector3.forward,
                ref forwardVelocity, smoothTime);
            // After separate smoothing, up may no longer be at right angles to forward.
            // LookRotation takes it only as a hint for roll.
            Vector3 outUp = Vector3.SmoothDamp(current * Vector3.up, to * Vector3.up, ref upVelocity, smoothTime);
            // This rebuilds the rotation from the two smoothed directions, so the result is always
            // a valid rotation rather than a blended quaternion.
            return Quaternion.LookRotation(outForward, outUp);
        }

        /// <summary>
        ///   <para>Gradually changes a vector towards a desired goal over time.</para>
        /// </summary>
        /// <param name="current"></param>
        /// <param name="to"></param>
        /// <param name="forwardVelocity">The current velocity for the Vector3.forward, this value is modified by the function every time you call it.</param>
        /// <param name="upVelocity">The current velocity for the Vector3.up, this value is modified by the function every time you call it.</param>
        /// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
        /// <returns>
        ///   <para>Quaternion that is the result of a spring value between the From and To values as clamped by Time.</para>
        /// </returns>
        public static Quaternion SmoothDamp(Quaternion current, Quaternion to,
            ref Vector3 forwardVelocity, ref Vector3 upVelocity, float smoothTime, float maxSpeed)
        {
            // Same as above, but maxSpeed caps how fast each direction vector may change.
            Vector3 outForward =
                Vector3.SmoothDamp(current * Vector3.forward, to * Vector3.forward, ref forwardVelocity, smoothTime,
                    maxSpeed);
            Vector3 outUp =
                Vector3.SmoothDamp(current * Vector3.up, to * Vector3.up, ref upVelocity, smoothTime, maxSpeed);
            return Quaternion.LookRotation(outForward, outUp);
        }

        /// <summary>
        ///   <para>Gradually changes a vector towards a desired goal over time.</para>
        /// </summary>
        /// <param name="current"></param>
        /// <param name="to"></param>
        /// <param name="forwardVelocity">The current velocity for the Vector3.forward, this value is modified by the function every time you call it.</param>
        /// <param name="upVelocity">The current velocity for the Vector3.up, this value is modified by the function every time you call it.</param>
        /// <param name="smoothTime">Approximately the time it will take to reach the target. A smaller value will reach the target faster.</param>
        /// <returns>
        ///   <para>Quaternion that is the result of a spring value between the From and To values as clamped by Time.</para>
        /// </returns>
        public static Quaternion SmoothDamp(Quaternion current, Quaternion to,
            ref Vector3 forwardVelocity, ref Vector3 upVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            // The explicit deltaTime lets the caller drive the smoothing on their own clock
            // instead of the frame time.
            Vector3 outForward = Vector3.SmoothDamp(current * Vector3.forward, to * Vector3.forward,
                ref forwardVelocity, smoothTime, maxSpeed, deltaTime);
            Vector3 outUp = Vector3.SmoothDamp(current * Vector3.up, to * Vector3.up, ref upVelocity, smoothTime,
                maxSpeed, deltaTime);
            return Quaternion.LookRotation(outForward, outUp);
        }
        #endregion

        #endregion

        #region Color

        /// <summary>
        /// Color.Lerp clamps time itself, which is why Lerp and Slerp pass time straight through.
        /// The types that overshoot use LerpUnclamped, so channels can briefly leave 0..1.
        /// </summary>
        public static Color Interpelate(this Color from, Color to, float time, InterpelationType type = InterpelationType.Lerp,
            AnimationCurve curve = null)
        {
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Color.Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Color.Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    // With a null curve the weight is 0, so from is returned.
                    return Color.LerpUnclamped(from, to, Curve(curve, time));
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between in a set of points using the Interpelation Time and Type</summary>
        /// <param name="gradientPoints"></param> Colors that are used to create a gradient. ie: Color Nightsky, Color DayColor...
        /// <param name="time">Point between the first point and last point</param>
        /// <param name="type">Type of Interplation between the points. *Default is Lerp*</param>
        /// <param name="curve">Curved used if using AnimationCurve type. *Not used otherwise*</param>
        /// <returns>Lerp value between the points as clamped by Time</returns>
        public static Color Interpelate(Color[] gradientPoints, float time, InterpelationType type = InterpelationType.Lerp,
            AnimationCurve curve = null)
        {
            if (gradientPoints == null)
            {
                // A null array returns black.
                return Color.black;
            }

            // An empty array blends black to black. Entries past index 1 are never read.
            var from = gradientPoints.Length > 0 ? gradientPoints[0] : Color.black;
            var to = gradientPoints.Length > 1 ? gradientPoints[1] : from;
            switch (type)
            {
                case InterpelationType.Lerp:
                    return Color.Lerp(from, to, time);
                case InterpelationType.Slerp:
                    return Color.Lerp(from, to, time);
                case InterpelationType.SmoothStep:
                    return SmoothStep(from, to, time);
                case InterpelationType.Spring:
                    return Spring(from, to, time);
                case InterpelationType.Sine:
                    return Sine(from, to, time);
                case InterpelationType.Cubic:
                    return Cubic(from, to, time);
                case InterpelationType.Back:
                    return Back(from, to, time);
                case InterpelationType.Bounce:
                    return Bounce(from, to, time);
                case InterpelationType.Elastic:
                    return Elastic(from, to, time);
                case InterpelationType.AnimationCurve:
                    return Color.LerpUnclamped(from, to, Curve(curve, time));
                default:
                    throw new System.ArgumentOutOfRangeException("type", "This specific Type [" + type + "] is not supported");
            }
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>SmoothStep value between the From and To values as clamped by Time</returns>
        public static Color SmoothStep(Color from, Color to, float time)
        {
            // Time is clamped before SmoothStep, so the weight stays within 0..1.
            return Color.Lerp(from, to, Mathf.SmoothStep(0.0f, 1.0f, Mathf.Clamp01(time)));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Spring value between the From and To values as clamped by Time</returns>
        public static Color Spring(Color from, Color to, float time)
        {
            time = Mathf.Clamp01(time);
            // This is the same spring curve as the float Spring, evaluated here to avoid four
            // channel calls. The weight can exceed 1 mid-way.
            time = (Mathf.Sin(time * Mathf.PI * (0.2f + (2.5f * time * time * time))) *
                    Mathf.Pow(1f - time, 2.2f) + time) * (1f + (1.2f * (1f - time)));
            // This is unclamped so the spring overshoot shows in the colour.
            return Color.LerpUnclamped(from, to, time);
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Sine value between the From and To values as clamped by Time</returns>
        public static Color Sine(Color from, Color to, float time)
        {
            // Color.Lerp receives a quarter-sine weight, which is already in 0..1 for clamped
            // time.
            return Color.Lerp(from, to, Mathf.Sin(Mathf.Clamp01(time) * Interpelation.Tau));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Cubic value between the From and To values as clamped by Time</returns>
        public static Color Cubic(Color from, Color to, float time)
        {
            time = Mathf.Clamp01(time) - 1f;
            // The weight ranges over 0..1 for clamped time. Example: time 0.5 gives 0.875.
            return Color.Lerp(from, to, (time * time * time) + 1f);
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Back value between the From and To values as clamped by Time</returns>
        public static Color Back(Color from, Color to, float time)
        {
            // Back overshoots past 1, so channel values can go beyond to before settling.
            return Color.LerpUnclamped(from, to, Back(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Elastic value between the From and To values as clamped by Time</returns>
        public static Color Elastic(Color from, Color to, float time)
        {
            // The Elastic wobble is carried through unclamped, so channels may move outside the
            // range between the two colours.
            return Color.LerpUnclamped(from, to, Elastic(0.0f, 1f, time));
        }

        /// <summary>Interpelates between two values using the Interpelation Time</summary>
        /// <param name="from">Starting Color</param>
        /// <param name="to">EndColor</param>
        /// <param name="time">Point between From and To</param>
        /// <returns>Bounce value between the From and To values as clamped by Time</returns>
        public static Color Bounce(Color from, Color to, float time)
        {
            // This is unclamped, so a negative time can push the weight below 0 or past 1.
            return Color.LerpUnclamped(from, to, Bounce(0.0f, 1f, time));
        }

        #endregion

        /// <summary>
        /// Returns the binomial coefficient C(size - 1, choose), not C(size, choose). This matches
        /// the Bezier loops, which pass the point count: a curve of N points has degree N - 1.
        /// Example: size 6, choose 2 gives C(5, 2) = 10.
        /// </summary>
        public static int BinomialCoefficient(int size, int choose)
        {
            int result = 1;
            // C(n, k) equals C(n, n - k), so the smaller of the two is used to keep the loop
            // short. Example: size 6, choose 4 becomes choose 1.
            if (choose > size - 1 - choose)
            {
                choose = size - 1 - choose;
            }

            int i = 1;
            while (i <= choose)
            {
                // Once result / i passes 32767, the whole method returns 0 instead of a
                // coefficient. In the Bezier loops that term then adds nothing to the sum.
                if (result / i > 32767)
                {
                    return 0;
                }

                // This multiplies by (size - 1) and divides by i in one step without losing the
                // remainder. result / i and result % i are split so the division stays exact in
                // integers. Trace for size 6, choose 2: i = 1 gives 5, then i = 2 gives (5 / 2) *
                // 4 + (5 % 2) * 4 / 2 = 8 + 2 = 10.
                result = ((result / i) * (size - 1)) + ((result % i) * (size - 1) / i);
                i++;
                // size counts down with i, so each pass multiplies by the next lower factor of the
                // falling product (n - 1)(n - 2)...
                size--;
            }
            return result;
        }

    }
}
