/*
 * Draws a random float between a min and a max, with each clipped to its own hard limit.
 */
using System;
using UnityEngine;
using ValraRia.Attributes;

namespace ValraRia.API
{
    [Serializable()]
    public class RangeFloat
    {
        public float minFloat;
        public float minLimit;
        public float maxFloat = 1;
        public float maxLimit = 2;

        public RangeFloat(float min, float max, float minLimit, float maxLimit)
        {
            minFloat = min;
            maxFloat = max;
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
        }


        public float Random
        {
            get
            {
                // Clipping moves inward only. For example, min 0.5 with minLimit 0 stays 0.5, and
                // max 3 with maxLimit 2 becomes 2.
                var adjustedMin = Mathf.Max(minFloat, minLimit);
                var adjustedMax = Mathf.Min(maxFloat, maxLimit);

                // For example, min 3 and max 1 pass the limits unchanged and cross, so the bounds
                // are swapped to Range(1, 3).
                if (adjustedMin > adjustedMax)
                    return UnityEngine.Random.Range(adjustedMax, adjustedMin);

                return UnityEngine.Random.Range(adjustedMin, adjustedMax);
            }
        }
    }
}
