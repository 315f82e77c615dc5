/*
 * Vector3 helpers for comparing magnitudes and for clamping Euler angles. CompareMagnitude works
 * on squared lengths, which avoids square roots, and treats differences below MIN_FLOAT as equal.
 * ClampEuler normalises each angle with WrapEuler, clamps only the axes that have a range, and
 * then passes the result through UnwrapEuler.
 */
using System;
using UnityEngine;

namespace ValraRia.Utilities
{
    public static class TransformExtensions
    {
        // Because floating point shit.
        private const float MIN_FLOAT = 1.4e-43f;

        public static int CompareMagnitude(this Vector3 direction, float Distance)
        {
            // Squaring makes a negative Distance behave like its absolute value. For direction
            // (3,4,0), Distance 5 gives 25 - 25 = 0 and returns 0; Distance 6 gives 25 - 36 = -11
            // and returns -1.
            float relativeDistance = Distance * Distance;
            float MagnitudeDistance = direction.sqrMagnitude - relativeDistance;
            if (Math.Abs(MagnitudeDistance) < MIN_FLOAT) return 0;
            return (MagnitudeDistance < 0.0f) ? -1 : 1;
        }
        public static int CompareMagnitude(this Vector3 direction, Vector3 otherDirection)
        {
            float MagnitudeDistance = direction.sqrMagnitude - otherDirection.sqrMagnitude;
            if (Math.Abs(MagnitudeDistance) < MIN_FLOAT) return 0;
            return (MagnitudeDistance < 0.0f) ? -1 : 1;
        }

        public static Vector3 ClampEuler(this Vector3 EulerValue, Vector3 MinEuler, Vector3 MaxEuler)
        {
            // Wrapping, adding 360 and wrapping again puts each angle in (-180, 180]. For example,
            // -270 wraps to -270 because C# % keeps the sign, then becomes 90, and stays 90.
            EulerValue = WrapEuler(WrapEuler(EulerValue) + Vector3.one * 360f);
            // An axis whose min and max are both about 0 is left unclamped, so a zero range means
            // no limit on that axis.
            if (!(Mathf.Approximately(MinEuler.x, 0) && Mathf.Approximately(MaxEuler.x, 0))) EulerValue.x = Mathf.Clamp(EulerValue.x, MinEuler.x, MaxEuler.x);
            if (!(Mathf.Approximately(MinEuler.y, 0) && Mathf.Approximately(MaxEuler.y, 0))) EulerValue.y = Mathf.Clamp(EulerValue.y, MinEuler.y, MaxEuler.y);
            if (!(Mathf.Approximately(MinEuler.z, 0) && Mathf.Approximately(MaxEuler.z, 0))) EulerValue.z = Mathf.Clamp(EulerValue.z, MinEuler.z, MaxEuler.z);
            return UnwrapEuler(EulerValue);
        }
        public static Vector3 WrapEuler(this Vector3 Euler)
        {
            Euler.x = WrapAngle(Euler.x);
            Euler.y = WrapAngle(Euler.y);
            Euler.z = WrapAngle(Euler.z);
            return Euler;
        }
        public static Vector3 UnwrapEuler(this Vector3 Euler)
        {
            Euler.x = UnwrapAngle(Euler.x);
            Euler.y = UnwrapAngle(Euler.y);
            Euler.z = UnwrapAngle(Euler.z);
            return Euler;
        }

        private static float WrapAngle(float angle)
        {
            // The C# remainder keeps the sign of the dividend, so the result lies in (-360, 180];
            // for example, 200 gives -160.
            angle %= 360;
            return angle > 180 ? angle - 360 : angle;
        }
        private static float UnwrapAngle(float angle)
        {
            // Non-negative angles pass through unchanged. A negative angle keeps its sign while
            // its magnitude is reduced below 360, so -400 becomes -40.
            if (angle >= 0) return angle;
            angle = -angle % 360;

            return -angle;
        }
    }
}
