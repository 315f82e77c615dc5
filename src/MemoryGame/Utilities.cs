using UnityEngine;
namespace MemoryGame
{
	public class Utilities {
		/// <summary>
		/// True if: actually null, or the object reports itself equal to null (e.g. a destroyed Unity object)
		/// </summary>
		public static bool IsNull(System.Object obj) {return !(obj != null && !obj.Equals (null) && !object.ReferenceEquals (obj, null));}

		/// <summary>
		/// Square root of the summed squares; sides 3 and 4 give 5.
		/// </summary>
		public static float Hypotenuse(float opposite, float adjacent) {return Mathf.Pow(Mathf.Pow(opposite,2) + Mathf.Pow(adjacent,2), 0.5f);}
		public static float Hypotenuse(Vector2 sides) {return Hypotenuse(sides.x, sides.y);}

		public static void ArraySwap<T>(T[] array, int oldIndex, int newIndex) {
			// Arrays of zero or one element are left untouched.
			if (array.Length > 1) {
				T cache = array[oldIndex];
				array[oldIndex] = array[newIndex];
				array[newIndex] = cache;

			}
		}

		/// <summary>
		/// Each position swaps with a random index anywhere in the array, one pass; times is not
		/// used.
		/// </summary>
		public static void ArrayShuffle<T>(T[] array, int times = 100) {
			for (int i = 0; i < array.Length; i++) { ArraySwap<T>(array, i, Random.Range(0, array.Length)); }
		}

	}
}
