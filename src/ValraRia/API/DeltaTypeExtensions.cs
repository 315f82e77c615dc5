/*
 * Returns the time step for a DeltaType: Unity's scaled, unscaled or fixed physics delta, or 1 for
 * frame-dependent updates. Any other value, such as an undefined cast, throws
 * ArgumentOutOfRangeException.
 */
using System;
using UnityEngine;

namespace ValraRia.API
{
    public static class DeltaTypeExtensions
    {
        public static float GetDeltaModifier(this DeltaType deltaType)
        {
            if (deltaType == DeltaType.Scaled)
            {
                return Time.deltaTime;
            }
            else if (deltaType == DeltaType.Unscaled)
            {
                return Time.unscaledDeltaTime;
            }
            else if (deltaType == DeltaType.Physics)
            {
                return Time.fixedDeltaTime;
            }
            else if (deltaType == DeltaType.FrameDependent)
            {
                // A constant 1 makes a multiplied rate apply its full amount on each call,
                // whatever the frame time.
                return 1;
            }
            else
                throw new ArgumentOutOfRangeException();
        }
    }
}
