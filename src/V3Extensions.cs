/*
 * Vector math helpers for Unity: random offsets, projection, signed angles on axis-aligned planes,
 * spherical conversions, and per-component rounding and clamping. All of them take vectors by
 * value, so zeroing an axis inside a method never changes the caller's vectors.
 */
using UnityEngine;
public static class V3Extensions
{
    public static Vector3 AddRandom(this Vector3 start, float range = 1)
    {
        return start + new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(-range, range));
    }

    public static Vector3 AddRandom(this Vector3 start, float rangeX, float rangeY, float rangeZ)
    {
        return start + new Vector3(Random.Range(-rangeX, rangeX), Random.Range(-rangeY, rangeY), Random.Range(-rangeZ, rangeZ));
    }

    /// <summary>
    /// Equals the unit vector of onto times |vect|·cos θ, e.g. (2,2,0) projected onto (1,0,0) gives
    /// (2,0,0).
    /// </summary>
    public static Vector3 Projection(this Vector3 vect, Vector3 onto)
    {
        return onto.normalized * Vector3.Dot(vect.normalized, onto.normalized) * vect.magnitude;
    }

    /// <summary>
    /// Zeroes y on both copies to compare them in the XZ plane. Acos gives the unsigned angle in
    /// radians, and the y of the cross product picks its sign, with Mathf.Sign treating 0 as
    /// positive.
    /// </summary>
    public static Vector3 GetRotTowardY(this Vector3 direction, Vector3 desiredDir)
    {
        direction.y = desiredDir.y = 0;

        var dotK = Vector3.Dot(direction.normalized, desiredDir.normalized);

        // The clamp keeps the Acos input inside its domain; with 0.9999 as the upper bound,
        // aligned vectors give about 0.014 rather than 0.
        return new Vector3(0, Mathf.Acos(Mathf.Clamp(dotK, -0.99999f, 0.9999f)), 0) * Mathf.Sign(Vector3.Cross(direction, desiredDir).y);
    }

    public static Vector3 GetRotTowardX(this Vector3 direction, Vector3 desiredDir)
    {
        direction.x = desiredDir.x = 0;

        var dotK = Vector3.Dot(direction.normalized, desiredDir.normalized);

        return new Vector3(Mathf.Acos(Mathf.Clamp(dotK, -0.99999f, 0.9999f)), 0, 0) * Mathf.Sign(Vector3.Cross(direction, desiredDir).x);
    }

    public static Vector3 GetRotTowardZ(this Vector3 direction, Vector3 desiredDir)
    {
        direction.z = desiredDir.z = 0;

        var dotK = Vector3.Dot(direction.normalized, desiredDir.normalized);

        return new Vector3(0, 0, Mathf.Acos(Mathf.Clamp(dotK, -0.99999f, 0.9999f))) * Mathf.Sign(Vector3.Cross(direction, desiredDir).z);
    }

    public static Vector2 ToVec2(this Vector3 vec3)
    {
        return new Vector2(vec3.x, vec3.y);
    }

    public static Vector3 ToVec3(this Vector2 vec2)
    {
        return new Vector3(vec2.x, vec2.y, 0);
    }

    /// <summary>
    /// Adds other scaled by bend and returns the sum at unit length.
    /// </summary>
    public static Vector3 Combine(this Vector3 vec3, Vector3 other, float bend = 1)
    {
        return (vec3 + (other * bend)).normalized;
    }

    /// <summary>
    /// Input is (radius, theta, phi), with theta measured in the XZ plane from +X and phi measured
    /// from +Y, e.g. (1, 0, π/2) gives (1, 0, 0).
    /// </summary>
    public static Vector3 FromSphereToCart(this Vector3 radiusTetaPhi)
    {
        Vector3 retVal = new Vector3(1, 1, 1);

        retVal.x = radiusTetaPhi.x * Mathf.Cos(radiusTetaPhi.y) * Mathf.Sin(radiusTetaPhi.z);
        retVal.z = radiusTetaPhi.x * Mathf.Sin(radiusTetaPhi.y) * Mathf.Sin(radiusTetaPhi.z);
        retVal.y = radiusTetaPhi.x * Mathf.Cos(radiusTetaPhi.z);

        return retVal;
    }

    /// <summary>
    /// Inverse of FromSphereToCart; a zero vector gives radius 0 and NaN for phi, from 0/0.
    /// </summary>
    public static Vector3 FromCartToSphere(this Vector3 xyz)
    {
        Vector3 retVal = new Vector3(1, 1, 1);

        retVal.x = Mathf.Sqrt((xyz.x * xyz.x) + (xyz.y * xyz.y) + (xyz.z * xyz.z));
        retVal.y = Mathf.Atan2(xyz.z, xyz.x);
        retVal.z = Mathf.Acos(xyz.y / retVal.x);

        return retVal;
    }

    public static Vector3 Floor(this Vector3 test)
    {
        return new Vector3(Mathf.Floor(test.x), Mathf.Floor(test.y), Mathf.Floor(test.z));
    }

    public static Vector3 Ceil(this Vector3 test)
    {
        return new Vector3(Mathf.Ceil(test.x), Mathf.Ceil(test.y), Mathf.Ceil(test.z));
    }

    public static float GetTheta(this Vector3 v1, Vector3 v2)
    {
        var dotK = Vector3.Dot(v1.normalized, v2.normalized);

        return Mathf.Acos(Mathf.Clamp(dotK, -0.99999f, 0.9999f));
    }
    public static Vector3 Clamp(this Vector3 v1, Vector3 min, Vector3 max)
    {

        Vector3 toRet = new Vector3();
        toRet.x = Mathf.Clamp(v1.x, min.x, max.x);
        toRet.y = Mathf.Clamp(v1.y, min.y, max.y);
        toRet.z = Mathf.Clamp(v1.z, min.z, max.z);

        return toRet;
    }


    public static float yMinuX(this Vector2 v1)
    {
        return v1.y - v1.x;
    }
    /// <summary>
    /// Interpolates from x to y, with the fraction clamped to [0, 1].
    /// </summary>
    public static float LerpXY(this Vector2 v1, float lerpVal)
    {
        return Mathf.Lerp(v1.x, v1.y, Mathf.Clamp01(lerpVal));
    }


    public static float GetAngBetween(this Vector3 vect, Vector3 other)
    {
        var dotK = Vector3.Dot(vect.normalized, other.normalized);

        return Mathf.Acos(Mathf.Clamp(dotK, -0.99999f, 0.9999f)) * Mathf.Sign(Vector3.Cross(vect, other).y);
    }


    /// <summary>
    /// Within 90 degrees of reduceIn, removes percLost of the component along it, e.g. (1,1,0) with
    /// (1,0,0) and 0.5 gives (0.5,1,0); otherwise desiredDir is returned unchanged.
    /// </summary>
    public static Vector3 ReducePullInDirection(this Vector3 desiredDir, Vector3 reduceIn, float percLost)
    {
        if (System.Math.Abs(desiredDir.GetAngBetween(reduceIn)) < Mathf.PI * 0.5f)
        {


            var temp = desiredDir.Projection(reduceIn);
            return desiredDir + (-temp) * percLost;
        }
        return desiredDir;

    }

}
