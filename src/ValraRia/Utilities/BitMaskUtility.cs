/*
 * True when every bit of mask is also set in flag; a zero mask always matches.
 */
using UnityEngine;

namespace ValraRia.Utilities
{
    public static class BitMaskUtility
    {
        public static bool Contains(int flag, int mask)
        {
            return (flag & mask) == mask;
        }
    }
}
