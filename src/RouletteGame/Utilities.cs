namespace RouletteGame
{
	using System;
	using UnityEngine;

	/// Providing nice little static utilities for the games.
	public class Utilities
	{

		/// If the object is null.
		public static bool IsNull(object obj)
		{
			// obj.Equals(null) catches destroyed Unity objects, whose overloaded equality reports
			// null while the reference is not.
			return (obj == null) || obj.Equals(null) || ReferenceEquals(obj, null);
		}

		/// <summary>
		/// Arrays of length 0 or 1 are left untouched; otherwise both indices must be in range.
		/// </summary>
		public static void ArraySwap<T>(T[] array, int oldIndex, int newIndex)
		{
			if (array.Length > 1)
			{
				T temp = array[oldIndex];
				array[oldIndex] = array[newIndex];
				array[newIndex] = temp;
			}
		}

		/// Shuffles the items in the array by random swaps
		public static T[] ArrayShuffle<T>(T[] array)
		{
			// Swaps each slot with any slot, not only later ones, so the permutations are not
			// equally likely. The array is shuffled in place and the same instance returned.
			for (int i = 0; i < array.Length; i++)
			{
				int randomIndex = UnityEngine.Random.Range(0, array.Length);
				ArraySwap(array, i, randomIndex);
			}

			return array;
		}

		public static void ArrayShuffle<T>(ref T[] array)
		{
			for (int i = 0; i < array.Length; i++)
			{
				int randomIndex = UnityEngine.Random.Range(0, array.Length);
				ArraySwap(array, i, randomIndex);
			}
		}
	}
}
