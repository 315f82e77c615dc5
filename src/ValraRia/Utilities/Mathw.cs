using System;
using UnityEngine;

namespace ValraRia.Utilities
{
    /// <summary>
    /// does not have the same name as mathf from the Unity standard library
    /// </summary>
    public static class Mathw
    {
        /// <summary>
        /// The direction need not be normalized. For origin 0, direction (2,0,0) and target
        /// (1,1,0), the result is (1,0,0).
        /// </summary>
        public static Vector3 ClosestPointOnLine(Vector3 lineOrigin, Vector3 LineDirection, Vector3 target)
        {
            var diff        = target - lineOrigin;
            var magnitude   = Vector3.Dot(LineDirection.normalized, diff.normalized) * diff.magnitude;
            return lineOrigin + LineDirection.normalized * magnitude;
        }

        // This is the Unity InverseLerp() but works vectors
        public static float InverseLerp(Vector3 from, Vector3 to, Vector3 current)
        {
            var dir = to - from;
            // Equal or almost equal end points return 0 instead of dividing by a zero length.
            if (dir.sqrMagnitude < float.Epsilon) return 0;

            var diff        = current - from;
            var magnitude   = Vector3.Dot(dir.normalized, diff.normalized) * diff.magnitude; // project our position vector on our direction vector
            current         = from + dir.normalized * magnitude; // return vector of projection, which will implicitly return a magnitude.
            var maxMagnitude       = (to - from).magnitude; // how long the full magnitude is
            var currentMagnitude   = (current - from).magnitude; // how long the projected magnitude is
            // Only the length of the projection is used, so points behind from also give a
            // positive value, which is then clamped to 1.
            return Mathf.InverseLerp(0f, maxMagnitude, currentMagnitude);
        }

        public static float InverseLerp(Quaternion from, Quaternion to, Quaternion current)
        {
            // Compares forward directions only, so roll around the forward axis is ignored.
            return InverseLerp(from * Vector3.forward, to * Vector3.forward, current * Vector3.forward);
        }

        public static Vector2 Modulus(this Vector2 baseVector, Vector2 modulus)
        {
            baseVector.x = Modulus(baseVector.x, modulus.x);
            baseVector.y = Modulus(baseVector.y, modulus.y);
            return baseVector;
        }

        public static Vector3 Modulus(Vector3 baseVector, Vector3 modulus)
        {
            baseVector.x = Modulus(baseVector.x, modulus.x);
            baseVector.y = Modulus(baseVector.y, modulus.y);
            baseVector.z = Modulus(baseVector.z, modulus.z);
            return baseVector;
        }

        public static Vector4 Modulus(Vector4 baseVector, Vector4 modulus)
        {
            baseVector.x = Modulus(baseVector.x, modulus.x);
            baseVector.y = Modulus(baseVector.y, modulus.y);
            baseVector.z = Modulus(baseVector.z, modulus.z);
            baseVector.w = Modulus(baseVector.w, modulus.w);
            return baseVector;
        }

        /// <summary>
        /// A floored modulus: the result takes the sign of the modulus. For example, -1 mod 3 gives
        /// 2. A modulus of 0 returns the input unchanged.
        /// </summary>
        public static float Modulus(float baseNumber, float modulus)
        {
            return modulus == 0f ? baseNumber : baseNumber - modulus * Mathf.Floor(baseNumber / modulus);
        }

        public static int Modulus(int baseNumber, int modulus)
        {
            // For -7 mod 3: the floor of -2.33 is -3, so the result is -7 + 9 = 2.
            return modulus == 0 ? baseNumber : baseNumber - modulus * (int)Mathf.Floor(baseNumber / (float)modulus);
        }

        /// <summary>
        /// Starting from 0, the limit will cause the number to stop at a counterpart and go to the corresponding number
        /// </summary>
        /// <example>if limit is 4, there will be a cycle of "0 : 1 : 2 : 3 : 2 : 1 and back to 0"</example>
        /// <param name="baseNumber"></param> // the number you put through the function
        /// <param name="limit"></param> // the range limit of "0 to limit" and "limit to 0"
        /// <returns></returns>
        public static int PingPong(int baseNumber, int limit)
        {
            // A limit below 2 has no cycle, so the result is 0.
            if (limit < 2)
            {
                return default;
            }
            // The period is 2 * limit - 2. For a limit of 4, that gives a period of 6, and the
            // indices 0..5 map to 0,1,2,3,2,1.
            var transpose = limit - 2;
            return limit - Mathf.Abs(limit - Modulus(baseNumber, limit + transpose) - 1) - 1;
        }

        #region MinMax

        public static float Min(float[] operands)
        {
            // An empty array throws; a null array throws NullReferenceException when Length is
            // read.
            if (operands.Length < 1)
            {
                throw new ArgumentException("no paramaters provided");
            }

            var minValue = operands[0];
            for (var i = 0; i < operands.Length; ++i)
            {
                if (operands[i] < minValue)
                {
                    minValue = operands[i];
                }
            }

            return minValue;
        }


        public static int Min(int[] operands)
        {
            if (operands.Length < 1)
            {
                throw new ArgumentException("no paramaters provided");
            }

            var minValue = operands[0];
            for (var i = 0; i < operands.Length; ++i)
            {
                if (operands[i] < minValue)
                {
                    minValue = operands[i];
                }
            }

            return minValue;
        }

        public static float Max(float[] operands)
        {
            if (operands.Length < 1)
            {
                throw new ArgumentException("no paramaters provided");
            }

            var maxValue = operands[0];
            for (var i = 0; i < operands.Length; ++i)
            {
                if (operands[i] > maxValue)
                {
                    maxValue = operands[i];
                }
            }

            return maxValue;
        }

        public static int Max(int[] operands)
        {
            if (operands.Length < 1)
            {
                throw new ArgumentException("no paramaters provided");
            }

            var maxValue = operands[0];
            for (var i = 0; i < operands.Length; ++i)
            {
                if (operands[i] > maxValue)
                {
                    maxValue = operands[i];
                }
            }

            return maxValue;
        }
#endregion
    }
}
