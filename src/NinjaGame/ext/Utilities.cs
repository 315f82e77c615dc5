/*
 * Small helpers: a null test that also catches destroyed Unity objects, and Bezier-curve
 * evaluation for any number of control points. The fixed-size cases use closed Bernstein formulas,
 * and longer point arrays fall back to a general sum weighted by binomial coefficients.
 */
using UnityEngine;

namespace NinjaGame.ext
{
	using Object = UnityEngine.Object;

	public static class Utilities
	{
		/// <summary>
		/// The Equals(null) test catches Unity objects that have been destroyed but are still
		/// referenced, which compare equal to null.
		/// </summary>
		public static bool IsNull(this object obj)
		{
			if (obj == null)
				return true;
			if (object.ReferenceEquals(obj, null))
				return true;
			if (obj.Equals(null))
				return true;
			return false;
		}
		public static Vector2 ToVector2(this Vector3 vector)
		{
			// The implicit Vector3-to-Vector2 conversion drops z.
			return vector;
		}
		#region Bezier Manipulator

		/// <summary>
		/// Returns C(size - 1, choose), the Bernstein weight for point index choose out of size
		/// points. Trace: size 5, choose 2 gives 4, then 6, so the result is C(4,2) = 6. It returns
		/// 0 once a step would pass short.MaxValue.
		/// </summary>
		public static int BinomialCoefficient(int size, int choose)
		{
			int result = 1;
			// Uses the symmetry C(n,k) = C(n,n-k) to run fewer iterations.
			if (choose > size - 1 - choose)
				choose = size - 1 - choose;
			int i = 1;
			while (i <= choose)
			{
				if (result / i > short.MaxValue)
					return 0;
				// Splits result*(size-1)/i into quotient and remainder parts, which keeps the
				// intermediate product smaller while still dividing exactly.
				result = result / i * (size - 1) + result % i * (size - 1) / i;
				i++;
				size--;
			}
			return result;
		}
		public static Vector3 BezierPoint2(Vector3 start, Vector3 end, float lerp)
		{
			return Vector3.Lerp(start, end, lerp);
		}
		public static Vector3 BezierPoint3(Vector3 start, Vector3 mid, Vector3 end, float lerp)
		{
			lerp = Mathf.Clamp(lerp, 0f, 1f);

			float inverseLerp = 1 - lerp;
			start *= Mathf.Pow(inverseLerp, 2);
			mid = (mid * 2) * lerp * inverseLerp;
			end *= Mathf.Pow(lerp, 2);

			return start + mid + end;
		}
		public static Vector3 BezierPoint4(Vector3 start, Vector3 midA, Vector3 midB, Vector3 end, float lerp)
		{
			lerp = Mathf.Clamp(lerp, 0f, 1f);

			float inverseLerp = 1 - lerp;
			start *= Mathf.Pow(inverseLerp, 3);
			midA = (midA * 3) * lerp * Mathf.Pow(inverseLerp, 2);
			midB = (midB * 3) * Mathf.Pow(lerp, 2) * inverseLerp;
			end *= Mathf.Pow(lerp, 3);
			return start + midA + midB + end;
		}

		public static Vector3 Bezier(Vector3[] points, float lerp)
		{
			Vector3 result = Vector3.zero;

			if (points == null)
				return result;

			switch (points.Length)
			{
				case 0:
					return result;
				case 1:
					return points[0];
				case 2:
					return BezierPoint2(points[0], points[1], lerp);
				case 3:
					return BezierPoint3(points[0], points[1], points[2], lerp);
				case 4:
					return BezierPoint4(points[0], points[1], points[2], points[3], lerp);
			}

			// For five or more points, each point is weighted by C(n-1,i)·t^i·(1-t)^(n-1-i).
			// Near-zero powers are snapped to zero so the curve ends land exactly on the first and
			// last points.
			lerp = Mathf.Clamp(lerp, 0f, 1f);
			float inverseLerp = 1f - lerp;
			for (int i = 0; i < points.Length; i++)
			{
				// calculate the current points Bezier factor
				float factor = BinomialCoefficient(points.Length, i);

				// determine the position along the curve
				float p0 = 1f;
				p0 = Mathf.Pow(lerp, i);
				if (Mathf.Approximately(p0, 0f))
					p0 = 0f;

				// determine the inverse position along the curve
				float p1 = 1f;
				p1 = Mathf.Pow(inverseLerp, points.Length - i - 1);
				if (Mathf.Approximately(p1, 0f))
					p1 = 0f;

				// calculate the current factored point on the Bezier curve
				Vector3 point = points[i] * factor * p0 * p1;
				result += point;
			}

			return result;
		}

		#endregion Bezier Manipulator
	}
}
