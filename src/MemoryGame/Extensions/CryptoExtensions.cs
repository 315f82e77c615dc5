/*
 * Shuffles a list in place with Fisher–Yates, drawing each swap index from a cryptographic random
 * source.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace MemoryGame.Extensions
{
	public static class CryptoExtensions
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			var provider = new RNGCryptoServiceProvider();
			int n = list.Count;
			while (n > 1)
			{
				byte[] box = new byte[4];
				uint r;
				// Redraws values at or above the largest multiple of n so that r % n stays
				// unbiased; for n = 3 the limit is 4294967295, so only UInt32.MaxValue is redrawn.
				do { provider.GetBytes(box); r = BitConverter.ToUInt32(box, 0); }
				while (!(r < (uint)n * (UInt32.MaxValue / (uint)n)));
				int k = (int)(r % (uint)n);
				n--;
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
	}
}
