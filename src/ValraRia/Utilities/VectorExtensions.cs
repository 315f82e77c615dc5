/*
 * Conversions between Vector4, Quaternion and Color that keep the component order x, y, z, w (r,
 * g, b, a for colours).
 */
using UnityEngine;

namespace ValraRia.Utilities
{
    public static class VectorExtensions
    {
        public static Quaternion ToQuaternion(this Vector4 inVector)
        {
            float sqrMag = inVector.sqrMagnitude;
            // A near-zero vector has no direction to normalise, so identity is returned instead of
            // a zero quaternion.
            if (sqrMag < float.Epsilon)
            {
                return Quaternion.identity;
            }
            // Normalising makes the result a unit quaternion; for example, (0,0,0,2) becomes
            // (0,0,0,1).
            var normalized = inVector.normalized;
            return new Quaternion(normalized.x, normalized.y, normalized.z, normalized.w);
        }

        public static Color ToColor(this Vector4 v)
        {
            return (Color)v;
        }
        public static Vector4 ToVector4(this Color c)
        {
            return (Vector4)c;
        }

        public static Vector4 ToVector4(this Quaternion q)
        {
            return new Vector4(q.x, q.y, q.z, q.w);
        }

    }
}
