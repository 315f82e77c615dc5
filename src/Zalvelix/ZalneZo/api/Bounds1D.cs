using System;
using UnityEngine;

namespace Zalvelix.ZalneZo.api
{
	/// <summary>
	/// Simple struct to define a range of numbder values
	/// </summary>
	[Serializable]
	public struct Bounds1D
	{
		/// <summary>
		/// Center value of bounds. Min and Max are dervied from Center and Extent
		/// </summary>
		public float center;
		/// <summary>
		/// Half of the actual size of the bounds
		/// </summary>
		public float extent;

		/// <summary>
		/// Default constructor for bounds
		/// </summary>
		/// <param name="center">Center of the bounds. Min and Max are derived from this value.</param>
		/// <param name="extent">The extent is equalt to 1/2 the size of the bounds.</param>
		public Bounds1D(float center, float extent)
		{
			this.center = center;
			this.extent = extent;
		}

		/// <summary>
		/// The smallest value within the bounds.
		/// </summary>
		public float Min
		{
			get { return center - extent; }
		}
		/// <summary>
		/// The largest value within the bounds.
		/// </summary>
		public float Max
		{
			get { return center + extent; }
		}

		/// <summary>
		/// The full size of the number range. It is equal to two times the extent.
		/// </summary>
		public float Size
		{
			get { return extent * 2f; }
		}

		/// <summary>
		/// Does point lies within the bounds?
		/// </summary>
		/// <param name="point">The number to check.</param>
		/// <returns>True if the value is in the bounds and returns false otherwise.</returns>
		public bool Contains(float point)
		{
			// Both ends are inclusive.
			return point >= Min && point <= Max;
		}

		/// <summary>
		/// Returns equivalent position of the point perseved within the bounds using modulus
		/// 
		/// Example:
		/// 	If min = 1, Max = 6, and point = 8, the result of the modulus operator will set the
		/// 	the point value to 3.
		/// </summary>
		/// <returns>Modulus corrected value of the point.</returns>
		/// <param name="point">Value to check</param>
		public float Modulus(float point)
		{
			float breadth = Max - Min;
			// A zero-size range would divide by zero, so every point collapses to Min.
			if (Mathf.Abs(breadth) < float.Epsilon)
			{
				return Min;
			}
			point -= Min;
			// Floor, not %, so negative offsets wrap upward too. Min 1, Max 6, point 8: offset 7 -
			// 5 = 2, giving 3; point -1: offset -2 + 5 = 3, giving 4. Results lie in [Min, Max),
			// so Max maps to Min.
			point -= breadth * Mathf.Floor(point / breadth);
			point += Min;
			return point;
		}

		/// <summary>
		/// Adds the specified value to the bounds, expanding to cover the number if necessary.
		/// </summary>
		/// <param name="point">The value to increase the bounds to.</param>
		public void Encapsulate(float point)
		{
			float newMin = Mathf.Min(Min, point);
			float newMax = Mathf.Max(Max, point);
			// Centre 0, extent 1, point 3: range -1 to 3, so centre 1, extent 2.
			SetMinMax(newMin, newMax);
		}

		/// <summary>
		///  Adds the specified bounds to the bounds, expanding to cover the range of both if necessary.
		/// </summary>
		/// <param name="bounds">Bounds to add to instance.</param>
		public void Encapsulate(Bounds1D bounds)
		{
			float newMin = Mathf.Min(Min, bounds.Min);
			float newMax = Mathf.Max(Max, bounds.Max);
			SetMinMax(newMin, newMax);
		}

		/// <summary>
		/// Returns the point on the range closest to a point, fixing it to the range if necesary.
		/// </summary>
		/// <returns>The closest point value.</returns>
		/// <param name="point">Point to check.</param>
		public float ClosestPoint(float point)
		{
			return Mathf.Max(Min, Mathf.Min(Max, point));
		}

		/// <summary>
		/// Increases the size of the bounds evenly to all directions by a given amount
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void Expand(float amount)
		{
			// Each end moves by amount, so Size grows by twice it: extent 1, amount 0.5 gives Size
			// 3.
			extent += amount;
		}

		/// <summary>
		/// Checks whether the given Range intersects this Range.
		/// </summary>
		/// <param name="otherBounds"></param>
		/// <returns>True if the two Ranges intersect, false otherwise.</returns>
		public bool Intersects(Bounds1D otherBounds)
		{
			// Strict comparisons, so ranges that only touch at an end still intersect.
			if (otherBounds.Max < Min)
			{
				return false;
			}
			else if (otherBounds.Min > Max)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets center and extent baseed on a given range.
		/// </summary>
		/// <param name="min">The minimum in the range</param>
		/// <param name="max">The maximum in the range</param>
		public void SetMinMax(float min, float max)
		{
			float extent = (max - min) /2f;
			center = min + extent;
			// Min and max may come in either order; Abs keeps extent non-negative. (6, 2) gives
			// centre 4, extent 2.
			this.extent = Math.Abs(extent);
		}

		/// <summary>
		/// Returns zero if this point lies within the region given by the Range. Otherwise
		/// it returns the distance of the closest approach to this Range of this point.
		/// </summary>
		/// <returns>The distance to the range.</returns>
		/// <param name="point">Point to check.</param>
		public float Distance(float point)
		{
			if(Contains(point))
			{
				return 0;
			}
			else
			{
				// Outside the range this equals the distance to ClosestPoint(point).
				return Mathf.Min(Mathf.Abs(point - Min), Mathf.Abs(point - Max));
			}
		}
	}
}
