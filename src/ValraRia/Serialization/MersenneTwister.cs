/*
 * Generates pseudo-random integers with the standard 32-bit Mersenne Twister. The constructor
 * fills a 624-word state. NextUInt regenerates the whole state once every 624 draws and tempers
 * each word it returns. RandomRange scales one draw into an inclusive range.
 */
namespace ValraRia.Serialization
{
    public static class MersenneTwister
    {
        /// <summary>MT19937 pseudo-random generator (32-bit Mersenne Twister).</summary>
        public class MT19937
        {
            private const int N = 624, M = 397;
            private readonly uint[] mt = new uint[N];
            private int mti;

            /// <summary>Seeded from UnityEngine.Random, so a seeded run repeats.</summary>
            public MT19937()
            {
                mt[0] = (uint)UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                // The loop leaves mti at N, so the first NextUInt call regenerates the whole state
                // before it draws.
                for (mti = 1; mti < N; mti++)
                    mt[mti] = 1812433253u * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
            }

            private uint NextUInt()
            {
                if (mti >= N)
                {
                    for (int k = 0; k < N; k++)
                    {
                        uint y = (mt[k] & 0x80000000u) | (mt[(k + 1) % N] & 0x7fffffffu);
                        mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1u) * 0x9908b0dfu);
                    }
                    mti = 0;
                }
                uint x = mt[mti++];
                x ^= x >> 11;
                x ^= (x << 7) & 0x9d2c5680u;
                x ^= (x << 15) & 0xefc60000u;
                return x ^ (x >> 18);
            }

            /// <summary>Uniform integer in [min, max], both ends included.</summary>
            public int RandomRange(int min, int max)
            {
                if (max <= min) return min;
                // This is computed in long so that the full int span gives 2^32 instead of
                // overflowing.
                ulong range = (ulong)((long)max - min + 1);
                // Multiply-shift maps a 32-bit draw into [0, range). For min 1 and max 6, a draw
                // of 0x80000000 gives (2^31*6)>>32 = 3, so the result is 4.
                return (int)(min + (long)((NextUInt() * range) >> 32));
            }
        }
    }
}
